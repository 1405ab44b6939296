/*
 * Drives the player. Horizontal input sets the velocity each physics step, Space jumps when
 * grounded or resting on a crate, and Left Shift flips gravity for every rigidbody in the scene
 * while grounded. The collision callbacks track ground and crate contacts in isGrounded and jump,
 * which Update reads. Falling below y -10, rising above y 20 or touching a spike reloads the
 * current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 

public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float jumpForce = 7f;
    public float normalGravity = 1f;  
    public float invertedGravity = -1f; 

    private Rigidbody2D rb;
    private Vector2 movement;
    private bool isGrounded = false;
    private bool jump = false;

    private bool gravityInverted = false; 

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = gravityInverted ? invertedGravity : normalGravity;

        // Bodies on objects whose names start with reverse begin with inverted gravity, so a later
        // flip moves them the opposite way from everything else.
        GameObject[] allGameObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject obj in allGameObjects)
        {
            if (obj.name.StartsWith("reverse"))
            {
                Rigidbody2D reverseRb = obj.GetComponent<Rigidbody2D>();
                if (reverseRb != null)
                {
                    reverseRb.gravityScale = invertedGravity;
                }
            }
        }
    }

    void Update()
    {
        // Stored here and applied in FixedUpdate, which replaces the horizontal velocity and keeps
        // the vertical part.
        movement.x = Input.GetAxisRaw("Horizontal");

        if (Input.GetKeyDown(KeyCode.Space) && (isGrounded||jump == true))
        {
            // The impulse follows the player's gravity: when gravity is inverted, the jump pushes
            // downward, away from the surface the player now falls toward.
            float gravityDirection = gravityInverted ? -1 : 1; 
            rb.AddForce(Vector2.up * jumpForce * gravityDirection, ForceMode2D.Impulse);
        }

        if (Input.GetKeyDown(KeyCode.LeftShift) && isGrounded)
        {
            ReverseGravity();
        }
    }

    void FixedUpdate()
    {
        rb.velocity = new Vector2(movement.x * moveSpeed, rb.velocity.y);

        if (transform.position.y < -10f)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        if (transform.position.y > 20f)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    private void ReverseGravity()
    {
        gravityInverted = !gravityInverted;

        Rigidbody2D[] allRigidbodies = FindObjectsOfType<Rigidbody2D>();

        foreach (Rigidbody2D rb in allRigidbodies)
        {
            // Any scale other than invertedGravity, including zero, becomes invertedGravity, so
            // after one flip such bodies swap in step with the player, whose own body is also in
            // this list.
            if (rb.gravityScale == invertedGravity)
            {
                rb.gravityScale = normalGravity;
            }
            else
            {
                rb.gravityScale = invertedGravity;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground"))
        {
            isGrounded = true;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground"))
        {
            isGrounded = true;
        }
        if (collision.collider.CompareTag("crate"))
        {

            jump = true;
        }
        
        if (collision.collider.CompareTag("spike") || collision.collider.CompareTag("redspike"))
        {
            // Here the scene is reloaded by build index, while the fall checks reload it by name.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }


    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ground"))
        {
            isGrounded = false;
        }
        
        if (collision.collider.CompareTag("crate"))
        {

            jump = false;
        }

    }
}
