/*
 * Loads and shows one interstitial placement through the UpArpu SDK. The first load creates a
 * listener and registers it with the SDK; its load callback forwards code 31 to ADManager, and the
 * other callbacks only log.
 */
using UnityEngine;
using UpArpuAds.Api;

/// <summary>
/// Full-screen ad. A finished load reports code 31, on which ADManager shows it.
/// </summary>
public static class InterstitialAD
{
    /// <summary>
    /// The placement id passed to every load and show call.
    /// </summary>
    private static string Uid = "YOUR_INTERSTITIAL_PLACEMENT_ID";

    private static InterstitialAdListener listener;

    public static void LoadInterstitialAD()
    {
        // Only the first call creates and registers the listener; later loads reuse the same one.
        if (listener == null)
        {
            listener = new InterstitialAdListener();
            UpArpuInterstitialAd.Instance.setListener(listener);
        }
        UpArpuInterstitialAd.Instance.loadInterstitialAd(Uid, null);
    }

    public static void ShowInterstitialAD()
    {
        UpArpuInterstitialAd.Instance.showInterstitialAd(Uid);
    }

    //插屏广告监听
    class InterstitialAdListener : UpArpuInterstitialAdListener
    {
        public void onInterstitialAdLoad(string unitId)
        {
            Debug.Log("Interstitial ad loaded");
            ADManager.MessageListener(31);
        }

        public void onInterstitialAdShow(string unitId)
        {
            Debug.Log("Interstitial ad shown");
        }

        public void onInterstitialAdFailedToShow(string unitId)
        {
            Debug.Log("Interstitial ad failed to show");
        }

        public void onInterstitialAdClose(string unitId)
        {
            Debug.Log("Interstitial ad closed");
        }
    }
}
