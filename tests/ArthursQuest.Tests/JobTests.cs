/*
 * End-to-end story tests that drive the Game scene through the StoryTest helpers: dialogue,
 * travel, digging, sleep, the journal, the box code, the gas mask, the glitch effect, both endings
 * and the sound manager. Each test starts from a fresh Player, usually skips the opening, sends
 * commands and handler names through Run, and asserts on active objects, textbox text, mixer
 * values and Engine log lines, often checking sequence with InOrder. Eventor methods such as
 * AdvanceToDay and FinishedDigging are called directly to jump ahead in the story.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : StoryTest
{
    [Fact]
    public void DialogueTypesFinishesAndRunsTheEffect()
    {
        const string first = "[LEFT CLICK on this panel or press SPACE to continue reading.]";
        const string second = "[Warning: This game has no save system. The game must be played in one sitting.]";
        Run("wait 0.1");
        // After 0.1 seconds the first line is only partly typed, so the textbox holds a non-empty
        // prefix of it.
        Assert.True(Textbox.Length > 0 && Textbox.Length < first.Length && first.StartsWith(Textbox));
        Assert.Contains("sound talkingSound normTalk", Logged);
        Assert.False(Object("continuePrompt").activeSelf);
        // While dialogue is open the returned text mentions "only ClickLower" and the travel is
        // refused, so no footsteps are logged.
        Assert.Contains("only ClickLower", Run("ToClearing"));
        Assert.DoesNotContain("sound _footsteps", Logged);
        // ClickLower completes the typing at once; the continue prompt shows only after a further
        // short wait.
        Run("ClickLower");
        Assert.Equal(first, Textbox);
        Run("wait 0.05");
        Assert.True(Object("continuePrompt").activeSelf);
        Run("key Space", "wait 0.05");
        Assert.True(Textbox.Length < second.Length && second.StartsWith(Textbox));
        // A travel hotspot is hovered mid-dialogue, yet once the last lines are dismissed the
        // plain cursor shows, not the arrow.
        Find<FollowMouse>().OnEnterMove(Object("toClear"));
        Run("key Space", "key Space");
        Assert.Contains("trigger helifade FadeInHeli", Logged);
        Assert.False(Object("arrow").activeSelf);
        Assert.True(Object("cursor").activeSelf);
    }

    [Fact]
    public void OpeningLeadsToTheLanding()
    {
        Run("key Space");
        Assert.Equal("[LEFT CLICK on this panel or press SPACE to continue reading.]", Textbox);
        Run("key Space", "key Space");
        Assert.Equal("[Warning: This game has no save system. The game must be played in one sitting.]", Textbox);
        Talk();
        InOrder("sound _intromusic", "sound _helirain", "trigger helifade FadeInHeli", "stop _helirain", "stop _intromusic", "sound _rain", "sound _heliLanding");
        // By 7.8 seconds the map and note have come and gone, but the landing stays inactive until
        // 0.8 seconds more and a Space press.
        Run("wait 7.8");
        InOrder("show _map", "show _note", "hide _note");
        Assert.False(Object("_landing").activeSelf);
        Run("wait 0.8", "key Space");
        Assert.True(Object("_landing").activeSelf);
        Assert.Equal("[When you're not reading dialogue, you can LEFT CLICK the upper panel to interact.]", Textbox);
        Talk();
        Assert.Equal("sound _newDay", Logged.Last());
    }

    [Fact]
    public void TravelShowsTheNewPlaceHalfASecondLater()
    {
        SkipOpening();
        Run("ToClearing");
        // Footsteps, the transition trigger and the destination sprite are logged at once, but the
        // destination object turns on between 0.4 and 0.55 seconds later.
        InOrder("sound _footsteps", "trigger _transition StartTransition", "show A_clear_spr");
        Run("wait 0.4");
        Assert.False(Object("_clearing").activeSelf);
        Run("wait 0.15");
        Assert.True(Object("_clearing").activeSelf);
        Assert.False(Object("_title").activeSelf);
        // Each hop waits 0.6 seconds so the half-second switch finishes before the next travel.
        Run("ToCentre", "wait 0.6", "ToClearing", "wait 0.6");
        Assert.True(Object("A_centre_spr").activeSelf);
        Assert.False(Object("A_clear_spr").activeSelf);
        Run("ToTentInner");
        // RainLowPass is read after each move: the inner tent and the cave share one value, and
        // the outer tent has another.
        Assert.Equal(1200, Mixer("RainLowPass"));
        Run("ToTentOuterZip");
        Assert.Equal(10000, Mixer("RainLowPass"));
        Run("ToCave1");
        Assert.Equal(1200, Mixer("RainLowPass"));
        InOrder("sound _zip", "sound _zip", "sound _footstepsStone");
    }

    [Fact]
    public void TalksOpenTheNextWays()
    {
        SkipOpening();
        Run("Heli_1", "key Space");
        Assert.Equal("Arthur's helicopter. We flew for 9 hours.", Textbox);
        Talk();
        // Each talk unlocks the next hotspot: the landing opens the clearing, the clearing shows
        // the first tribe member, and so on.
        Say("A_Land");
        Assert.True(Object("toClear").activeSelf);
        Say("A_clear");
        Assert.True(Object("tribeMember1").activeSelf);
        Run("tribe1");
        Assert.True(Object("_tribeFace").activeSelf);
        // The rain volume parameter is lowered during the tribe close-up and restored once Talk
        // closes the dialogue.
        Assert.Equal(-80, Mixer("RainVol"));
        Talk();
        Assert.False(Object("_tribeFace").activeSelf);
        Assert.Equal(0, Mixer("RainVol"));
        Assert.True(Object("toCent1").activeSelf);
        Say("tribe2");
        Assert.True(Object("toRiv1").activeSelf);
        Say("ClickedSleepingBag");
        Assert.True(Object("dig2").activeSelf);
        // dig1 is already active 2.1 seconds after the tribe1 talk starts, before its dialogue is
        // closed.
        Run("tribe1", "wait 2.1");
        Assert.True(Object("dig1").activeSelf);
        Talk();
        Eventor.AdvanceToDay(3);
        Say("tribe2");
        // _toGlade opens only when tribe2 is talked to on day 3.
        Assert.True(Object("_toGlade").activeSelf);
    }

    [Fact]
    public void DiggingUncoversTheItemAndCountsIt()
    {
        SkipOpening();
        Say("ClickedSleepingBag");
        Run("Dig2");
        Assert.True(Object("_floorDig").activeSelf);
        var skull = Object("_skull").transform.position;
        // The skull must lie within 2 units of centre horizontally and 1 vertically for the
        // offsets below to stay on screen.
        Assert.True(System.Math.Abs(skull.x) <= 2 && System.Math.Abs(skull.y) <= 1);
        Run(Mouse(skull.x + 1.5f, skull.y), "goDig");
        Assert.Equal("sound _shovel", Logged.Last());
        // The mouse was sent 1.5 units right of the skull, but the cursor x ends 1.4 units right
        // of it, to three decimal places; this dig sounds only the plain shovel.
        Assert.Equal(skull.x + 1.4f, Find<FollowMouse>().transform.position.x, 3);
        DigUp(skull);
        InOrder("sprite _skull _sk1", "sprite _skull _sk2", "sound _discovery", "sprite _skull _sk3");
        Run("key Space");
        Assert.StartsWith("A decaying skull", Textbox);
        Talk();
        Assert.False(Object("_floorDig").activeSelf);
        Run("Dig1");
        DigUp(Object("_sword").transform.position);
        Talk();
        // Uncovering both items ends the day; five digs on each of two items give ten shovel2
        // sounds.
        Assert.True(Eventor.IsNight);
        Assert.Equal(10, Logged.Count(l => l == "sound _shovel2"));
    }

    void DigUp(Vector3 item)
    {
        // The one-second waits keep each dig past the once-per-second limit that RuleTests checks.
        for (int i = 0; i < 5; i++) Run("wait 1", Mouse(item.x, item.y), "goDig");
    }

    [Fact]
    public void SleepingRunsTheClockThroughNightOne()
    {
        ReachNightOne();
        Say("ClickedSleepingBag");
        Assert.True(Eventor.SleepMode);
        Run("ClickLower", "key Space");
        // Sleeping shows the clock starting at 11:00.
        Assert.Equal("11:00", Textbox);
        Talk();
        // Holding S runs the night until the clock reads 7:00, logging the night's events in order
        // on the way.
        Run("hold S 40");
        InOrder("hide controls", "sound _wack", "sound _twig", "sound _zip", "show A_tout_spr");
        Assert.Equal((7, 0), (Eventor.timehr, Eventor.timemin));
        Run("wait 1");
        Assert.False(Eventor.SleepMode);
        Assert.True(Object("sleepingbagbox").activeSelf);
        Run("ClickedSleepingBag", "key Space");
        Assert.Equal("Arthur has already woken up.", Textbox);
        Talk();
        Run("ToTentOuterZip");
        // Leaving the tent after the first night moves the story to day 2.
        Assert.Equal(2, Eventor.Day);
    }

    [Fact]
    public void JournalShowsTheDaysEntry()
    {
        SkipOpening();
        // Before day 2 the book only gets a description line.
        Run("book", "key Space");
        Assert.Equal("Arthur's notebook.", Textbox);
        Talk();
        Eventor.AdvanceToDay(2);
        Talk();
        Run("book", "key Space");
        Assert.True(Object("_bookSlide").activeSelf);
        Assert.Equal("-- Journal entry 1, Arthur Wallace.", Textbox);
        Talk();
        Assert.False(Object("_bookSlide").activeSelf);
        Eventor.AdvanceToDay(3);
        // With day 3 and _aClimb at 1, a different entry is shown; the assertion matches its exact
        // spelling and spacing.
        Eventor._aClimb = 1;
        Run("book", "key Space");
        Assert.Equal("-- journal entry 3 , Arthur wallace", Textbox);
    }

    [Fact]
    public void LeavesAndCliffOpenTheWayUp()
    {
        SkipOpening();
        Run("leaves1", "key Space");
        Assert.Equal("Some overgrown foliage.", Textbox);
        Talk();
        Eventor.AdvanceToDay(2);
        Talk();
        Say("leaves1");
        Assert.False(Object("leavesSpr1").activeSelf);
        // After the day-2 talk the leaves sprite is hidden and the box is tagged Forward, so
        // clicking it again travels on.
        Assert.Equal("Forward", Object("leavesBox1").tag);
        Run("leaves1", "wait 0.6");
        Assert.True(Object("_waterfall").activeSelf);
        Say("leaves2");
        Assert.False(Object("leavesSpr2").activeSelf);
        Run("leaves2", "wait 0.6");
        Assert.True(Object("_path").activeSelf);
        Say("Cliff");
        Run("wait 2.5");
        Talk();
        Run("wait 2.5");
        Talk();
        Run("wait 1.1");
        // The cliff climb logs the rope landing twice and ends on day 3.
        Assert.Equal(2, Logged.Count(l => l == "sound _ropeLand"));
        Assert.Contains("sound _irate", Logged);
        Assert.Equal(3, Eventor.Day);
        Talk();
        Say("Cliff");
        Run("wait 2");
        // On day 3 the cliff becomes a Forward hotspot after 2 seconds, so clicking it travels to
        // the cave entrance.
        Assert.Equal("Forward", Object("_cliff").tag);
        Talk();
        Run("Cliff", "wait 0.6");
        Assert.True(Object("_caveEntrance").activeSelf);
    }

    [Fact]
    public void TheTribeWatchesTheSlope()
    {
        ReachNightOne();
        Eventor.AdvanceToDay(2);
        Talk();
        Eventor.FinishedDigging();
        // Four Space presses move through the slope dialogue until the tribe face is up; the
        // textbox is null at 4.9 seconds and the warning shows by 5.1.
        Run("ToSlope", "key Space", "key Space", "key Space", "key Space");
        Assert.True(Object("_tribeFace").activeSelf);
        Run("wait 4.9");
        Assert.Null(Textbox);
        Run("wait 0.2", "key Space");
        Assert.Equal("'stay away'", Textbox);
        Talk();
        Assert.False(Object("_slope").activeSelf);
        Say("ToRiver");
        Assert.True(Eventor.IsNight);
        Eventor.AdvanceToDay(3);
        Run("ToSlope", "key Space");
        // Day 3 gives a different warning, and the slope closes 1 second after the talk ends.
        Assert.Equal("'don't walk this way'", Textbox);
        Talk();
        Run("wait 1");
        Assert.False(Object("_slope").activeSelf);
    }

    [Fact]
    public void TheBoxOpensOnlyToItsCode()
    {
        SkipOpening();
        Run("FirstExamineBox");
        Assert.True(Object("_boxOverlay").activeSelf);
        // Ten wrong letters leave the mask hidden; CANTRESIST opens the box, swaps in the inner
        // sprite and shows the mask.
        foreach (var letter in "WRONGCODES") Run("ClickButton " + letter);
        Assert.False(Object("_mask").activeSelf);
        foreach (var letter in "CANTRESIST") Run("ClickButton " + letter);
        Assert.Contains("sound _openBox", Logged);
        Assert.True(Object("_mask").activeSelf);
        Assert.Equal("_boxInner", Object("_boxOverlay").GetComponent<SpriteRenderer>().sprite.name);
        Say("Mask");
        Assert.False(Object("_boxOverlay").activeSelf);
        Assert.True(Object("_glade").activeSelf);
    }

    [Fact]
    public void GasMaskGoesOnAndOffButNotAtTheFire()
    {
        SkipOpening();
        // M does nothing before the mask is taken; after that, M toggles the overlay on and off.
        Run("key M");
        Say("Mask");
        Assert.DoesNotContain("show _gasMaskOverlay", Logged);
        Run("key M");
        InOrder("show _gasMaskOverlay", "sound _gmEquip");
        Run("key M");
        InOrder("hide _gasMaskOverlay", "sound _gmUnequip");
        Run("A_Fire", "key M");
        // At the fire M does not equip the mask, so the equip sound is logged only once in the
        // whole test.
        Assert.Single(Logged, l => l == "sound _gmEquip");
    }

    [Fact]
    public void ArthurClimbsAStepAhead()
    {
        ReachNightThreeWake();
        // Waking on night three leaves the clock at 4:18 and _aClimb at 1.
        Assert.Equal((4, 18, 1), (Eventor.timehr, Eventor.timemin, Eventor._aClimb));
        // At each stop, 1.6 seconds later the takeover trigger fires for the next place on the
        // route, so Arthur stays one step ahead.
        Run("ToTentOuterZip", "wait 1.6");
        Assert.Contains("trigger A_riv_spr takesOver", Logged);
        Say("ToRiver");
        Run("wait 1.6");
        Assert.Contains("trigger A_path takesOver", Logged);
        Run("ToPath", "wait 1.6");
        Assert.Contains("trigger A_slope takesOver", Logged);
        Say("ToSlope");
        Run("wait 1.6");
        Assert.True(Object("A_fire").activeSelf);
        Assert.Contains("trigger A_fire takesOver", Logged);
        // GetWorse raises intensity from 3 to 12.4 in the glitch test, a step of 9.4; here two
        // steps give 3 + 2 × 9.4 = 21.8.
        Assert.Equal(3 + 2 * 9.4f, Find<PostFXScript>().GlitchIntensity, 3);
    }

    [Fact]
    public void CursorFollowsTheMouseAndShowsTheHotspotsIcon()
    {
        SkipOpening();
        Run("mouse 2 1");
        Assert.Equal((2f, 1f), (Find<FollowMouse>().transform.position.x, Find<FollowMouse>().transform.position.y));
        Run("OnEnterMove toRiv1");
        Assert.True(Object("arrow").activeSelf);
        Assert.False(Object("cursor").activeSelf);
        // The toRiv1 hotspot turns the arrow to 180 degrees.
        Assert.Equal(180, Object("arrow").transform.eulerAngles.z);
        Assert.Contains("sound _hover", Logged);
        // ToClearing logs no click after OnExitMove; the click is logged once toClear is hovered
        // again, and goDig while it is hovered logs none.
        Run("OnExitMove", "ToClearing");
        Assert.True(Object("cursor").activeSelf);
        Assert.DoesNotContain("sound _click", Logged);
        Run("OnEnterMove dig1", "OnExitMove", "OnEnterMove _hideOnGlitch1");
        // Each hotspot shows its own icon: a shovel for a dig spot, cantClick for _hideOnGlitch1.
        InOrder("show shovel", "hide shovel", "show cantClick");
        Run("OnExitMove", "OnEnterMove toClear", "goDig", "wait 0.1");
        Assert.DoesNotContain("sound _click", Logged);
        Run("ToClearing");
        Assert.Contains("sound _click", Logged);
        Talk();
        Eventor.FinishedDigging();
        Eventor.FinishedDigging();
        Talk();
        Run("mouse 4 3", "ToRiver");
        // With the mouse at (4, 3), reaching the river pulls the cursor toward _summit; once
        // river_sum is talked through, the cursor is back at the mouse x of 4.
        Assert.True(Pulled("_summit"));
        Say("river_sum");
        Run("wait 0.1");
        Assert.Equal(4, Find<FollowMouse>().transform.position.x);
    }

    [Fact]
    public void ScreenGlitchJittersAndWorsens()
    {
        SkipOpening();
        var postFX = Find<PostFXScript>();
        // Samples the horizontal glitch offset ten times, 0.1 seconds apart; it must take more
        // than two distinct values and stay within ±3.
        var jitter = Enumerable.Range(0, 10).Select(_ => { Run("wait 0.1"); return postFX.mat.GetFloat("_IntensityX"); }).ToList();
        Assert.True(jitter.Distinct().Count() > 2 && jitter.All(x => System.Math.Abs(x) <= 3));
        Run("MoreCA");
        Assert.Equal(0.015f, postFX.mat.GetFloat("_RedX"));
        Run("LessCA");
        Assert.Equal(0.003f, postFX.mat.GetFloat("_RedX"));
        Run("GetWorse");
        Assert.Equal((0.082f, 12.4f, 1.8f), (postFX.GlitchInterval, postFX.GlitchIntensity, postFX.SquareSize));
        Run("Reset");
        // Reset restores the glitch values that GetWorse raised.
        Assert.Equal((0.1f, 3f, 1f), (postFX.GlitchInterval, postFX.GlitchIntensity, postFX.SquareSize));
    }

    [Fact]
    public void EndingOneTakesTheSpikeToTheCredits()
    {
        SkipOpening();
        Run("A_Fire");
        Talk();
        Assert.True(Object("_death").activeSelf);
        Run("wait 7.5");
        InOrder("sound _stab1", "sound _stab2", "sound _stab3", "sound _stab4", "sound _fall", "sound _fungus", "show _spores");
        Run("wait 3", "mouse 3 3");
        Assert.True(Object("_toSpike").activeSelf);
        // The cursor must be pulled toward the spike path, and then toward the suicide hotspot.
        Assert.True(Pulled("_toSpike"));
        Run("ToSpike");
        Assert.True(Object("_spike").activeSelf);
        Assert.True(Pulled("_suicide"));
        Run("Ending1");
        Assert.True(Object("_endingScreen").activeSelf);
        var endingText = Object("_endingText").GetComponent<Text>();
        foreach (var (text, wait) in new[] { (1, 5.1), (2, 4), (3, 5), (4, 7), (5, 6), (6, 4) })
        {
            Run("wait " + wait);
            Assert.Equal("Ending text " + text, endingText.text);
        }
        Assert.Contains("sound _morse", Logged);
    }

    [Fact]
    public void EndingTwoPushesTheHelicopterOnce()
    {
        SkipOpening();
        Say("Mask");
        // Wearing the mask at the fire leads to ending two instead of the stabbing and spike path.
        Run("key M", "A_Fire");
        Talk();
        Run("wait 10.5");
        Assert.True(Object("_spikesToFire").activeSelf);
        Assert.False(Object("_toSpike").activeSelf);
        Run("MouseOverHeli", "wait 0.4");
        Assert.True(Object("_newArthur").activeSelf);
        Talk();
        Run("wait 12");
        InOrder("sound _heliCrash", "hide rain", "sound waves", "sound _scream", "show _mad2", "hide _mad2");
        Assert.False(Object("_morse").activeSelf);
        Run("MouseOverHeli", "wait 6");
        Assert.Equal("Ending text 1", Object("_endingText").GetComponent<Text>().text);
        Assert.DoesNotContain("sound _morse", Logged);
        Assert.Single(Logged, l => l == "show _newArthur");
    }

    [Fact]
    public void EachSoundPlaysAndStopsAndTheWindBlows()
    {
        SkipOpening();
        var audio = Find<AudioManager>();
        foreach (var sound in new[] { "rain", "zip", "growl", "ropeCreak", "stab3", "newDay", "scream" })
        {
            audio.Play(sound);
            audio.Stop(sound);
            // Play and Stop log the name with a leading underscore, and the stop follows the
            // sound.
            InOrder("sound _" + sound, "stop _" + sound);
        }
        audio.StartWind();
        Run("wait 14.9");
        // No wind plays in the first 14.9 seconds; over the next 100 seconds two to six clips
        // play, each name ending in a digit from 1 to 5.
        Assert.DoesNotContain(Logged, l => l.StartsWith("sound _wind"));
        Run("wait 100");
        var winds = Logged.Where(l => l.StartsWith("sound _wind _wind")).ToList();
        Assert.InRange(winds.Count, 2, 6);
        Assert.All(winds, l => Assert.InRange(l[^1], '1', '5'));
    }
}
