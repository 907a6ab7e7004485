/*
 * Turns this object into a pressure button that acts on the serialized door object while any
 * collider overlaps the trigger. The door's tag picks the action: "door" disables its
 * BoxCollider2D and sets the Animator's IsOpen, and any other tag drives MovingPlatform.move
 * instead. Colliders that enter are kept in a list, and the button shows spr2 while pressed and
 * spr1 after an exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Button_Script : MonoBehaviour
{
    [SerializeField] private GameObject door; 
    [SerializeField] private Sprite spr1;
    [SerializeField] private Sprite spr2;
    private Animator anim;
    private Color col;
    List<Collider2D> list = new List<Collider2D>();
    // Start is called before the first frame update
    void Start()
    {
        anim = door.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame while the list is non-empty. If two colliders overlap and one
        // leaves, the exit handler closes the door, and the next frame reopens it for the collider
        // that remains.
        if (list.Count != 0 && door.tag == "door")
        {
            door.GetComponent<BoxCollider2D>().enabled = false;
            anim.SetBool("IsOpen", true);
            GetComponent<SpriteRenderer>().sprite = spr2;
        }
        else if(list.Count != 0) 
        {
            door.GetComponent<MovingPlatform>().move = true;
            GetComponent<SpriteRenderer>().sprite = spr2;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (door.tag == "door")
        {
            door.GetComponent<BoxCollider2D>().enabled = false;
            anim.SetBool("IsOpen", true);
        }
        else 
        {
            door.GetComponent<MovingPlatform>().move = true;
        }
        
        list.Add(other);
        GetComponent<SpriteRenderer>().sprite = spr2;
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (door.tag == "door")
        {
            door.GetComponent<BoxCollider2D>().enabled = true;
            anim.SetBool("IsOpen", false);
        }
        else 
        {
            door.GetComponent<MovingPlatform>().move = false;
        }
        // Remove takes out one matching entry, so the list holds the colliders that are still on
        // the pad.
        list.Remove(other);
        GetComponent<SpriteRenderer>().sprite = spr1;
    }
}
