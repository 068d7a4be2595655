// Stand-in for UpArpuAds.Api.UpArpuRewardedVideo (ad mediation SDK, rewarded video): a loaded video "plays" at once and rewards.
using System.Collections.Generic;
using UpArpuAds.ThirdParty.MiniJSON;

namespace UpArpuAds.Api
{
    /// <summary>
    /// Loads never fail and answer a frame later. showAd uses up the ready mark, and the next frame
    /// reports start, end and a rewarded close together, or a play failure coded -1 if nothing was
    /// ready. addsetting only logs its settings.
    /// </summary>
    public interface UpArpuRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string unitId);
        void onRewardedVideoAdLoadFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayStart(string unitId);
        void onRewardedVideoAdPlayEnd(string unitId);
        void onRewardedVideoAdPlayFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayClosed(string unitId, bool isReward);
        void onRewardedVideoAdPlayClicked(string unitId);
    }

    public class UpArpuRewardedVideo
    {
        public static readonly UpArpuRewardedVideo Instance = new UpArpuRewardedVideo();
        UpArpuRewardedVideoListener listener;
        readonly HashSet<string> ready = new HashSet<string>();

        public void setListener(UpArpuRewardedVideoListener l)
        {
            listener = l;
            AdPump.Log("rewarded video setListener");
        }

        public void addsetting(string placementId, Dictionary<string, object> settings)
        {
            AdPump.Log("rewarded video addsetting " + placementId + " " + Json.Serialize(settings));
        }

        /// <summary>Next frame: onRewardedVideoAdLoaded.</summary>
        public void loadVideoAd(string placementId, Dictionary<string, string> extra)
        {
            AdPump.Log("loadVideoAd " + placementId + " " + Json.Serialize(extra));
            AdPump.Post(() =>
            {
                ready.Add(placementId);
                if (listener != null) listener.onRewardedVideoAdLoaded(placementId);
            });
        }

        /// <summary>Next frame: play start, play end, closed with reward; or play fail when nothing is loaded.</summary>
        public void showAd(string placementId)
        {
            bool ok = ready.Remove(placementId);
            AdPump.Log("showAd " + placementId + (ok ? "" : " (no ad loaded)"));
            AdPump.Post(() =>
            {
                if (listener == null) return;
                if (!ok)
                {
                    listener.onRewardedVideoAdPlayFail(placementId, "-1", "no ad loaded");
                    return;
                }
                listener.onRewardedVideoAdPlayStart(placementId);
                listener.onRewardedVideoAdPlayEnd(placementId);
                listener.onRewardedVideoAdPlayClosed(placementId, true);
            });
        }

        public void cleanAd(string placementId)
        {
            ready.Remove(placementId);
            AdPump.Log("cleanAd " + placementId);
        }
    }
}
