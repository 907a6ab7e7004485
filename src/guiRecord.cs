/*
 * Drives the recording indicator. The first R press turns on the Animator's IsRecord, and the next
 * press turns it off after 0.6 s. The wait flag ignores R during that delay, which matches the
 * delay LaserCam uses before its restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class guiRecord : MonoBehaviour
{

    private Animator anim;

    private bool isRecording;
    private bool wait;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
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
                anim.SetBool("IsRecord", true);
                isRecording = true;
                
            }
        }
    }
    IEnumerator<WaitForSeconds> Time_Pause() 
    {
        wait = true;
        yield return new WaitForSeconds(0.6f);
        wait = false;
        anim.SetBool("IsRecord", false);
        isRecording = false;
    }

}
