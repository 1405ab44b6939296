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

    /// <summary>A button pad with its handler, and a hidden invisBridge.</summary>
    static (ButtonTriggerHandler, GameObject) Button()
    {
        var pad = Box("Button", "Untagged", 0f, 0f);
        pad.GetComponent<BoxCollider2D>().isTrigger = true;
        var button = pad.AddComponent<ButtonTriggerHandler>();
        button.buttonSpriteRenderer = pad.AddComponent<SpriteRenderer>();
        button.defaultSprite = new Sprite();
        button.pressedSprite = new Sprite();
        var bridge = Box("invisBridge", "Untagged", 5f, 5f);
        bridge.AddComponent<SpriteRenderer>().enabled = false;
        bridge.GetComponent<BoxCollider2D>().enabled = false;
        return (button, bridge);
    }

    [Fact]
    public void FirstOfTwoCratesLeavingRestoresRendererAndCollider()
    {
        var (_, bridge) = Button();
        var first = Box("crate", "crate", 0f, 1f, true);
        Engine.Frame();
        Box("crate", "crate", 0f, -1f, true);
        Engine.Frame();
        first.transform.position = new Vector3(-5f, 5f);
        Engine.Frame();
        Assert.False(bridge.GetComponent<SpriteRenderer>().enabled);
        Assert.False(bridge.GetComponent<BoxCollider2D>().enabled);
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
