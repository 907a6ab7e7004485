/*
 * Holds the main menu button handlers. Each scene change first destroys every object not tagged
 * music, so music outlives the switch, and then loads one scene. Play zeroes the stored dialogue
 * and ending progress keys before the intro cutscene. Continue and Levelload spawn a music object
 * before the cleanup, so the new music survives only if its prefab is tagged music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main_Menu_Script : MonoBehaviour
{
    [SerializeField] Transform music;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void Play()
    {
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }

        SceneManager.LoadScene("Intro_Cut_Scene", LoadSceneMode.Single);
        // Zeroes every progress key listed here. The saved "level" string is left as it is, so
        // Continue keeps pointing at the old level until another script saves a new one.
        PlayerPrefs.SetInt("past", 0);
        PlayerPrefs.SetInt("dial1", 0);
        PlayerPrefs.SetInt("dial1.2", 0);
        PlayerPrefs.SetInt("dial2", 0);
        PlayerPrefs.SetInt("dial2.2", 0);
        PlayerPrefs.SetInt("dial2.3", 0);
        PlayerPrefs.SetInt("dial3", 0);
        PlayerPrefs.SetInt("dial4", 0);
        PlayerPrefs.SetInt("dial4.2", 0);
        PlayerPrefs.SetInt("dial6", 0);
        PlayerPrefs.SetInt("dial6.2", 0);
        PlayerPrefs.SetInt("dial7", 0);
        PlayerPrefs.SetInt("dial7.1", 0);
        PlayerPrefs.SetInt("dial8", 0);
        PlayerPrefs.SetInt("dial9", 0);
        PlayerPrefs.SetInt("dial15", 0);
        PlayerPrefs.SetInt("dialbonus", 0);
        PlayerPrefs.SetInt("ending", 0);
        
    }

    /// <summary>
    /// Reads the saved level; if none was ever saved GetString returns an empty string and Continue
    /// does nothing.
    /// </summary>
    public void Continue()
    {
        string level = PlayerPrefs.GetString("level");
        if (level == "")
        {
            return;
        }
        // Only reached when a level was saved, so a music object is spawned only when a load
        // follows.
        Instantiate(music.gameObject, Vector3.zero, Quaternion.identity);
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }
        SceneManager.LoadScene(level, LoadSceneMode.Single);
    }

    public void SettingsMenu()
    {
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }
        SceneManager.LoadScene("SettingsMenu", LoadSceneMode.Single);
    }

    public void Quit()
    {
        // Application.Quit has no effect in the Editor.
        Application.Quit();
    }

    public void Level_Select()
    {
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }

        SceneManager.LoadScene("Level_select", LoadSceneMode.Single);
    }
    public void Levelload(string scene)
    {
        // The scene name comes from the caller, so any scene in the build can be loaded without
        // touching the saved "level".
        Instantiate(music.gameObject, Vector3.zero, Quaternion.identity);
        Transform[] objarr = FindObjectsOfType<Transform>();
        foreach (Transform obj in objarr)
        {
            if (obj.tag != "music")
            {
                Destroy(obj.gameObject);
            }
        }

        SceneManager.LoadScene(scene, LoadSceneMode.Single);
    }
}
