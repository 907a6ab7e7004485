using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs on a clone and replays one TimePoint per physics step. The first R marks the current index
/// and position, and the second R returns to them after 0.6 seconds.
/// </summary>
public class TimePlayback : MonoBehaviour //This script manages Player Clones
{
    bool wait;
    int count = 0;
    int copycount = 0;
    bool isRecording = false;
    Vector3 startpos;
    Animator anim;
    private Rigidbody2D rb;
    Collision2D platform;
    List<TimePoint> recording;
    bool replay = true;
    bool canReplay = true;

    bool touch;
    Collider2D box;
    int countBox = 0;
    
    public bool isDead = false;

    // Start is called before the first frame update
    void Start() // Setting up player clone
    {
        rb = GetComponent<Rigidbody2D>();
        Color col = Color.white;
        col.a = 0.75f;
        GetComponentInChildren<SpriteRenderer>().color = col;
        anim = GetComponentInChildren<Animator>();
        
    }

    /// <summary>
    /// TimeRecorder also records in FixedUpdate, so one point per step replays at the recorded rate
    /// whatever the frame rate.
    /// </summary>
    private void FixedUpdate() //Run at a constant speed regardsless of upstair or downstair. Frame rate control.
    {
        if (canReplay)
        {
            if (replay == true)
            {
                // StartPlayback must have set recording before this runs, otherwise recording is
                // null.
                if (recording.Count > count) //While recorded points remain
                {
                    // Only x is replayed. y comes from physics, so jumps come from the jump flag
                    // instead of copied velocities.
                    rb.velocity = new Vector2(recording[count].GetVelocity().x, rb.velocity.y);

                    bool isRunning = Mathf.Abs(recording[count].GetVelocity().x) > 0f;
                    anim.SetBool("IsRunning", isRunning);

                    if (recording[count].GetVelocity().x < 0f) // Face same direction player does
                    {
                        transform.localScale = new Vector3(-5f, 5f, 1f);
                    }
                    else if (recording[count].GetVelocity().x > 0f)
                    {
                        transform.localScale = new Vector3(5f, 5f, 1f);
                    }
                    // A jump replays only if the clone's own ground sensor allows it, so a clone
                    // that hasn't landed skips that jump.
                    if (recording[count].GetJump() == true && GetComponentInChildren<Can_Jump>().jump)
                    {
                        rb.velocity = new Vector2(rb.velocity.x, GetComponent<PlayerMovement>().GetCurrentJumpForce()); 
                        anim.SetBool("IsJumping", true); 
                        GetComponentInChildren<Can_Jump>().jump = false;
                    }

                    // At the default 50 physics steps per second, the last 32 points are about
                    // 0.64 seconds.
                    if (recording.Count < count + 32) //The last frames of the recording play the time travel animation.
                    {
                        anim.SetBool("IsTimeTraveling", true);
                    }

                    box = recording[count].GetBox();
                    // The box is taken only if the clone is touching a box at that step. Setting
                    // owner makes Update carry it.
                    if (recording[count].GetPickedup() && box != null && touch)
                    {
                        box.transform.GetComponent<BoxScript>().owner = this.transform;
                    }

                    count++; //Next point in recording.
                }
                else if (isRecording) // This hides the player clone so the player cannot see the tiny jumps at the end of player clone...
                {
                    GetComponentInChildren<SpriteRenderer>().enabled = false;
                    anim.SetBool("IsTimeTraveling", false);
                    rb.simulated = false;

                }
                else //... before destroying them.
                {
                    // Outside recording, running out of points removes the clone.
                    Destroy(gameObject);
                }
            }

            if (platform != null)
            {
                Vector2 moving = new Vector2(platform.rigidbody.velocity.x, 0f);
                rb.velocity = rb.velocity + moving;
            }

        }

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R) && !wait)
        {
            if (isRecording) //Start or stop recording
            {
                StartCoroutine(Time_Pause());
            }
            else
            {
                StartRecording();
                

            }

        }

        if (box != null && box.transform.GetComponent<BoxScript>().owner == transform)
        {
            // The carried box sits 0.8 units above the clone.
            Vector3 pos = new Vector3(0f, 0.8f, 0f);
            box.transform.localPosition = transform.position;
            box.transform.position += pos;

            box.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;

            anim.SetBool("HoldingBox", true);

        }
        else
        {
            anim.SetBool("HoldingBox", false);
        }

        // Same condition as above, so the velocity copied there is replaced with zero in the same
        // frame.
        if (box != null && box.transform.GetComponent<BoxScript>().owner == transform)
        {
            box.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        anim.SetFloat("height", rb.velocity.y);
    }

    void StartRecording()
    {
        // With count 100 here and 180 at the rewind, the clone goes back to point 100 and replays
        // 100 to 179 again.
        copycount = count; // The point in the recording where the player clone currently is. This needs to be saved if the player wants to go back to the same place again, otherwise, count resets to the very beginning.

        startpos = GetComponent<Transform>().position;
        isRecording = true;
    }

    void StopRecording()
    {
        anim.SetBool("IsJumping", false); // Resets player clone
        anim.SetBool("IsTimeTraveling", false);
        count = copycount; // Restores the count saved when recording started
        GetComponentInChildren<SpriteRenderer>().enabled = true;
        rb.simulated = true;

        // The position is restored with the index so where the clone stands matches the point it
        // replays.
        GetComponent<Transform>().position = startpos;
        isRecording = false;

    }

    /// <summary>
    /// TimeRecorder passes a copy, so clearing its own list leaves this one intact.
    /// </summary>
    public void StartPlayback(List<TimePoint> recording) //Function is from TimeRecorder.cs script to set up recording
    {
        this.recording = recording;
        anim = GetComponentInChildren<Animator>();
        replay = true;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Moving Platform") //Same purpose as PlayerMovement.cs
        {
            platform = other;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.transform.tag == "Moving Platform")
        {
            platform = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.tag == "Box")
        {
            touch = true;
            // Counts overlapping boxes. touch clears only when the last one leaves.
            countBox++;

        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.tag == "Box")
        {
            countBox--;
            if (countBox == 0)
            {
                touch = false;

            }
        }
    }

    IEnumerator<WaitForSeconds> Time_Pause()
    {
        wait = true;
        yield return new WaitForSeconds(0.6f);
        wait = false;
        StopRecording();
    }

    public void ReplayEnabled(bool enabled) //This function is here to stop player clones from continuing to replay steps when the popup appears upon death.
    {
        canReplay = enabled;
    }
    
    public void KillClone()
    {
        GetComponentInChildren<Animator>().SetBool("IsDead", true);
        // Disabling stops Update and FixedUpdate, so replay halts in the dead pose.
        this.enabled = false;
    }
}
