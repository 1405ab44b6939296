using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a fresh Level1, builds what its level would hold and runs frames.
/// </summary>
public class ScriptTests
{
    /// <summary>
    /// Input axes are static and outlive a test, so the axis is reset here along with the scene.
    /// </summary>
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
        // The pad is a 1 by 1 trigger at the origin, spanning -0.5 to 0.5 on both axes.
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
    public void CrateOnButtonShowsInvisObjectsUntilItLeaves()
    {
        var (button, bridge) = Button();
        var sign = new GameObject("invisSign").AddComponent<SpriteRenderer>();
        // The player's bottom edge lies on the pad's top from the first frame, yet the bridge must
        // stay hidden. Only a crate counts as pressing the button.
        Box("Player", "Player", 0f, 1f, true);
        var crate = Box("crate", "crate", -5f, 0f, true);
        Engine.Frame();
        Assert.False(bridge.GetComponent<SpriteRenderer>().enabled);
        Assert.Same(button.defaultSprite, button.buttonSpriteRenderer.sprite);
        // At (0, -1) the crate's top edge meets the pad's bottom edge at y -0.5.
        crate.transform.position = new Vector3(0f, -1f);
        Engine.Frame();
        Assert.True(bridge.GetComponent<SpriteRenderer>().enabled);
        Assert.True(bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Same(button.pressedSprite, button.buttonSpriteRenderer.sprite);
        Assert.True(sign.enabled);
        crate.transform.position = new Vector3(-5f, 0f);
        Engine.Frame();
        Assert.False(bridge.GetComponent<SpriteRenderer>().enabled);
        Assert.False(bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Same(button.defaultSprite, button.buttonSpriteRenderer.sprite);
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
        // The camera's start (0, 2, -10) against the player at the origin gives an offset of (0,
        // 2, -10). Moving the player to (3, 1) therefore puts the camera at (3, 3, -10).
        Assert.Equal(new Vector3(3f, 3f, -10f), playerCamera.transform.position);
        Input.PressKey(KeyCode.O);
        Engine.Frame();
        Assert.True(overviewCamera.gameObject.activeSelf);
        Assert.False(playerCamera.gameObject.activeSelf);
        player.transform.position = new Vector3(8f, 1f);
        Engine.Frame();
        // While the overview is on, the player camera is expected to stay where it was, even
        // though the player has moved.
        Assert.Equal(new Vector3(3f, 3f, -10f), playerCamera.transform.position);
        Input.PressKey(KeyCode.O);
        Engine.Frame();
        Assert.True(playerCamera.gameObject.activeSelf);
        Assert.False(overviewCamera.gameObject.activeSelf);
    }

    [Fact]
    public void CrateHittingARedSpikeRespawnsButAPlainSpikeLeavesIt()
    {
        var crate = Box("crate", "crate", 0f, 0f, true);
        crate.AddComponent<CrateCollision>();
        Box("spike", "spike", 5f, -1f);
        Box("redspike", "redspike", -5f, -1f);
        Engine.Frame();
        // At (5, 0) the crate's bottom meets the plain spike's top at y -0.5, and it is expected
        // to stay there.
        crate.transform.position = new Vector3(5f, 0f);
        Engine.Frame();
        Assert.Equal(5f, crate.transform.position.x);
        var body = crate.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(1f, -3f);
        body.angularVelocity = 2f;
        crate.transform.position = new Vector3(-5f, 0f);
        Engine.Frame();
        // The red spike sends the crate back to where it was on its first frame, and its linear
        // and angular velocity are expected to be zeroed.
        Assert.Equal(new Vector3(0f, 0f), crate.transform.position);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(0f, body.angularVelocity);
    }

    [Fact]
    public void PlatformGoesOutAndBackCarryingPlayerAndCrate()
    {
        var platform = Box("Platform", "Untagged", 0f, 0f);
        // The platform is 4 wide and 1 high, and both riders start with their bottoms on its top
        // at y 0.5.
        platform.GetComponent<BoxCollider2D>().size = new Vector2(4f, 1f);
        platform.AddComponent<MovingPlatform>();
        var player = Box("Player", "Player", -1f, 1f, true);
        var crate = Box("crate", "crate", 1f, 1f, true);
        float farthest = 0f;
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            farthest = Math.Max(farthest, platform.transform.position.x);
        }
        float x = platform.transform.position.x;
        // Over 200 frames (4 s) the platform is expected to reach x 5 and be at about x 2.04 at
        // the end. The player and crate should keep their offsets of -1 and +1, showing they were
        // carried.
        Assert.Equal(5f, farthest, 0.01f);
        Assert.Equal(2.04f, x, 0.05f);
        Assert.Equal(x - 1f, player.transform.position.x, 0.01f);
        Assert.Equal(x + 1f, crate.transform.position.x, 0.01f);
    }

    [Fact]
    public void AxisSetsSpeedAndSpaceJumpsFromGroundOrCrateOnly()
    {
        var player = Box("Player", "Player", 0f, 0.5f, true);
        player.AddComponent<PlayerMovement>();
        Box("Ground", "Ground", 0f, -0.5f);
        var body = player.GetComponent<Rigidbody2D>();
        Input.SetAxisRaw("Horizontal", -1f);
        Engine.Frame();
        Engine.Frame();
        // Two frames are run before checking, and an axis of -1 is expected to give a speed of -5.
        Assert.Equal(-5f, body.velocity.x);
        Input.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(7f, body.velocity.y);
        player.transform.position = new Vector3(0f, 5f);
        // At y 5 the player touches nothing, so the next Space is expected to leave velocity y at
        // 7.
        Engine.Frame();
        Input.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(7f, body.velocity.y);
        // The crate at x 1 shares an edge with the player at x 0. A frame is run first so the
        // contact is registered before Space. The jump adds 7 to the remaining 7, giving 14.
        Box("crate", "crate", 1f, 5f, true);
        Engine.Frame();
        Input.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(14f, body.velocity.y);
    }

    [Fact]
    public void LeftShiftOnGroundFlipsEveryBodyAndReverseOnesStayOpposite()
    {
        var player = Box("Player", "Player", 0f, 0.5f, true);
        player.AddComponent<PlayerMovement>();
        Box("Ground", "Ground", 0f, -0.5f);
        var crate = Box("crate", "crate", 5f, 5f, true).GetComponent<Rigidbody2D>();
        var block = new GameObject("reverseBlock").AddComponent<Rigidbody2D>();
        var body = player.GetComponent<Rigidbody2D>();
        Engine.Frame();
        // The reverse block is expected to hold gravity -1 after its first frame, opposite to
        // every other body's 1.
        Assert.Equal(-1f, block.gravityScale);
        Input.PressKey(KeyCode.LeftShift);
        Engine.Frame();
        Assert.Equal(-1f, body.gravityScale);
        // The crate at (5, 5) touches nothing, yet it still flips, so the flip reaches every body
        // and not only grounded ones.
        Assert.Equal(-1f, crate.gravityScale);
        Assert.Equal(1f, block.gravityScale);
        Input.PressKey(KeyCode.Space);
        Engine.Frame();
        // With gravity flipped, a jump from the ground is expected to push down, to -7.
        Assert.Equal(-7f, body.velocity.y);
        player.transform.position = new Vector3(0f, 5f);
        Engine.Frame();
        Input.PressKey(KeyCode.LeftShift);
        Engine.Frame();
        // Off the ground, LeftShift is expected to change nothing.
        Assert.Equal(-1f, body.gravityScale);
    }

    [Fact]
    public void FallingRisingOrTouchingASpikeReloadsTheLevel()
    {
        // The three cases are a player below y -10, one above y 20, and one touching a spike at x
        // 1.
        foreach (var (y, spike) in new[] { (-11f, false), (21f, false), (0.5f, true) })
        {
            Box("Player", "Player", 0f, y, true).AddComponent<PlayerMovement>();
            if (spike) Box("spike", "spike", 1f, 0.5f);
            for (int i = 0; i < 3; i++) Engine.Frame();
            // The level name stays Level1, so what shows the reload is the missing player. The
            // load cleared every object, and nothing rebuilds them.
            Assert.Null(GameObject.FindGameObjectWithTag("Player"));
            Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void LoadMainMenuMakesMenuActive()
    {
        new GameObject("MenuButton").AddComponent<ReturnToMenu>().LoadMainMenu();
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FlagWinsFreezesThePlayerAndMovesOnAfterTwoSeconds()
    {
        // The first pass wins in Level1 and expects Level2. The second runs in that Level2 and
        // expects Menu.
        foreach (var next in new[] { "Level2", "Menu" })
        {
            var player = Box("Player", "Player", 0f, 0.5f, true);
            var win = player.AddComponent<WinTrigger>();
            win.winText = new GameObject("WinText").AddComponent<TextMeshProUGUI>();
            win.instrText = new GameObject("InstrText").AddComponent<TextMeshProUGUI>();
            var body = player.GetComponent<Rigidbody2D>();
            body.velocity = new Vector2(3f, 2f);
            Box("Flag", "flag", 1f, 0.5f);
            Engine.Frame();
            Assert.True(win.winText.gameObject.activeSelf);
            Assert.False(win.instrText.gameObject.activeSelf);
            Assert.Equal(Vector2.zero, body.velocity);
            Assert.Equal(RigidbodyConstraints2D.FreezePosition, body.constraints);
            // After 96 frames (1.92 s) the player must still exist. By 106 frames (2.12 s) the
            // next scene must be active, and the kept body must be freed back to FreezeRotation.
            for (int i = 0; i < 95; i++) Engine.Frame();
            Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
            for (int i = 0; i < 10; i++) Engine.Frame();
            Assert.Equal(next, SceneManager.GetActiveScene().name);
            Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
        }
    }

    [Fact]
    public void RReloadsTheLevelOnlyOnceWon()
    {
        var player = Box("Player", "Player", 0f, 0.5f, true);
        var win = player.AddComponent<WinTrigger>();
        win.winText = new GameObject("WinText").AddComponent<TextMeshProUGUI>();
        win.instrText = new GameObject("InstrText").AddComponent<TextMeshProUGUI>();
        var flag = Box("Flag", "flag", 5f, 0.5f);
        Engine.Frame();
        // With the flag at x 5 the game is not won, so R must not reload. Two frames are run
        // because a load only completes in the frame after the request.
        Input.PressKey(KeyCode.R);
        Engine.Frame();
        Engine.Frame();
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
        // At x 1 the flag shares an edge with the player at x 0, which wins the level before R is
        // pressed.
        flag.transform.position = new Vector3(1f, 0.5f);
        Engine.Frame();
        Input.PressKey(KeyCode.R);
        Engine.Frame();
        Engine.Frame();
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }
}
