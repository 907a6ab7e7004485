using UnityEngine;

public class Final_boss_cutscene : MonoBehaviour
{
    private float timer;
    [SerializeField] private Dialogue dialogue;
    private bool flipPending = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Timer starts counting at scene load; the flip happens once, on the first frame after 4
        // seconds.
        timer += Time.deltaTime;
        if (timer > 4f && flipPending)
        {
            Vector3 newscale = transform.localScale;
            // Negating x scale mirrors the sprite horizontally so the figure turns to face the
            // other way.
            newscale.x *= -1;
            transform.localScale = newscale;
            flipPending = false;
        }
    }
    /// <summary>
    /// Assumes exactly one DialogueManager exists in the scene; FindObjectOfType returns the first
    /// found.
    /// </summary>
    public void Playdialogue()
    {
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }
}
