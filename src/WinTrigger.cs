/*
 * On contact with an object tagged flag, shows the win text, hides the instructions and freezes
 * the player in place. After two seconds it loads the next scene in build order, or Menu after the
 * last scene. Until that load, R reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class WinTrigger : MonoBehaviour
{
    public TextMeshProUGUI winText;
    public TextMeshProUGUI instrText;

    bool pressR = false;

    private Rigidbody2D playerRigidbody;

    void Start()
    {
        winText.gameObject.SetActive(false);
        // Needs an object tagged Player in the scene; the check below only covers a missing
        // Rigidbody2D.
        playerRigidbody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
        if (playerRigidbody == null)
        {
            Debug.LogError("No Rigidbody2D found on the Player!");
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R) && pressR == true)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("flag"))
        {
            winText.gameObject.SetActive(true);
            instrText.gameObject.SetActive(false);
            pressR = true;
            if (playerRigidbody != null)
            {
                playerRigidbody.velocity = Vector2.zero;
                playerRigidbody.constraints = RigidbodyConstraints2D.FreezePosition;
            }
            Invoke("LoadNextLevel", 2f);
        }
    }

    private void LoadNextLevel()
    {
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

        if (playerRigidbody != null)
        {
            playerRigidbody.constraints = RigidbodyConstraints2D.None;
            // The second assignment replaces the first, so only rotation stays frozen and the
            // player can move again.
            playerRigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        // With three scenes in the build, indexes 0 and 1 advance to the next scene and index 2
        // goes to Menu.
        if (currentSceneIndex < SceneManager.sceneCountInBuildSettings - 1)
        {
            SceneManager.LoadScene(currentSceneIndex + 1);
            Debug.Log("here");
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }


    }
    
    
}
