using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one object. If it is tagged "door" it drives the door's collider and animator, otherwise
/// the MovingPlatform on it. The door starts open.
/// </summary>
public class ReverseButton_Script : MonoBehaviour
{
    [SerializeField] private GameObject door; // boxcollider2d: reverse_button
    [SerializeField] private Sprite spr1;
    [SerializeField] private Sprite spr2;
    Animator anim;
    Color col;
    /// <summary>
    /// Every collider on the button. While any remain, Update re-applies the pressed state every
    /// frame.
    /// </summary>
    List<Collider2D> list = new List<Collider2D>();

    // Start is called before the first frame update
    void Start()
    {
        anim = door.GetComponent<Animator>();
        door.GetComponent<BoxCollider2D>().enabled = false;
        anim.SetBool("IsOpen", true);
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is re-applied each frame because one body leaving runs OnTriggerExit2D and releases
        // the door even if another body still stands here.
        if (list.Count != 0 && door.tag == "door")
        {
            door.GetComponent<BoxCollider2D>().enabled = true;
            anim.SetBool("IsOpen", false);
            GetComponent<SpriteRenderer>().sprite = spr2;
        }
        else if (list.Count != 0)
        {
            door.GetComponent<MovingPlatform>().move = true;
            GetComponent<SpriteRenderer>().sprite = spr2;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (door.tag == "door")
        {
            door.GetComponent<BoxCollider2D>().enabled = true; //Turns on door's boxcollider2d
            anim.SetBool("IsOpen", false); //Animator goes to _close state
        }
        else
        {
            door.GetComponent<MovingPlatform>().move = true; //Moving platform works
        }
        list.Add(other);

        GetComponent<SpriteRenderer>().sprite = spr2; //Turns to button_pressed image
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (door.tag == "door")
        {
            door.GetComponent<BoxCollider2D>().enabled = false; //Turns off door's boxcollider2d
            anim.SetBool("IsOpen", true); // Animator goes back to _open state
        }
        else
        {
            door.GetComponent<MovingPlatform>().move = false; //Moving platform stops.
        }
        // Removes only this collider, so Update presses the button again next frame if others
        // remain.
        list.Remove(other);

        GetComponent<SpriteRenderer>().sprite = spr1; //Turns back to normal image
    }
}
