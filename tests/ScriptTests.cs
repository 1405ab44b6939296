using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a fresh Level1, builds what its level would hold and runs frames.
/// </summary>
public class ScriptTests
{
    public ScriptTests()
    {
        SceneManager.scenesInBuild = new[] { "Menu", "Level1", "Level2" };
        SceneManager.LoadScene("Level1");
        Engine.Frame();
        Input.SetAxisRaw("Horizontal", 0f);
    }

    /// <summary>An object with a 1 by 1 box collider, and a body where asked.</summary>
    static GameObject Box(string name, string tag, float x, float y, bool body = false)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<BoxCollider2D>();
        if (body) obj.AddComponent<Rigidbody2D>();
        return obj;
    }

    [Fact]
    public void CameraKeepsItsOffsetAndOTogglesTheOverview()
    {
        var player = Box("Player", "Player", 0f, 0f, true);
        var playerCamera = new GameObject("PlayerCamera").AddComponent<Camera>();
        playerCamera.transform.position = new Vector3(0f, 2f, -10f);
        var overviewCamera = new GameObject("OverviewCamera").AddComponent<Camera>();
        var follow = new GameObject("CameraRig").AddComponent<CameraFollow>();
        follow.player = player.transform;
        follow.playerCamera = playerCamera;
        follow.overviewCamera = overviewCamera;
        Engine.Frame();
        player.transform.position = new Vector3(3f, 1f);
        Engine.Frame();
        Assert.Equal(new Vector3(3f, 3f, -10f), playerCamera.transform.position);
        Input.PressKey(KeyCode.O);
        Engine.Frame();
        Assert.True(overviewCamera.gameObject.activeSelf);
        Assert.False(playerCamera.gameObject.activeSelf);
        player.transform.position = new Vector3(8f, 1f);
        Engine.Frame();
        Assert.Equal(new Vector3(3f, 3f, -10f), playerCamera.transform.position);
        Input.PressKey(KeyCode.O);
        Engine.Frame();
        Assert.True(playerCamera.gameObject.activeSelf);
        Assert.False(overviewCamera.gameObject.activeSelf);
    }
}
