/*
 * Static wrapper around the SDK banner singleton for one placement id: loading registers a
 * listener and requests a banner, and the listener reports back to ADManager.MessageListener with
 * code 21 on load and 22 on failure, where code 21 leads straight to showing the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using UpArpuAds.Api;

public class BannerAD : MonoBehaviour
{
    private static string Uid = "YOUR_BANNER_PLACEMENT_ID";

    private static BannerAdListener bannerLister;

    public static void LoadBannerAD()
    {
        if (bannerLister == null)
        {
            UpArpuBannerAd.Instance.setListener(new BannerAdListener());
        }

        // The load request passes null as its extra settings.
        UpArpuBannerAd.Instance.loadBannerAd(Uid, null);

        Debug.Log("加载横幅广告");
    }


    public static void ShowBannerAD(UpArpuRect _rect)
    {
        UpArpuBannerAd.Instance.showBannerAd(Uid, _rect);
        Debug.Log("显示横幅广告的方法被调用");

    }


    public static void CleanBannerAD()
    {
        UpArpuBannerAd.Instance.cleanBannerAd(Uid);
    }


    public static void HideBannerAD()
    {
        UpArpuBannerAd.Instance.hideBannerAd(Uid);

    }

    public static void ShowHiddenAD()
    {
        // The overload without a rectangle re-shows a banner hidden by HideBannerAD instead of
        // placing it anew.
        UpArpuBannerAd.Instance.showBannerAd(Uid);

    }





    //广告接口调用监听
    class BannerAdListener : UpArpuBannerAdListener
    {
        public void onAdAutoRefresh(string unitId)
        {
            Debug.Log("横幅广告自动刷新成功");
        }
        public void onAdAutoRefreshFail(string unitId, string code, string message)
        {
            Debug.Log("横幅广告自动刷新失败");

        }
        public void onAdClick(string unitId)
        {
            Debug.Log("加载横幅广告被点击");
        }

        public void onAdClose(string unitId)
        {
            Debug.Log("横幅广告被关闭");

        }
        public void onAdImpress(string unitId)
        {
            Debug.Log("横幅广告展示中");


        }
        void UpArpuBannerAdListener.onAdLoad(string unitId)
        {
            Debug.Log("加载横幅广告成功");
            ADManager.MessageListener(21);
        }
        public void onAdLoadFail(string unitId, string code, string message)
        {
            Debug.Log("加载横幅广告失败");
            Debug.Log(message);
            ADManager.MessageListener(22);
            // Besides reporting code 22, a failed load opens the failure panel without an explicit
            // layer argument.
            PanelManager.OpenPanel("LoadingAdFailedPanel");

        }


    }

}
