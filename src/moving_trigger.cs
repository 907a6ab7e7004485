using UnityEngine;

public class moving_trigger : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Moves left at one unit per second regardless of frame rate.
        Vector3 movement = new Vector3(Time.deltaTime * -1f, 0f, 0f);
        transform.position += movement;
    }
}
