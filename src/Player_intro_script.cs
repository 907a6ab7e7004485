/*
 * Plays the intro cutscene on a timer. The player runs right between 3 and 6 seconds. At 6.5 s an
 * exclamation object appears and plays its sound, from 8.5 s it is hidden again, and at 10 s the
 * dialogue starts. Pending flags make the dialogue and the exclamation fire only once. TimeTravel
 * and EndofTimeTravel only set animator flags.
 */
using UnityEngine;

public class Player_intro_script : MonoBehaviour
{
    private float timer;
    [SerializeField] private Animator anim;
    [SerializeField] private Animator anim2;
    [SerializeField] private float speed;
    [SerializeField] Transform exclam;
    [SerializeField] private Dialogue dialogue;
    private Rigidbody2D rb;
    bool dialoguePending = true;
    bool exclamPending = true;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        

    }

    // Update is called once per frame
    void Update()
    {
        Vector2 velocity = new Vector2();
        timer += Time.deltaTime;
       
        // Outside this window the velocity is zero, including the vertical part, because the
        // vector is built fresh each frame.
        if (timer < 6f && timer > 3f)
        {
            anim.SetBool("IsRunning", true);
            velocity.x = 1f * speed;
        }
        else 
        {
            velocity.x = 0f * speed;
            anim.SetBool("IsRunning", false);
        }
        if (timer > 10f && dialoguePending)
        {
            FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
            dialoguePending = false;
        }
        if (timer > 6.5 && exclamPending)
        {
            exclam.gameObject.SetActive(true);
            exclam.GetComponent<AudioSource>().Play();
            // The volume is lowered just after Play, and the change also applies to the sound
            // already playing.
            exclam.GetComponent<AudioSource>().volume = 0.1f;
            exclamPending = false;
        }
        // exclamPending is false only after the exclamation was shown, so this cannot hide it
        // early.
        if (timer > 6.5 + 2 && !exclamPending) //2 seconds
        {
            exclam.gameObject.SetActive(false);
        }
        rb.velocity = velocity;
    }
    public void TimeTravel()
    {
        anim.SetBool("IsTimeTraveling", true);
    }
    public void EndofTimeTravel()
    {
        anim2.SetBool("FadeOut", true);
    }

}
