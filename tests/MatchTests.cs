/*
 * Drives the match scene, scene 3, and its UI and dialog objects through the simulated engine,
 * mostly by advancing time with Scenes.Run and reading Time.timeScale, PlayerPrefs and the
 * showInsert count. OpenMatch writes the level before loading, and Shown checks a dialog box by
 * index. The indices as the tests use them are 0 pause, 1 level complete, 2 failed, 3 game
 * complete, 4 career and 5 exit. Timing asserts add up every Run and Frame, including the 0.5 s
 * frame inside OpenMatch.
 */
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    /// <summary>
    /// "Level Number" and "Level NumberP" both get the same value. The level chooses which Levels
    /// entry is active and the enemy count to reach.
    /// </summary>
    static gameManager OpenMatch(int level = 0)
    {
        PlayerPrefs.SetInt("Level Number", level);
        PlayerPrefs.SetInt("Level NumberP", level);
        StartAds();
        Scenes.Load(3);
        Engine.Frame(0.5f);
        return Scenes.Game;
    }

    static bool Shown(int dialog) => Scenes.Dialogs.dialogBoxes[dialog].activeSelf;

    [Fact]
    public void MatchStart_SetsClockHealthAndLevel_CountdownLabel()
    {
        // timeScale is preset to 0 so the assert proves match start resets it to 1.
        Time.timeScale = 0;
        var game = OpenMatch(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal((0, 100, 100), (game.PlayerHealthSlider.minValue, game.PlayerHealthSlider.maxValue, game.PlayerHealthSlider.value));
        Assert.True(game.Levels[1].activeSelf && !game.Levels[0].activeSelf);
        Assert.Equal(120, game.gameTime);
        // Level 1 starts with 2 enemies, and the enemy-count test finishes level 1 with two
        // EnemyCount(1) calls. One second into the 120 s clock the label reads 01:59:00.
        Assert.Equal("2", game.enemy_health.text);
        Scenes.Run(1);
        Assert.Equal("01:59:00", game.gamePlayTime.text);
    }

    [Fact]
    public void TimeRunningOut_ShowsFailedDialogAt3s_InterstitialThenFreezeAt5s()
    {
        var game = OpenMatch();
        // Clock time after this step is 0.5 + 59.5 = 60 s with no failed dialog; by 63 s it is
        // shown. The interstitial is not yet requested one second later and is requested 1.5 s
        // later. Time freezes half a second after that, and ten more seconds bring no second
        // request, so the failure asks once.
        Scenes.Run(59.5f);
        Assert.False(Shown(2));
        Scenes.Run(3);
        Assert.True(Shown(2));
        int asked = Asked("showInsert");
        Scenes.Run(1);
        Assert.Equal(asked, Asked("showInsert"));
        Scenes.Run(0.5f);
        Assert.Equal(asked + 1, Asked("showInsert"));
        Assert.Equal(1, Time.timeScale);
        Scenes.Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        Scenes.Run(10);
        Assert.Equal(asked + 1, Asked("showInsert"));
    }

    [Fact]
    public void LevelCompletedBookkeeping_RaisedOnceWhenOneAhead()
    {
        // With Level Completed already one ahead of level 2, it rises from 3 to 4 once, not on
        // every frame of the two seconds.
        PlayerPrefs.SetInt("Level Completed", 3);
        OpenMatch(2);
        Scenes.Run(2);
        Assert.Equal(4, PlayerPrefs.GetInt("Level Completed"));
    }

    [Fact]
    public void EnemyCount_AtLevelCount_ShowsCompleteDialogAt5s_ThenFreezes()
    {
        // After one kill the label counts down to "1" with no dialog. The second kill reaches the
        // level's count: background music stops at once, the complete dialog shows between 4.5 and
        // 5 s, the showInsert count is 2 by 6.5 s and time freezes by 8 s. The clock then never
        // raises the failed dialog.
        var game = OpenMatch(1);
        game.Play();
        Assert.True(game.hud.activeSelf);
        game.EnemyCount(1);
        Scenes.Run(6);
        Assert.Equal("1", game.enemy_health.text);
        Assert.False(Shown(1));

        game.EnemyCount(1);
        Assert.False(GameObject.FindWithTag("BGS").GetComponent<AudioSource>().isPlaying);
        Scenes.Run(4.5f);
        Assert.False(Shown(1));
        Scenes.Run(0.5f);
        Assert.True(Shown(1));
        Scenes.Run(1.5f);
        Assert.Equal(2, Asked("showInsert"));
        Scenes.Run(1.5f);
        Assert.Equal(0, Time.timeScale);
        Scenes.Run(110);
        Assert.False(Shown(2));
    }

    [Fact]
    public void LastLevel_EndsWithGameCompleteDialog()
    {
        // At level 14, seven kills open the game-complete dialog instead of the level-complete
        // one, and time freezes within three seconds.
        var game = OpenMatch(14);
        for (int i = 0; i < 7; i++) game.EnemyCount(1);
        Assert.True(Shown(3));
        Assert.False(Shown(1));
        Scenes.Run(3);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PlayerHealth_LowersSliderAndFailsLevelAtZero()
    {
        var game = OpenMatch();
        // 60 damage takes health from 100 to 40 without failing. A second 60 clamps the slider at
        // 0 rather than -20, and the failed dialog follows within 3 s. Further damage after
        // failing still leaves the showInsert count at 2.
        game.CalculatePlayerHealth(60);
        Scenes.Run(3);
        Assert.Equal(40, game.PlayerHealthSlider.value);
        Assert.False(Shown(2));
        game.CalculatePlayerHealth(60);
        Assert.Equal(0, game.PlayerHealthSlider.value);
        Scenes.Run(3);
        Assert.True(Shown(2));
        game.CalculatePlayerHealth(10);
        Scenes.Run(5);
        Assert.Equal(2, Asked("showInsert"));
    }

    [Fact]
    public void Pause_HoldsTimeAtZeroUntilResume_InterstitialAfter1p5sRunning()
    {
        OpenMatch();
        Scenes.Run(1);
        // While paused, dialog 0 is shown, Canvas0 is hidden and time stays at 0 with one
        // interstitial. Resume brings back Canvas2, restores time within 1.5 s and adds a second
        // interstitial.
        Scenes.Click("Pause", Scenes.UI.Pause);
        Scenes.Run(3);
        Assert.True(Shown(0));
        Assert.Null(GameObject.Find("Canvas0"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Asked("showInsert"));

        Scenes.Click("Resume", Scenes.UI.Resume);
        Assert.False(Shown(0));
        Assert.NotNull(GameObject.Find("Canvas2"));
        Scenes.Run(1.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Asked("showInsert"));
    }

    [Fact]
    public void Next_AdvancesRoundInTournamentOnly()
    {
        // Only GamePlayMode 3 advances Round_, from 0 to 1. Both modes load scene 2.
        PlayerPrefs.SetInt("GamePlayMode", 2);
        OpenMatch();
        Scenes.UI.Next();
        Assert.Equal((0, 2), (PlayerPrefs.GetInt("Round_"), Scene));

        PlayerPrefs.SetInt("GamePlayMode", 3);
        Scenes.Load(3);
        Scenes.UI.Next();
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("Round_"), Scene));
    }

    [Fact]
    public void RetryAndWinReward_RestoreCanvasesAndReloadMatch()
    {
        var game = OpenMatch();
        Scenes.Click("Pause", Scenes.UI.gamePause);
        Scenes.UI.Retry();
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see, so this checks that Retry destroyed the old manager before reloading scene 3 at
        // normal speed.
        Assert.True(game == null);
        Assert.Equal((3, 1f), (Scene, Time.timeScale));

        Scenes.Open();
        // A closed video keeps the GameManager in place; a completed one reloads so it is no
        // longer found.
        AndroidJavaObject.VideoAnswer = "onVideoClose";
        Scenes.UI.winReward();
        Assert.NotNull(GameObject.Find("GameManager"));
        AndroidJavaObject.VideoAnswer = "onVideoComplete";
        Scenes.UI.winReward();
        Assert.Null(GameObject.Find("GameManager"));

        // Retry from the penalty scene, scene 5, reloads scene 5 rather than the match scene.
        Scenes.Load(5);
        Scenes.Match();
        Scenes.Run(1);
        Scenes.Click("Pause", Scenes.UI.Pause);
        Scenes.UI.Retry();
        Scenes.Run(1);
        Assert.Equal((5, 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void SceneButtons_PenaltyMenuAndMenuOfOver()
    {
        OpenMatch();
        Scenes.UI.PlayPanelty();
        Assert.Equal(5, Scene);

        // Menu returns to scene 1 in both modes but keeps playerToTimeSelection only in
        // GamePlayMode 3; mode 1 clears it. MenuOfOver also resets firstTime to 0 and unfreezes
        // time.
        ChooseTeamMy2.playerToTimeSelection = true;
        PlayerPrefs.SetInt("GamePlayMode", 3);
        Scenes.Load(3);
        Scenes.UI.Menu();
        Assert.Equal(1, Scene);
        Assert.True(ChooseTeamMy2.playerToTimeSelection);
        PlayerPrefs.SetInt("GamePlayMode", 1);
        Scenes.Load(3);
        Scenes.UI.Menu();
        Assert.False(ChooseTeamMy2.playerToTimeSelection);

        PlayerPrefs.SetInt("firstTime", 1);
        Scenes.Load(3);
        Time.timeScale = 0;
        Scenes.UI.MenuOfOver();
        Assert.Equal((1, 0, 1f), (Scene, PlayerPrefs.GetInt("firstTime"), Time.timeScale));
    }

    [Fact]
    public void CareerAndExitDialogs_ShowHideAndFreeze_YesQuits()
    {
        OpenMatch();
        // The career dialog freezes time and OK unfreezes it. The exit dialog's No hides it and
        // restores time, while yes requests a quit.
        Scenes.UI.Carrer();
        Scenes.Run(1);
        Assert.True(Shown(4));
        Assert.Equal(0, Time.timeScale);
        Scenes.UI.OK();
        Scenes.Run(1);
        Assert.False(Shown(4));
        Assert.Equal(1, Time.timeScale);

        Scenes.Dialogs.LoadDialogBox(5);
        Time.timeScale = 0;
        Scenes.UI.No();
        Assert.False(Shown(5));
        Assert.Equal(1, Time.timeScale);
        Scenes.UI.yes();
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void IsTouchInUi_StrictlyInsideMapRect()
    {
        OpenMatch();
        // The map rect test is strict. The point at x 11 is inside, x 10 lies on the edge and
        // counts as outside, and x 300 is past the far side.
        Assert.True(Scenes.UI.IsTouchInUi(new Vector3(11, 21, 0)));
        Assert.False(Scenes.UI.IsTouchInUi(new Vector3(10, 50, 0)));
        Assert.False(Scenes.UI.IsTouchInUi(new Vector3(300, 50, 0)));
    }

    [Fact]
    public void WayPoints_StepTowardCurrentWaypoint_MoveOnWhenClose_WrapToFirst()
    {
        // The walker only moves on frames after OnEndPos is set. That frame marks OnStartPos and
        // steps it to (0,0,3), and the next frame without OnEndPos leaves it there.
        StartAds();
        Scenes.Load(3);
        var walker = Scenes.Walker;
        Engine.Frame(0.5f);
        Assert.False(walker.OnStartPos);
        walker.OnEndPos = true;
        Engine.Frame(1);
        Assert.True(walker.OnStartPos);
        Assert.Equal(0, Vector3.Distance(walker.transform.position, new Vector3(0, 0, 3)), 4);
        Engine.Frame(1);
        Assert.Equal(0, Vector3.Distance(walker.transform.position, new Vector3(0, 0, 3)), 4);

        // Each 1 s step moves 3 units toward the next waypoint, and standing on a waypoint targets
        // the following one. From (10,0,10) toward the origin, 3/√2 ≈ 2.12 gives 7.88 on both
        // axes. From the last point it wraps to the first, reaching (0,0,3).
        var points = new[] { new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(0, 0, 0) };
        var next = new[] { new Vector3(3, 0, 10), new Vector3(7.88f, 0, 7.88f), new Vector3(0, 0, 3) };
        for (int i = 0; i < 3; i++)
        {
            walker.transform.position = points[i];
            walker.OnEndPos = true;
            Engine.Frame(1);
            Assert.Equal(0, Vector3.Distance(walker.transform.position, next[i]), 2);
        }
    }
}
