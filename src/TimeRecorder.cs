/*
 * Records the player's velocity, jump presses and box pickups once per physics step while
 * recording is on, then after a 0.6 second pause spawns a copy of the player at the start position
 * and hands it the points for TimePlayback to replay. Update reads input and carries the held box,
 * and FixedUpdate turns the one-shot jump and pickup flags into a TimePoint and clears them. The
 * wait flag blocks R during the pause, and the list is emptied after each clone is made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeRecorder : MonoBehaviour
{
    List<TimePoint> recording = new List<TimePoint>();
    Vector2 startPos;
    bool isRecording = false;
    bool wait = false;
    bool shouldJump = false;
    bool shouldPickup = false;
    bool touch;
    bool pickedup;
    Collider2D box;
    List<Collider2D> touching = new List<Collider2D>();
    Collider2D startBox;
    bool startPickedup;
    public Animator anim;
    public ParticleSystem record_ps;


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R) && !wait)
        {
            if (isRecording) // Hitting r while recording stops recording and sends the player back to create a clone
            {
                GetComponentInChildren<Flash>().OnFlash(); // Flash is off by default so only when player time travels this function turns on.
                GetComponent<PlayerMovement>().CanMove = false;
                anim.SetBool("HoldingBox", false);
                if (box != null)
                {
                    box.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
                box = null;
                
                // The player stays frozen until Time_Pause ends; the clone is spawned after 0.6
                // seconds, not here.
                StartCoroutine(Time_Pause());
                GetComponentInChildren<SpriteRenderer>().color = Color.white;
                record_ps.Stop();
            }
            else
            {
                StartRecording();
                record_ps.Play();
                

            }

        }
        
        if (touch && !pickedup) // After touching a box, player can pick up / put down box
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                pickedup = true;
                // The box entered most recently among those still touched.
                box = touching[touching.Count - 1];
                box.transform.GetComponent<BoxScript>().owner = this.transform;
                // Marks only the step of the pickup; FixedUpdate stores it in one TimePoint and
                // clears it.
                shouldPickup = true;
            }
        }
        else
        {
            // Reached whenever a box is held or none is touched, so E here always drops; with
            // nothing held it only resets pickedup.
            if (Input.GetKeyDown(KeyCode.E))
            {
                pickedup = false;
                if (box != null)
                {
                    box.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
                box = null;
            }
        }

        anim.SetBool("HoldingBox", pickedup);

        // If the box's owner has been set to a clone, the player stops carrying it even though
        // pickedup stays true.
        if(pickedup && box != null && box.GetComponent<BoxScript>().owner == this.transform)
        {
            Vector3 pos = new Vector3(0f, 0.8f, 0f);
            // Places the box 0.8 above the player and matches its velocity, e.g. a player at (3,
            // 1) puts it at (3, 1.8).
            box.transform.localPosition = transform.position;
            box.transform.position += pos;

            box.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;

        }

        // The flag is kept until the next FixedUpdate, so a Space press between physics steps is
        // still recorded.
        if (isRecording && Input.GetKeyDown(KeyCode.Space))
        {
            shouldJump = true;
        }
    }

    void FixedUpdate()
    {
        if (isRecording)
        {
            // Stores PlayerMovement.velocity, which comes from input, so the platform velocity
            // added to the rigidbody is not recorded.
            recording.Add(new TimePoint(box, shouldJump, GetComponent<PlayerMovement>().velocity, shouldPickup)); // Player movement, jump, and pickup recording
            shouldJump = false;
            shouldPickup = false;
        }
    }

    void StartRecording()
    {
        startPos = GetComponent<Rigidbody2D>().position;
        isRecording = true;
        // Saved so the clone can start out owning the box the player held when recording began.
        startBox = box;
        startPickedup = pickedup;
    }

    void StopRecording()
    {
        pickedup = false;
        isRecording = false;
        this.transform.parent = null;
        CreateNewPlayer();
        // Cleared only after CreateNewPlayer has passed the clone a new List copied from it, so
        // the clone keeps its points.
        recording.Clear();
    }

    void CreateNewPlayer()
    {
        GameObject clone = Instantiate(gameObject, new Vector3(startPos.x, startPos.y, 0), Quaternion.identity);
        clone.GetComponentInChildren<SpriteRenderer>().color = Color.white;

        // The clone keeps its physics and animation but loses input, recording and flashing, and
        // TimePlayback drives it instead.
        clone.GetComponent<PlayerMovement>().enabled = false;
        clone.GetComponent<TimeRecorder>().enabled = false;
        clone.GetComponentInChildren<Flash>().enabled = false;
        clone.GetComponent<TimePlayback>().enabled = true;
        clone.tag = "Player_clone";


        if (startBox != null && startPickedup)
        {
            startBox.transform.GetComponent<BoxScript>().owner = clone.transform;
        }
        clone.GetComponent<TimePlayback>().StartPlayback(new List<TimePoint>(recording));
    }

    IEnumerator<WaitForSeconds> Time_Pause()
    {
        wait = true;
        yield return new WaitForSeconds(0.6f);
        wait = false;
        StopRecording();
        // Movement returns only after the clone exists.
        this.GetComponent<PlayerMovement>().CanMove = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.tag == "Box")
        {
            touching.Add(other);
            touch = true; // Only when player or player clones touch the box, touch become true.
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.transform.tag == "Box")
        {
            touching.Remove(other);
            // touching holds the overlapping boxes. touch clears only when none remain.
            if (touching.Count == 0)
            {
                touch = false;
            }
        }
    }
}
