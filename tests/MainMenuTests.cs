/*
 * Exercises the main menu scene, scene 1, through the simulated engine. Each test opens it with
 * OpenMenu and then calls the controller's public methods. It checks PlayerPrefs, which named
 * panels are active, the current scene number and the Asked counts for the showInsert and
 * showVideo requests. PlayerPrefs values and static flags such as sceneToTimeMode carry across
 * Scenes.Load calls within a test, so several cases are chained by reloading scene 1 rather than
 * starting fresh.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Ads are started before the load, and one 0.5 s frame is run before the controller is
    /// returned; the first asserts of every test read state that exists after that frame.
    /// </summary>
    static MainMenuController OpenMenu()
    {
        StartAds();
        Scenes.Load(1);
        Engine.Frame(0.5f);
        return Scenes.Menu;
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so Shown reads as "this panel is currently
    /// active".
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void MainMenu_FirstRunSetsSoundTexturesAndFirst_LaterRunsKeepThem()
    {
        // The first run writes Sound and First as 1, puts the two default team textures on the
        // materials, turns the sound toggle on and leaves only the MainMenu panel active.
        var menu = OpenMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("First"));
        Assert.Equal("player_Chile_texture", menu.localMaterial.mainTexture.name);
        Assert.Equal("player_France_texture", menu.visitMaterial.mainTexture.name);
        Assert.True(menu.btnSound.isOn);
        Assert.True(Shown("MainMenu") && !Shown("ModeSelection") && !Shown("groundEnvironmentSelection"));

        // First is still 1 from the run above. The toggle is forced on before the frame and comes
        // back off, so the saved Sound value of 0 wins. The local material stays without a
        // texture, so the default textures are applied only on the first run.
        PlayerPrefs.SetInt("Sound", 0);
        Scenes.Load(1);
        Scenes.Menu.btnSound.isOn = true;
        Engine.Frame(0.5f);
        Assert.Null(Scenes.Menu.localMaterial.mainTexture);
        Assert.False(Scenes.Menu.btnSound.isOn);
    }

    [Fact]
    public void MainMenu_OpensModePanelFromTeams_PitchPanelFromStadiumWins()
    {
        // The static teamToModeSelection flag makes the menu open on ModeSelection instead of
        // MainMenu.
        ChooseTeamMy2.teamToModeSelection = true;
        OpenMenu();
        Assert.True(Shown("ModeSelection") && !Shown("MainMenu"));

        // With stadiumToScene also set, the pitch panel wins over the mode panel. The showInsert
        // count is 1 after the 1.5 s run and 2 after one more half-second frame.
        StadiumController.stadiumToScene = true;
        Scenes.Load(1);
        Scenes.Run(1.5f);
        Assert.True(Shown("groundEnvironmentSelection") && !Shown("ModeSelection") && !Shown("MainMenu"));
        Assert.Equal(1, Asked("showInsert"));
        Engine.Frame(0.5f);
        Assert.Equal(2, Asked("showInsert"));
    }

    [Fact]
    public void Escape_QuitsUnlessBack()
    {
        var menu = OpenMenu();
        // Escape stays held for both frames. Only the frame with isback false ends in a quit
        // request.
        Engine.Keys.Add(KeyCode.Escape);
        menu.isback = true;
        Engine.Frame(0.5f);
        Assert.False(Engine.QuitAsked);
        menu.isback = false;
        Engine.Frame(0.5f);
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void Play_ShowsModePanel_AndInterstitialOneSecondLater()
    {
        // The mode panel appears at once. The showInsert count reaches 1 at 0.5 s and 2 at 1 s.
        OpenMenu().Play();
        Assert.True(Shown("ModeSelection"));
        Scenes.Run(0.5f);
        Assert.Equal(1, Asked("showInsert"));
        Scenes.Run(0.5f);
        Assert.Equal(2, Asked("showInsert"));
    }

    [Fact]
    public void ModeChoice_SetsGamePlayModeAndLoadsScene2_QuickAndWorldCupBehindOneVideo()
    {
        // Practice mode needs no video: GamePlayMode becomes 1 and scene 2 loads directly.
        OpenMenu().PrecticeMode();
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("GamePlayMode"), Scene));

        Scenes.Load(1);
        // VideoAnswer scripts the video callback. "onVideoClose" leaves GamePlayMode 1 and scene 1
        // untouched, while "onVideoComplete" sets mode 2 and loads scene 2. After these three
        // QuickMode calls the showVideo count reads 2, and WorldCup raises it to 3.
        AndroidJavaObject.VideoAnswer = "onVideoClose";
        Scenes.Menu.QuickMode();
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("GamePlayMode"), Scene));
        AndroidJavaObject.VideoAnswer = "onVideoComplete";
        Scenes.Menu.QuickMode();
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("GamePlayMode"), Scene));
        Scenes.Load(1);
        Scenes.Menu.QuickMode();
        Assert.Equal(2, Scene);
        Assert.Equal(2, Asked("showVideo"));

        Scenes.Load(1);
        Scenes.Menu.WorldCup();
        Assert.Equal((3, 2), (PlayerPrefs.GetInt("GamePlayMode"), Scene));
        Assert.Equal(3, Asked("showVideo"));
    }

    [Fact]
    public void PitchChoice_SetsGroundEnvirAndLoadsScene3_RainBehindVideo()
    {
        var menu = OpenMenu();
        // An unknown name stores GroundEnvir 0 and stays on scene 1; "BackModeToMainMenu" swaps
        // the mode panel back to MainMenu.
        menu.groundEnvironment("Nowhere");
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("GroundEnvir"), Scene));
        menu.ModeSelection.SetActive(true);
        menu.MainMenu.SetActive(false);
        menu.groundEnvironment("BackModeToMainMenu");
        Assert.True(Shown("MainMenu") && !Shown("ModeSelection"));

        // "Simple" stores 1, loads scene 3 and sets sceneToTimeMode without any video. "Rain"
        // stores 2 and loads scene 3 only after one showVideo. "Back" still loads scene 3 but
        // clears sceneToTimeMode.
        menu.groundEnvironment("Simple");
        Assert.Equal((1, 3), (PlayerPrefs.GetInt("GroundEnvir"), Scene));
        Assert.True(MainMenuController.sceneToTimeMode);
        Assert.Equal(0, Asked("showVideo"));

        Scenes.Load(1);
        Engine.Frame(0.5f);
        Scenes.Menu.groundEnvironment("Rain");
        Assert.Equal((2, 3, 1), (PlayerPrefs.GetInt("GroundEnvir"), Scene, Asked("showVideo")));

        Scenes.Load(1);
        Engine.Frame(0.5f);
        Scenes.Menu.groundEnvironment("Back");
        Assert.Equal(3, Scene);
        Assert.False(MainMenuController.sceneToTimeMode);
    }

    [Fact]
    public void SoundToggle_SavesSoundAndDrivesMusicAndClicks_TutorialOpensAndCloses()
    {
        // Music is the AudioSource on the object tagged BGS, and clicks come from the menu's own
        // AudioSource. With the toggle off, Sound is saved as 0 and even buttonClick plays
        // nothing. Turning it back on saves 1 and leaves both sources playing without another
        // click.
        var menu = OpenMenu();
        var music = GameObject.FindWithTag("BGS").GetComponent<AudioSource>();
        var click = menu.GetComponent<AudioSource>();
        menu.btnSound.isOn = false;
        menu.ToggleSound();
        menu.buttonClick();
        Assert.Equal((0, false, false), (PlayerPrefs.GetInt("Sound"), music.isPlaying, click.isPlaying));

        menu.btnSound.isOn = true;
        menu.ToggleSound();
        Assert.Equal((1, true, true), (PlayerPrefs.GetInt("Sound"), music.isPlaying, click.isPlaying));

        menu.tutorial();
        Assert.True(Shown("toggleTutorial"));
        menu.tutorialClz();
        Assert.False(Shown("toggleTutorial"));
    }
}
