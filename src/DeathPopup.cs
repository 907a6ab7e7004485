using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// IsClone picks the death shown. false plays the player's death, and true keeps the player idle
/// and kills every clone.
/// </summary>
public class DeathPopup : MonoBehaviour
{

    [SerializeField]private GameObject holder;
    public bool IsClone;
    

    public void TriggerDeathPopup() //When player dies, the popup appears
    {
        holder.SetActive(true);
        PlayerMovement[] pm = Object.FindObjectsOfType<PlayerMovement>();
        foreach (PlayerMovement m in pm)
        {
            m.CanMove = false;
            if (!IsClone)
            {
                m.isDead = true; //Die animation
                
            }
            else
            {
                m.idle = true; // only clone's animation changes, player remains righteous
            }
            
            // Stops recording, so R does nothing while the popup is up.
            m.GetComponent<TimeRecorder>().enabled = false;
        }

        TimePlayback[] tpb = Object.FindObjectsOfType<TimePlayback>();
        foreach (TimePlayback m in tpb)
        {
            // Replay stops before velocities are zeroed, so clones stay frozen in place.
            m.ReplayEnabled(false);
            m.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            if (IsClone)
            {
                m.isDead = true;
                m.KillClone();
            }
        }
    }

    public void RestartLevel()
    {
        FindObjectOfType<PauseMenu>().RestartButtonPressed(); // Keyboard feedback and animations are provided in the Pause Menu, so I just used this
        
    }
}
