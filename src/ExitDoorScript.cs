using UnityEngine;

public class ExitDoorScript : MonoBehaviour
{


    private bool closed = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Opens and plays the sound only on the first player contact; later entries do nothing.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (closed)
            {
                GetComponent<Animator>().SetBool("IsOpen", true);
                GetComponent<AudioSource>().Play();
                closed = false;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
}
