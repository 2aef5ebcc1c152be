using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdManagerTests : GameTest
{
    /// <summary>
    /// Records each ADCallback call with its index, in order, so a test can compare the whole
    /// sequence.
    /// </summary>
    class Heard : List<string>, ADCallback
    {
        public void onVideoShow(int index) => Add("show " + index);
        public void onVideoComplete(int index) => Add("complete " + index);
        public void onVideoFailed(int index) => Add("failed " + index);
        public void onVideoClose(int index) => Add("close " + index);
    }

    readonly Heard heard = new Heard();

    [Fact]
    public void StartUp_AsksBannerAndFirstInterstitial_OverseasForcedToStrategy3_KeptAcrossLoads()
    {
        // Set before StartAds because getGGtype is asked during Start; the EN area still ends at
        // 3.
        AndroidJavaObject.Strategy = 2;
        var ads = StartAds();
        Assert.Equal(new[] { "getGGtype", "showBanner", "showInsert" }, AndroidJavaObject.Calls);
        Assert.False(ads.isGuoNei);
        Assert.Equal(3, ads.ggtype);
        Assert.Null(GameObject.Find("Image"));

        Scenes.Load(1);
        // The ADManager kept across the load survives, and the assertion expects the new one to be
        // destroyed during its Awake, the only method that Scenes.AdManager runs, which is why it
        // compares equal to null.
        Assert.True(Scenes.AdManager() == null);
        Assert.Same(ads, ADManager._instance);
        Assert.NotNull(GameObject.Find("ADManager"));
    }

    [Fact]
    public void StartUp_DomesticTakesActivityStrategy_AndShowsLogoFor4Seconds_UnlessApplication()
    {
        AndroidJavaObject.Strategy = 2;
        var ads = StartAds(ADManager.gnhw.CN);
        Assert.True(ads.isGuoNei);
        Assert.Equal(2, ads.ggtype);
        // Timers made in Start miss that frame's countdown, so after StartAds no time has passed:
        // 3.5 s is seven frames with the logo still shown, and the next 0.5 s makes four seconds
        // and hides it.
        Scenes.Run(3.5f);
        Assert.NotNull(GameObject.Find("Image"));
        Scenes.Run(0.5f);
        Assert.Null(GameObject.Find("Image"));
        Assert.Equal(1, ads.flag1);

        Engine.NewGame();
        // An application build in the APP area is still domestic, but flag1 stays 0.
        ads = Scenes.AdManager(ADManager.gnhw.APP, isApplication: true);
        Scenes.Run(5);
        Assert.True(ads.isGuoNei);
        Assert.Equal(0, ads.flag1);
    }

    [Fact]
    public void Interstitial_RefusedWhenPaidOrStrategy0_SpacedByStrategy()
    {
        PlayerPrefs.SetInt("pay_noad", 1);
        StartAds().showInsert();
        Assert.Equal(0, Asked("showInsert"));

        Engine.NewGame();
        AndroidJavaObject.Strategy = 0;
        StartAds(ADManager.gnhw.CN).showInsert();
        Assert.Equal(0, Asked("showInsert"));

        Engine.NewGame();
        AndroidJavaObject.Strategy = 2;
        var ads = StartAds(ADManager.gnhw.CN);
        // The counts include any showInsert that Start made, which depends on area and strategy;
        // Run(19) is 38 frames of 0.5 s.
        Scenes.Run(19);
        ads.showInsert();
        Assert.Equal(1, Asked("showInsert"));
        Scenes.Run(0.5f);
        ads.showInsert();
        Assert.Equal(2, Asked("showInsert"));

        Engine.NewGame();
        AndroidJavaObject.Strategy = 5;
        ads = StartAds(ADManager.gnhw.CN);
        ads.showInsert();
        Assert.Equal(2, Asked("showInsert"));
    }

    [Fact]
    public void Update_RefreshesBannerEvery25s_AndTimedInterstitialEvery60s_OnUnscaledTime()
    {
        StartAds();
        // With timeScale 0, scaled time stands still, so only unscaled timing can move; Run(59) is
        // 118 frames of 0.5 s of unscaled time.
        Time.timeScale = 0;
        Scenes.Run(59);
        Assert.Equal(3, Asked("showBanner"));
        Assert.Equal(1, Asked("showInsert"));
        Scenes.Run(0.5f);
        Assert.Equal(2, Asked("showInsert"));
    }

    [Fact]
    public void RewardedVideo_WatchedGrantsRewardWithToasts()
    {
        int rewarded = 0, failed = 0;
        StartAds().showVideo(() => rewarded++, () => failed++);
        Assert.Equal((1, 0), (rewarded, failed));
        // GetRange(3, 3) skips the three startup calls, getGGtype, showBanner and showInsert.
        Assert.Equal(new[] { "showVideo", "androidToast Watch the full video for a reward", "androidToast Reward for success" },
            AndroidJavaObject.Calls.GetRange(3, 3));
    }

    [Fact]
    public void RewardedVideo_GrantedAtOnceUnderStrategy0OrPaid()
    {
        AndroidJavaObject.Strategy = 0;
        int rewarded = 0;
        StartAds(ADManager.gnhw.CN).showVideo(() => rewarded++);
        Assert.Equal(1, rewarded);
        Assert.Equal(0, Asked("showVideo"));
        // The CN area's toast text is a different string from the EN texts.
        Assert.Equal(1, Asked("androidToast 成功获得奖励"));

        Engine.NewGame();
        PlayerPrefs.SetInt("pay_noad", 1);
        // Index 7 comes back as complete with no showVideo call.
        StartAds().showVideo(heard, 7);
        Assert.Equal(new[] { "complete 7" }, heard);
        Assert.Equal(0, Asked("showVideo"));
    }

    [Fact]
    public void RewardedVideo_ClosedEarly_ReachesFailCallbackNotReward()
    {
        AndroidJavaObject.VideoAnswer = "onVideoClose";
        int rewarded = 0, failed = 0;
        StartAds().showVideo(() => rewarded++, () => failed++);
        Assert.Equal((0, 1), (rewarded, failed));
        Assert.Equal(1, Asked("androidToast No reward for not watching full video"));
    }

    [Fact]
    public void RewardedVideo_ADCallbackGetsItsIndex()
    {
        AndroidJavaObject.VideoAnswer = "onVideoFailed";
        StartAds().showVideo(heard, 4);
        Assert.Equal(new[] { "show 4", "failed 4" }, heard);
        Assert.Equal(1, Asked("androidToast No advertising for the time being"));
    }

    [Fact]
    public void PlatformCalls_ReachAndroidSide_ExitRunsRegisteredCallback()
    {
        var ads = StartAds();
        Scenes.Run(1);
        ads.yizc();
        ads.more();
        ads.showslts(12, "tip");
        ads.androidToast("hi");
        int exited = 0;
        ads.reigstExitCb(() => exited++);
        ads.exitGame();
        Assert.Equal(new[] { "yszc", "more", "slts 12, tip", "androidToast hi", "showInsert", "exitGame" }, AndroidJavaObject.Calls.GetRange(3, 6));
        Assert.Equal(1, exited);

        ads.funwinobj();
        // Find also returns null for an inactive object, so hiding it or destroying it both pass.
        Assert.Null(GameObject.Find("win"));
    }

    [Fact]
    public void SetTimeOut_RunsOnceAfterItsSeconds_Unscaled()
    {
        var ads = StartAds();
        Time.timeScale = 0;
        int runs = 0;
        ads.setTimeOut(() => runs++, 2);
        // Unscaled time: 1.5 s is three frames, short of 2 s; the next 2 s brings the total to 3.5
        // s, and the callback has run only once.
        Scenes.Run(1.5f);
        Assert.Equal(0, runs);
        Scenes.Run(2);
        Assert.Equal(1, runs);
    }
}
