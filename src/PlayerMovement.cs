using UnityEngine;

public class PlayerMovement : MonoBehaviour // Basic player movement
{
    [SerializeField] private float speed = 10f;
    [SerializeField] private float jumpForce = 10f;
    public Vector2 velocity;
    public bool CanMove = true;
    Rigidbody2D rb;
    public bool isDead;
    public bool idle;
    Animator anim;
    Collision2D platform;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponentInChildren<Animator>();
        // Shares this Animator so the ground sensor can clear IsJumping on landing.
        GetComponentInChildren<Can_Jump>().anim = anim;
        velocity.x = Input.GetAxisRaw("Horizontal") * speed;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (CanMove)
        {
            anim.SetBool("IsTimeTraveling", false);
            velocity.x = Input.GetAxisRaw("Horizontal") * speed;

            // Only Can_Jump refills jump, on landing, so each ground contact allows one jump.
            if (Input.GetKeyDown(KeyCode.Space) && GetComponentInChildren<Can_Jump>().jump) //Jump only once
            {
                velocity.y = jumpForce;
                anim.SetBool("IsJumping", true);
                GetComponentInChildren<Can_Jump>().jump = false;
                
            }
            else        
            {
                // Keeps the vertical speed from physics, since the whole velocity is written
                // below.
                velocity.y = rb.velocity.y;
            }
            bool isRunning = Mathf.Abs(velocity.x) > 0f;
            anim.SetBool("IsRunning", isRunning);

            rb.velocity = velocity; // Move the player

            if (velocity.x < 0f) // Face same direction that the player moves
            {
                // A negative x scale mirrors the sprite. The magnitude 5 is also hardcoded in
                // TimePlayback, so both must change together.
                transform.localScale = new Vector3(-5f, 5f, 1f);
            }
            else if (velocity.x > 0f)
            {
                transform.localScale = new Vector3(5f, 5f, 1f);
            }    

        }

        // When CanMove is false the idle blocks run last, so IsTimeTraveling ends up as !idle
        // unless isDead.
        anim.SetBool("IsDead", isDead);

        if (!CanMove && !isDead)
        {
            velocity.x = 0f;
            velocity.y = rb.velocity.y;
            anim.SetBool("IsRunning", false);
            anim.SetBool("IsTimeTraveling", true);
            rb.velocity = velocity;
        }

        if (!CanMove && isDead)
        {
            velocity.x = 0f;
            velocity.y = rb.velocity.y;
            anim.SetBool("IsRunning", false);
            anim.SetBool("IsTimeTraveling", false);
            rb.velocity = velocity;
        }

        // Horizontal movement is zeroed while frozen, but the vertical speed is kept so the body
        // still falls.
        if (!CanMove && !idle && !isDead)
        {
            velocity.x = 0f;
            velocity.y = rb.velocity.y;
            anim.SetBool("IsRunning", false);
            anim.SetBool("IsTimeTraveling", true);
            rb.velocity = velocity;
        }

        if (!CanMove && idle)
        {
            velocity.x = 0f;
            velocity.y = rb.velocity.y;
            anim.SetBool("IsRunning", false);
            anim.SetBool("IsTimeTraveling", false);
            rb.velocity = velocity;
        }

        // Added after this frame's velocity is set, so the player rides along with the platform
        // horizontally.
        if (platform != null)
        {
            Vector2 moving = new Vector2(platform.rigidbody.velocity.x, 0f);
            rb.velocity = rb.velocity + moving;
        }

        anim.SetFloat("height", rb.velocity.y);

    }

    /// <summary>
    /// Clones read this so replayed jumps use the player's force.
    /// </summary>
    public float GetCurrentJumpForce()
    {
        return jumpForce;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Holds only the latest platform. Leaving any platform clears it.
        if (other.transform.tag == "Moving Platform") //When the player lands on a platform, the platform's velocity changes player's velocity manually because the player's rigidbody is disabled
        {
            platform = other;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.transform.tag == "Moving Platform")
        {
            platform = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "DialogueTrigger") //First dialogue trigger area
        {
            collision.GetComponent<DialogueTrigger>().TriggerDialogue();
        }
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "DialogueTrigger")
        {
            collision.GetComponent<DialogueTrigger>().EndDialogue(); //To prevent player from jumping when dialogue is ongoing, because it will end conversation.
        }
    }
} 
