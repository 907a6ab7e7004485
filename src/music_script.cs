/*
 * Plays the background music from four clips. Music1 to Music4 each set the AudioSource clip and
 * start playback. Update only assigns music1 while the Level_1 scene is active and never calls
 * Play. Other scripts find this object with FindObjectOfType, and objects tagged music are spared
 * by their scene-change cleanups.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class music_script : MonoBehaviour
{
    [SerializeField] private AudioClip music1;
    [SerializeField] private AudioClip music2;
    [SerializeField] private AudioClip music3;
    [SerializeField] private AudioClip music4;

    // Update is called once per frame
    void Update()
    {
        if(SceneManager.GetActiveScene().name == "Level_1")
        {
            GetComponent<AudioSource>().clip = music1;
        }
        
    }
    public void Music1()
    {
        GetComponent<AudioSource>().clip = music1;
        GetComponent<AudioSource>().Play();
    }
    public void Music2()
    {
        GetComponent<AudioSource>().clip = music2;
        GetComponent<AudioSource>().Play();
    }
    public void Music3()
    {
        GetComponent<AudioSource>().clip = music3;
        GetComponent<AudioSource>().Play();
    }
    public void Music4()
    {
        GetComponent<AudioSource>().clip = music4;
        GetComponent<AudioSource>().Play();
    }
}
