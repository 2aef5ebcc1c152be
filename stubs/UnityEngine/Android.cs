// A plain stand-in for Unity's Android bridge and the app's Android ad side
// (com.game.common.UnityMainActivity, UnityPlayer's currentActivity), not the ad service.
// It prints and records every call; getGGtype answers Strategy, and showVideo and exitGame
// answer on the GameObject named "ADManager" as UnitySendMessage would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Each call that reached the Android side, as "method" or "method arg, arg".</summary>
        public static List<string> Calls = new List<string>();
        /// <summary>What getGGtype answers.</summary>
        public static int Strategy;
        /// <summary>What a shown video answers after onVideoShow: onVideoComplete, onVideoClose or onVideoFailed.</summary>
        public static string VideoAnswer;

        internal static void Reset()
        {
            Calls.Clear();
            Strategy = 1;
            VideoAnswer = "onVideoComplete";
        }

        protected static void Record(string method, object[] args)
        {
            var call = args.Length == 0 ? method : method + " " + string.Join(", ", args);
            Debug.Log("[Android] " + call);
            Calls.Add(call);
        }

        public T Call<T>(string methodName)
        {
            Record(methodName, new object[0]);
            return methodName == "getGGtype" ? (T)(object)Strategy : default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
            var manager = GameObject.Find("ADManager");
            if (methodName == "showVideo")
            {
                manager.SendMessage("onVideoShow");
                manager.SendMessage(VideoAnswer);
            }
            if (methodName == "exitGame") manager.SendMessage("unityExitGame");
        }
    }
}
