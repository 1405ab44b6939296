/*
 * Sends a crate back to where it started whenever it hits an object tagged redspike.
 */
using UnityEngine;

public class CrateCollision : MonoBehaviour
{
    private Vector3 initialPosition;

    private void Start()
    {
        
        initialPosition = transform.position;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        
        if (collision.gameObject.CompareTag("redspike"))
        {
           
            Respawn();
        }
    }

    private void Respawn()
    {
        transform.position = initialPosition;

       
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // Clearing the velocity stops the crate from carrying a fall or a push out of the
            // respawn point.
            rb.velocity = Vector2.zero;          
            rb.angularVelocity = 0f;  
        }
    }
}
