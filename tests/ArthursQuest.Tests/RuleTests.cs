/*
 * Edge-case tests for Game scene rules: the box code buffer and its give-up limit, the dig range
 * and rate limit, the night-two wake time, and the speaker tags that choose the talking voice.
 * Each test reaches its state through the StoryTest helpers before checking a boundary.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : StoryTest
{
    [Fact]
    public void BoxCodeKeepsTheLastTenLettersAndGivesUpAfterThirtyPresses()
    {
        SkipOpening();
        Run("FirstExamineBox");
        // Thirty wrong presses leave input open; the thirty-first brings the give-up line and
        // closes the box.
        for (int i = 0; i < 30; i++) Run("ClickButton A");
        Assert.False(Object("clickBlocker").activeSelf);
        Run("ClickButton A", "key Space");
        Assert.Equal("Ugh, it's no use. It's clear I don't know the code.", Textbox);
        Talk();
        Assert.False(Object("_boxOverlay").activeSelf);
        Assert.True(Object("_glade").activeSelf);
        Run("Dig5");
        // Dig5 reopens the box. Only the last ten letters count, so XYZ before CANTRESIST still
        // opens it.
        foreach (var letter in "XYZCANTRESIST") Run("ClickButton " + letter);
        Assert.True(Object("_mask").activeSelf);
    }

    [Fact]
    public void DigCountsOnlyWithinOneAndOncePerSecond()
    {
        SkipOpening();
        Run("Dig2");
        var skull = Object("_skull").transform.position;
        // A dig 1.05 units away gives only the plain shovel and one 0.95 away counts, so the range
        // is one unit. The dig 0.9 seconds later makes no sound; one a full second later counts.
        Run(Mouse(skull.x + 1.05f, skull.y), "goDig", "wait 1", Mouse(skull.x + 0.95f, skull.y), "goDig", "wait 0.9", "goDig");
        Assert.Equal(new[] { "sound _shovel", "sound _shovel2" }, Logged.Where(l => l.StartsWith("sound _shovel")));
        Run("wait 0.1", "goDig");
        Assert.Equal(2, Logged.Count(l => l == "sound _shovel2"));
    }

    [Fact]
    public void NightTwoWakesYouRestlessAt339()
    {
        ReachNightOne();
        Eventor.AdvanceToDay(2);
        Talk();
        Eventor.FinishedDigging();
        Run("ToSlope", "key Space", "key Space", "key Space", "key Space", "wait 5.1");
        Talk();
        Say("ToRiver");
        Say("ClickedSleepingBag");
        // Setting minutes to 5 before sleeping moves the start clock to 11:05.
        Eventor.timemin = 5;
        Run("ClickLower", "key Space");
        Assert.Equal("11:05", Textbox);
        Talk();
        Run("hold S 25");
        InOrder("sound _running", "sound _growl");
        Assert.Equal((3, 39), (Eventor.timehr, Eventor.timemin));
        Talk();
        // After the 3:39 wake, holding S again leaves the clock at 39 and sleep over.
        Run("hold S 3");
        Assert.Equal(39, Eventor.timemin);
        Assert.False(Eventor.SleepMode);
        Run("ClickedSleepingBag", "key Space");
        Assert.Equal("No point waking Arthur up just because I can't sleep.", Textbox);
        Talk();
        Say("ToSlope");
        Run("wait 0.6");
        // Reaching the slope after that wake plays the rope creak, the latest sound logged.
        Assert.Equal("sound _ropeCreak", Logged.Last(l => l.StartsWith("sound _")));
        Assert.True(Object("_slope").activeSelf);
    }

    [Fact]
    public void SpeakerTagsSwitchTheVoice()
    {
        SkipOpening();
        var voice = Object("talkingSound").GetComponent<AudioSource>();
        // A line starting with # sets the voice clip for the line after it and is not shown; #meta
        // gives normTalk. Two Space presses move on to the next line.
        Find<Typewriter_Script>().NewMessage(new[] { "#arth", "a", "#blue", "b", "#meta", "c" });
        Assert.Equal("arthTalk", voice.clip.name);
        Run("key Space", "key Space");
        Assert.Equal("blueTalk", voice.clip.name);
        Run("key Space", "key Space");
        Assert.Equal(("normTalk", "c"), (voice.clip.name, Textbox));
    }
}
