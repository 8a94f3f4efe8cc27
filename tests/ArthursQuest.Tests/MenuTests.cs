/*
 * Tests for the Menu scene: the timed intro, the loading text started by Return, the F3 resolution
 * toggle carried into the Game scene, and quitting with Escape. The constructor passes "Menu", so
 * the Player starts there instead of in the default Game scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    public MenuTests() : base("Menu")
    {
    }

    [Fact]
    public void IntroTriggersThePortalThenShowsTheMenu()
    {
        // The portal trigger has not fired at 0.9 seconds, and the intro sequence is done by 7.1.
        Run("wait 0.9");
        Assert.DoesNotContain("trigger Portal BeginIntro", Logged);
        Run("wait 6.2");
        InOrder("trigger Portal BeginIntro", "sound _introSong", "show _menu", "hide Intro");
        Assert.False(Object("Portal").activeInHierarchy);
    }

    [Fact]
    public void ReturnCyclesTheLoadingTextAndLoadsTheGameOnce()
    {
        var menuText = Object("_menuText").GetComponent<Text>();
        // Return during the intro is ignored, so the text stays null.
        Run("key Return");
        Assert.Null(menuText.text);
        Run("wait 7.5", "key Return");
        Assert.Equal("ARTHUR'S QUEST\nLoading.", menuText.text);
        Run("wait 1");
        Assert.Equal("ARTHUR'S QUEST\nLoading..", menuText.text);
        // Each second adds a dot; a second Return does not start another load, so "scene Game" is
        // logged once.
        Run("wait 1", "key Return");
        Assert.Equal("ARTHUR'S QUEST\nLoading...", menuText.text);
        Run("wait 1");
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Single(Logged, l => l == "scene Game");
    }

    [Fact]
    public void F3SwitchesTheScaleAndTheGameKeepsIt()
    {
        // The menu starts at 640x360; F3 toggles to 960x540 and back, and the third press before
        // Return carries 960x540 into the game.
        Assert.Equal("resolution 640x360", Logged.Last(l => l.StartsWith("resolution")));
        Run("wait 7.5", "key F3");
        Assert.Equal((960, 540), (Screen.width, Screen.height));
        Run("key F3");
        Assert.Equal(640, Screen.width);
        Run("key F3", "key Return", "wait 3.1");
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Equal("resolution 960x540", Logged.Last(l => l.StartsWith("resolution")));
    }

    [Fact]
    public void EscapeQuits()
    {
        // Unmapped keys are reported in Run's returned text and do not quit.
        Assert.Contains("no key 5", Run("key 5"));
        Assert.False(Engine.QuitRequested);
        Run("key Escape");
        Assert.True(Engine.QuitRequested);
        Assert.Equal("quit", Logged.Last());
    }
}
