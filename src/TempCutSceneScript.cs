/*
 * Controls a cutscene scene. Start triggers the attached DialogueTrigger. In Update, holding Space
 * destroys non-music objects, loads nextLevel and saves it as "level". When nextLevel is
 * Main_Menu, Update loads it on the first frame without waiting for input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempCutSceneScript : MonoBehaviour
{
    [SerializeField] private string nextLevel;
    // Start is called before the first frame update
    public void Start()
    {
        GetComponent<DialogueTrigger>().TriggerDialogue();
    }


    // Update is called once per frame
    public void Update()
    {
        if (nextLevel != "Main_Menu")
        {
            if (Input.GetKey(KeyCode.Space))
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
            
        }
        else
        {
            SceneManager.LoadScene(nextLevel);
            PlayerPrefs.SetString("level", nextLevel);
        }
       
    }
}
