using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform target; // Get the transform of the player through the Inspector
    [SerializeField, Range(0f, 1f)] private float smoothing; //How closely the camera will follow behind the player
    [SerializeField] private Vector3 offset; // How high / left or right camera moves in regard to the player
    [SerializeField] private float maxX;
    [SerializeField] private float minX;

    private void LateUpdate()
    {
        // Inside (minX, maxX) the camera eases toward the player. At or past either bound it stops
        // scrolling horizontally.
        if (target.position.x > minX && target.position.x < maxX) //Finite scroll
        {
            // smoothing is the share of the gap closed each frame. 0.1 closes 10% and 1 snaps
            // straight to the target.
            transform.position = Vector3.Lerp(transform.position, target.position + offset, smoothing);
        }
        else
        {
            Vector3 pos = new Vector3(transform.position.x, target.position.y + offset.y, offset.z); //Locks horizontal camera, still keeps vertical scrolling. Primary usage is in ending scene animation.
            transform.position = Vector3.Lerp(transform.position, pos, smoothing);
        }
    }
}
