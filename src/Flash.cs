using UnityEngine;

/// <summary>
/// Fades the red overlay's alpha from 0 up to 1 after OnFlash, then snaps it back to 0.
/// </summary>
public class Flash : MonoBehaviour
{
    [SerializeField] private GameObject image; //Red gameobject is passed in as image from the inspector
    [SerializeField] private float speed = 0.5f; // Controls fade in / fade out of the Red Silhouette
    float total; //To adjust alpha value
    bool IsFlash; // To adjust alpha value
    Color tmp; // To access color alpha value

    private void Start()
    {
        tmp = image.GetComponentInChildren<SpriteRenderer>().color;
        // total starts at 0, so the overlay is enabled but invisible.
        tmp.a = total;

        image.GetComponentInChildren<SpriteRenderer>().color = tmp;
        image.GetComponentInChildren<SpriteRenderer>().enabled = true;
    }
    private void Update()
    {
        if (IsFlash)
        {
            // At speed 0.5 a full flash lasts 2 seconds.
            total += Time.deltaTime * speed; // Just adds alpha gradient per frame
        }
        // The reset to 0 hides the overlay the moment the fade completes.
        if (total >= 1) // Stop at alpha 1
        {
            total = 0;
            IsFlash = false;
        }
        tmp.a = total;
        image.GetComponentInChildren<SpriteRenderer>().color = tmp;
    }
    public void OnFlash()
    {
        IsFlash = true;
    }
}
