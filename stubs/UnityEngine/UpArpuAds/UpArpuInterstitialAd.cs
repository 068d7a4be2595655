// Stand-in for UpArpuAds.Api.UpArpuInterstitialAd (ad mediation SDK, full-screen ad): a loaded ad shows and closes.
using System.Collections.Generic;

namespace UpArpuAds.Api
{
    /// <summary>
    /// Loads never fail and answer a frame later. A show uses up the ready mark, and the next frame
    /// reports show and close together, or failed-to-show if nothing was ready.
    /// </summary>
    public interface UpArpuInterstitialAdListener
    {
        void onInterstitialAdLoad(string unitId);
        void onInterstitialAdShow(string unitId);
        void onInterstitialAdFailedToShow(string unitId);
        void onInterstitialAdClose(string unitId);
    }

    public class UpArpuInterstitialAd
    {
        public static readonly UpArpuInterstitialAd Instance = new UpArpuInterstitialAd();
        UpArpuInterstitialAdListener listener;
        readonly HashSet<string> ready = new HashSet<string>();

        public void setListener(UpArpuInterstitialAdListener l)
        {
            listener = l;
            AdPump.Log("interstitial setListener");
        }

        /// <summary>Next frame: onInterstitialAdLoad.</summary>
        public void loadInterstitialAd(string placementId, Dictionary<string, string> extra)
        {
            AdPump.Log("loadInterstitialAd " + placementId);
            AdPump.Post(() =>
            {
                ready.Add(placementId);
                if (listener != null) listener.onInterstitialAdLoad(placementId);
            });
        }

        /// <summary>Next frame: show then close; or failed to show when nothing is loaded.</summary>
        public void showInterstitialAd(string placementId)
        {
            bool ok = ready.Remove(placementId);
            AdPump.Log("showInterstitialAd " + placementId + (ok ? "" : " (no ad loaded)"));
            AdPump.Post(() =>
            {
                if (listener == null) return;
                if (!ok) { listener.onInterstitialAdFailedToShow(placementId); return; }
                listener.onInterstitialAdShow(placementId);
                listener.onInterstitialAdClose(placementId);
            });
        }
    }
}
