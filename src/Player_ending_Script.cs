/*
 * Plays the ending cutscene on a timer. Between 1 and 3 seconds the player runs right at speed, at
 * 6 s the villain fades in, and at 10 s the dialogue starts. TimeTravel steps through two stages:
 * the first call fades the villain out and sets Final's Finish flag, and every later call starts
 * the player's time-travel animation. EndofTimeTravel sets FadeOut on the second animator.
 */
using UnityEngine;

public class Player_ending_Script : MonoBehaviour
{
    private float timer;
    [SerializeField] private Animator anim;
    [SerializeField] private Animator anim2;
    [SerializeField] private float speed;
    [SerializeField] private Animator Villain;
    [SerializeField] private Animator Final;
    private Rigidbody2D rb;
    [SerializeField] private Dialogue dialogue;
    int Counter;
    bool dialoguePending = true;
    bool animationsPending = true;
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

        // The velocity is rebuilt from zero each frame, so vertical velocity is always zero too.
        // With speed 2, the player covers about 4 units during the 2-second run.
        if (timer < 3f && timer > 1f)
        {
            anim.SetBool("IsRunning", true);
            velocity.x = 1f * speed;
        }
        else
        {
            velocity.x = 0f * speed;
            anim.SetBool("IsRunning", false);
        }
        // animationsPending and dialoguePending make each timed event fire once; without them the
        // call would repeat every frame.
        if (timer > 6f && animationsPending)
        {
            PlayAnimations();
            animationsPending = false;
        }
        if (timer > 10f && dialoguePending)
        {
            FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
            dialoguePending = false;
        }
        rb.velocity = velocity;
    }

    public void TimeTravel()
    {
        if (Counter == 0)
        {
            PlayAnimation2();
            Final.SetBool("Finish", true);
            // Counter stops at 1, so every call after the first takes the time-travel branch.
            Counter++;
        }
        else if (Counter == 1)
        {
           anim.SetBool("IsTimeTraveling", true);
        }
    }
    public void EndofTimeTravel()
    {
        anim2.SetBool("FadeOut", true);
    }
    void PlayAnimations()
    {
        Villain.SetBool("FadeIn", true);
    }
    void PlayAnimation2()
    {
        Villain.SetBool("FadeIn", false);
    }
}
