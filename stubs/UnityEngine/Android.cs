// Stand-in for Unity's Android Java bridge: the game's activity, which only records the calls made to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string field)
        {
            if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
                return (T)(object)AndroidJavaObject.Activity;
            throw new InvalidOperationException("No Java static " + className + "." + field + " here");
        }
    }

    public class AndroidJavaObject
    {
        internal static readonly AndroidJavaObject Activity = new AndroidJavaObject();

        /// <summary>Every call made to the activity, in order, as "Method(arg1, arg2)".</summary>
        public static readonly List<string> Calls = new List<string>();

        // Ads, sharing, reviews and vibration are the host's; billing never pays, so nothing
        // is ever sent back from here.
        public void Call(string method, params object[] args)
        {
            string call = method + "(" + string.Join(", ", args) + ")";
            Calls.Add(call);
            Debug.Log("activity: " + call);
        }
    }
}
