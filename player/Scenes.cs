/*
 * Registers the Menu and Game scene builders with Engine, which runs one on each load and then
 * fills the scripts' still-empty object fields. Each builder first makes Window's shared objects,
 * then adds scripts to new or named scene objects and sets private fields by reflection. Game ends
 * by tagging the hotspots and hiding the listed objects, which Engine leaves unlogged because it
 * is still building.
 */
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Hidden while the scene is being built, so their scripts get no Awake or OnEnable until
    /// something shows them.
    /// </summary>
    static readonly string[] _hiddenAtLoad =
    {
        "_landing", "_clearing", "_tribeCentre", "_river", "_tentOuter", "_tentInner", "_path", "_ropebridge", "_waterfall",
        "_slope", "_caveEntrance", "_cave1", "_cave2", "_fire", "_glade", "_death", "_spike", "_map", "_note",
        "_floorDig", "_tribeFace", "_bookSlide", "_boxOverlay", "_gasMaskOverlay", "_stoppedOverlay", "_crazyOverlay",
        "_endingScreen", "_push", "_mad2", "_mask", "_toSpike", "_spores", "_spikesToFire", "_newArthur"
    };

    static readonly string[] _arthurSprites = { "A_land_spr", "A_clear_spr", "A_centre_spr", "A_riv_spr", "A_tout_spr", "A_path", "A_slope", "A_fire" };

    /// <summary>
    /// Each name gets its tag, and a name not yet in this scene is created at that point by
    /// Engine.SceneObject as a sprite object.
    /// </summary>
    static readonly (string Tag, string[] Hotspots)[] _tags =
    {
        ("Right", new[] { "toClear" }),
        ("Forward", new[] { "toCent1" }),
        ("Left", new[] { "toRiv1" }),
        ("Back", new[] { "toTentOut" }),
        ("Dig", new[] { "dig1", "dig2", "dig3", "_dig4", "_dig5" }),
        ("Select", new[] { "tribeMember1", "tribeMember2", "tribeMember3", "leavesBox1", "leavesBox2", "_cliff", "bookBox", "sleepingbagbox" }),
        ("Button", new[] { "_buttons" }),
        ("CantClick", new[] { "_hideOnGlitch1" })
    };

    public static void Register()
    {
        // Keeps a second call from adding the scenes twice; Menu is index 0 and Game index 1, the
        // build indices SceneManager reports.
        if (Engine.Scenes.Count > 0) return;
        Engine.Scenes.Add(("Menu", Menu));
        Engine.Scenes.Add(("Game", Game));
    }

    static void Menu()
    {
        Window();
        var portal = new GameObject("Portal");
        portal.transform.parent = new GameObject("Intro").transform;
        var animator = portal.AddComponent<Animator>();
        // When the BeginIntro trigger is set, PlaySong is called 0.5 s later and EndIntro at 6 s,
        // on each MonoBehaviour of the portal, which is PortalStartUp.
        animator.clips["BeginIntro"] = new[] { (0.5f, "PlaySong"), (6f, "EndIntro") };
        Set(portal.AddComponent<PortalStartUp>(), "_controller", animator);
        var menu = Engine.SceneObject("_menu");
        var emulator = menu.AddComponent<EmulatorMenu>();
        Set(emulator, "_textStart", "ARTHUR'S QUEST\nLoading");
        Set(emulator, "_textEnd1", ".");
        Set(emulator, "_textEnd2", "..");
        Set(emulator, "_textEnd3", "...");
        menu.SetActive(false);
    }

    static void Game()
    {
        Window();
        new GameObject("Backgrounds").AddComponent<BackgroundManager>();
        new GameObject("Audio").AddComponent<AudioManager>();
        // Keeps Engine from filling uiText, so it stays null.
        Engine.LeaveEmpty(new GameObject("Writer").AddComponent<TextWriter>(), "uiText");
        new GameObject("Typewriter").AddComponent<Typewriter_Script>();
        new GameObject("Mouse").AddComponent<FollowMouse>();
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<PostFXScript>();
        new GameObject("Dig").AddComponent<dig>();
        new GameObject("Eventor").AddComponent<Eventor>();
        Engine.SceneObject("_boxOverlay").AddComponent<BoxCode>();
        var ending = Engine.SceneObject("_endingScreen").AddComponent<Ending>();
        for (int i = 1; i <= 6; i++) Set(ending, "_text" + i, "Ending text " + i);
        var death = Engine.SceneObject("_death");
        death.AddComponent<EndFinalCutscene>();
        // Played each time _death becomes active, so after it is shown Stab1 comes at 1 s and Call
        // at 7 s.
        death.AddComponent<Animator>().enableClip = new[]
        {
            (1f, "Stab1"), (1.5f, "Stab2"), (2f, "Stab3"), (2.5f, "Stab4"), (3.5f, "Fall"), (5f, "Fungus"), (7f, "Call")
        };
        var push = Engine.SceneObject("_push");
        push.AddComponent<LookDownPush>();
        push.AddComponent<Animator>().enableClip = new[] { (2f, "DisableRain"), (3f, "PlayWater") };
        foreach (var name in _arthurSprites)
        {
            var arthur = Engine.SceneObject(name);
            arthur.AddComponent<Animator>();
            arthur.AddComponent<ArthurGlitches>();
        }
        foreach (var (tag, hotspots) in _tags)
        {
            foreach (var name in hotspots) Engine.SceneObject(name).tag = tag;
        }
        foreach (var name in _hiddenAtLoad) Engine.SceneObject(name).SetActive(false);
    }

    static void Window()
    {
        new GameObject("GlobalData").AddComponent<GlobalData>();
        var screenRes = new GameObject("ScreenRes").AddComponent<ScreenRes>();
        Set(screenRes, "_horizontal", 320);
        Set(screenRes, "_vertical", 180);
        new GameObject("Quit").AddComponent<Quit>();
    }

    /// <summary>
    /// Finds only non-public instance fields; a public or unknown name gives null, and SetValue on
    /// it then throws.
    /// </summary>
    static void Set(Component script, string field, object value) =>
        script.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(script, value);
}
