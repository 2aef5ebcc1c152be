/*
 * Bridges the Unity game to an Android ad layer: each request builds an AndroidJavaClass for the
 * class named in calssl and calls a static method by name, such as showBanner, showInsert or
 * showVideo. Awake derives isGuoNei from Locale_area, and Start then needs it when it asks the
 * activity for the ad strategy (ggtype) and sets the interstitial cooldown from that strategy.
 * Update drives three unscaled-time loops: banner refresh, automatic interstitials outside the CN
 * area, and one-shot delayed actions queued by setTimeOut. The onVideo methods pass video outcomes
 * to whichever callback the last showVideo overload stored, and show a toast in the local
 * language.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ADManager : MonoBehaviour
{
    [Tooltip("勾选每次都会清除数据，单次清除可选择菜单里的SDKTool,清除")]
    bool cleanData;
    [Tooltip("是否有更多精彩")]
    public bool hasMore;
    [Tooltip("是否是应用")]
    public bool isApplication;

    [Tooltip("广告策略，海外版会自动设置固定3")]
    public int ggtype;//0:  1:   2:每1>20  3:每1>1
    [HideInInspector]
    public int startAdtime;

    [Tooltip("国家地区，cn：国内，en：海外，app应用")]
    public gnhw Locale_area;
    [HideInInspector]
    public bool isGuoNei;

    public enum gnhw
    {
        EN,
        CN,
        APP
    }

    [Tooltip("是否开启自动弹插屏")]
    public bool hasInsert_Seconds = true;
    [Tooltip("自动弹插屏的间隔设置秒")]
    public int hasInsert_Seconds_time=30;

    /// <summary>
    /// Singleton reference: the first instance to wake keeps it, and later ones destroy their own
    /// GameObject.
    /// </summary>
    public static ADManager _instance;
    /// <summary>
    /// Success callback for the Action overload of showVideo; onVideoComplete calls it in
    /// preference to adcallback.
    /// </summary>
    Action action;
    Action falsecb;
    /// <summary>
    /// Seconds left before another interstitial may be requested; Update counts it down and
    /// showInsert resets it to insertTimeLimit on each request.
    /// </summary>
    float insertTimeCount;
    int insertTimeLimit;
    GameObject logoimg;


    [HideInInspector]
    public string calssl = "com.game.common.UnityMainActivity";

    public void funwinobj()
    {
        winobj.SetActive(false);
    }

    private void Awake()
    {
        print("===awake==");
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // Only EN counts as overseas; APP is treated like CN.
        if (Locale_area== gnhw.EN )
        {
             isGuoNei=false;
        }
        else
        {
             isGuoNei= true;
        }

    }

    /// <summary>
    /// The banner is re-requested every 25 seconds, and outside CN an interstitial is tried every
    /// 60 seconds; both count unscaled time, so they keep running while Time.timeScale is 0.
    /// </summary>
    float bannertimejg = 25f;
    float inserttime = 60f;
    float bjgcount;
    float insertcount;
    void Start()
    {
        flagGameInsert = 0;
        na = SceneManager.GetActiveScene().name;
        flagQuickMode = 1;
        flagWorldCup = 1;
        flagPreNext = 0;
        flagGroundSelectRain = 1;
        flagGroundSelectSnow = 1;
        flagTimeAndModeSelect = 0;
        print("===Start==");
        // Must run after Awake has set isGuoNei, since getGGType forces 3 in the overseas case.
        ggtype = getGGType();

        // Maps the strategy to a cooldown: 1 gives 60 s, 2 gives 20 s, 3 gives 1 s; 0 or any other
        // value leaves 0, and showInsert returns early for 0 anyway.
        if(ggtype== 1)
        {
            insertTimeLimit =60;
        }else if(ggtype == 2)
        {
            insertTimeLimit = 20;
        }else if (ggtype == 3)
        {
            insertTimeLimit = 1;
        }

        logoimg = transform.Find("Canvas_AD").Find("Image").gameObject;


        /////////ADTEST////////
        insertobj = transform.Find("Canvas_AD").Find("ADTest").Find("InsertTest").gameObject;
        banerobj = transform.Find("Canvas_AD").Find("ADTest").Find("bannerTest").gameObject;
        videoobj = transform.Find("Canvas_AD").Find("ADTest").Find("videoTest").gameObject;
        winobj = transform.Find("Canvas_AD").Find("ADTest").Find("win").gameObject;


        // Sets the banner test object's y position to half its rect height, so a rect 100 units
        // tall ends up at y 50.
        float bannerH = banerobj.GetComponent<RectTransform>().rect.height;
        banerobj.transform.position = new Vector3(banerobj.transform.position.x, bannerH/2, banerobj.transform.position.z);
        if (isApplication)
        {
        }else if(isGuoNei)
        {
            logoimg.SetActive(true);
            // The logo stays up for 4 seconds, then logo() hides it and sets flag1.
            Invoke("logo", 4);
        }else
        {
            logoimg.SetActive(false);
        }

        showBanner();
        showInsert();
        flag = 1;
    }
    Dictionary<Action, float> times = new Dictionary<Action, float>();
    /// <summary>
    /// Dictionary.Add throws if the same delegate is already pending, so each Action can be
    /// scheduled only once at a time; the delay is in unscaled seconds.
    /// </summary>
    public void setTimeOut(Action acb, float time)
    {
         times.Add(acb,time);
    }
    void logo()
    {
        logoimg.SetActive(false);
        flag1 = 1;
     }
    void Update()
    {
        if (insertTimeCount > 0)
        {
            insertTimeCount -= Time.unscaledDeltaTime;
        }
        bjgcount += Time.unscaledDeltaTime;
        if (bjgcount >= bannertimejg)
        {
            bjgcount = 0;
            showBanner();
        }

        if(!isGuoNei && hasInsert_Seconds)
        {
            insertcount += Time.unscaledDeltaTime;
            if (insertcount >= inserttime)
            {
                insertcount = 0;
                showInsert();
            }
        }

        // Loops over a copy of the keys so entries can be changed and removed during the pass; an
        // action fires on the first frame its remaining time reaches 0 or below, e.g. 0.5 s with
        // 0.2 s frames fires on the third frame.
        List<Action> tlist = new List<Action>(times.Keys);
        for(int i = 0; i < tlist.Count; i++)
        {
            Action a = tlist[i];
            times[a] = times[a]-Time.unscaledDeltaTime;
            if(times[a]<= 0)
            {
                a();
                times.Remove(a);
            }
        }
    }

    public void showInsert()
    {

        // A stored pay_noad of 1 blocks interstitials here, but banners are not checked against
        // it.
        int isPayNOAd = PlayerPrefs.GetInt("pay_noad");
        if (isPayNOAd == 1)
        {
            print("==haspaynoad==");
            return;
        }

        if (ggtype == 0)
        {
            print("==ggtype == 0==");
            return;
        }
        //距离最近的一次插屏相隔将近
        if(insertTimeCount>0)
        {
            print("==插屏间隔未到=="+ insertTimeCount);
            return;
        }
        // The cooldown starts when the request is sent, before the Java side reports anything;
        // e.g. with ggtype 2, any call in the next 20 seconds is skipped.
        insertTimeCount = insertTimeLimit;
        print("==showInsert==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showInsert");
        jc.Dispose();
    }

    public void showBanner()
    {
        print("==showBanner==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showBanner");
        jc.Dispose();
    }


    public void showVideo(ADCallback adc,int index)
    {
        // Clears any action and fail callback left from the Action overload so the answer goes to adc.
        action = null;
        falsecb = null;

        print("==showVideo==");
        ADIndex = index;
        adcallback = adc;

        // With ads off or paid removal, the reward is granted at once without contacting Java.
        if (ggtype == 0)
        {
            print("==ggtype=0=");
            onVideoComplete();
            return;
        }

        int isPayNOAd = PlayerPrefs.GetInt("pay_noad");
        if(isPayNOAd == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
             return;
        }

        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showVideo");
    }

    public void yizc()
    {
        print("==yszc==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("yszc");
    }
    public void more()
    {
        
        print("==more==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("more");
    }

    public void showVideo(Action action1, Action falsecb = null)
    {
        // Storing action and clearing adcallback makes onVideoComplete call action; falsecb runs
        // on both failure and early close.
        action = action1;
        this.falsecb = falsecb;
        adcallback = null;
        if (ggtype == 0)
        {
            onVideoComplete();
            return;
        }
        int isPayNOAd = PlayerPrefs.GetInt("pay_noad");
        if (isPayNOAd == 1)
        {
            print("==haspaynoad==");
            onVideoComplete();
            return;
        }
        print("==showVideo==");
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("showVideo");
    }

    public void showslts(int age,string content = null)
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("slts", age,content);
    }

    public void unityExitGame()
    {
        print("==unityExitGame==");
        if (exitcb != null)
        {
            exitcb();
        }
    }
    Action exitcb;
    public void reigstExitCb(Action ecb)
    {
        // Replaces any earlier callback; only the latest registration runs in unityExitGame.
        exitcb = ecb;
    }

    public void exitGame()
    {
        // An interstitial is tried first, still subject to the pay, strategy and cooldown checks.
        showInsert();
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("exitGame");
    }

    public int getGGType()
    {
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Reads the strategy from the current Android activity; outside CN the result is
                // then replaced by 3.
                ggtype = androidJavaObject.Call<int>("getGGtype");
            }
        }
         
        if (!isGuoNei)
        {
            ggtype = 3;
        }
        print("==ggtype==" + ggtype);
        return ggtype;
    }

    public void androidToast(string str)
    {
        AndroidJavaClass jc = new AndroidJavaClass(calssl);
        jc.CallStatic("androidToast", str);
    }

    public void onVideoComplete()
    {

        // GameObject.Find only matches active objects, so if no active object is named ADManager
        // the result is dropped and no reward is given.
        if (GameObject.Find("ADManager") == null)
        {
            print("ADManager");
            return;
        }

        print("==onVideoComplete==");
        // Each showVideo overload clears the other's callback, so normally only one of these is
        // set; action wins if both are.
        if (action != null)
            action();
        else if (adcallback != null)
        {
            adcallback.onVideoComplete(ADIndex);
        }
        if (isGuoNei)
        {
            androidToast("成功获得奖励");
        }
        else
        {
            androidToast("Reward for success");
        }
    }

    public void onVideoFailed()
    {
        print("==onVideoFailed==");
        if (adcallback != null)
        {
            adcallback.onVideoFailed(ADIndex);
        }

        if (falsecb != null)
            falsecb();
        if (isGuoNei)
        {
            androidToast("暂时无广告");
        }
        else
        {
            androidToast("No advertising for the time being");
        }
    }

    public void onVideoClose()
    {
        print("==onVideoClose==");
        if (adcallback != null)
        {
            adcallback.onVideoClose(ADIndex);
        }
        // Closing the video before it ends reaches Action callers as a failure through falsecb.
        if (falsecb != null)
            falsecb();
        if (isGuoNei)
        {
            androidToast("未观看完整视频无法获得奖励");
        }
        else
        {
            androidToast("No reward for not watching full video");
        }
    }

    public void onVideoShow()
    {
        print("==onVideoShow==");
        if (adcallback != null)
        {
            adcallback.onVideoShow(ADIndex);
        }
        if (isGuoNei)
        {
            androidToast("观看完整视频可获得奖励");
        }
        else
        {
            androidToast("Watch the full video for a reward");
        }
    }

    #region obj
    GameObject insertobj;
    GameObject banerobj;
    GameObject videoobj;
    GameObject entergameCenter;
    GameObject native;
    public GameObject winobj;
    #endregion

    #region ADTEST
    public int flagQuickMode;
    public int flagWorldCup;
    public int flagPreNext;
    public int flagGroundSelectRain;
    public int flagGroundSelectSnow;
    public int flagTimeAndModeSelect;
    public int flagGameInsert;
    public int flag;
    public int flag1;

    #endregion
    Action acbb;

    float timet;
    string na;

    Action evgcsuccb;

    /// <summary>
    /// Receiver for the ADCallback overload; every onVideo method passes ADIndex back so the caller
    /// can tell which reward request it belongs to.
    /// </summary>
    ADCallback adcallback;
    int ADIndex;

    int lianxfailedtime;
}
