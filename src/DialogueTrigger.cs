using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public string dialogueName;
    public Dialogue dialogue;
    
    public void TriggerDialogue()
    {
        // GetInt returns 0 for a missing key, so each dialogueName plays once and stays played
        // across sessions.
        int PlayThisDialog = PlayerPrefs.GetInt(dialogueName);
        if (PlayThisDialog == 0)
        {
            FindObjectOfType<DialogueManager>().StartDialogue(dialogue); //Use all of the variables coded in Dialogue Manager script.
            PlayerPrefs.SetInt(dialogueName, 1); // Sets 0 to 1, 0 plays dialogue, one doesn't. To use this, need to set dialogueName in the Inspector to make it untriggerable by another dialogueName
            GetComponent<AudioSource>().volume = 0.1f;
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Ends whatever dialogue is showing, not only this trigger's.
    /// </summary>
    public void EndDialogue()
    {
        FindObjectOfType<DialogueManager>().EndDialogue();
    }


}
