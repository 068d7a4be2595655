// Stand-in for UpArpuAds.Api.UpArpuSDKAPI (ad mediation SDK, init and consent): no network; init always succeeds.
using System;
using System.Collections.Generic;
using UnityEngine;
using UpArpuAds.ThirdParty.MiniJSON;

namespace UpArpuAds.Api
{
    public interface UpArpuSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public class UpArpuSDKAPI
    {
        static readonly Dictionary<int, Dictionary<string, object>> gdpr = new Dictionary<int, Dictionary<string, object>>();

        /// <summary>Answers initSuccess at once; nothing is sent anywhere.</summary>
        public static void initSDK(string appId, string appKey, UpArpuSDKInitListener listener)
        {
            AdPump.Log("initSDK " + appId);
            if (listener != null) listener.initSuccess();
        }

        public static void showGDPRAuth()
        {
            AdPump.Log("showGDPRAuth (" + gdpr.Count + " networks with consent info)");
        }

        public static void addNetworkGDPRInfo(int networkType, Dictionary<string, object> info)
        {
            gdpr[networkType] = info;
            AdPump.Log("addNetworkGDPRInfo " + networkType + " " + Json.Serialize(info));
        }
    }

    /// <summary>Screen rectangle of a banner, in pixels.</summary>
    public class UpArpuRect
    {
        public int x, y, width, height;

        public UpArpuRect(int x, int y, int width, int height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public override string ToString() { return "(" + x + "," + y + "," + width + "x" + height + ")"; }
    }

    /// <summary>Runs the SDK's callbacks on a later frame, as a real SDK answers from its own thread.</summary>
    class AdPump : MonoBehaviour
    {
        static AdPump pump;
        static List<Action> queue = new List<Action>();

        public static void Log(string msg) { Debug.Log("[UpArpu stand-in] " + msg); }

        public static void Post(Action a)
        {
            if (pump == null)
            {
                var go = new GameObject("UpArpu stand-in");
                DontDestroyOnLoad(go);
                pump = go.AddComponent<AdPump>();
                queue.Clear(); // callbacks of a torn-down run (EngineHost.Reset) are dropped
            }
            queue.Add(a);
        }

        void Update()
        {
            var now = queue;
            queue = new List<Action>();
            foreach (var a in now) a();
        }
    }
}
