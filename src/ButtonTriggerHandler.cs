/*
 * A pressure button that reacts to objects tagged crate entering and leaving its trigger. On entry
 * it flips the sprite renderer and box collider of every scene object whose name starts with
 * invis, and it shows the pressed sprite. On exit it restores those objects to the states recorded
 * on the first entry and shows the default sprite. The originalStates dictionary links the two
 * paths: the toggle fills it, and the revert reads it and then clears it, so each enter-exit pair
 * starts fresh.
 */
using UnityEngine;

public class ButtonTriggerHandler : MonoBehaviour
{
    public SpriteRenderer buttonSpriteRenderer;
    public Sprite defaultSprite;
    public Sprite pressedSprite;

    private bool invisObjectsActive = false;

    private void Start()
    {
        // Puts the button in its unpressed look no matter which sprite the renderer was given in
        // the scene.
        buttonSpriteRenderer.sprite = defaultSprite; 
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("crate"))
        {
            ToggleInvisObjects();

            
            buttonSpriteRenderer.sprite = pressedSprite;

        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("crate"))
        {
            RevertInvisObjects();

            
            buttonSpriteRenderer.sprite = defaultSprite;

           
        }
    }

    private void ToggleInvisObjects()
    {
        
        // Searches the active scene objects on every press, so targets are matched by name at
        // press time and inactive objects are not found.
        GameObject[] allGameObjects = FindObjectsOfType<GameObject>();

        
        foreach (GameObject obj in allGameObjects)
        {
            
            if (obj.name.StartsWith("invis"))
            {
                
                SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
                BoxCollider2D collider = obj.GetComponent<BoxCollider2D>();

                // Objects that lack either component are skipped and never recorded, so the revert
                // never touches them.
                if (spriteRenderer != null && collider != null)
                {
                    
                    // Only the first state seen is stored, so a second crate entering flips the
                    // objects again but the revert still returns renderers and colliders to their
                    // state before any press.
                    if (!originalStates.ContainsKey(obj))
                    {
                        originalStates[obj] = spriteRenderer.enabled;
                    }

                    
                    bool currentState = spriteRenderer.enabled;

                    
                    spriteRenderer.enabled = !currentState;

                    
                    // The collider flips from its own current state, not from the renderer's, so
                    // the two stay in step only if they started in step.
                    collider.enabled = !collider.enabled;

                    
                    Debug.Log((currentState ? "Deactivated" : "Activated") + " GameObject: " + obj.name);
                }
            }
        }

        
        invisObjectsActive = !invisObjectsActive;
    }

    
    private System.Collections.Generic.Dictionary<GameObject, bool> originalStates = new System.Collections.Generic.Dictionary<GameObject, bool>();

    
    /// <summary>
    /// Renderers and colliders go back to the stored state from before the first press, so they
    /// agree again after any number of enters.
    /// </summary>
    private void RevertInvisObjects()
    {
        
        foreach (var entry in originalStates)
        {
            GameObject obj = entry.Key;
            bool originalState = entry.Value;

            
            SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
            BoxCollider2D collider = obj.GetComponent<BoxCollider2D>();

            
            if (spriteRenderer != null && collider != null)
            {
               
                spriteRenderer.enabled = originalState;

                
                collider.enabled = originalState;

                
                Debug.Log("Reverted GameObject: " + obj.name);
            }
        }

        
        // Clearing lets the next press record fresh states, and an exit with nothing recorded
        // changes nothing.
        originalStates.Clear();
    }
}
