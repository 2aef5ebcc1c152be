// The engine's part: lays out in code the objects that the game's scenes would hold.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static fields hold the components built most recently, so the example and the tests reach them
/// after each build. Every scene load destroys the unkept objects behind them, so each field is
/// valid only until the next Load that rebuilds it.
/// </summary>
public static class Scenes
{
    public static ADManager Ads;
    public static MainMenuController Menu;
    public static gameManager Game;
    public static gameplayUIController UI;
    public static menuManager1 Dialogs;
    public static WayPoints Walker;

    /// <summary>
    /// Every object gets a RectTransform, and its parent is set before SetActive, so
    /// activeInHierarchy, and with it Awake, already sees the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>The persistent "ADManager" object, with the children that its Start looks up.</summary>
    public static ADManager AdManager(ADManager.gnhw area = ADManager.gnhw.EN, bool isApplication = false)
    {
        // Built inactive, so AddComponent does not run Awake before Locale_area, isApplication,
        // the children and winobj are set; the SetActive(true) at the end runs Awake, and Start
        // waits for the first Engine.Frame.
        var go = Make("ADManager", null, false);
        Ads = go.AddComponent<ADManager>();
        Ads.Locale_area = area;
        Ads.isApplication = isApplication;
        var canvas = Make("Canvas_AD", go.transform);
        Make("Image", canvas.transform);
        var test = Make("ADTest", canvas.transform);
        Make("InsertTest", test.transform);
        ((RectTransform)Make("bannerTest", test.transform).transform).sizeDelta = new Vector2(720, 100);
        Make("videoTest", test.transform);
        // The "win" child is the object that funwinobj is expected to remove.
        Ads.winobj = Make("win", test.transform);
        go.SetActive(true);
        return Ads;
    }

    /// <summary>Builds the objects of the active scene: 1 the main menu, 3 the match.</summary>
    public static void Open()
    {
        // Any other index builds nothing, so scene 0 holds only what AdManager made.
        int scene = SceneManager.GetActiveScene().buildIndex;
        if (scene == 1) MainMenu();
        if (scene == 3) Match();
    }

    /// <summary>Loads the scene and builds its objects, as the engine would.</summary>
    public static void Load(int scene)
    {
        // LoadScene first destroys every object not kept by DontDestroyOnLoad, so Open builds onto
        // an empty scene apart from kept objects such as ADManager.
        SceneManager.LoadScene(scene);
        Open();
    }

    /// <summary>Runs frames of the given step for the given seconds.</summary>
    public static void Run(float seconds, float step = 0.5f)
    {
        // Time rounds up to whole steps: Run(1.5) gives three frames of 0.5 s, and Run(0.3) still
        // gives one frame of 0.5 s.
        for (float t = 0; t < seconds; t += step) Engine.Frame(step);
    }

    static void Music()
    {
        var bgs = Make("BGS");
        // Tagged so that it can be found by tag, and already playing.
        bgs.tag = "BGS";
        bgs.AddComponent<AudioSource>().Play();
    }

    static void MainMenu()
    {
        // Only MainMenu starts visible; the example's listing uses GameObject.Find, which skips
        // the three inactive panels until the menu code shows them.
        Menu = Make("MainMenuController").AddComponent<MainMenuController>();
        Menu.gameObject.AddComponent<AudioSource>();
        Menu.MainMenu = Make("MainMenu");
        Menu.ModeSelection = Make("ModeSelection", null, false);
        Menu.groundEnvironmentSelection = Make("groundEnvironmentSelection", null, false);
        Menu.toggleTutorial = Make("toggleTutorial", null, false);
        // The Sound toggle is a child of MainMenu, so it is hidden, and not found by name,
        // whenever MainMenu is.
        Menu.btnSound = Make("Sound", Menu.MainMenu.transform).AddComponent<Toggle>();
        Menu.localMaterial = new Material();
        Menu.visitMaterial = new Material();
        Music();
    }

    public static void Match()
    {
        Dialogs = Make("Dialogs").AddComponent<menuManager1>();
        // Six boxes in menuManager1's order; box 0, pause, holds the "Resume" button, which Find
        // reaches only while Dialog0 is active.
        Dialogs.dialogBoxes = new GameObject[6];
        for (int i = 0; i < 6; i++) Dialogs.dialogBoxes[i] = Make("Dialog" + i, Dialogs.transform, false);
        Make("Resume", Dialogs.dialogBoxes[0].transform);

        Game = Make("GameManager").AddComponent<gameManager>();
        Game.gameObject.AddComponent<AudioSource>();
        Game.btnClickSound = new AudioClip();
        Game.dialogManager = Dialogs;
        Game.gamePlayTime = Make("Timer").AddComponent<Text>();
        Game.PlayerHealthSlider = Make("Health").AddComponent<Slider>();
        Game.enemy_health = Make("Enemies").AddComponent<Text>();
        Game.hud = Make("HUD", null, false);
        Game.Levels = new GameObject[15];
        // All 15 level objects start inactive.
        for (int i = 0; i < 15; i++) Game.Levels[i] = Make("Level" + i, null, false);

        UI = Make("GameplayUI").AddComponent<gameplayUIController>();
        UI.gameObject.AddComponent<AudioSource>();
        UI.dialogManager = Dialogs;
        UI.gamePlayCanves = new[] { Make("Canvas0"), Make("Canvas1"), Make("Canvas2") };
        // The Pause button sits under Canvas0, so hiding that canvas also hides it from Find.
        Make("Pause", UI.gamePlayCanves[0].transform);
        UI._map = Make("Map").transform;
        UI._map.position = new Vector3(10, 20, 0);
        ((RectTransform)UI._map).sizeDelta = new Vector2(200, 100);

        // Its constructor sets EventSystem.current, which Click uses.
        Make("EventSystem").AddComponent<EventSystem>();
        Music();

        Walker = Make("Walker").AddComponent<WayPoints>();
        Walker.Stop = 0.5f;
        Walker.rotationSpeed = 0.2f;
        Walker.wayPoints = new GameObject[3];
        // The third way point stays at the origin.
        for (int i = 0; i < 3; i++) Walker.wayPoints[i] = Make("WayPoint" + i);
        Walker.wayPoints[0].transform.position = new Vector3(0, 0, 10);
        Walker.wayPoints[1].transform.position = new Vector3(10, 0, 10);
    }

    /// <summary>Clicks a button as a player would: selects it in the EventSystem, then calls its handler.</summary>
    public static void Click(string button, System.Action handler)
    {
        Debug.Log("-- click " + button);
        // A destroyed EventSystem from an earlier scene compares equal to null under the stub's ==
        // and is skipped; Find gives null for an inactive or missing button, and the handler runs
        // either way.
        if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(GameObject.Find(button));
        handler();
    }
}
