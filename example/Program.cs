// The start: plays the engine's part. It builds the levels the scenes would hold, reads the
// player's input from standard input and runs the stand-in engine's frames.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Level keeps no state of its own: the scene lives in Engine's static lists, which every new
/// GameObject joins. Start must therefore run before Play, and Play rebuilds through Load whenever
/// a frame changes the level.
/// </summary>
public static class Level
{
    // A clean scene with the given level built.
    public static void Start(int level)
    {
        // Reset comes first because it clears the object list and sets the clock to 0, so anything
        // built before it would be dropped.
        Engine.Reset(level);
        Load(level);
    }

    // Builds level 0 (the ship) or 1 (the ending); false for a level with no scene.
    public static bool Load(int level)
    {
        if (level == 0) Ship();
        else if (level == 1) Ending();
        else return false;
        return true;
    }

    // One line: an optional frame count (default 1), then the held buttons and keys and the
    // Axis=value settings, comma-separated. False when the game loads a level with no scene.
    public static bool Play(string line)
    {
        // Splits on the first space only. "3 Fire1, Horizontal=0.5" gives a count of 3 and the
        // text after it. "Fire1, Jump" has no number in front, so it is read whole for one frame.
        // A bare "5" runs 5 frames with nothing held.
        string[] words = line.Trim().Split(' ', 2);
        bool counted = int.TryParse(words[0], out int frames);
        string inputs = counted ? (words.Length > 1 ? words[1] : "") : line;
        // Each line replaces the whole input state, so anything it leaves out is released. Step
        // snapshots the held set each frame, so a name gives GetButtonDown only on the first frame
        // after a line without it.
        Input.held.Clear();
        Input.axes.Clear();
        foreach (string item in inputs.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            // An item with exactly one '=' sets an axis, as in "Horizontal=-1", and any other item
            // becomes a held name. A value float.Parse cannot read throws and ends the program.
            string[] axis = item.Split('=');
            if (axis.Length == 2) Input.axes[axis[0].Trim()] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else Input.held.Add(item);
        }
        // A count of 0 or below runs no frame, and the next line clears the input again, so such a
        // line changes nothing.
        for (int i = 0; i < (counted ? frames : 1); i++)
        {
            // The level is read before each Step because Application.LoadLevel only records the
            // request and Step carries it out at its end, removing every object. The new scene
            // must be built here before the next frame. An unknown level makes Load return false,
            // which skips the remaining count and ends Main's loop. Time keeps running across the
            // change.
            int level = Application.loadedLevel;
            Engine.Step();
            if (Application.loadedLevel != level && !Load(Application.loadedLevel)) return false;
        }
        return true;
    }

