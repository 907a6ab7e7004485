/*
 * Handles a scene transition. Three seconds after updates begin, it sets the Animator's Flash
 * flag. Its public methods play a thunder clip at full volume, reveal the player and switch to
 * nextLevel. Every switch saves the target under the PlayerPrefs key "level". For targets other
 * than Main_Menu, every object not tagged music is destroyed before the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeScript : MonoBehaviour
{
    [SerializeField] private string nextLevel;
    [SerializeField] Transform player;
    [SerializeField] private AudioSource audioS;
    [SerializeField] private AudioClip audio;
    [SerializeField] private Animator anim;
    private float timer;
    private void Update()
    {
        timer += Time.deltaTime;
        if (timer > 3f)
        {
            // Set again on every frame after 3 s; the bool simply stays true.
            anim.SetBool("Flash", true);
        }
    }
    public void Thunder()
    {
        audioS.volume = 1f;
        audioS.PlayOneShot(audio);
    }
    public void nextscene()
    {
        // When heading to Final_Boss, the surviving music object switches to its second clip
        // before the load.
        if (nextLevel == "Final_Boss")
        {
            if (FindObjectOfType<music_script>() != null)
            {
                FindObjectOfType<music_script>().Music2();
            }
        }
        if (nextLevel != "Main_Menu")
        {
            Transform[] objarr = FindObjectsOfType<Transform>();
            foreach (Transform obj in objarr)
            {
                if (obj.tag != "music")
                {
                    Destroy(obj.gameObject);
                }
            }

            SceneManager.LoadScene(nextLevel, LoadSceneMode.Single);
            PlayerPrefs.SetString("level", nextLevel);
        }
        else 
        {
            SceneManager.LoadScene(nextLevel);
            PlayerPrefs.SetString("level", nextLevel);
        }
    }
    public void RevealPlayer()
    {
        player.gameObject.SetActive(true);
    }
}
