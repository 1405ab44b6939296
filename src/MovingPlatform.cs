/*
 * Moves a platform back and forth along the x axis, between its start position and a point
 * moveDistance to the right. It carries touching objects tagged Player or crate by adding the
 * platform's per-frame displacement to their positions. Elapsed time drives each leg; when a leg
 * finishes, the endpoints swap and the timer restarts.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float moveSpeed = 2f;     
    public float moveDistance = 5f;  

    private Vector3 startPosition;
    private Vector3 targetPosition;
    private float journeyLength;     
    private float startTime;     

    private Vector3 previousPosition;   
    private BoxCollider2D platformCollider; 

    void Start()
    {
        startPosition = transform.position;
        targetPosition = startPosition + new Vector3(moveDistance, 0f, 0f); 
        journeyLength = Vector3.Distance(startPosition, targetPosition);
        startTime = Time.time;
        previousPosition = transform.position;  

       
        platformCollider = GetComponent<BoxCollider2D>();
        if (platformCollider == null)
        {
            Debug.LogError("BoxCollider2D missing from the platform!");
        }
    }

    void Update()
    {
        
        // Gives the fraction of the current leg covered. With moveSpeed 2 and moveDistance 5, a
        // leg takes 2.5 seconds, so 1.25 seconds in gives 0.5 and the platform sits halfway.
        float moveProgress = (Time.time - startTime) * moveSpeed / journeyLength;

        if (moveProgress <= 1f)
        {
            transform.position = Vector3.Lerp(startPosition, targetPosition, moveProgress);
        }
        else
        {
           
            // The position is not updated on the frame a leg ends; swapping the endpoints makes
            // the next leg run back toward where this one began.
            Vector3 temp = startPosition;
            startPosition = targetPosition;
            targetPosition = temp;
            startTime = Time.time;
            journeyLength = Vector3.Distance(startPosition, targetPosition);
        }

       
        Vector3 deltaPosition = transform.position - previousPosition;

       
        Collider2D[] objectsOnPlatform = Physics2D.OverlapBoxAll(platformCollider.bounds.center, platformCollider.bounds.size, 0f);

        foreach (Collider2D obj in objectsOnPlatform)
        {
            
            if ((obj.CompareTag("Player") || obj.CompareTag("crate")) && obj.IsTouching(platformCollider))
            {
                obj.transform.position += deltaPosition; 
            }
        }

       
        // Stored after the carrying step so that the next frame's delta covers only that frame's
        // platform movement.
        previousPosition = transform.position;
    }

    void OnDrawGizmos()
    {
       
        if (platformCollider != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(platformCollider.bounds.center, platformCollider.bounds.size);
        }
    }

}
