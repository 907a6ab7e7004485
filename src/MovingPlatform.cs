using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shuttles between endpos and otherpos, swapping them every waitTime seconds of movement. The
/// first R snapshots position, timer and targets, and the second R restores them after 0.6 seconds.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
    [SerializeField] private float PlatformSpeed = 0.1f;
    [SerializeField] private float waitTime = 1f;  //Platform will stay still for 1f
    [SerializeField] private Transform startpos;    //Start position for Platform
    [SerializeField] private Transform endpos;      //End position for Platform
    [SerializeField] private Transform otherpos;    //Platform's other position to reverse backwards.
    public bool move = true; //In order to use door opening and this script, we need another bool. If we use window open on reverse button, it is locked.
    //Recording
    private bool isRecording = false;
    private bool wait = false;
    private Vector3 v;
    private Quaternion q;
    private float timer;
    private float copytimer;
    private Transform copyendpos;
    private Transform copyotherpos;
    private Transform temp;

    // Update is called once per frame
    void Update()
    {
        if (move == true)
        {
            Vector3 moving = endpos.position - transform.position;
            
            float moveMag = moving.magnitude;
            Vector3 normal = moving / moveMag;

            // Direction times PlatformSpeed, so the speed is the same however far the target is.
            GetComponent<Rigidbody2D>().velocity = normal * PlatformSpeed;
            
            // The timer only runs while moving, so a stopped platform resumes its swap schedule
            // where it left off.
            UpdateTimer();
        }

        if (move == false)
        {
            Vector3 moving = endpos.position - transform.position;
            float moveMag = moving.magnitude;
            Vector3 normal = moving / moveMag;
            
            GetComponent<Rigidbody2D>().velocity = normal * 0f;
        }

        if (Input.GetKeyDown(KeyCode.R) && !wait) //Starts or stops time rewinding with r key
        {
            if (isRecording)
            {
                StartCoroutine(Time_Pause());
            }
            else
            {
                // isRecording is false in this branch, so this always sets it to true.
                isRecording = !isRecording;

                v = transform.position;
                q = transform.rotation;
                copytimer = timer;
                copyendpos = endpos;
                copyotherpos = otherpos;
            }
        }
    }

    void UpdateTimer()
    {
        timer += Time.deltaTime;

        // The swap is based on elapsed time, not on arrival, so waitTime sets how long each leg
        // runs.
        if (timer > waitTime)
        {
            temp = endpos;
            endpos = otherpos; //Platform moves back and forth
            otherpos = temp;
            timer = 0f;
        }

    }

    IEnumerator<WaitForSeconds> Time_Pause()
    {
        wait = true;
        // Same 0.6 second delay as TimeRecorder and TimePlayback, so everything restores together.
        // wait blocks a further R during it.
        yield return new WaitForSeconds(0.6f);
        wait = false;
        isRecording = !isRecording;

        transform.position = v;
        transform.rotation = q;
        timer = copytimer;
        endpos = copyendpos;
        otherpos = copyotherpos;

    }
}
