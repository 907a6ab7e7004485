/*
 * Tracks the ground colliders overlapping this trigger, skipping Button, Box and DialogueTrigger
 * tags, and keeps jump true while any remain; PlayerMovement and TimePlayback read jump and clear
 * it when they jump.
 */
using System.Collections.Generic;
using UnityEngine;

public class Can_Jump : MonoBehaviour
{    
    public Animator anim;
    public bool jump = true;  
    public SoundScript soundscript;

    List<Collider2D> list = new List<Collider2D>();
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Button" && other.tag != "Box" && other.tag != "DialogueTrigger")
        {
            list.Add(other);
            jump = true; 
            anim.SetBool("IsJumping", false);      
            soundscript.Landing();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag != "Button" && other.tag != "Box" && other.tag != "DialogueTrigger")
        {
            list.Remove(other);
            // With two platforms touched, leaving one leaves Count at 1, so jump stays true.
            if (list.Count == 0)
            {
                jump = false; // This is to prevent double / infinite jumps.
            }
        }
    }
} 
