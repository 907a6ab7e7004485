/*
 * Reports a death to DeathPopup when an object tagged Player or Player_clone enters. For a clone,
 * it first sets IsClone; all other tags are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Kill_Volume : MonoBehaviour
{
    [SerializeField] private string scene;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag == "Player")
        {
            FindObjectOfType<DeathPopup>().TriggerDeathPopup();
        }
        else if (other.transform.tag == "Player_clone")
        {
            FindObjectOfType<DeathPopup>().IsClone = true;
            FindObjectOfType<DeathPopup>().TriggerDeathPopup();
        }
    }
}
