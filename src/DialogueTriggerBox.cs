using UnityEngine;

public class DialogueTriggerBox : MonoBehaviour
{
    /// <summary>
    /// Fires for any collider entering, not only the player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) // Trigger dialogue for matching dialogueName.
    {
        GetComponent<DialogueTrigger>().TriggerDialogue(); 
    }
}
