using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Dialogue
{
    public Sprite image;
    public string name;
    
    [TextArea(3, 5)]
    public string[] sentences;

}

/// <summary>
/// Shows one Dialogue at a time and F advances it. The player stays frozen and idle until
/// EndDialogue.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    [SerializeField] private GameObject dialogueBox;
    [SerializeField] private Text nameText;
    [SerializeField] private Text dialogueText;
    [SerializeField] private Image dialogueImage;
    
    private Queue<string> sentences;
    [SerializeField] private PlayerMovement player;
    private Player_intro_script playerintro;
    private Player_ending_Script playerend;
    private bool canDisplayNext;

    // Start is called before the first frame update
    void Start()
    {
        sentences = new Queue<string>();
        playerintro = Object.FindObjectOfType<Player_intro_script>();
        playerend = Object.FindObjectOfType<Player_ending_Script>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F) && canDisplayNext)
        {
            DisplayNextSentence();
        }
    }
    public void StartDialogue(Dialogue dialogue) //Start the dialogue with being able to call other functions.
    {
        canDisplayNext = true;
        player.CanMove = false;
        player.idle = true;
        dialogueBox.SetActive(true); 
        nameText.text = dialogue.name;
        dialogueImage.sprite = dialogue.image;

        // Drops sentences left over from a dialogue that ended early.
        sentences.Clear();

        foreach(string sentence in dialogue.sentences) // Add dialogue in the Queue to be recalled
        {
            sentences.Enqueue(sentence);
        }
        // The first sentence shows at once. F reveals each later one.
        DisplayNextSentence();
    }

    public void DisplayNextSentence() // Go to next sentence in the story queue, coroutine recalled to type one sentence one letter at a time with animation.
    {
        // An empty queue, including a dialogue with no sentences, ends the dialogue immediately.
        if(sentences.Count == 0)
        {
            canDisplayNext=false; //This prevents the player from jumping on the platform after the story has ended, preventing the end diloague to be EndedEarly (only affects First level dialogue and ending dialogue).
            EndDialogue();
            return;
        }
        
        string sentence = sentences.Dequeue();
        // Stops the previous typing, so a half-typed sentence is replaced instead of two typing
        // into one text.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));
    }

    IEnumerator TypeSentence(string sentence) //Type out a sentence one letter at a time
    {
        dialogueText.text = string.Empty;
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            // One character per frame, so a 60-character sentence takes one second at 60 fps.
            yield return null;
        }
    }
    
    public void EndDialogue() //Just triggers the function for the remaining part of the levels, which are time travel sequences.
    {
        dialogueBox.SetActive(false);
        player.CanMove = true;
        player.idle = false;

        // Both run if both scripts are in the scene.
        if (playerintro != null)
        {
            playerintro.TimeTravel();
        }
        if (playerend != null)
        {
            playerend.TimeTravel();
        }
    }
}
