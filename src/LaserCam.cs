/*
 * Runs a sweeping laser camera. Each frame it raycasts up to 100 units along its up axis, draws a
 * LineRenderer from itself to the hit point, and triggers the death popup when the ray hits Player
 * or Player_clone. UpdateTimer turns the camera and reverses direction every waitTime seconds.
 * When On is true, R works like the box rewind: a first press saves position, rotation, direction
 * and timer, and a second press restores them 0.6 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaserCam : MonoBehaviour
{
    [SerializeField] private Transform endpos;
    [SerializeField] private float RotationSpeed = 100.0f;
    [SerializeField] private float waitTime = 1f;
    [SerializeField] private bool On = true;
    [SerializeField] private string level;
    private float timer;
    private bool changeDir;
    private bool isRecording;
    private bool wait;
    private Vector3 v;
    private Quaternion q;
    private float copytimer;
    private bool copyDir;
    Vector3 endpoint;
    LineRenderer laserline;
    void Start()
    {
        endpoint = endpos.position;
        laserline = GetComponent<LineRenderer>();
        laserline.startWidth = 0.1f;
        laserline.endWidth = 0.1f;
    }
    // Update is called once per frame
    void Update()
    {
        // Casts up to 100 units along the cam's up axis; with nothing hit, collider is null.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(transform.position, transform.up, 100f);
        endpoint = new Vector3(raycastHit2D.point.x, raycastHit2D.point.y, -1);
        if (raycastHit2D.collider != null && raycastHit2D.collider.tag == "Player")
        {
            FindObjectOfType<DeathPopup>().TriggerDeathPopup();
            // Retagging the hit collider keeps the popup from firing again on later frames while
            // the beam stays on it.
            raycastHit2D.collider.tag = "Untagged";
        }
        else if (raycastHit2D.collider != null && raycastHit2D.collider.tag == "Player_clone")
        {
            FindObjectOfType<DeathPopup>().IsClone = true;
            FindObjectOfType<DeathPopup>().TriggerDeathPopup();
            raycastHit2D.collider.tag = "Untagged";
        }
            laserline.SetPosition(0, transform.position);
        laserline.SetPosition(1, endpoint);
        UpdateTimer();
        if (Input.GetKeyDown(KeyCode.R) && !wait && On)
        {
            if (isRecording)
            {
                StartCoroutine(Time_Pause());
            }
            else
            {
                isRecording = !isRecording;
                v = transform.position;
                q = transform.rotation;
                copyDir = changeDir;
                // Saving the timer along with the direction lets the restore resume the sweep at
                // the same phase, not just the same angle.
                copytimer = timer;
            }
        }
    }
   
    private void UpdateTimer()
    {
        timer = timer + Time.deltaTime;
        if (timer > waitTime)
        {
            changeDir = !changeDir;
            timer = 0;
        }
        if (changeDir)
        {
            // The sign of the z axis sets the turn direction. With RotationSpeed 100 and waitTime
            // 1, each sweep turns about 100 degrees before it reverses.
            transform.Rotate(new Vector3(0, 0, 100), Time.deltaTime * RotationSpeed);
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, -100), Time.deltaTime * RotationSpeed);
        }
    }
    IEnumerator<WaitForSeconds> Time_Pause() 
    {
        wait = true;
        yield return new WaitForSeconds(0.6f);
        wait = false;
        Stop_Recording();
    }
    private void Stop_Recording() 
    {
        isRecording = !isRecording;
        transform.position = v;
        transform.rotation = q;
        changeDir = copyDir;
        timer = copytimer;
    }
}
