/*
 * Drives the game through scripted input lines and checks what it prints, where its objects end
 * up, and the state of their components. Play sends the console to a fresh StringWriter, feeds
 * each line to Level.Play, and returns the captured text. Started resets level 0 and presses Jump
 * before running a scenario. Because every call replaces the process-wide console writer and
 * shares live scene objects, the tests cannot run at the same time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job the game offers, from the example's levels, with the input a player gives. The player
// starts facing north; Mouse X=3 turns 45 degrees right.
public class JobTests
{
    /// <summary>
    /// Every ship-computer message appears in the output after this prefix. The "gui + " part marks
    /// text being shown; "gui - " marks text being removed.
    /// </summary>
    const string Title = "gui + **** Advanced Articifial Intelligence Spacecraft Computer **** ";

    /// <summary>
    /// Each call installs its own writer. Output from earlier calls is not included, so callers
    /// concatenate or inspect each result separately.
    /// </summary>
    static string Play(params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (string line in lines) Level.Play(line);
        return output.ToString();
    }

    // Level 0 with the game started (Jump), then the lines.
    static string Started(params string[] lines)
    {
        Level.Start(0);
        // C# evaluates the left operand first, so the start-up output comes before the scenario's
        // output in the returned string. The four start lines match StartGame: the Jump prompt,
        // then the game begins.
        return Play("", "Jump", "", "") + Play(lines);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static Vector3 At(string name) => Find(name).transform.position;
    /// <summary>
    /// Regex.Escape makes the text match literally, so characters such as "+" or "." in the
    /// searched text are not treated as patterns.
    /// </summary>
    static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    /// <summary>
    /// Reads the private "projectiles" array on the named object's PlayerInput by reflection. Tests
    /// get the live pooled shots, not copies of them.
    /// </summary>
    static Projectile[] Shots(string camera) => (Projectile[])typeof(PlayerInput)
        .GetField("projectiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find(camera).GetComponent<PlayerInput>());

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A tolerance of 0.01 absorbs float error from physics and rotation; the message shows
        // both vectors when the check fails.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{expected} != {actual}");
    }

    [Fact]
    public void StartGame()
    {
        Level.Start(0);
        Assert.Contains(Title + "Press jump button to start", Play("", "Jump"));
        string o = Play("");
        Assert.True(Find("player").activeSelf);
        Assert.False(Find("menu").activeSelf);
        Assert.Contains(Title + "Hello Jim.", o);
        Assert.Contains("gui + Where is everybody?", o);
    }

    [Fact]
    public void SubtitlesEveryTenSecondsThenZeroAndStop()
    {
        string o = Started("1500");
        Assert.Contains("10.06 gui + I should find the engine room.", o);
        Assert.Contains("20.06 gui + The ship is damaged.", o);
        Assert.Contains("30.06 gui - The ship is damaged.", o);
        Assert.DoesNotContain("gui", Play("600"));
    }

    [Fact]
    public void CursorAndWindow()
    {
        Level.Start(0);
        string o = Play("Fire", "escape", "FullscreenToggle", "", "FullscreenToggle", "");
        Assert.Contains("0.02 cursor locked", o);
        Assert.Contains("0.04 cursor free", o);
        Assert.Contains("0.08 screen 1920x1080 fullscreen", o);
        Assert.Contains("0.12 screen 1280x720 windowed", o);
    }

    [Fact]
    public void ConsoleMessageAndSound()
    {
        string o = Started("Mouse X=3", "Use");
        Assert.Contains("sound AAISC", o);
        Assert.Contains(Title + "Airlock unlocked.", o);
    }

    [Fact]
    public void MouseLookTurnsAndTiltsWithinSixtyDegrees()
    {
        // Mouse X=6 is two 45-degree steps, giving a yaw of 90. Mouse Y=2 tilts the camera up, so
        // its x angle wraps to 330.
        Started("Mouse X=6, Mouse Y=2");
        Assert.Equal(90, Find("player").transform.rotation.eulerAngles.y, 0.01);
        Assert.Equal(330, Find("camera").transform.localEulerAngles.x, 0.01);
        Play("5 Mouse Y=9");
        // The larger tilt stops at 300, which is 60 degrees up. The test name calls this the
        // limit.
        Assert.Equal(300, Find("camera").transform.localEulerAngles.x, 0.01);
    }

    [Fact]
    public void WalkingWithFootstepsInTurn()
    {
        string o = Started("40 Vertical=1");
        Assert.Equal(4, At("player").z, 0.01);
        Assert.Contains("0.10 sound left step", o);
        Assert.Contains("0.82 sound right step", o);
        // Two steps over this walk, left at 0.10 and right at 0.82, so the feet alternate rather
        // than both sounding each stride.
        Assert.Equal(2, Count(o, "step"));
        // The "100" line carries no axis input, so the player stands still and no step sounds
        // play.
        Assert.DoesNotContain("step", Play("100"));
    }

    [Fact]
    public void HelpTextToggles()
    {
        Level.Start(0);
        Play("");
        Assert.Contains("gui - Walk: WASD", Play("h", ""));
        Assert.Contains("gui + Walk: WASD", Play("h", ""));
    }

    [Fact]
    public void UsePromptAndObjectMessage()
    {
        Assert.Contains("gui + Use(e/mouse2)", Started());
        Assert.Contains("gui - Use(e/mouse2)", Play("Mouse X=-3"));
        string o = Play("Mouse X=-9", "Use");
        Assert.Contains("gui + Use(e/mouse2)", o);
        Assert.Contains(Title + "Nice to see you!", o);
    }

    [Fact]
    public void CarryingAndDropping()
    {
        string o = Started("Mouse X=15", "Use", "20");
        GameObject unit = Find("broken unit");
        Assert.Contains(Title + "We need to replace that scanner.", o);
        Assert.Equal(9, unit.layer);
        Assert.False(unit.GetComponent<Rigidbody>().useGravity);
        // The held unit follows the crosshair to within 0.3. While carried it sits on layer 9 with
        // gravity off.
        Assert.True(Vector3.Distance(unit.transform.position, At("camera crosshair")) < 0.3f);
        Assert.DoesNotContain("message", Play("Use"));
        Assert.Equal(0, unit.layer);
        Assert.True(unit.GetComponent<Rigidbody>().useGravity);
        Vector3 dropped = unit.transform.position;
        Play("20");
        // After the drop, gravity is back on and 20 more steps leave the unit where it landed.
        Near(dropped, unit.transform.position);
    }

    [Fact]
    public void GunPickupThenShots()
    {
        // Firing before pickup makes no gun sound and leaves every pooled shot inactive.
        string o = Started("Fire", "Mouse X=9", "Use", "");
        Assert.DoesNotContain("sound gun", o);
        Assert.All(Shots("camera"), p => Assert.False(p.gameObject.activeSelf));
        Assert.Null(Find("gun pickup"));
        Assert.Contains("sound gun", Play("Fire"));
        Projectile shot = Shots("camera")[0];
        Assert.True(shot.gameObject.activeSelf);
        // Mouse X=9 is three 45-degree steps, 135 degrees right of north (+z). That direction is
        // (sin 135, 0, cos 135) = (0.707, 0, -0.707), and at speed 50 it gives (35.36, 0, -35.36).
        Near(new Vector3(50, 0, -50) * (1 / MathF.Sqrt(2)), shot.GetComponent<Rigidbody>().velocity);
        Play("245");
        Assert.True(shot.gameObject.activeSelf);
        // The shot is still active after 245 and inactive after 10 more, so its lifetime ends
        // between those two points.
        Play("10");
        Assert.False(shot.gameObject.activeSelf);
    }

    [Fact]
    public void KeycardOpensTheDoor()
    {
        Assert.Contains(Title + "Access denied.", Started("Use"));
        string o = Play("Mouse X=6", "Use", "");
        Assert.Contains(Title + "You found a keycard!", o);
        Assert.Null(Find("keycard"));
        o = Play("Mouse X=-6", "Use");
        Assert.Contains("animation door leaf open", o);
        Assert.Contains("sound door", o);
        Assert.DoesNotContain("Access denied", o);
    }

    [Fact]
    public void DockingAtDockOneAndBackAtDockTwo()
    {
        string o = Started("Mouse X=-6", "Use");
        Assert.False(Find("player").activeSelf);
        Assert.Contains(Title + "First time in an Extravehicular Mobility Unit?.", o);
        Assert.True(Find("EMU camera").activeSelf);
        Assert.True(Find("EMU").audio.enabled);
        Play("Crouch", "99", "Jump", "Use");
        Assert.True(Find("player").activeSelf);
        Assert.False(Find("EMU camera").activeSelf);
        // Docking at dock two puts the player at (-1,-2,0) and parks the EMU at (-5.5,-2,0) with
        // no velocity left over.
        Near(new Vector3(-1, -2, 0), At("player"));
        Near(new Vector3(-5.5f, -2, 0), At("EMU"));
        Near(Vector3.zero, Find("EMU").GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void FlightOnlyWhenFreeAndBurstIsOver()
    {
        // Crouch before boarding the EMU must not burst or move it.
        string o = Started("Crouch");
        Rigidbody body = Find("EMU").GetComponent<Rigidbody>();
        Assert.DoesNotContain("burst", o);
        Near(Vector3.zero, body.velocity);
        Play("Mouse X=-6", "Use");
        o = Play("Vertical=1", "Jump", "Horizontal=1");
        // The three inputs produce only one burst. The velocity of (1,0,0) shows that only the
        // first input, Vertical, took effect while that burst lasted.
        Assert.Equal(1, Count(o, "sound burst"));
        Near(new Vector3(1, 0, 0), body.velocity);
        Near(Vector3.zero, body.angularVelocity);
        // After "48" the burst is over, so Horizontal=-1 fires a new one and spins the EMU about y
        // at -0.1.
        Assert.Contains("sound burst", Play("48", "Horizontal=-1"));
        Near(new Vector3(0, -0.1f, 0), body.angularVelocity);
    }

    [Fact]
    public void ShotBreaksTheGlassOnce()
    {
        string o = Started("Mouse X=9", "Use", "Mouse X=-9", "Fire", "10");
        Assert.Contains("sound glass", o);
        Assert.Contains("particles glass", o);
        Assert.False(Find("glass").GetComponent<MeshRenderer>().enabled);
        Assert.False(Find("glass").GetComponent<BoxCollider>().enabled);
        // The glass is already broken, so a second shot adds no sound or particles.
        Assert.DoesNotContain("glass", Play("", "Fire", "100"));
    }

    [Fact]
    public void PlantRoomSpeaksToThePlayerOnly()
    {
        Assert.DoesNotContain("furnitures", Started("Mouse X=9", "Use", "Mouse X=-3", "Fire", "20"));
        Assert.Contains(Title + "Have you tried to arrange furnitures?", Play("50 Vertical=1"));
    }

    [Fact]
    public void ReplacingTheUnitEndsTheLevel()
    {
        // The sequence boards the EMU, flies to the holder, and releases the carried unit so the
        // holder accepts it.
        string o = Started("Mouse X=-6", "Use", "Jump", "99", "Crouch", "Use", "50", "Jump", "80");
        GameObject unit = Find("new unit");
        Assert.Contains(Title + "Unit changed!", o);
        Assert.Equal("Untagged", unit.tag);
        // The new unit is snapped to the broken unit's position and stopped.
        Near(At("broken unit"), unit.transform.position);
        Near(Vector3.zero, unit.GetComponent<Rigidbody>().velocity);
        Assert.Null(Find("EMU camera").GetComponent<PlayerInput>().itemCurrentlyHeld);
        o = Play("200");
        Assert.Contains(Title + "Thank you :)", o);
        Assert.Contains("particles EMU", o);
        Assert.True(Find("EMU").GetComponent<Rigidbody>().velocity.magnitude > 100);
        Assert.True(Find("EMU").GetComponent<EMU>().ending);
        Assert.False(Find("EMU").audio.isPlaying);
        Assert.True(Find("burst").audio.isPlaying);
        // During the ending, Horizontal input adds no spin. The level 1 load comes only after 490
        // plus 10 more.
        Assert.DoesNotContain("level 1", Play("Horizontal=1", "490"));
        Near(Vector3.zero, Find("EMU").GetComponent<Rigidbody>().angularVelocity);
        Assert.Contains("level 1", Play("10"));
        Assert.NotNull(Find("end"));
    }

    [Fact]
    public void EndingFadesAndLoadsLevelTwo()
    {
        Level.Start(1);
        Play("");
        Assert.False(Find("body").audio.isPlaying);
        // After one step at level 1, red and blue are both 1 - 50/100 = 0.5.
        Assert.Equal(1 - 50 / 100f, Find("camera").GetComponent<Camera>().backgroundColor.r, 0.001);
        Assert.Equal(1 - 50 / 100f, Find("camera").GetComponent<Camera>().backgroundColor.b, 0.001);
        // Level.Play's result changes from true to false between these two lines, and at that
        // point level 2 is loaded.
        Assert.True(Level.Play("230"));
        Assert.False(Level.Play("20"));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void DebugOverlayShowsSeedAndPosition()
    {
        string o = Started("Mouse X=-6", "Use", "");
        Assert.Contains("gui + Seed: " + SeedSingleton.Seed, o);
        Assert.Contains("gui + Position: (-5.0, 0.0, 0.0)", o);
        Assert.Contains("gui + Position: (-4.9, 0.0, 0.0)", Play("Vertical=1", "5"));
    }

    [Fact]
    public void LightPulsesWithinZeroAndOne()
    {
        Level.Start(0);
        Play("1000");
        var seen = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            Play("");
            float intensity = Find("light").GetComponent<Light>().intensity;
            Assert.InRange(intensity, 0, 1);
            // Cosine over a 0.7 period is scaled by 0.5 and shifted by 0.5, mapping [-1,1] onto
            // [0,1]. The 0.06 tolerance allows for frame timing.
            Assert.Equal(MathF.Cos(Time.time / 0.7f * 2 * MathF.PI) * 0.5f + 0.5f, intensity, 0.06);
            seen.Add(intensity);
        }
        // More than 10 distinct values across 20 steps shows the light varies rather than holding
        // one value.
        Assert.True(seen.Count > 10);
    }

    [Fact]
    public void WaveMovesOnlyY()
    {
        Level.Start(0);
        Play("10");
        Vector3[] v = Find("wave").GetComponent<MeshFilter>().mesh.vertices;
        // Vertex 1 (x=1, z=0) and vertex 3 (x=1, z=1) take heights sin(0.2 + x + z) * 10, while
        // their x and z stay unchanged.
        Near(new Vector3(1, MathF.Sin(0.2f + 1) * 10, 0), v[1]);
        Near(new Vector3(1, MathF.Sin(0.2f + 2) * 10, 1), v[3]);
    }

    [Fact]
    public void PlaySoundClipMessagePlaysItsObjectsSound()
    {
        Level.Start(0);
        var hatch = new GameObject("hatch");
        hatch.AddComponent<AudioSource>();
        hatch.AddComponent<AudioClip>();
        // The broadcast may print, so output goes to a writer nobody reads instead of one left
        // from an earlier call.
        Console.SetOut(new StringWriter());
        hatch.BroadcastMessage("PlaySoundClip");
        Assert.True(hatch.audio.isPlaying);
    }

    [Fact]
    public void OuterDoorOpensFromTheEmuOnly()
    {
        string o = Started("Mouse X=-6", "20 Vertical=1", "Use");
        Assert.DoesNotContain("animation", o);
        Assert.Contains(Title + "Airlock door is controlled by the bridge.", o);
        // Started resets level 0, so this second run starts from scratch. Boarding the EMU first
        // lets Use open the outer door.
        Assert.Contains("animation outer door leaf open", Started("Mouse X=-6", "Use", "", "Use"));
    }

    [Fact]
    public void DockingBackAtDockOneParksTheEmuAtItsStart()
    {
        Started("Mouse X=-6", "Use", "", "Use", "Vertical=1", "74", "Use");
        Assert.True(Find("player").activeSelf);
        Near(new Vector3(0, 0, 0.5f), At("player"));
        Near(new Vector3(-5, 0, 0), At("EMU"));
        Near(Vector3.zero, Find("EMU").GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void UnitHolderIgnoresTheBrokenUnit()
    {
        Started();
        // Moving the broken unit onto the holder directly and waiting 10 must not count as a
        // replacement.
        Find("broken unit").transform.position = At("unit holder");
        Assert.DoesNotContain("Unit changed!", Play("10"));
    }

    [Fact]
    public void MessageIdsZeroToThreeHaveBuiltInTexts()
    {
        Level.Start(0);
        var own = Find("keyboard").AddComponent<AaiscMessage>();
        // An ID outside 0 to 3 keeps its own message, while the scanner and door leaf receive
        // their built-in texts after one step.
        own.gameObjectID = 7;
        own.message = "mine";
        Play("");
        Assert.StartsWith("We need to replace", Find("scanner").GetComponent<AaiscMessage>().message);
        Assert.StartsWith("That is the door", Find("door leaf").GetComponent<AaiscMessage>().message);
        Assert.Equal("mine", own.message);
    }

    [Fact]
    public void FiftyFirstShotReusesTheFirst()
    {
        Started("Mouse X=9", "Use", "Mouse X=-9");
        // Each Fire and empty pair launches one shot. Fifty of them activate every pooled
        // projectile.
        for (int i = 0; i < 50; i++) Play("Fire", "");
        Projectile[] shots = Shots("camera");
        Assert.All(shots, p => Assert.True(p.gameObject.activeSelf));
        Play("Fire");
        // Facing north again after turning 9 then -9, shots fly along +z. Shot 0 is back near the
        // player (z < 3) while shot 1 has flown past 50, so the pool restarts at index 0.
        Assert.True(shots[0].transform.position.z < 3);
        Assert.True(shots[1].transform.position.z > 50);
    }
}