    /// <summary>
    /// The parent is set before the local pose, so x, y and z are relative to it: the gun at (0.2,
    /// -0.34, 0.5) sits right of, below and ahead of the camera. A null parent leaves the object at
    /// the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float z, string tag = null)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localRotation = Quaternion.identity;
        return g;
    }

    static GameObject Box(GameObject g, float size = 1, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return g;
    }

    static void Say(GameObject g, int id) => g.AddComponent<AaiscMessage>().gameObjectID = id;

    /// <summary>
    /// Used for both the player's camera and the EMU's, which share one projectile template and one
    /// gun object. The crosshair sits 1.5 units ahead along the camera's local z.
    /// </summary>
    static PlayerInput Eyes(GameObject camera, GameObject projectile, GameObject gun)
    {
        camera.AddComponent<Camera>();
        var input = camera.AddComponent<PlayerInput>();
        input.crossHair = Make(camera.name + " crosshair", camera, 0, 0, 1.5f).transform;
        input.projectilePrefab = projectile.GetComponent<Projectile>();
        input.gun = gun;
        return input;
    }

    static void Ship()
    {
        // The projectile is a root-level template left inactive, so Step runs none of its scripts
        // and Physics neither moves nor collides it.
        var projectile = Box(Make("projectile", null, 0, 0, 0, "projectile"), 0.2f);
        projectile.AddComponent<Projectile>();
        projectile.AddComponent<Rigidbody>();
        projectile.SetActive(false);

        var root = Make("AAISC", null, 0, 0, 0);
        root.AddComponent<AudioSource>();
        var game = root.AddComponent<GameController>();
        game.c64style = new GUIStyle();
        game.subtitles = new[] { "", "Where is everybody?", "I should find the engine room.", "The ship is damaged." };

        var player = Box(Make("player", root, 0, 0, 0, "Player"));
        player.layer = 8;
        player.AddComponent<Rigidbody>();
        player.AddComponent<FPSInputController>();
        player.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
        var controller = player.AddComponent<PlayerController>();
        controller.firstAirLock = Make("air lock 1", root, 0, 0, 0.5f);
        controller.secondAirLock = Make("air lock 2", root, -1, -2, 0);
        player.AddComponent<AudioSource>();
        var steps = player.AddComponent<FootStep>();
        steps.leftStep = Make("left step", player, 0, 0, 0).AddComponent<AudioSource>();
        steps.rightStep = Make("right step", player, 0, 0, 0).AddComponent<AudioSource>();
        var camera = Make("camera", player, 0, 0, 0);
        camera.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
        var gun = Make("gun", camera, 0.2f, -0.34f, 0.5f);
        gun.AddComponent<AudioSource>();
        gun.SetActive(false);
        Eyes(camera, projectile, gun);
        // An inactive player also holds back its camera, gun and step sounds, so none of their
        // scripts run until something activates it. The menu receives the reference.
        player.SetActive(false);
        Make("menu", root, 0, 0, 0).AddComponent<Menu>().player = player;

        var help = Make("help text", root, 0, 0, 0);
        help.AddComponent<GUIText>().text = "Walk: WASD, look: mouse, use: E/mouse2, fire: mouse1, help: H";
        help.AddComponent<HelpText>();

        var emu = Box(Make("EMU", root, -5, 0, 0, "vehicle"));
        // A 90-degree turn about y points the EMU's forward (0, 0, 1) along +x. The second dock
        // copies that turn but, as a root object, does not follow the EMU.
        emu.transform.rotation = Quaternion.Euler(0, 90, 0);
        emu.AddComponent<Rigidbody>();
        emu.AddComponent<AudioSource>().enabled = false;
        emu.AddComponent<ParticleSystem>();
        var unit = emu.AddComponent<EMU>();
        unit.burst = Make("burst", emu, 0, 0, 0).AddComponent<AudioSource>();
        unit.secondDock = Make("second dock", root, -5.5f, -2, 0);
        unit.secondDock.transform.rotation = emu.transform.rotation;
        var emuCamera = Make("EMU camera", emu, 0, 0, 0);
        Eyes(emuCamera, projectile, gun).thisEmu = true;
        emuCamera.AddComponent<DebugGUI>().seedRect = new Rect(10, 100, 300, 20);
        emuCamera.SetActive(false);
        unit.playerCamera = emuCamera;

        Box(Make("dock 1", root, -2, 0, 0, "emuTrigger1"));
        Box(Make("dock 2", root, -3.5f, -2, 0, "emuTrigger2"));
        var door = Make("door", root, 0, 0, 2);
        door.AddComponent<Door>().securityLevel = 1;
        door.AddComponent<AudioSource>();
        var leaf = Box(Make("door leaf", door, 0, 0, 0, "door"));
        leaf.AddComponent<Animation>();
        // On the leaf, where PlayerInput's parent-first look-up passes it by, so "Access denied" shows.
        Say(leaf, 2);
        var outer = Make("outer door", root, -3.5f, 0, 0);
        outer.AddComponent<Door>();
        Say(outer, 3);
        Box(Make("outer door leaf", outer, 0, 0, 0, "airlockDoorOuter")).AddComponent<Animation>();
        Box(Make("keycard", root, 2, 0, 0, "key"), 0.5f);
        Box(Make("keyboard", root, 1.5f, 0, 1.5f, "keyboard"));
        Box(Make("gun pickup", root, 1.5f, 0, -1.5f, "gun"), 0.5f);
        var terminal = Make("terminal", root, 0, 0, -2);
        Say(terminal, 1);
        Box(Make("screen", terminal, 0, 0, 0, "aaisc"));
        var scanner = Make("scanner", root, -1.5f, 0, -1.5f);
        Say(scanner, 0);
        var broken = Box(Make("broken unit", scanner, 0, 0, 0, "carryable"), 0.5f);
        broken.AddComponent<Rigidbody>();
        Box(Make("new unit", root, -3.5f, 2, 0, "carryable"), 0.5f).AddComponent<Rigidbody>();
        var holder = Box(Make("unit holder", root, -3.5f, 4, 0), 1, true).AddComponent<UnitHolder>();
        holder.brokenUnit = broken;
        holder.playerInput = emuCamera;

        var glass = Box(Make("glass", root, 0, 0, 6), 2, true);
        glass.AddComponent<Glass>();
        glass.AddComponent<MeshRenderer>();
        glass.AddComponent<AudioSource>();
        glass.AddComponent<ParticleSystem>();
        Box(Make("plant room", root, 6, 0, 0), 2, true).AddComponent<PlantRoom>();
        var light = Make("light", root, 0, 3, 0);
        light.AddComponent<Light>();
        light.AddComponent<PulseLight>();
        var wave = Make("wave", root, 0, -6, 0);
        wave.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1) };
        wave.AddComponent<SinusCurveModifier>();
    }

    static void Ending()
    {
        // The 2-unit trigger spans z from -1 to 1, and the body's 1-unit box moves 0.2 per frame
        // from z = -50. They first overlap once z passes -1.5, after 243 frames, so End is told at
        // time 4.86.
        var end = Box(Make("end", null, 0, 0, 0), 2, true);
        var body = Box(Make("body", null, 0, 0, -50));
        body.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        body.AddComponent<AudioSource>().Play();
        var camera = Make("camera", body, 0, 0, 0);
        camera.AddComponent<Camera>();
        end.AddComponent<End>().player = camera;
    }
}

static class Program
{
    static void Main(string[] args)
    {
        // The first argument picks the level, 0 by default. Start ignores Load's result, so any
        // number other than 0 or 1 leaves an empty scene, and a non-number makes int.Parse throw.
        Level.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        // Reads until standard input ends or a line's frames load a level with no scene.
        while ((line = Console.ReadLine()) != null && Level.Play(line)) { }
    }
}
