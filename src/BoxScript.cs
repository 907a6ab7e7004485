/*
 * Lets the R key rewind this box: a first press saves its position, Rigidbody2D velocity and
 * owner, and a second press restores all three 0.59 seconds later. While that delay runs, the wait
 * flag makes Update ignore further R presses, so only one restore can be queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxScript : MonoBehaviour
{
    private bool isRecording;
    private Vector3 v;
    private Vector3 velocity;
    public Transform owner;
    private Transform tempOwner;
    private bool wait;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.R) && !wait) 
        {
            if (isRecording)
            {
                StartCoroutine(Time_Pause());
            }
            else 
            {
                // isRecording is false in this branch, so the toggle sets it to true, and
                // Stop_Recording toggles it back after the restore.
                isRecording = !isRecording;
                v = transform.position;
                tempOwner = owner;
                velocity = GetComponent<Rigidbody2D>().velocity;
            }
        }
    }
    IEnumerator<WaitForSeconds> Time_Pause() 
    {
        wait = true;
        yield return new WaitForSeconds(0.59f);
        wait = false;
        Stop_Recording();
    }
    private void Stop_Recording() 
    {
        owner = tempOwner;
        isRecording = !isRecording;
        transform.position = v;
        GetComponent<Rigidbody2D>().velocity = velocity;
    }
}
