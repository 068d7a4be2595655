// Stand-in for UpArpuAds.Api.UpArpuBannerAd (ad mediation SDK, banner): keeps each banner's loaded/shown state and rect.
using System.Collections.Generic;

namespace UpArpuAds.Api
{
    /// <summary>
    /// Calls log through AdPump and answer on a later frame. Loads never fail here, and no refresh,
    /// click or load-failure callback is ever sent. A placement keeps its last rect, which is null
    /// until it is shown with one, and the shown set allows one onAdImpress per hide.
    /// </summary>
    public interface UpArpuBannerAdListener
    {
        void onAdLoad(string unitId);
        void onAdLoadFail(string unitId, string code, string message);
        void onAdImpress(string unitId);
        void onAdClick(string unitId);
        void onAdAutoRefresh(string unitId);
        void onAdAutoRefreshFail(string unitId, string code, string message);
        void onAdClose(string unitId);
    }

    public class UpArpuBannerAd
    {
        public static readonly UpArpuBannerAd Instance = new UpArpuBannerAd();
        UpArpuBannerAdListener listener;
        readonly Dictionary<string, UpArpuRect> loaded = new Dictionary<string, UpArpuRect>();
        readonly HashSet<string> shown = new HashSet<string>();

        public void setListener(UpArpuBannerAdListener l)
        {
            listener = l;
            AdPump.Log("banner setListener");
        }

        /// <summary>Next frame: onAdLoad.</summary>
        public void loadBannerAd(string placementId, Dictionary<string, object> extra)
        {
            AdPump.Log("loadBannerAd " + placementId);
            AdPump.Post(() =>
            {
                if (!loaded.ContainsKey(placementId)) loaded[placementId] = null;
                if (listener != null) listener.onAdLoad(placementId);
            });
        }

        /// <summary>Shows a loaded banner at the rect; next frame: onAdImpress.</summary>
        public void showBannerAd(string placementId, UpArpuRect rect)
        {
            bool ok = loaded.ContainsKey(placementId);
            if (ok) loaded[placementId] = rect;
            Show(placementId, ok, " at " + rect);
        }

        /// <summary>Shows again a banner hidden before, at its last rect.</summary>
        public void showBannerAd(string placementId)
        {
            UpArpuRect rect;
            Show(placementId, loaded.TryGetValue(placementId, out rect) && rect != null, " again");
        }

        void Show(string placementId, bool ok, string how)
        {
            AdPump.Log("showBannerAd " + placementId + (ok ? how : " (not loaded, nothing shown)"));
            if (ok && shown.Add(placementId))
                AdPump.Post(() => { if (listener != null) listener.onAdImpress(placementId); });
        }

        public void hideBannerAd(string placementId)
        {
            shown.Remove(placementId);
            AdPump.Log("hideBannerAd " + placementId);
        }

        /// <summary>Removes the banner; one that was on screen reports onAdClose next frame.</summary>
        public void cleanBannerAd(string placementId)
        {
            bool was = shown.Remove(placementId);
            loaded.Remove(placementId);
            AdPump.Log("cleanBannerAd " + placementId);
            if (was) AdPump.Post(() => { if (listener != null) listener.onAdClose(placementId); });
        }
    }
}
