using UnityEngine;

public class Dark_Figure_Script : MonoBehaviour
{
    private float timer;
    [SerializeField] private float speed;
    private Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Walks left for the one second between 7 and 8 seconds after load, otherwise stands
        // still.
        Vector2 velocity = new Vector2();

        timer += Time.deltaTime;
        if (timer > 7f && timer < 8f)
        {
            velocity.x = -1f * speed;
            GetComponent<Animator>().SetBool("IsWalking", true);
        }
        else
        {
            velocity.x = 0f * speed;
            GetComponent<Animator>().SetBool("IsWalking", false);
        }
        // Overwrites the full velocity each frame, including y, so gravity never accumulates.
        rb.velocity = velocity;
    }
}
