using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: builds each level the way its scene would, then plays one pass through Level1,
/// placing bodies where the physics engine would and printing what the scripts changed.
/// </summary>
public static class Program
{
    /// <summary>
    /// Build overwrites these on every non-Menu load, so a lambda run after a reload reads the new
    /// objects, not the ones the load cleared.
    /// </summary>
    static GameObject player, crate, bridge, reverseBlock, platform, overview, winText, instrText;
    static SpriteRenderer buttonRenderer;
    static ReturnToMenu menuButton;

    /// <summary>
    /// A GameObject adds itself to the engine's object list in its constructor, so making one is
    /// enough for it to take part in frames.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y);
        return obj;
    }

    /// <summary>
    /// Menu gets no objects. Every other scene, Level2 included, gets this same layout.
    /// </summary>
    static void Build(Scene scene)
    {
        if (scene.name == "Menu") return;
        player = Make("Player", 0f, 0.5f, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<PlayerMovement>();
        var win = player.AddComponent<WinTrigger>();
        win.winText = (winText = Make("WinText")).AddComponent<TextMeshProUGUI>();
        win.instrText = (instrText = Make("InstrText")).AddComponent<TextMeshProUGUI>();
        // The ground is 60 wide and centred at x 0, so it spans x -30 to 30 with its top at y 0.
        // The player's default 1 by 1 box at y 0.5 has its bottom at y 0, and a shared edge counts
        // as touching.
        Make("Ground", 0f, -0.5f, "Ground").AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);
        crate = Make("Crate", 3f, 0.5f, "crate");
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<BoxCollider2D>();
        crate.AddComponent<CrateCollision>();
        // The pad spans y 0 to 0.5. A 1 by 1 crate centred at (6, 1) has its bottom at 0.5 and so
        // touches the pad's top, while at (6, 3) it is clear.
        var button = Make("Button", 6f, 0.25f);
        var pad = button.AddComponent<BoxCollider2D>();
        pad.isTrigger = true;
        pad.size = new Vector2(1f, 0.5f);
        var handler = button.AddComponent<ButtonTriggerHandler>();
        handler.buttonSpriteRenderer = buttonRenderer = button.AddComponent<SpriteRenderer>();
        handler.defaultSprite = new Sprite { name = "up" };
        handler.pressedSprite = new Sprite { name = "pressed" };
        bridge = Make("invisBridge", 10f, 3f);
        bridge.AddComponent<SpriteRenderer>().enabled = false;
        bridge.AddComponent<BoxCollider2D>().enabled = false;
        (reverseBlock = Make("reverseBlock", 20f, 5f)).AddComponent<Rigidbody2D>();
        platform = Make("MovingPlatform", -10f, 2f);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(3f, 0.5f);
        platform.AddComponent<MovingPlatform>();
        Make("Spike", 15f, 0.5f, "spike").AddComponent<BoxCollider2D>();
        Make("RedSpike", -5f, 0.5f, "redspike").AddComponent<BoxCollider2D>();
        Make("Flag", 25f, 0.5f, "flag").AddComponent<BoxCollider2D>();
        var follow = Make("CameraRig").AddComponent<CameraFollow>();
        follow.player = player.transform;
        follow.playerCamera = Make("PlayerCamera").AddComponent<Camera>();
        // The player camera sits 2.5 above the player and at z -10.
        follow.playerCamera.transform.position = new Vector3(0f, 2.5f, -10f);
        follow.overviewCamera = (overview = Make("OverviewCamera", 10f, 5f)).AddComponent<Camera>();
        menuButton = Make("MenuButton").AddComponent<ReturnToMenu>();
    }

    /// <summary>Runs the frames of one step and prints what it changed.</summary>
    static void Step(string what, int frames, Func<string> shown)
    {
        // Each frame advances Time.time by 0.02, so a step's frame count sets how much game time
        // passes.
        for (int i = 0; i < frames; i++) Engine.Frame();
        Console.WriteLine(what + ": " + shown());
    }

    static string Gravity() => $"gravity player {player.GetComponent<Rigidbody2D>().gravityScale}, reverseBlock {reverseBlock.GetComponent<Rigidbody2D>().gravityScale}";
    static string Bridge() => $"invisBridge shown {bridge.GetComponent<SpriteRenderer>().enabled}, solid {bridge.GetComponent<BoxCollider2D>().enabled}, button {buttonRenderer.sprite.name}";
    static string At(GameObject obj) => $"{obj.name} at ({obj.transform.position.x:0.##}, {obj.transform.position.y:0.##})";

    public static void Main()
    {
        // The order sets the build indices: Menu 0, Level1 1, Level2 2.
        SceneManager.scenesInBuild = new[] { "Menu", "Level1", "Level2" };
        // Build must be subscribed before the load, because the load is carried out and
        // sceneLoaded raised inside the next frame.
        SceneManager.sceneLoaded += Build;
        // LoadScene only records the pending scene. Nothing exists until the first Step runs a
        // frame.
        SceneManager.LoadScene("Level1");
        Step("Level1 starts", 1, () => $"win text shown {winText.activeSelf}, " + Gravity());
        Input.SetAxisRaw("Horizontal", 1f);
        Step("hold right", 3, () => $"player velocity x {player.GetComponent<Rigidbody2D>().velocity.x}");
        // An axis keeps its value until set again, so it is put back to 0 before the next steps.
        Input.SetAxisRaw("Horizontal", 0f);
        // A pressed key counts for the next frame only and is cleared at that frame's end.
        Input.PressKey(KeyCode.Space);
        Step("Space on the ground", 1, () => $"player velocity y {player.GetComponent<Rigidbody2D>().velocity.y}");
        Input.PressKey(KeyCode.LeftShift);
        Step("LeftShift", 1, Gravity);
        Input.PressKey(KeyCode.O);
        Step("O", 1, () => $"overview camera active {overview.activeSelf}");
        Input.PressKey(KeyCode.O);
        Step("O again", 1, () => $"overview camera active {overview.activeSelf}");
        // Bodies never move by themselves here, so the crate is placed by hand to make and break
        // the contact with the pad.
        crate.transform.position = new Vector3(6f, 1f);
        Step("crate on the button", 1, Bridge);
        crate.transform.position = new Vector3(6f, 3f);
        Step("crate lifted off", 1, Bridge);
        // The red spike spans y 0 to 1. A crate centred at y 1.5 has its bottom at 1, so the two
        // touch.
        crate.transform.position = new Vector3(-5f, 1.5f);
        Step("crate on the red spike", 1, () => At(crate));
        // The platform's top is at 2 + 0.25 = 2.25. A player centred 0.75 above has its bottom at
        // 2.25, resting on it.
        player.transform.position = platform.transform.position + new Vector3(0f, 0.75f);
        string from = At(player);
        // 25 frames of 0.02 s are half a second of game time.
        Step("player on the moving platform", 25, () => $"{from} carried to x {player.transform.position.x:0.##}");
        player.transform.position = new Vector3(0f, -11f);
        Step("player falls below -10", 2, () => $"{SceneManager.GetActiveScene().name} built anew, " + At(player));
        // The flag spans x 24.5 to 25.5 and the player at x 24 spans 23.5 to 24.5, so they share
        // an edge.
        player.transform.position = new Vector3(24f, 0.5f);
        Step("player touches the flag", 1, () => $"win text shown {winText.activeSelf}, instructions shown {instrText.activeSelf}");
        // 102 frames are 2.04 s, a little over two seconds after the flag was touched.
        Step("two seconds later", 102, () => SceneManager.GetActiveScene().name + " active");
        menuButton.LoadMainMenu();
        Step("MenuButton clicked", 1, () => SceneManager.GetActiveScene().name + " active");
    }
}
