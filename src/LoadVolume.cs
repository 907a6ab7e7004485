/*
 * Acts as a level-exit trigger. On entry it may switch the music object's clip according to the
 * target scene name. When the player enters, it destroys every object not tagged music, loads
 * scene and saves it as the PlayerPrefs "level" entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadVolume : MonoBehaviour
{
    [SerializeField] private string scene;
    [SerializeField] private Transform music;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Music switches on any collider entering, not just the player; only the Level_1 spawn and
        // the scene change below check the tag.
        music_script music_Script = FindObjectOfType<music_script>();
        if(scene == "Level_1" && other.transform.tag == "Player")
        {
            // Spawned before the cleanup loop below, so it survives only if the prefab carries the
            // music tag.
            Instantiate(music.gameObject, Vector3.zero, Quaternion.identity);
        }
        else if (scene == "Final_Boss")
        {
            if(music_Script != null)
            music_Script.Music2();
        }
        else if (scene == "Level_7")
        {
            if (music_Script != null)
                music_Script.Music3();
        }
        else if (scene == "Before_Boss_fight")
        {
            if (music_Script != null)
                music_Script.Music4();
        }
        if (other.transform.tag == "Player")
        {
            Transform[] objarr = FindObjectsOfType<Transform>();
            foreach (Transform obj in objarr)
            {
                if(obj.tag != "music")
                {
                    Destroy(obj.gameObject);
                }
            }
            
            // The Destroy pass also reaches objects that a Single load would not unload, and it
            // spares those tagged music.
            SceneManager.LoadScene(scene, LoadSceneMode.Single);
            PlayerPrefs.SetString("level", scene);
        }
    }
}
