/*
 * Plays the scenes in Host with held keys, frame counts and button actions, capturing Console
 * output in a StringWriter. Assertions check the printed log lines and the arrow's transform and
 * velocity. Tests share Host's static state, so parallel runs are disabled. The constructor
 * redirects output and registers the scenes, and each test loads its own scene first. Frame counts
 * assume the host's fixed 0.02 s per frame, so 50 frames make one second.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scenes that example/ builds, with held keys, frames and button presses, and reads what is printed.
public class GameTests
{
    private readonly StringWriter _printed = new StringWriter();

    public GameTests()
    {
        Console.SetOut(_printed);
        Scenes.Register();
    }

    /// <summary>
    /// Throws NullReferenceException in the menu scene, which has no arrow.
    /// </summary>
    private static Transform Arrow { get { return UnityEngine.Object.FindAnyObjectByType<PlayerMovement>().transform; } }
    /// <summary>
    /// Level is the only builder that adds a Rigidbody2D, and only to the arrow, so this is the
    /// arrow's velocity.
    /// </summary>
    private static Vector2 Velocity { get { return UnityEngine.Object.FindAnyObjectByType<Rigidbody2D>().linearVelocity; } }

    private static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(keys);
        }
    }

    // Recharges every ability of a freshly loaded level: the arrow is then at (5.5, 0).
    private static void Recharge() { Frames(55); }

    /// <summary>
    /// Clears what it returns, so the next assertion sees only lines printed after this call.
    /// </summary>
    private string Take()
    {
        string printed = _printed.ToString();
        _printed.GetStringBuilder().Clear();
        return printed;
    }

    private void Until(string text)
    {
        // Plays up to 500 keyless frames (10 s), stopping once text has been printed since the
        // last Take, and fails if it never appears.
        for (int i = 0; i < 500 && !_printed.ToString().Contains(text); i++)
        {
            Host.Frame();
        }
        Assert.Contains(text, Take());
    }

    /// <summary>
    /// A single frame with the key held, after frames without it, counts as a fresh press for
    /// GetKeyDown.
    /// </summary>
    private void Use(KeyCode key, string shown, string sound)
    {
        Frames(1, key);
        string printed = Take();
        Assert.Contains(shown, printed);
        Assert.Contains("SFX plays " + sound, printed);
    }

    private void AssertWindowAfterADelay(string window, string sound)
    {
        // The window and its sound must appear on exactly the tenth frame, 0.2 s after the event,
        // and not before.
        Frames(9);
        Assert.DoesNotContain(window, Take());
        Frames(1);
        string printed = Take();
        Assert.Contains("SFX plays " + sound, printed);
        Assert.Contains(window + " shown", printed);
    }

    [Fact]
    public void Flight_FliesAlongItsFacing_AndTurnsWithWAndS()
    {
        SceneManager.LoadScene(1);
        Frames(10);
        Assert.Equal(1f, Arrow.position.x, 3);
        Assert.Equal(0f, Arrow.position.y, 3);
        // Turning at 90 degrees per second for 0.2 s gives 18 degrees up. The next 0.4 s held on S
        // turns 36 degrees back down, ending at −18.
        Frames(10, KeyCode.W);
        Assert.Equal(MathF.Sin(18 * MathF.PI / 180), Arrow.right.y, 3);
        Frames(20, KeyCode.S);
        Assert.Equal(-MathF.Sin(18 * MathF.PI / 180), Arrow.right.y, 3);
    }

    [Fact]
    public void Dash_MultipliesTheSpeedByItsPower_ForItsDuration()
    {
        SceneManager.LoadScene(2);
        Recharge();
        // The teleport first carries the arrow past the magick stones at x 7, so the dash does not
        // run into them.
        Frames(1, KeyCode.Q);
        Use(KeyCode.F, "DashSprite shown", "arrowDash");
        // The Use frame plus 24 make 25 frames, the full 0.5 s dash at double speed, 10. Two
        // frames later the dash has ended and speed is back to 5.
        Frames(24);
        Assert.Equal(10f, Velocity.x, 3);
        Frames(2);
        Assert.Contains("DashSprite hidden", Take());
        Assert.Equal(5f, Velocity.x, 3);
    }

    [Theory]
    [InlineData(2, 0, 0.2f)]
    [InlineData(1, 55, 5.7f)]
    public void Abilities_DoNothing_BeforeTheirRecharge_OrWhereTheLevelDoesNotAllowThem(int level, int frames, float x)
    {
        SceneManager.LoadScene(level);
        Frames(frames);
        Take();
        Frames(1, KeyCode.F, KeyCode.B, KeyCode.R, KeyCode.Q);
        Frames(1);
        // Not a line of output, not even a sound, may come from the pressed keys.
        Assert.Equal("", Take());
        Assert.Equal(x, Arrow.position.x, 3);
    }

    [Fact]
    public void Bubble_CarriesTheArrowThroughTheMagickStones_ForItsDuration()
    {
        SceneManager.LoadScene(2);
        Recharge();
        Use(KeyCode.B, "BubbleSprite shown", "arrowBubble");
        Frames(49);
        Assert.DoesNotContain("BubbleSprite hidden", Take());
        Frames(1);
        Assert.Contains("BubbleSprite hidden", Take());
        // The bubble lasts 50 frames. Fifty-one frames at 0.1 per frame take the arrow from 5.5 to
        // 10.6, through the stones without dying.
        Assert.Equal(10.6f, Arrow.position.x, 3);
    }

    [Fact]
    public void MagickStones_KillTheArrow_WithoutABubble_OrOnceItEndsInsideThem()
    {
        SceneManager.LoadScene(1);
        Until("SFX plays arrowDeath");
        Assert.Equal(Vector2.zero, Velocity);
        AssertWindowAfterADelay("DefeatWindow", "defeatSound");

        SceneManager.LoadScene(2);
        Recharge();
        // Fourteen frames take the arrow to x 7, inside the stones. Holding R then stops it there
        // until the bubble runs out, 50 frames after it started, and the arrow dies.
        Frames(1, KeyCode.B);
        Frames(14);
        Frames(40, KeyCode.R);
        Assert.Contains("SFX plays arrowDeath", Take());
    }

    [Fact]
    public void PauseRotate_StopsTheArrowWhileHeld_AndItStillTurns()
    {
        SceneManager.LoadScene(2);
        Recharge();
        Use(KeyCode.R, "PauseRotateSprite shown", "arrowPauseRotate");
        Frames(10, KeyCode.R, KeyCode.W);
        // While R is held the arrow stays at 5.6 and only turns.
        Assert.Equal(5.6f, Arrow.position.x, 3);
        Assert.True(Arrow.right.y > 0);
        Frames(1);
        Assert.Contains("PauseRotateSprite hidden", Take());
        // A second press right after the pause ends does nothing, because the ability is
        // recharging, and the arrow moves on.
        Frames(1, KeyCode.R);
        Assert.Equal("", Take());
        Assert.True(Arrow.position.x > 5.6f);
    }

    [Fact]
    public void Teleport_MovesTheArrowItsDistanceAhead_PastTheMagickStones()
    {
        SceneManager.LoadScene(2);
        Recharge();
        Use(KeyCode.Q, "TeleportParticles plays", "arrowTeleport");
        Frames(1);
        // Arrow was at 5.6 when Q was pressed, plus the teleport distance of 3.
        Assert.Equal(8.6f, Arrow.position.x, 3);
        Frames(20);
        Assert.DoesNotContain("arrowDeath", Take());
    }

    [Fact]
    public void Hazard_StopsTheArrow_EndsItsInput_AndShowsTheDefeatWindow()
    {
        SceneManager.LoadScene(1);
        // The arrow climbs at up to 45 degrees, flies straight, then levels off above the magick
        // stones, heading toward the hazard at (8, 3).
        Frames(25, KeyCode.W);
        Frames(20);
        Frames(25, KeyCode.S);
        Until("SFX plays arrowDeath");
        Assert.Equal(Vector2.zero, Velocity);
        Assert.False(UnityEngine.Object.FindAnyObjectByType<PlayerInput>().enabled);
        AssertWindowAfterADelay("DefeatWindow", "defeatSound");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BreakableHazard_BreaksUnderADash_AndKillsTheArrowWithoutOne(bool dash)
    {
        SceneManager.LoadScene(2);
        Recharge();
        Frames(1, KeyCode.Q);
        Frames(15);
        Frames(1, dash ? new[] { KeyCode.F } : new KeyCode[0]);
        Frames(20);
        string printed = Take();
        Assert.Equal(dash, printed.Contains("Stones hidden") && printed.Contains("Dust plays"));
        Assert.Equal(!dash, printed.Contains("arrowDeath"));
        // 12.75 is the breakable hazard's far edge, 12 + 0.5, plus the arrow's half width of 0.25,
        // so only an arrow that broke through passes it.
        Assert.Equal(dash, Arrow.position.x > 12.75f);
    }

    [Fact]
    public void MapEdge_KillsTheArrowThatFliesOut()
    {
        SceneManager.LoadScene(1);
        Frames(50, KeyCode.S);
        Until("SFX plays arrowDeath");
        // −6.25 is the map's lower edge at −6 less the arrow's half height of 0.25.
        Assert.True(Arrow.position.y < -6.25f);
        AssertWindowAfterADelay("DefeatWindow", "defeatSound");
    }

    [Fact]
    public void Apple_StopsTheArrowOnIt_AndShowsTheWinWindow()
    {
        SceneManager.LoadScene(2);
        // The bubble is pressed on frame 55, after its 50-frame recharge, to pass the stones. The
        // dash then carries the arrow the rest of the way to the apple at x 16.
        Frames(54);
        Frames(1, KeyCode.B);
        Frames(39);
        Frames(1, KeyCode.F);
        Until("SFX plays applePenetration");
        Assert.Equal(16f, Arrow.position.x, 3);
        Assert.Equal(Vector2.zero, Velocity);
        AssertWindowAfterADelay("WinWindow", "winSound");
    }

    [Theory]
    [InlineData(1, "Hint0")]
    [InlineData(2, "Hint0 Hint1 Hint2 Hint3 Hint4")]
    public void Hints_ShowThoseOfTheLevelsAbilities(int level, string hints)
    {
        SceneManager.LoadScene(level);
        // Collects hint names from the "HintN shown" lines in the order they were printed.
        Assert.Equal(hints, string.Join(" ", Regex.Matches(Take(), @"(Hint\d) shown").Select(m => m.Groups[1].Value)));
    }

    [Fact]
    public void Windows_AskedForWhileShown_Hide()
    {
        SceneManager.LoadScene(1);
        Game_UI_Handler ui = UnityEngine.Object.FindAnyObjectByType<Game_UI_Handler>();
        // The first pair of calls shows both windows and the second pair hides them again, so
        // exactly two "shown" lines are printed.
        ui.ActivateWinWindow();
        ui.ActivateDefeatWindow();
        Frames(10);
        ui.ActivateWinWindow();
        ui.ActivateDefeatWindow();
        Frames(10);
        string printed = Take();
        Assert.Contains("WinWindow hidden", printed);
        Assert.Contains("DefeatWindow hidden", printed);
        Assert.Equal(2, Regex.Matches(printed, "Window shown").Count);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void Music_EachSceneStartsOneOfTheThreeClips(int scene)
    {
        SceneManager.LoadScene(scene);
        // Exactly one of the three music clips must start on load.
        Assert.Single(Regex.Matches(Take(), "Music plays (mainMenuMusic|inGameMusic1|inGameMusic2)"));
    }

    [Fact]
    public void Menu_SwapsPanels_LoadsLevels_AndQuits()
    {
        SceneManager.LoadScene(0);
        Assert.Contains("MainPanel shown", Take());
        Scenes.Buttons["levels"]();
        string printed = Take();
        Assert.Contains("SFX plays buttonClick", printed);
        Assert.Contains("MainPanel hidden", printed);
        Assert.Contains("LevelsPanel shown", printed);
        Scenes.Buttons["level1"]();
        Scenes.Buttons["retry"]();
        // retry reloads level 1, so its load line is printed twice.
        Assert.Equal(2, Regex.Matches(Take(), "scene 1 loaded").Count);
        Scenes.Buttons["menu"]();
        Assert.Contains("scene 0 loaded", Take());
        Scenes.Buttons["quit"]();
        // Program's input loop stops once this flag is set.
        Assert.True(Host.Quitting);
    }
}
