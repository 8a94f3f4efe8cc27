/*
 * Runs the whole story of the game from one MonoBehaviour, acting as a state machine. Start plays
 * the intro, and after that progress is held in the Day counter, the artefact count, the _aClimb
 * stage and many one-shot flags. Public click and navigation handlers read these to pick dialogue,
 * show or hide interactable objects, swap backgrounds and set mixer parameters. Dialogue steps are
 * chained by passing the next step as the completion argument to the typewriter's NewMessage, so
 * the order lives in those callbacks, in Invoke strings and in coroutines. Update polls the
 * gas-mask key and, while SleepMode is set, drives the sleep clock that fires each night's events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Eventor : MonoBehaviour
{
    /// <summary>
    /// Every line of dialogue goes through this typewriter, and its clickBlocker object is also
    /// switched on directly before delayed Invoke calls.
    /// </summary>
    [SerializeField] private Typewriter_Script _typer;
    /// <summary>
    /// Becomes true in NightOne, NightTwo and NightThree, and false again only in AdvanceToDay(2)
    /// and AdvanceToDay(3). It gates the first-night glitch at the river and which line the
    /// sleeping bag gives after a forced wake-up.
    /// </summary>
    public bool IsNight { get; private set; } = false;
    /// <summary>
    /// Receives StartDig with an artefact name from the Dig1 to Dig5 handlers.
    /// </summary>
    public dig digScript;
    public Animator helifade;

    [SerializeField] private BackgroundManager _bgManager;
    [SerializeField] private AudioManager _audio;
    /// <summary>
    /// Plays only during Introduction and is stopped as soon as BeginningSequence starts.
    /// </summary>
    [SerializeField] private AudioSource _helirain;
    /// <summary>
    /// Used through StartGlitch(target, number) and StopGlitch, first on the first night at the
    /// river and later for the spike ending.
    /// </summary>
    [SerializeField] private FollowMouse _followMouse;
    /// <summary>
    /// GetWorse is called at each escalation: waking on night three, the first cave entrance visit,
    /// the slope climb and twice in A_Fire. Reset is called before either set of credits.
    /// </summary>
    [SerializeField] private PostFXScript _VFX;
    [SerializeField] private GameObject _endingScreen;
    /// <summary>
    /// Shown by Credits only when _ending2 is false.
    /// </summary>
    [SerializeField] private GameObject _morse;
    [SerializeField] private BoxCode _boxCode;

    /// <summary>
    /// Scene objects switched on and off to expose or hide clickable spots. AdvanceToDay(1) hides
    /// most of them at startup, and later story steps reveal them one by one.
    /// </summary>
    [Header("Interactables")]
    public GameObject toClear;
    public GameObject tribeMember1;
    public GameObject toCent1;
    public GameObject toRiv1;
    public GameObject dig1;
    public GameObject dig2;
    public GameObject dig3;
    /// <summary>
    /// These sprites, together with A_path, A_slope and A_fire, are registered in _arthurLocations.
    /// MoveArthur keeps at most one of them active.
    /// </summary>
    public GameObject A_land_spr;
    public GameObject A_clear_spr;
    public GameObject A_centre_spr;
    public GameObject A_riv_spr;
    public GameObject A_tout_spr;
    [SerializeField] private GameObject A_path;
    [SerializeField] private GameObject A_slope;
    [SerializeField] private GameObject A_fire;
    /// <summary>
    /// The sleeping bag, the tent exit and the journal box are hidden together by StartSleepMode
    /// and re-enabled by ExitSleepModeEnableBoxes, WokenNightTwo or WokenNightThree.
    /// </summary>
    public GameObject sleepingbagbox;
    public GameObject toTentOut;
    public GameObject bookBox;
    public GameObject bookSpr;
    /// <summary>
    /// Each leaves box is retagged "Forward" once its sprite is cut away. While leavesSpr1 or
    /// leavesSpr2 is still active, clicking the box cuts instead of travelling.
    /// </summary>
    public GameObject leavesBox1;
    public GameObject leavesBox2;
    public GameObject leavesSpr1;
    public GameObject leavesSpr2;
    public GameObject tribeMember2;
    public GameObject tribeMember3;
    /// <summary>
    /// _cliff and _slopeToRopebridge are hidden during the day-2 rope attempt and shown again by
    /// AdvanceToDay(3).
    /// </summary>
    public GameObject _cliff;
    public GameObject _slopeToRopebridge;
    public GameObject _dig4;
    public GameObject _dig5;
    public GameObject _toGlade;
    /// <summary>
    /// Hidden while the first-night glitch runs (ToRiver) and shown again once river_sum ends it.
    /// </summary>
    [SerializeField] private GameObject _hideOnGlitch1;
    [SerializeField] private GameObject _summit;
    [SerializeField] private GameObject _toSpike;
    /// <summary>
    /// Activated by EndFinalCutscene for both endings.
    /// </summary>
    [SerializeField] private GameObject _spores;
    [SerializeField] private GameObject _suicide;
    [SerializeField] private GameObject _spikesToFire;
    [SerializeField] private GameObject _newArthur;
    [SerializeField] private GameObject _mask;
    [SerializeField] private GameObject _boxToGlade;
    /// <summary>
    /// _push and then _mad2 are each shown briefly inside PushHeliRoutine.
    /// </summary>
    [SerializeField] private GameObject _push;
    [SerializeField] private GameObject _mad2;

    /// <summary>
    /// Only AdvanceToDay changes this. Every switch on it handles days 1 to 3, and any other value
    /// falls through to an empty default.
    /// </summary>
    public int Day { get; private set; } = 1;
    [Header("Game Progress")]
    int _artefacts;
    /// <summary>
    /// Set by the Night methods and cleared by StartSleepMode. ClickedSleepingBag uses it to choose
    /// between a refusal line and the goodnight dialogue that leads into sleep.
    /// </summary>
    bool _canSleep = false;
    bool _hasShovel = false;
    bool _canReadJournal = false;
    /// <summary>
    /// Shared by leaves1 and leaves2, so the long monologue plays only for whichever leaves are
    /// clicked first. The other box later gets the short line.
    /// </summary>
    bool _hasCutLeavesBefore = false;
    /// <summary>
    /// Set by Warning five seconds after the tribe stops the player at the slope on day 2. This is
    /// one condition of the day-2 event that ends the day at the river.
    /// </summary>
    bool _beenWarned = false;
    /// <summary>
    /// While false, ToSlope shows a tribe warning instead of travelling. WokenNightTwo and
    /// WokenNightThree open it, and AdvanceToDay(3) closes it again.
    /// </summary>
    bool _allowedSlope = false;
    /// <summary>
    /// A_Fire clears this, so whether the mask is on is fixed before EndFinalCutscene reads
    /// _gasMaskEquipped to choose the ending.
    /// </summary>
    bool _canChangeMask = true;
    /// <summary>
    /// Built in SetupArthurLocations. MoveArthur iterates it, so it must exist before the first
    /// MoveArthur call.
    /// </summary>
    Dictionary<string, GameObject> _arthurLocations;

    /// <summary>
    /// One-shot flags. Each is set the first time its event happens so the event's dialogue or side
    /// effect plays once.
    /// </summary>
    bool _beenToSlope = false;
    bool _ropedCliff = false;
    bool _foundBox = false;
    bool _hasGasMask = false;
    bool _gasMaskEquipped = false;
    bool _seen5thArtefactMessage = false;
    bool _foundDig1 = false;
    bool _seenHeliEnding = false;
    /// <summary>
    /// The _discovered flags make Arthur's sprite follow the player into each of these four places
    /// only on the first visit. After that the sprite stays wherever it was last put.
    /// </summary>
    bool _discoveredClearing = false;
    bool _discoveredCentre = false;
    bool _discoveredRiver = false;
    bool _discoveredTentOuter = false;

    /// <summary>
    /// Stage of the night-three chase. It stays 0 until WokenNightThree sets it to 1. After that
    /// each navigation handler starts a coroutine that moves the sprite and advances the stage:
    /// tent exit 1 to 2 (river), river 2 to 3 (path), path 3 to 4 (slope), slope 4 to 5 (fire).
    /// </summary>
    public int _aClimb = 0;
    /// <summary>
    /// Delay in seconds each climb coroutine waits before moving Arthur's sprite.
    /// </summary>
    readonly float _aClimbTime = 1.5f;
    bool _beenToEntrance = false;
    bool _seenGlitch1 = false;

    /// <summary>
    /// Builds the dictionary before MoveArthur("landing"), because MoveArthur iterates it and would
    /// throw on a null dictionary. The first message passes Introduction as its completion step,
    /// which starts the story.
    /// </summary>
    void Start()
    {
        _bgManager.MoveTo("title");
        _endingScreen.SetActive(false);
        AdvanceToDay(1);
        // Pushes the inspector colour to the renderer right away, because GoSleep only writes it
        // while SleepMode is on.
        sleep_black.color = sleep_color;
        _audio.Play("intromusic");
        SetupArthurLocations();
        MoveArthur("landing");
        _typer.NewMessage(new string[]{"#meta","[LEFT CLICK on this panel or press SPACE to continue reading.]","[Warning: This game has no save system. The game must be played in one sitting.]"}, Introduction);
    }

    void Update()
    {
        // GoSleep runs every frame while SleepMode is set, so fading and the clock depend on frame
        // time.
        if (SleepMode)
        {
            GoSleep();
        }

        // The mask can be toggled only after Mask has given it and until A_Fire locks it. Each M
        // press flips both the overlay and the stored flag, so they stay in step.
        if (_hasGasMask && _canChangeMask)
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                _gasMaskEquipped = !_gasMaskEquipped;
                _bgManager.SetOverlay("gasMask", _gasMaskEquipped);

                if (_gasMaskEquipped)
                {
                    _audio.Play("gmEquip");
                }
                else
                {
                    _audio.Play("gmUnequip");
                }
            }
        }
    }

    /// <summary>
    /// Steps through a chain of nested completion callbacks, each swapping the background and
    /// queuing the next message. BeginGame is the last callback in the chain.
    /// </summary>
    void Introduction()
    {
        _bgManager.NoBackground();
        _helirain.Play();
        helifade.SetTrigger("FadeInHeli");
        _typer.NewMessage(new string[]{"#norm","I couldn't resist."},()=>
        {
            _bgManager.MoveTo("map");
            _typer.NewMessage(new string[] {
                "#norm",
                "Being a volcanic projection of the Mid-Atlantic Ridge, the island lies far from continental landmasses.",
                "It's location gives rise to a dense, humid rainforest and constant belligerent downpour.",
                "Approaching the island by sea is impossible. Approaching by air is lengthy and dangerous... yet here we are.",
                "I can barely hear my thoughts over the sounds of helicopter blades and rain on the hull of the aircraft.",
                "I'm suprised Arthur is keeping this thing in the air. Well, I shouldn't complain. I'm his student after all.",
                "As the rumour goes, impassable terrain and hazardous weather had discouraged the island's colonisation --",
                "-- and ever since it has been mistaken cartographically as Ascension Island.",
                "It therefore has no name as of yet."
            },()=>
            {   
                _bgManager.MoveTo("note");
                _typer.NewMessage(new string[] {"#norm",
                    "Of interest to us anthropologists was the notion of 'a tribe in darkness'.",
                    "Apparently, at the heart of the island, the canopy is so thick, and the weather so unchanging, that there is no telling what time of day it is."

                },()=>
                {
                    _bgManager.NoBackground();
                    _typer.NewMessage(new string[] {"#norm",
                    "What consequences would this have on a culture?",
                    "We have to know. \nI have to know."

                },BeginGame,0.03f);
                });
            });
        });

    }
    
    void BeginGame()
    {
        StartCoroutine(BeginningSequence());
    }

    /// <summary>
    /// Swaps the intro audio for the landing ambience, then waits 8 seconds before showing the
    /// landing background. PlayNewDayTheme runs once the first instruction message ends.
    /// </summary>
    IEnumerator BeginningSequence()
    {
        _helirain.Stop();
        _audio.Stop("intromusic");
        _audio.Play("rain");
        _audio.Play("heliLanding");
        _audio.StartWind();
        // RainVol 0 and RainLowPass 10000 are the outdoor mixer values. Tribe encounters set
        // RainVol to -80 and the tent or cave set the low pass to 1200.
        _audio.Mixer1.SetFloat("RainVol", 0);
        _audio.Mixer1.SetFloat("RainLowPass", 10000);
        yield return new WaitForSeconds(8);
        _bgManager.MoveTo("landing");
        _typer.NewMessage(new string[] {
            "#meta","[When you're not reading dialogue, you can LEFT CLICK the upper panel to interact.]"},
            PlayNewDayTheme);
        yield return null;
    }

    [Header("Sleeping")]
    public bool SleepMode;
    public SpriteRenderer sleep_black;
    public Color sleep_color;
    public int timehr;
    public int timemin;
    /// <summary>
    /// Counts down real seconds between game minutes. It is reset to 1 / MinutesPerSecond, so with
    /// 16 one game minute passes every 0.0625 s.
    /// </summary>
    float sleeptimer;
    /// <summary>
    /// Set when a night event wakes the player. It blocks closing the eyes and makes the next full
    /// fade-out end sleep mode.
    /// </summary>
    bool _restless;
    [SerializeField] private float MinutesPerSecond = 16;
    [SerializeField] private GameObject controls;
    /// <summary>
    /// Called each frame while SleepMode is on. Holding S fades the black overlay in and then
    /// advances the clock. Releasing it fades back out, and the state reached when the overlay is
    /// fully clear decides what follows.
    /// </summary>
    void GoSleep()
    {
        // Pressing S skips any running text and hides the controls panel. If the player opens
        // their eyes before morning, the panel comes back at full transparency.
        if (Input.GetKeyDown(KeyCode.S) && !_restless)
        {
            _typer.StopAllNow();
            controls.SetActive(false);
        }

        if (Input.GetKey(KeyCode.S) && !_restless)
        {
            // Once the hour reaches 7 the clock stops stepping, so the 7:00 event in TimeStep
            // fires only once.
            if (timehr != 7)
            {
                if (sleep_color.a < 1f)
                {
                    // Alpha rises by 0.5 per second, so the screen takes about 2 s to go fully
                    // black before the clock starts.
                    sleep_color.a += 0.5f * Time.deltaTime;
                }
                else
                {

                    // Worked example: from ResetClock's 11:00 to 7:00 is 8 hours, or 480 minutes.
                    // At 16 minutes per second that takes 30 s of holding S after the screen is
                    // black.
                    sleeptimer -= 1f * Time.deltaTime;
                    if (sleeptimer <= 0)
                    {
                        sleeptimer = 1 / MinutesPerSecond;
                        TimeStep();
                    }
                }
            }
        }
        else
        {
            if (sleep_color.a > 0f)
            {
                // Opening the eyes fades at 2 per second, four times faster than closing them.
                sleep_color.a -= 2f * Time.deltaTime;
            
            
                if (sleep_color.a <= 0)
                {
                    // At 7:00 the night ends normally. After a forced wake-up, sleep mode ends
                    // with the boxes already re-enabled by the wake method. Otherwise the controls
                    // reappear and the player can close their eyes again.
                    if (timehr == 7)
                    {
                        ExitSleepModeEnableBoxes();
                    }
                    else if (_restless)
                    {
                        SleepMode = false;
                    } else
                    {
                        controls.SetActive(true);
                    }
                }
            }
        }

        sleep_black.color = sleep_color;
        // Ties the rain muffling to the fade. For example, alpha 0 gives 1200 (the tent value) and
        // alpha 1 gives 700, so rain sounds duller with the eyes shut.
        _audio.Mixer1.SetFloat("RainLowPass", (-500 * sleep_color.a + 1200));
    }

    /// <summary>
    /// Advances the clock one minute and fires the story events for the current night. Because it
    /// runs once per game minute, each exact hour-and-minute test fires at most once per night.
    /// </summary>
    void TimeStep()
    {

        timemin++;
        // A 12-hour clock with no AM or PM: 12:59 steps to hour 13, which wraps to 1:00.
        if (timemin == 60)
        {
            timemin = 0;
            timehr++;
            if (timehr == 13)
            {
                timehr = 1;
            }
        }
        switch (Day)
        {
            case 1:
                if (timehr == 2 && timemin == 14) //2:14 - branch
                {
                    _audio.Play("wack");
                }
                if (timehr == 5 && timemin == 47) //5:47 - twig
                {
                    _audio.Play("twig");
                }
                // True when the minute rolls over to 7:00. GoSleep stops stepping at hour 7, so
                // this runs once on night one.
                if (timehr == 7)
                {
                    SevenAMWhileSleeping();
                }
                break;
            case 2:
                if (timehr == 1 && timemin == 52) //1:52 - running
                {
                    _audio.Play("running");
                }
                if (timehr == 3 && timemin == 39) //3:39 - take over
                {
                    // Night two never reaches 7:00. This wake-up leads on through the slope and
                    // rope events to Caught, which starts day 3.
                    WokenNightTwo();
                    return;
                }
                break;
            case 3:
                if (timehr == 4 && timemin == 18)
                {
                    // Night three's wake-up at 4:18 starts the climb sequence by setting _aClimb
                    // to 1.
                    WokenNightThree();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The keys are the location names callers pass to MoveArthur. A name that is not a key, such
    /// as "tentInner" or "", hides every sprite.
    /// </summary>
    void SetupArthurLocations()
    {
        _arthurLocations = new Dictionary<string, GameObject>
        {
            {"landing",A_land_spr },
            {"clearing",A_clear_spr },
            {"centre",A_centre_spr },
            {"river",A_riv_spr },
            {"tentOuter",A_tout_spr },
            {"path",A_path },
            {"slope",A_slope },
            {"fire",A_fire }
        };
    }

    /// <summary>
    /// Activates only the sprite whose key equals location and hides the rest. MoveArthur("fire")
    /// shows A_fire only, while MoveArthur("tentInner") hides all of them and switches the
    /// tent-interior background to image 1. Any other name sets that image back to 0.
    /// </summary>
    void MoveArthur(string location)
    {
        foreach (KeyValuePair<string, GameObject> x in _arthurLocations)
        {
            x.Value.SetActive(x.Key == location);
        }

        int imageNo = (location == "tentInner")? 1 : 0;
        _bgManager.ChangeSprite("tentInner", imageNo);
    }

    void PlayNewDayTheme()
    {
        _audio.Play("newDay");
    }

    /// <summary>
    /// Applies one day's scene layout. Case 1 is called once from Start, case 2 from ExitTent after
    /// the first morning, and case 3 from WokenDayThreeMorning.
    /// </summary>
    public void AdvanceToDay(int day)
    {
        switch (day)
        {
            case 1:
                Day = 1;
                tribeMember1.SetActive(false);
                toCent1.SetActive(false);
                toRiv1.SetActive(false);
                dig1.SetActive(false);
                dig2.SetActive(false);
                toClear.SetActive(false);
                leavesSpr1.SetActive(true);
                leavesSpr1.SetActive(true);
                bookSpr.SetActive(false);
                leavesBox1.SetActive(true);
                leavesBox2.SetActive(true);
                _bgManager.ChangeSprite("slope", 0);
                _toGlade.SetActive(false);
                _dig4.SetActive(false);
                _bgManager.SetOverlay("box", false);
                break;

            case 2:
                Day = 2;
                IsNight = false;
                bookBox.SetActive(true);
                // Moving the clock off 7 stops ExitTent from calling AdvanceToDay(2) again on
                // later tent exits.
                ResetClock();
                _canReadJournal = true;
                _typer.NewMessage(new string[] {
                    "#arth","'Morning.'",
                    "#norm","'Morning.'",
                    "#arth","'How'd you sleep?'","#norm","'Usually I hate camping because there are always insects. But luckily I didn't find a single one. You?'",
                    "#arth","'I slept well too. For a rainforest, this place is thankfully really quiet.'",
                    "'Oh - I started some research on our artefacts yesterday.'",
                    "#norm","'Good, I'll check it out soon.'",
                    "#meta","[Click on Arthur's journal in the tent to read notes. These will update automatically.]",
                    "#arth","'I'll continue researching while you find some more artefacts.'",
                    "#norm","'... Don't you want a turn digging?'",
                    "#arth","'Remember, you're my assistant.'","#norm","'... yeah.'"
                },PlayNewDayTheme);
                break;

            case 3:
                tribeMember1.SetActive(true);
                tribeMember2.SetActive(true);
                tribeMember3.SetActive(true);
                _slopeToRopebridge.SetActive(true);
                _cliff.SetActive(true);
                // Day 3 starts at 7:00, so ExitTent's day-3 instructions run on the first exit.
                // Clearing _restless undoes night two's wake-up so night three's sleep works.
                timehr = 7;
                timemin = 0;
                Day = 3;
                IsNight = false;
                _restless = false;
                _allowedSlope = false;
                _cliff.SetActive(true);
                _dig4.SetActive(true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Picks the sleeping bag response. A first test covers the morning of day 1 after waking. When
    /// sleep is not yet allowed, the day and IsNight choose a refusal line. When sleep is allowed,
    /// a day-specific goodnight leads into StartSleepMode.
    /// </summary>
    public void ClickedSleepingBag()
    {

        if (Day == 1 && timehr == 7)
        {
            _typer.NewMessage(new string[] {"#norm", "Arthur has already woken up."}, null);
        }
        else if (!_canSleep)
        {
            switch (Day)
            {
                case 1:
                    // The first click on day 1 is the setup dialogue. ObtainShovel runs when it
                    // ends and reveals the first dig spot.
                    _typer.NewMessage(new string[] {
                        "#norm","Two sleeping bags are already set up in the tent.",
                        "#arth","'How convenient. Let's put our stuff here and get to work.'","'Take this shovel. Go dig around and see if you can find any artefacts. I'll go and talk to the tribe.'",
                        "#norm","'You want me to dig up their buried cultural artefacts? Right in front of them?'",
                        "#arth","'Yeah they won't mind. If they buried them, they clearly don't need them anymore.'",
                        "#norm","'Okay...'",
                        "#meta","[Search the island for places to dig and click when the shovel icon appears.]"
                    },ObtainShovel, 0.03f);
                    break;
                case 2:
                    if (IsNight)
                    {
                        _typer.NewMessage(new string[] {
                            "#norm","No point waking Arthur up just because I can't sleep."
                        }, null);
                    }
                    else
                    {
                        _typer.NewMessage(new string[] {
                            "#norm","It's not time for bed yet."
                        }, null);
                    }
                    break;
                case 3:
                    if (IsNight)
                    {
                        // Reached on night three after WokenNightThree, with IsNight still true
                        // and _canSleep cleared. This reveals the tent exit the player needs to
                        // follow Arthur.
                        toTentOut.SetActive(true);
                        _typer.NewMessage(new string[] {"#norm", "What's Arthur doing up at 4am?"}, null);
                    }
                    else
                    {
                        _typer.NewMessage(new string[] {"#norm", "It's not time for bed yet."}, null);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (Day)
            {
                case 1:
                    _typer.NewMessage(new string[] {
                            "#arth","'How did digging go?'",
                            "#norm","'Found a sword and a skull.'",
                            "#arth","'Nice. I'll have a look tomorrow. Goodnight.'",
                            "#norm","'Goodnight.'",
                            "#meta", "[Holding the S key closes your eyes to sleep. You can open your eyes if you feel unsafe.]",
                            "[If you want to check the time, click the lower panel when your eyes are open.]"
                        }, StartSleepMode);
                    break;

                case 2:
                    _typer.NewMessage(new string[] {
                            "#arth","'Goodnight.'",
                            "#norm","'Goodnight.'",
                        }, StartSleepMode);
                    break;

                case 3:
                    _typer.NewMessage(new string[] {
                            "#arth","'Nice job finding those artefacts. Goodnight.'",
                            "#norm","'Goodnight.'",
                        }, StartSleepMode);
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Clears _canSleep first, so a second click on the bag cannot restart sleep. Hides the tent
    /// interactables and sets the clock to 11:00 before Update starts calling GoSleep.
    /// </summary>
    void StartSleepMode()
    {
        _canSleep = false;
        sleepingbagbox.SetActive(false);
        toTentOut.SetActive(false);
        bookBox.SetActive(false);
        ResetClock();
        SleepMode = true;
    }
    /// <summary>
    /// Called from TimeStep at 7:00 on night one while the eyes are shut. It places Arthur outside
    /// so he is already up when the player wakes.
    /// </summary>
    public void SevenAMWhileSleeping()
    {
        _audio.Play("zip");
        MoveArthur("tentOuter");
    }

    public void ExitSleepModeEnableBoxes()
    {
        sleepingbagbox.SetActive(true);
        toTentOut.SetActive(true);
        bookBox.SetActive(true);
        SleepMode = false;
    }

    /// <summary>
    /// Every night starts at 11:00 on the 12-hour clock.
    /// </summary>
    public void ResetClock()
    {
        timehr = 11;
        timemin = 0;
    }

    /// <summary>
    /// The timehr == 7 test holds only on a morning reached through sleep or through
    /// AdvanceToDay(3). Day 1 moves to day 2 here, and day 3's instructions are shown once, guarded
    /// by _instructedDay3.
    /// </summary>
    public void ExitTent()
    {
        if (timehr == 7) // make sure theyve woken before
        {
            if (Day == 1)
            {
                AdvanceToDay(2);
            }

            if (Day == 3 && !_instructedDay3)
            {
                _typer.NewMessage(new string[] {
                    "#arth","'I'd say we're nearing the end of our investigation. I have almost enough data for a full report.'",
                        "'How many things have you dug up?'",
                    "#norm","'Three so far.'",
                    "#arth","'I reckon aim for two more. That'll take us to tonight, and we'll leave tomorrow morning. Sound good?'",
                    "#norm","'Yep, on it.'"
                }, PlayNewDayTheme);
                _instructedDay3 = true;
            }
        }
    }

    /// <summary>
    /// Fired at 3:39 on night two. It re-enables the tent interactables and hides the tribe, so the
    /// village looks empty. _allowedSlope lets ToSlope pass, and _restless makes GoSleep end sleep
    /// mode.
    /// </summary>
    void WokenNightTwo()
    {
        _audio.Play("growl");
        sleepingbagbox.SetActive(true);
        toTentOut.SetActive(true);
        bookBox.SetActive(true);
        tribeMember1.SetActive(false);
        tribeMember2.SetActive(false);
        tribeMember3.SetActive(false);
        _typer.NewMessage(new string[] {
                    "#norm",
                    "...!",
                    "What the hell was that? Was it my imagination?",
                    "3:39am. I should get back to bed.",
                    "...",
                    "I can't get back to sleep. I feel... restless.",
                    "I probably just need to give my legs a stretch."
                });
        _allowedSlope = true;
        _restless = true;
    }
    
    /// <summary>
    /// Invoked by name from Caught, so renaming it breaks that call without an error at compile
    /// time. It resets the tent audio and overlay, then applies the day-3 layout before the morning
    /// dialogue, which ends by moving Arthur outside.
    /// </summary>
    void WokenDayThreeMorning()
    {
        _audio.Stop("irate");
        _audio.Play("wake");
        _bgManager.MoveToInstant("tentInner");
        _audio.Mixer1.SetFloat("RainLowPass", 1200);
        EndTribeOverlay();
        AdvanceToDay(3);
        _typer.NewMessage(new string[] {
                    "#arth","'Hugh! Are you okay?'",
                    "#norm","'I... I'm fine.'",
                    "#arth","'Nightmare?'",
                    "#norm","'Yeah.'",
                    "#arth","'You'll be alright. Let's get working.'"
                },()=> {
                    MoveArthur("tentOuter");
                    _audio.Play("zip");
                });
    }

    /// <summary>
    /// NightOne, NightTwo and NightThree all hide Arthur's sprites by using the non-key
    /// "tentInner", allow sleep and set IsNight. Only NightOne also reveals the journal sprite.
    /// </summary>
    void NightOne()
    {
        MoveArthur("tentInner");
        bookSpr.SetActive(true);
        _canSleep = true;
        IsNight = true;
    }
    void NightTwo()
    {
        MoveArthur("tentInner");
        _canSleep = true;
        IsNight = true;
    }

    void NightThree()
    {
        MoveArthur("tentInner");
        _canSleep = true;
        IsNight = true;
    }

    /// <summary>
    /// Fired at 4:18 on night three. Arthur's sprite moves outside, and the climb stage set here is
    /// then advanced by the navigation handlers. ArthurJittering is static, so every instance sees
    /// it.
    /// </summary>
    void WokenNightThree()
    {
        _audio.Play("zip");
        MoveArthur("tentOuter");
        sleepingbagbox.SetActive(true);
        tribeMember1.SetActive(false);
        tribeMember2.SetActive(false);
        tribeMember3.SetActive(false);
        bookBox.SetActive(true);
        _typer.NewMessage(new string[] {"#norm","'...Arthur?'"}, null);
        _allowedSlope = true;
        _restless = true;
        _aClimb = 1;
        ArthurJittering = true;
        _VFX.GetWorse();
    }

    /// <summary>
    /// After the landing dialogue, the route to the clearing appears.
    /// </summary>
    public void A_Land()
    {
        _typer.NewMessage(new string[] {
            "#norm",
            "That's Arthur. He's waiting for me.",
            "#arth",
            "'Smell that Hugh? That's the smell of some of the most untouched and freshest air on the planet.'",
            "'Got your stuff? Okay. Let's head up.'",
            "#meta",
            "[To travel to new locations, click when a small arrow icon appears.]",
            "[Try hovering the mouse near the right side of the top panel.]"
        },() => {
            toClear.SetActive(true);
        });

    }

    /// <summary>
    /// MemberArrives reveals the first tribe member when the dialogue ends.
    /// </summary>
    public void A_clear()
    {
        _typer.NewMessage(new string[] {
            "#arth","'It's much darker than I thought. Look for any signs of civilsation.'",
            "'Wait... Shh... I hear something coming toward us...'"
        },MemberArrives);    
    }

    public void A_cent()
    {

        _typer.NewMessage(new string[] {"#norm","Arthur is inspecting the housing."}, null);
    }

    /// <summary>
    /// On day 3 Arthur stays silent once the climb has begun.
    /// </summary>
    public void A_tent_out()
    {
        switch (Day)
        {
            case 1:
                if (_hasShovel)
                {
                    _typer.NewMessage(new string[] {"#arth","'Go dig around and see if you can find any artefacts. I'll go and talk to the tribe.'"}, null);
                }
                else
                {
                    _typer.NewMessage(new string[] {"#arth","'Let's investigate this tent.'"}, null);
                }
                break;
            case 2:
                _typer.NewMessage(new string[] {"#arth","'Keep digging around for artefacts. I'll continue studying the ones we've found.'"}, null);
                break;
            case 3:
                if (_aClimb == 0)
                {
                    _typer.NewMessage(new string[] {"#arth","'Aim to find two artefacts today, and we'll leave tomorrow morning.'"}, null);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Runs a three-step chain: a glitch overlay, then a fast "crazy" overlay with the rain muted,
    /// then an instant cut to the death background. The mask is locked first so its state is final.
    /// </summary>
    public void A_Fire()
    {
        _canChangeMask = false;
        _VFX.GetWorse();
        _bgManager.SetOverlay("stopped", true);
        _typer.NewMessage(new string[] {
            "#arth",
            "'mmmm perfect'",
            "#norm","'Arthur! What the hell is going on?!'"
        }, ()=> {
            _audio.Mixer1.SetFloat("RainVol", -80f); //Mute rain
            _bgManager.SetOverlay("stopped", false); //End glitch overlay
            _bgManager.SetOverlay("crazy", true); //Start freakout
            _typer.NewMessage(new string[] {
                "#arth",
                "'SUCH A COMPLEX FRUITING BODY.'",
                "'SEPARATE LOCOMOTION.'",
                "'SPORANGIA SKIN.'"
            }, ()=> {
                _typer.NewMessage(new string[] {
                    "#arth",
                    "'EVOLUTIONARY'",
                    "'MASTERPIECE'"
                }, ()=>{
                    _VFX.GetWorse();
                    _bgManager.MoveToInstant("death");
                    _bgManager.SetOverlay("crazy", false);
                }, 0.2f);
            }, 0.005f);
        });
    }

    public void Heli_1()
    {
        switch (Day)
        {
            case 1:
                _typer.NewMessage(new string[] {"#norm","Arthur's helicopter. We flew for 9 hours."}, null);
                break;
            case 2:
                _typer.NewMessage(new string[] {"#norm","I don't think it's time to leave yet."}, null);
                break;
            case 3:
                // Once _ending2 is set this click does nothing. The helicopter then reacts to
                // MouseOverHeli instead.
                if (!_ending2)
                {
                    if (_aClimb > 0)
                    {
                        _typer.NewMessage(new string[] {"#norm", "I need to find Arthur first."}, EndTribeOverlay);
                    }
                    else
                    {
                        _bgManager.SetOverlay("tribeFace", true);
                        _audio.Mixer1.SetFloat("RainVol", -80f);
                        _typer.NewMessage(new string[] {"#blue", "'Do not leave now, there is more to learn, you like to learn don't you'"}, EndTribeOverlay);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts Ending2 the first time the pointer passes over the helicopter after the masked ending
    /// is chosen.
    /// </summary>
    public void MouseOverHeli()
    {
        if (_ending2 && !_seenHeliEnding)
        {
            _seenHeliEnding = true;
            StartCoroutine(Ending2());
        }
    }
    public void Land_sum()
    {
        _typer.NewMessage(new string[] {"#norm","The highest point on the island, probably."}, null);
    }

    public void clearing1()
    {
        _typer.NewMessage(new string[] {"#norm","It smells earthy here."}, null);
    }

    public void river1()
    {
        _typer.NewMessage(new string[] {"#norm","Must be the tribe's water supply. That or the rain. I can't see any fish."}, null);
    }

    /// <summary>
    /// On the first night this stops the glitch that ToRiver started and shows the hidden objects
    /// again. After that it gives the plain line.
    /// </summary>
    public void river_sum()
    {
        if (Day == 1 && IsNight && !_seenGlitch1)
        {
            _typer.NewMessage(new string[] {
                "#norm",
                "Am I tired or can I see a light up there? How do I get up there? Why do I want to get up there...",
                "I can worry about it tomorrow. I'm really tired."
            },null);
            _followMouse.StopGlitch();
            _hideOnGlitch1.SetActive(true);
            _seenGlitch1 = true;
        }
        else
        {
            _typer.NewMessage(new string[] {"#norm", "I can see the summit from here."}, null);
        }
    }

    /// <summary>
    /// Shows Arthur's journal as an overlay that QuitBook closes. The entry depends on the day, and
    /// on day 3 also on whether the climb stage is exactly 1.
    /// </summary>
    public void book()
    {
        if (!_canReadJournal)
        {
            _typer.NewMessage(new string[] {"#norm", "Arthur's notebook."}, null);
        }
        else
        {
            switch (Day)
            {
                case 2:
                    _bgManager.SetOverlay("bookSlide", true);
                    _typer.NewMessage(new string [] {
                            "#arth",
                            "-- Journal entry 1, Arthur Wallace.",
                            "Recovered a machete. Rust indicates that it is quite old.",
                            "While the majority has a sharp edge, some regions are blunt. It was likely used on hard materials, maybe tree trunks.",
                            "Recovered a skull. It seems quite ordinary, apart from its structural deviation from the members of the tribe.",
                            "My microscope revealed the 'blue dust' coating the skull seems to be inert fungal spores, which I will investigate further."
                        }, QuitBook);
                    break;

                case 3:
                    _bgManager.SetOverlay("bookSlide", true);
                    if (_aClimb != 1)
                    {
                        _typer.NewMessage(new string[] {
                            "#arth",
                            "-- Journal entry 2, Arthur Wallace.",
                            "Recovered old rope. It is woven together firmly, but the source of the rope's fibres is yet to be determined.",
                            "After my survey of all flora I have encountered on this island, none appear to be the material used in the rope.",
                            "An update on the fungal spores - they are a novel cordyceps variant. Rich blue colour, odourless and tasteless.",
                            "However, they have not germinated during any experiments so far.",
                            "It is very likely they will not grow unless a certain nutrient is present. The identity of this nutrient eludes me.",
                            "These spores are lying dormant. They are waiting for something."
                        }, QuitBook); 
                    }
                    else //appear on the 2nd climb
                    {
                        _typer.NewMessage(new string[] {
                            "#arth",
                            "-- journal entry 3 , Arthur wallace",
                            "recovered heavy flashlight that doesnt work. The metal is a good conductor of heat because my hands get very cold when i hold it.",
                            "recvered metal box that also makes my hands cold. i'm really cold. I also feel like im sinking into the ground.",
                            "I feel like Im drowning under the wait[crossed out] weight of the air, my altitude is too low, my lungs feel pressurised",
                            "i     i ne    [unintelligible]"
                        }, QuitBook);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// leaves1 and leaves2 differ only in which sprite they cut and where they lead. On day 1
    /// nothing happens, later clicks cut the leaves, and once the sprite is gone the click travels
    /// (waterfall here, path for leaves2).
    /// </summary>
    public void leaves1()
    {
        if (Day == 1)
        {
            _typer.NewMessage(new string[] {"#norm", "Some overgrown foliage."}, null);
        }
        else if (!_hasCutLeavesBefore)
        {
            _typer.NewMessage(new string[] {"#norm",
                                        "I can see a space beyond these leaves. If I had something to cut them down, we'd have more locations to explore.",
                                        "The only thing I can think to use is the machete I found... Arthur wouldn't be mad if I used the artefact, would he?",
                                        "This is what it's meant for, right? It's in such a bad condition too, he won't be able to tell the difference."
                                    },CutLeaves1);
            // Set before the callback runs, so a click on the other leaves while this text is
            // playing already gets the short line.
            _hasCutLeavesBefore = true;
        }
        else if (leavesSpr1.activeSelf) //check if leaves out of the way
        {
            _typer.NewMessage(new string[] {"#norm", "There's a space behind these leaves as well. In for a penny, in for a pound."},CutLeaves1);
        }
        else
        {
            ToWaterfall();
        }
    }

    /// <summary>
    /// Retagging the box as "Forward" goes with the leaves being gone: later clicks reach the
    /// navigation branch.
    /// </summary>
    void CutLeaves1()
    {
        leavesSpr1.SetActive(false);
        _audio.Play("leaves");
        leavesBox1.tag = "Forward";
    }

    public void leaves2()
    {
        if (Day == 1)
        {
            _typer.NewMessage(new string[] {"#norm", "Some overgrown foliage."}, null);
        }
        else if (!_hasCutLeavesBefore)
        {
            _typer.NewMessage(new string[] {"#norm",
                                        "I can see a space beyond these leaves. If I had something to cut them down, we'd have more locations to explore.",
                                        "The only thing I can think to use is the machete I found... Arthur wouldn't be mad if I used the artefact, would he?",
                                        "This is what it's meant for, right? It's in such a bad condition too, he won't be able to tell the difference."
                                    },CutLeaves2);
            _hasCutLeavesBefore = true;
        }
        else if (leavesSpr2.activeSelf) //check if leaves out of the way
        {
            _typer.NewMessage(new string[] {"#norm", "There's a space behind these leaves as well. In for a penny, in for a pound."},CutLeaves2);
        }
        else
        {
            ToPath();
        }
    }

    void CutLeaves2()
    {
        leavesSpr2.SetActive(false);
        _audio.Play("leaves");
        leavesBox2.tag = "Forward";
    }

    public void waterfallinfo()
    {
        _typer.NewMessage(new string[] {"#norm",
                                    "The falling water is bright and foamy... but where it collects is not so pretty. A mossy green fog prevents me from seeing the bottom.",
                                    "Maybe there'll be something behind the waterfall --","Nothing."});
    }

    public void RopeBridge()
    {
        _typer.NewMessage(new string[] {"#norm", "A long rope bridge that looks like it heads toward the summit of the island."}, null);
    }

    /// <summary>
    /// After a successful throw the cliff works as a path to the cave entrance. On day 2 the
    /// attempt always fails through RopeThrowFail and ends in Caught. On day 3 the flashlight
    /// version succeeds.
    /// </summary>
    public void Cliff()
    {
        if (_ropedCliff)
        {
            ToCaveEntrance();
        }
        else if (Day == 2)
        {
            _cliff.SetActive(false);
            _slopeToRopebridge.SetActive(false);
            _typer.NewMessage(new string[] {"#norm",
                                        "A rocky cliff towers before me, and it extends laterally as far as I can see.",
                                        "The rocks are way too slippery for me to climb with my hands, and the rain is definitely not stopping.",
                                        "I do have a rope though..."},AttemptRope);
        }
        else if (Day == 3) {
            _typer.NewMessage(new string[] {"#norm",
                                        "I hastily tie the flashlight to the end of the rope. This better work."},AttemptRope3);
        }
    }
    /// <summary>
    /// These wrappers exist because NewMessage callbacks take a parameterless method, while
    /// starting the coroutines needs arguments.
    /// </summary>
    void AttemptRope()
    {
        StartCoroutine(RopeThrowFail(1));
    }
    void AttemptRope2()
    {
        StartCoroutine(RopeThrowFail(2));
    }
    void AttemptRope3()
    {
        StartCoroutine(RopeThrowSuccess());
    }
    /// <summary>
    /// Ends day 2. The footsteps and message lead into the shouting tribe face, and
    /// WokenDayThreeMorning is invoked one second later by name.
    /// </summary>
    void Caught()
    {
        _audio.Play("footsteps");
        _typer.NewMessage(new string[] {
            "#norm","There's... someone behind me...",

        },()=> {
            _bgManager.SetOverlay("tribeFace", true, 4);
            _audio.Mixer1.SetFloat("RainVol", -80f);
            _audio.Play("irate");
            _typer.NewMessage(new string[] {"#blue","'I TOLD YOU TO STAY AWAY'"}, null);
            Invoke("WokenDayThreeMorning", 1f);
        });
    }
    /// <summary>
    /// Plays the throw by swapping the slope sprite over 2.2 s (0.3 + 0.6 + 0.3 + 1.0). Round 1
    /// chains to a second attempt and round 2 chains to Caught.
    /// </summary>
    IEnumerator RopeThrowFail(int round)
    {
        _audio.Play("ropeWhoosh");
        _bgManager.ChangeSprite("slope", 2);
        yield return new WaitForSeconds(0.3f);
        _bgManager.ChangeSprite("slope", 1);
        yield return new WaitForSeconds(0.6f);
        _bgManager.ChangeSprite("slope", 2);
        yield return new WaitForSeconds(0.3f);
        _audio.Play("ropeLand");
        _bgManager.ChangeSprite("slope", 0);
        yield return new WaitForSeconds(1f);
        if (round == 1)
        {
            _typer.NewMessage(new string[] {"#norm", "Hmm. It's not catching on anything. Maybe if I tie a loop on the end?"}, AttemptRope2);
        }
        else if (round == 2)
        {
            _typer.NewMessage(new string[] {"#norm", "Damn. I need something to tie this rope to that will latch on some rocks, or between some trees..."},Caught);
        }
        yield return null;
    }

    /// <summary>
    /// Same throw, but the sprite is left on frame 1 and the cliff is retagged "Forward".
    /// _ropedCliff makes later Cliff clicks go to the cave entrance.
    /// </summary>
    IEnumerator RopeThrowSuccess()
    {
        _audio.Play("ropeWhoosh");
        _bgManager.ChangeSprite("slope", 2);
        yield return new WaitForSeconds(0.3f);
        _bgManager.ChangeSprite("slope", 1);
        yield return new WaitForSeconds(0.6f);
        yield return new WaitForSeconds(1f);
        _cliff.tag = "Forward";
        _ropedCliff = true;
        _typer.NewMessage(new string[] {"#norm", "Okay, here we go."}, null);
        yield return null;
    }

    /// <summary>
    /// Every tribe encounter shows the face overlay and mutes the rain. The dialogue ends with
    /// EndTribeOverlay to undo both.
    /// </summary>
    public void tribe1()
    {
        _audio.Stop("newDay");
        _bgManager.SetOverlay("tribeFace", true);
        _audio.Mixer1.SetFloat("RainVol", -80f);

        switch (Day)
        {
            case 1:
                if (!_hasShovel) //First vanity encounter
                {
                    toCent1.SetActive(true);
                    _typer.NewMessage(new string[] { 
                        "#norm",
                        "Someone lumbers toward us.",
                        "Their clothes are droopy and damp, carrying patches of moss.",
                        "It's too dark to see their eyes. Their teeth are dirty.",
                        "#arth",
                        "'Um... Hi. Do you speak English?'",
                        "#blue",
                        "'Welcome'",
                        "#arth",
                        "'What's your name?'",
                        "#blue",
                        "...",
                        "#arth",
                        "'Hugh, I see more people up ahead.'"}, EndTribeOverlay);
                }
                else
                {
                    // After the shovel is obtained, clicks are blocked and delayed1 is invoked by
                    // name after 2 s. That name must match the method.
                    _typer.clickBlocker.SetActive(true);
                    Invoke("delayed1", 2f);
                }
                break;
            case 2:
                _typer.NewMessage(new string[] {
                    "#blue","'You like to dig so much'",
                    "'Why do you dig up the things we buried'",
                    "#norm","'It's for science. We're conducting research.'",
                    "#blue","'I see'",
                    "#norm","'Can I ask why these things are buried? Are they part of some ritual?'",
                    "#blue","'That is private'",
                    "#norm","'Oh.'"}, EndTribeOverlay);
                break;

            case 3:
                _typer.NewMessage(new string[] {
                    "#blue","'Are you feeling good today'",
                    "#norm","'Sure, I guess.'",
                    "#blue","'Have you felt the mud today'",
                    "#norm","'Um. No?'",
                    "#blue","'Give it a feel'",
                    "#norm","The tribe member gets on all fours and rubs their bare hands and feet in the mud.",
                    "#blue","'Smooth, oily, granular, mushy, velvety'",
                    "#norm","I sneak away while they're... busy."
                }, EndTribeOverlay);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Reveals the first dig spot only on the first such visit. The hunger dialogue plays every
    /// time.
    /// </summary>
    void delayed1()
    {
        if (!_foundDig1)
        {
            dig1.SetActive(true);
            _foundDig1 = true;
        }
        _typer.NewMessage(new string[] {
                "#blue","'Look at this tree'",
                "'The roots are greedy, needy ... hungry'",
                "'Why?'",
                "#norm","'Because it's a weed?'",
                "#blue","'Because it is the rule of nature, hunger is rewarded, you must want to live the most'",
                        "'The viruses, the parasites, the weeds... oh yes... so valuable for life is hunger, so life will adapt, so life will learn to be hungry'",
                        "'If you hunger, I must hunger more, hunger spreads from rival to rival, spreads like infection itself'",
                        "'Do you understand'",
                "#norm",
                "'Um... sure. You don't mind if I just dig a bit here, do you?'",
                "#blue",
                "...",
                "#norm",
                "'I'll take that as a yes.'"
            }, EndTribeOverlay);
    }

    /// <summary>
    /// The third SetOverlay argument differs per tribe member. On day 3 this conversation reveals
    /// the path to the glade.
    /// </summary>
    public void tribe2()
    {
        _bgManager.SetOverlay("tribeFace", true, 1);
        _audio.Mixer1.SetFloat("RainVol", -80f);
        switch (Day)
        {
            case 1:
                if (!_hasShovel) //First vanity encounter
                {
                    toRiv1.SetActive(true);
                    _typer.NewMessage(new string[] { 
                        "#blue",
                        "'Welcome to our growing tribe'",
                        "'We like they who visit'",
                        "#norm",
                        "'How many people are in the tribe?'",
                        "#blue",
                        "'We do not know'",
                        "#arth",
                        "'...Hugh, let's look around for a place to set up tent.'",
                        "#blue",
                        "'We made you a smooth tent'",
                        "#arth",
                        "'Oh. Where is it?'",
                        "#blue",
                        "..."}, EndTribeOverlay);
                }
                else
                {
                    _typer.NewMessage(new string[] { "#norm",
                                                "'Thank you for the tent. Where will you be sleeping?'",
                                                "#blue",
                                                "'No day, no night, no sleep'",
                                                "'And, you are vulnerable when you sleep'",
                                                "#norm","'Oh. Interesting.'",
                                                "#blue","'You are vulnerable when you sleep'",
                                                "#norm","..."
                                            }, EndTribeOverlay);
                }
                break;
            case 2:
                    _typer.NewMessage(new string[] {
                    "#norm","'It's surprising how much you've all built considering how small your tribe is.'",
                    "#blue","'Small, no, we are at least thousand'",
                    "#norm","'What? Where is every one else?'",
                    "#blue","'Let them do what they want'",
                    "#norm","'How do you feed everyone? I'll admit I'd love to try some local favourites.'",
                    "#blue","'I don't understand'",
                    "#norm","'What do you eat?'",
                    "#blue","'I don't understand'",
                    "#norm","'What...? Alright...'"
                }, EndTribeOverlay);
                break;

            case 3:
                _toGlade.SetActive(true);
                _typer.NewMessage(new string[] {
                    "#norm","'Does this tribe make music?'",
                    "#blue","'We don't make music, we listen to sounds of surroundings, I go to the glade to listen'",
                    "#norm","'The glade?'",
                    "#blue","'The place beyond your tent'",
                    "#norm","'Oh. I'll have to check that out.'"
                }, EndTribeOverlay);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only days 2 and 3 have dialogue here.
    /// </summary>
    public void tribe3()
    {
        _bgManager.SetOverlay("tribeFace", true, 2);
        _audio.Mixer1.SetFloat("RainVol", -80f);

        switch (Day)
        {
            case 2:
                _typer.NewMessage(new string[] {
                    "#norm","One of the tribe members is carrying around multiple enormous logs of wood up some stone stairs.",
                    "'You need help with that? Those seem heavy.'",
                    "#blue","'No'",
                    "#norm","'What are they for?'",
                    "#blue","'Look how the water drips off the wood, it does not seep in at all'",
                    "#norm","'The tree does look quite waxy. Oil and water don't mix. A hydrophobic coat like that is rare.'",
                    "#blue","'Phobic -- yes, fear, what a good description, the tree is scared of the water, which is so valuable'",
                    "#norm","'Valuable? Why?'",
                    "#blue","'Dry wood burns better'"
                },EndTribeOverlay);
                break;

            case 3:
                _typer.NewMessage(new string[] {
                    "#norm","'Excuse me, but would you happen to know what's at the top of the mountain?'",
                    "#blue","...",
                    "'You are not meant for the top yet'",
                    "#norm","'What?'",
                    "#blue","..."
                },EndTribeOverlay);
                break;

            default:
                break;

        }
    }

    /// <summary>
    /// Closes every tribe-face encounter: hides the overlay and sets RainVol back to 0.
    /// </summary>
    void EndTribeOverlay()
    {
        _bgManager.SetOverlay("tribeFace", false);
        _audio.Mixer1.SetFloat("RainVol", 0f);
    }


    /// <summary>
    /// The To methods are navigation targets. Each plays a movement sound and calls MoveTo. Some
    /// also run first-visit or climb-stage logic.
    /// </summary>
    public void ToLanding()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("landing");
    }

    public void ToClearing()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("clearing");
        if (!_discoveredClearing)
        {
            MoveArthur("clearing");
            _discoveredClearing = true;
        }
    }

    public void ToCentre()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("tribeCentre");
        if (!_discoveredCentre)
        {
            MoveArthur("centre");
            _discoveredCentre = true;
        }
    }

    /// <summary>
    /// On the first night this starts a 5-unit glitch toward the summit, which river_sum ends. On
    /// day 2 it can trigger the end of the day. During the climb it advances the stage from 2 to 3.
    /// </summary>
    public void ToRiver()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("river");
        if (!_discoveredRiver)
        {
            MoveArthur("river");
            _discoveredRiver = true;
        }

        //waterfall - approaching first time
        if (Day == 1 && IsNight && !_seenGlitch1)
        {
            _followMouse.StartGlitch(_summit,5f);
            _hideOnGlitch1.SetActive(false);
        }
        else if (Day == 2 && !IsNight && _artefacts == 3 && _beenWarned) //Missed Arthur event trigger
        {
            MoveArthur("river");
            _typer.NewMessage(new string[] {
                    "#arth",
                    "'There you are! I've been looking all over for you.'",
                    "#norm",
                    "'Oh. I was just exploring more of the rainforest. Found some rope.'",
                    "#arth",
                    "'Okay, whatever. I just want to get to bed. Let's go.'",
                    "#norm",
                    "'Bed? We just woke up?'",
                    "#arth",
                    "'... Hugh? It's almost 11 pm? Are you feeling okay?'",
                    "#norm",
                    "'What? I... I'm fine. Time flew by, I guess.'"
                }, NightTwo);
        }

        //Ascension reveal
        if (_aClimb == 2)
        {
            StartCoroutine(ARiverQuick());
            _typer.NewMessage(new string[] { "#norm","'Arthur? What's going on?'","#arth","'higher...'"});
        }
    }

    public void ToTentOuter()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("tentOuter");
        if (!_discoveredTentOuter)
        {
            MoveArthur("tentOuter");
            _discoveredTentOuter = true;
        }
    }

    /// <summary>
    /// Leaving through the zip resets the rain muffling, runs the morning checks in ExitTent and,
    /// at climb stage 1, makes Arthur appear at the river.
    /// </summary>
    public void ToTentOuterZip()
    {
        _audio.Play("zip");
        _audio.Mixer1.SetFloat("RainLowPass", 10000);
        _bgManager.MoveTo("tentOuter");
        ExitTent();
        if (_aClimb == 1)
        {
            StartCoroutine(RiverReveal());
        }
    }

    public void ToTentInner()
    {
        _audio.Play("zip");
        _audio.Mixer1.SetFloat("RainLowPass", 1200);
        _bgManager.MoveTo("tentInner");
    }

    /// <summary>
    /// At climb stage 3, arriving here makes Arthur move on to the slope.
    /// </summary>
    public void ToPath()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("path");
        if (_aClimb == 3)
        {
            StartCoroutine(AClimbSlope());
        }
    }
    public void ToRopebridge()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("ropebridge");
    }
    public void ToWaterfall()
    {
        _audio.Play("footsteps");
        _bgManager.MoveTo("waterfall");
    }

    /// <summary>
    /// While the slope is closed, the tribe blocks it on days 2 and 3, and only the day-2 block
    /// arms the Warning that leads on to ending the day. Once open, the first visit plays a
    /// monologue and later visits pass straight through.
    /// </summary>
    public void ToSlope()
    {
        if (!_allowedSlope)
        {
            //Tribe backoff
            if (Day == 2)
            {
                _bgManager.SetOverlay("tribeFace", true, 3);
                _audio.Mixer1.SetFloat("RainVol", -80f);
                _typer.NewMessage(new string[] {
                    "#blue",
                    "'where are you going'",
                    "#norm",
                    "'Just having a look around.'"
                },()=>
                {
                    // Warning runs by name after 5 s, and clicks are blocked until then.
                    Invoke("Warning", 5);
                    _typer.clickBlocker.SetActive(true);
                });
            }
            else if (Day == 3)
            {
                _bgManager.SetOverlay("tribeFace", true, 3);
                _audio.Mixer1.SetFloat("RainVol", -80f);
                _typer.NewMessage(new string[] {
                    "#blue",
                    "'don't walk this way'",
                    "#norm",
                    "'Can't I just have a look?'",
                    "#blue",
                    "'you are not ready'"
                },EndTribeOverlay);
            }
        }
        else if (!_beenToSlope)
        {
            _typer.NewMessage(new string[] {
                "#norm",
                "Something feels off...",
                "Where is everyone?",
                "Doesn't matter. Now that no one's stopping me, this is my chance to see what's at the top of the mountain."
            },PassThrough);
            _beenToSlope = true;
        }
        else
        {
            PassThrough();
        }
        
        // A local function, so it can be called above its declaration. The sound depends on
        // whether the rope bridge background is currently active.
        void PassThrough()
        {
            if (_bgManager.IsRopeBridgeActive())
            {
                _audio.Play("footsteps");
            }
            else
            {
                _audio.Play("ropeCreak");
            }
            _bgManager.MoveTo("slope");
        }
        // Runs after whichever branch above was taken, so at climb stage 4 any slope click starts
        // the move to the fire.
        if (_aClimb == 4)
        {
            _VFX.GetWorse();
            StartCoroutine(AClimbFire());
            _typer.NewMessage(new string[] { "#norm",
                "I watch as Arthur clambers up the cliff, shoving his hands, knees and feet forcefully into the jagged rocks...",
                "He throws his limbs again and again until they wedge into anything, drawing blood...",
                "'Arthur!'",
                "#arth",
                "'warm...'"});
        }
    }
    /// <summary>
    /// Invoked by name from ToSlope. Setting _beenWarned here is what lets ToRiver later end day 2.
    /// </summary>
    void Warning()
    {
        _beenWarned = true;
        _typer.NewMessage(new string[] {"#blue", "'stay away'"}, EndTribeOverlay, 0.2f);
    }
    /// <summary>
    /// The sound depends on whether the slope background is active. Outdoor rain values are
    /// restored, and the first visit also shows a line and steps the VFX.
    /// </summary>
    public void ToCaveEntrance()
    {
        if (_bgManager.IsSlopeActive()) //If we came from the slope, use the slope sound
        {
            _audio.Play("ropeCreak");
        }
        else
        {
            _audio.Play("footstepsStone");
        }
        _bgManager.MoveTo("caveEntrance");
        _audio.Mixer1.SetFloat("RainLowPass", 10000);
        if (!_beenToEntrance)
        {
            _typer.NewMessage(new string[] {
                "#norm",
                "Look's like there's a cave at the summit. There's no place Arthur could have gone except in here. I'm really high up... don't look down...",
            });
            _beenToEntrance = true;
            _VFX.GetWorse(); //glitch VFX level up on the first visit to the cave entrance
        }
        
    }

    public void ToCave1()
    {
        _bgManager.MoveTo("cave1");
        _audio.Play("footstepsStone");
        _audio.Mixer1.SetFloat("RainLowPass", 1200);
    }

    /// <summary>
    /// Leaving the fire room towards cave2 stops the fire loop that ToFire starts.
    /// </summary>
    public void ToCave2()
    {
        _bgManager.MoveTo("cave2");
        _audio.Play("footstepsStone");
        _audio.Stop("fire");
    }

    public void ToFire()
    {
        _bgManager.MoveTo("fire");
        _audio.Play("footstepsStone");
        _audio.Play("fire");
        _audio.Mixer1.SetFloat("RainVol", 0f);
    }

    public void ToGlade()
    {
        _bgManager.MoveTo("glade");
        _audio.Play("footsteps");
    }
    /// <summary>
    /// Returns from the box overlay and clears the entered code. If the box was the fifth artefact,
    /// the day-end message is shown here, guarded by _seen5thArtefactMessage.
    /// </summary>
    public void ToGladeFromBox()
    {
        _bgManager.MoveToInstant("glade");
        _bgManager.SetOverlay("box", false);
        _boxCode.ResetCode();
        if (_artefacts == 5 && !_seen5thArtefactMessage)
        {
            _typer.NewMessage(new string[] {
                "#norm",
                "Alright, that's enough digging for today. Time for bed."
            }, NightThree);
            _seen5thArtefactMessage = true;
        }
    }
    /// <summary>
    /// Restarts the glitch aimed at _suicide with a value of 1.
    /// </summary>
    public void ToSpike()
    {
        _bgManager.MoveToInstant("spike");
        _followMouse.StopGlitch();
        _followMouse.StartGlitch(_suicide,1);
    }

    /// <summary>
    /// Each Dig method opens the dig overlay and starts the dig with an artefact name. Its spot is
    /// hidden so it cannot be dug twice. FinishedDigging closes the overlay.
    /// </summary>
    public void Dig1()
    {
        _bgManager.SetOverlay("floorDig", true);
        digScript.StartDig("sword");
        dig1.SetActive(false);
    }

    public void Dig2()
    {
        _bgManager.SetOverlay("floorDig", true);
        digScript.StartDig("skull");
        dig2.SetActive(false);
    }
    public void Dig3()
    {
        _bgManager.SetOverlay("floorDig", true);
        digScript.StartDig("rope");
        dig3.SetActive(false);
    }
    public void Dig4()
    {
        _bgManager.SetOverlay("floorDig", true);
        digScript.StartDig("flashlight");
        _dig4.SetActive(false);
    }
    /// <summary>
    /// The box spot stays active after the first dig, so later clicks reopen the box without
    /// digging or counting it again.
    /// </summary>
    public void Dig5()
    {
        if (!_foundBox)
        {
            _bgManager.SetOverlay("floorDig", true);
            digScript.StartDig("box");
        }
        else
        {
            ExamineBox(false);
        }
    }
    /// <summary>
    /// Closes the dig overlay and counts the artefact. The second artefact (day 1) and the fifth
    /// start night one and night three.
    /// </summary>
    public void FinishedDigging()
    {
        _bgManager.SetOverlay("floorDig", false);
        _artefacts++;
        if (_artefacts == 2)
        {
            _typer.NewMessage(new string[] {
                "#norm",
                "I think it's night time now... Better head to bed."
            }, NightOne);
        }
        if (_artefacts == 5)
        {
            _typer.NewMessage(new string[] {
                "#norm",
                "Alright, that's enough digging for today. Time for bed."
            }, NightThree);
            _seen5thArtefactMessage = true;
        }
    }

    public void FirstExamineBox()
    {
        ExamineBox(true);
    }
    /// <summary>
    /// MoveToInstant("") is passed an empty name, and the box overlay is then shown. Only the first
    /// examination, through FirstExamineBox, adds to the artefact count.
    /// </summary>
    void ExamineBox(bool addArtefact)
    {
        _bgManager.MoveToInstant("");
        _bgManager.SetOverlay("floorDig", false);
        if (addArtefact)
        {
            _artefacts++;
        }
        _foundBox = true;
        _bgManager.SetOverlay("box", true);
    }
    void MemberArrives()
    {
        tribeMember1.SetActive(true);
    }

    void QuitBook()
    {
        _bgManager.SetOverlay("bookSlide", false);
    }

    /// <summary>
    /// Getting the shovel reveals dig2. dig1 is revealed later through delayed1.
    /// </summary>
    void ObtainShovel()
    {
        _hasShovel = true;
        dig2.SetActive(true);
    }

    /// <summary>
    /// Called when the box is opened. It hides the box's dig spot, switches to overlay variant 1,
    /// and swaps the exit button for the mask pickup until Mask is clicked.
    /// </summary>
    public void OpenBox()
    {
        _dig5.SetActive(false);
        _bgManager.SetOverlay("box", true, 1);
        _mask.SetActive(true);
        _boxToGlade.SetActive(false);
    }

    /// <summary>
    /// Setting _hasGasMask enables the M toggle in Update. ToGladeFromBox runs after the message
    /// and closes the box view.
    /// </summary>
    public void Mask()
    {
        _typer.NewMessage(new string[] {
                    "#norm",
                    "This gas mask looks like it still works. Might come in handy.",
                    "#meta",
                    "[Press the M key to equip/unequip the gas mask.]"
                }, ToGladeFromBox);
        _hasGasMask = true;
        _boxToGlade.SetActive(true);
        _mask.SetActive(false);
    }

    /// <summary>
    /// The ending depends on whether the mask was on when A_Fire locked it. Without the mask, a
    /// glitch towards the spike follows. With it, Arthur's sprites are hidden and _ending2 makes
    /// the helicopter start Ending2.
    /// </summary>
    public void EndFinalCutscene()
    {
        _spores.SetActive(true);
        if (!_gasMaskEquipped)
        {
            StartCoroutine(Ending1Swooshy());
        }
        else
        {
            MoveArthur("");
            _spikesToFire.SetActive(true);
            _ending2 = true;
        }
    }

    /// <summary>
    /// Waits 3 s, then shows the spike exit and glitches towards it with a value of 5.
    /// </summary>
    IEnumerator Ending1Swooshy()
    {
        yield return new WaitForSeconds(3f);
        _toSpike.SetActive(true);
        _followMouse.StartGlitch(_toSpike, 5);
        yield return null;
    }
    /// <summary>
    /// Gives up on the code and leaves the box view through ToGladeFromBox.
    /// </summary>
    public void BruteForce()
    {
        _typer.NewMessage(new string[] {
                    "#norm",
                    "Ugh, it's no use. It's clear I don't know the code.",
                    "My time would be better spent looking for a code somewhere."
                }, ToGladeFromBox);
    }

    /// <summary>
    /// The first ending: stops the fire loop and the glitch, resets the VFX and shows the credits,
    /// with the morse object visible.
    /// </summary>
    public void Ending1()
    {
        _audio.Stop("fire");
        _audio.Play("stab1");
        _followMouse.StopGlitch();
        _VFX.Reset();
        Credits();
    }

    /// <summary>
    /// The second ending: shows the new Arthur, then after 0.3 s the tribe face (variant 5), mutes
    /// the rain and blanks the background. PushHeliRoutine runs once the dialogue ends.
    /// </summary>
    IEnumerator Ending2()
    {
        _newArthur.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        _bgManager.SetOverlay("tribeFace", true, 5);
        _audio.Mixer1.SetFloat("RainVol", -80f);
        _bgManager.MoveToInstant("",0);
        _typer.NewMessage(new string[] {
                    "#blue",
                    "'Let me fly you back to shore, Hugh.'",
                    "#norm",
                    "'You're not Arthur. Don't pretend you know how to fly a helicopter.'",
                    "#blue",
                    "'Arthur's knowledge is ours now.'",
                    "#norm",
                    "'I'm going alone.'",
                    "#blue",
                    "'You seem to find safety in your mask.'",
                    "'But the soil...'",
                    "'the air...'",
                    "'the water...'",
                    "'We are ubiquitous. We've been colonising you from the beginning.'",
                    "'You might hatch and crash the plane if you go alone.'",
                    "'So let me pilot and we'll land safely, then I'll leave you alone. What do you say, Hugh?'",
                    "#norm",
                    "...",
                    "I run to the helicopter and throw all my weight against it..."
                }, () =>
                {
                    StartCoroutine(PushHeliRoutine());
                });
    }
    /// <summary>
    /// Timed sequence of about 11 s (6 + 3 + 2). The overlay is closed first, then the push and mad
    /// images each show in turn before the VFX is reset and the credits appear.
    /// </summary>
    IEnumerator PushHeliRoutine()
    {
        EndTribeOverlay();
        _push.SetActive(true);
        _audio.Play("heliCrash");
        yield return new WaitForSeconds(6f);
        _audio.Play("scream");
        yield return new WaitForSeconds(3f);
        _push.SetActive(false);
        _mad2.SetActive(true);
        _audio.Mixer1.SetFloat("RainVol", -80f);
        _audio.Play("irate");
        yield return new WaitForSeconds(2f);
        _mad2.SetActive(false);
        _audio.Stop("irate");
        _VFX.Reset();
        Credits();
        yield return null;
    }

    /// <summary>
    /// Shared by both endings. It blanks the background and shows the ending screen, and _ending2
    /// decides whether the morse object is shown.
    /// </summary>
    void Credits()
    {
        _bgManager.MoveToInstant("");
        _endingScreen.SetActive(true);
        _morse.SetActive(!_ending2);
        
    }

    /// <summary>
    /// Set the first time ExitTent runs on a day-3 morning, so the day-3 instructions are not
    /// repeated.
    /// </summary>
    bool _instructedDay3;
    /// <summary>
    /// Public flag set only by EndFinalCutscene. Heli_1, MouseOverHeli and Credits read it.
    /// </summary>
    public bool _ending2;

    /// <summary>
    /// Static, so the value is shared by all instances. The only assignment here sets it to true in
    /// WokenNightThree.
    /// </summary>
    public static bool ArthurJittering = false;

    /// <summary>
    /// Each climb coroutine waits _aClimbTime, moves the sprite, then waits one more frame before
    /// raising the stage. The next navigation handler only reacts once the new stage value is set.
    /// </summary>
    IEnumerator ARiverQuick()
    {
        yield return new WaitForSeconds(_aClimbTime);
        MoveArthur("path");
        yield return null;
        _aClimb = 3;
    }

    IEnumerator RiverReveal()
    {
        yield return new WaitForSeconds(_aClimbTime);
        MoveArthur("river");
        yield return null;
        _aClimb = 2;
    }

    IEnumerator AClimbSlope()
    {
        yield return new WaitForSeconds(_aClimbTime);
        MoveArthur("slope");
        yield return null;
        _aClimb = 4;
    }

    IEnumerator AClimbFire()
    {
        yield return new WaitForSeconds(_aClimbTime);
        MoveArthur("fire");
        yield return null;
        _aClimb = 5;
    }
}
