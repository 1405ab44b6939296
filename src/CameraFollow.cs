/*
 * Keeps a player camera at a fixed offset from the player, and the O key swaps to a separate
 * overview camera; while the overview is active, the player camera stops following.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public Vector3 offset;
    public Camera playerCamera;   
    public Camera overviewCamera;

    private bool isOverviewActive = false;

    void Start()
    {
        // The offset comes from how the scene is laid out and replaces any value set in the
        // inspector.
        offset = playerCamera.transform.position - player.position;
        playerCamera.gameObject.SetActive(true);
        overviewCamera.gameObject.SetActive(false);
        isOverviewActive = false;
    }

    void LateUpdate()
    {
       
        if (!isOverviewActive)
        {
          
            // This runs in LateUpdate, so the camera is placed after every Update call this frame.
            playerCamera.transform.position = player.position + offset;
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            ToggleOverviewCamera();
        }
    }

    private void ToggleOverviewCamera()
    {
        
        isOverviewActive = !isOverviewActive;

        playerCamera.gameObject.SetActive(!isOverviewActive);
        overviewCamera.gameObject.SetActive(isOverviewActive);
    }
}
