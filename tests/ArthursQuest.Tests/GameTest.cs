/*
 * Shared base for the game's xUnit tests: each test builds a Player on a scene, drives it with
 * text commands, and reads state back through Engine.Components, the Unity scene graph, the audio
 * mixer and the Engine log. Run sends commands in order and joins what each returns, Talk presses
 * Space until the click blocker is gone, and InOrder checks that log lines appear in a given
 * sequence. StoryTest adds helpers that script the story up to set nights and check whether the
 * cursor is drawn toward a target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected readonly Player Player;

    protected GameTest(string scene = "Game")
    {
        // Cleared before the Player is built; xUnit makes a new instance per test, so every test
        // resets this static flag.
        Eventor.ArthurJittering = false;
        Player = new Player(scene);
    }

    protected static Eventor Eventor => Find<Eventor>();
    protected static string Textbox => Find<Typewriter_Script>().textbox.text;
    protected static List<string> Logged => Engine.Log.Select(e => e.Text).ToList();

    /// <summary>
    /// First throws when no component of type T exists; with several, the first in
    /// Engine.Components order is used.
    /// </summary>
    protected static T Find<T>() => Engine.Components.OfType<T>().First();

    protected static GameObject Object(string name) => GameObject.Find(name);

    protected static float Mixer(string name)
    {
        Find<AudioManager>().Mixer1.GetFloat(name, out var value);
        return value;
    }

    protected string Run(params string[] commands) => string.Concat(commands.Select(Player.Run));

    protected void Talk()
    {
        // The 500-press cap ends the loop when a dialogue never closes, instead of hanging;
        // hitting the cap does not fail the test.
        for (int i = 0; i < 500 && Object("clickBlocker").activeSelf; i++) Player.Run("key Space");
    }

    protected void SkipOpening()
    {
        Player.Run("wait 0.6");
        Find<Typewriter_Script>().StopAllNow();
    }

    protected void Say(string handler)
    {
        Run(handler);
        Talk();
    }

    protected static void InOrder(params string[] lines)
    {
        var log = Logged;
        int at = -1;
        foreach (var line in lines)
        {
            // Searching from at + 1 makes repeated lines need separate log entries: with log [a,
            // b, a], InOrder("a", "a") matches indices 0 then 2. A missing line gives -1, which
            // fails the assertion.
            int next = log.FindIndex(at + 1, l => l == line);
            Assert.True(next > at, $"'{line}' not logged after index {at}");
            at = next;
        }
    }
}

public abstract class StoryTest : GameTest
{
    /// <summary>
    /// The invariant culture writes decimals with a point, so Mouse(1.5f, 2) gives "mouse 1.5 2" on
    /// any machine locale.
    /// </summary>
    protected static string Mouse(float x, float y) => System.FormattableString.Invariant($"mouse {x} {y}");

    protected void ReachNightOne()
    {
        SkipOpening();
        Say("ClickedSleepingBag");
        Eventor.FinishedDigging();
        Eventor.FinishedDigging();
        Talk();
    }

    protected void ReachNightThreeWake()
    {
        SkipOpening();
        Eventor.AdvanceToDay(3);
        for (int i = 0; i < 5; i++) Eventor.FinishedDigging();
        Talk();
        Say("ClickedSleepingBag");
        Run("hold S 25");
        Talk();
    }

    protected bool Pulled(string target)
    {
        var goal = Object(target).transform.position;
        for (int i = 0; i < 300; i++)
        {
            Run("wait 0.05");
            // Returns true once the cursor is at least 0.5 units nearer the target than the raw
            // mouse is, checking every 0.05 seconds for up to 300 steps; otherwise false.
            if (Vector3.Distance(Find<FollowMouse>().transform.position, goal) < Vector3.Distance(Input.mousePosition, goal) - 0.5f) return true;
        }
        return false;
    }
}
