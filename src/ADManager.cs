/*
 * Central static entry point for ads: it starts the ad SDK on manager init, forwards load, show,
 * hide and clean calls to the banner, interstitial and rewarded-video wrappers, and receives
 * numeric event codes back from their listeners through MessageListener. A rewarded video runs in
 * steps: a VideoAD overload loads it and opens the loading panel, code 11 then shows the video and
 * closes that panel, and code 12 grants the reward. The static isDouble flag, set before loading,
 * decides which reward request code 12 sends.
 */
using UpArpuAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class ADManager : ManagerTemplate<ADManager>
{
    //视频广告物品双倍领取
    public static bool isDouble;

    protected override void InitManager()
    {
        InitSDK.Init();
    }
  
    void FixedUpdate()
    {
    }


    //播放视频
    public static void VideoAD()
    {
        VidoeAD.LoadVideo();
        PanelManager.OpenPanel("LoadAdPanel", UILAYER.HIGH);
    }
    //播放视频
    public static void VideoAD(bool doubleReward)
    {
        isDouble = doubleReward;
        VidoeAD.LoadVideo();
        PanelManager.OpenPanel("LoadAdPanel", UILAYER.HIGH);

    }
    //播放视频
    public void VideoAD2()
    {
        VidoeAD.LoadVideo();
        PanelManager.OpenPanel("LoadAdPanel", UILAYER.HIGH);

    }

    //隐藏视频广告
    public static void CleanVideoAD()
    {
        VidoeAD.CleanAD();
    }

    /// <summary>
    /// Codes come from the ad listeners: 11 video loaded, 12 video finished, 21 banner loaded, 31
    /// interstitial loaded. Codes 13, 14 and 22 have no branch.
    /// </summary>
    public static void MessageListener(int _code)
    {
        if (_code == 12)
        {
            if (isDouble)
            {
                // The double case re-sends the sign-in message for SingInPanel.day with 1 as the
                // last argument and marks SingInPanel.doubleSing for the panel.
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SIGN_IN, SingInPanel.day,1);
                Debug.Log("请求双倍奖励");

                // Cleared here so the next finished video falls back to the task reward unless a
                // caller sets the flag again.
                isDouble = false;
                SingInPanel.doubleSing = true;
            }
            else
            {
                //请求完成任务奖励
                NetworkManager.SendGetHobbyVideoAdAward();
            }
           
        }

        if (_code == 21)
        {
            ShowBannerAD(50, 50);
        }
        if (_code == 11)
        {
            VidoeAD.ShowVideo();
            PanelManager.ClosePanel("LoadAdPanel", true);

        }
        if (_code == 31)
        {
            ShowInterstitialAD();
        }

    }
    //加载横幅广告
    public static void LoadBannerAD()
    {
        BannerAD.LoadBannerAD();

    }
    //加载横幅广告
    public void LoadBannerAD2()
    {
        BannerAD.LoadBannerAD();
    }

    //显示横幅广告
    public static void ShowBannerAD(int x, int y)
    {
        Debug.Log("显示横幅广告的方法");
        // The banner sits at (x, y) with a fixed 640 by 100 size; the code 21 path passes (50,
        // 50).
        BannerAD.ShowBannerAD(new UpArpuRect(x, y, 640, 100));
    }

    //隐藏广告（不是关闭广告）
    public static void HiddeBannerAD()
    {
        BannerAD.HideBannerAD();
    }



    //显示广告（不是显示加载广告）
    public static void ShowHideAD()
    {
        BannerAD.ShowHiddenAD();
    }




    //清除广告
    public static void CleadBannerAd()
    {
        BannerAD.CleanBannerAD();
    }

    //加载插屏广告
    public static void LoadInterstitialAD()
    {
        Debug.Log("加载插屏广告");
        InterstitialAD.LoadInterstitialAD();
    }


    public void LoadInterstitialAD2()
    {
        Debug.Log("加载插屏广告");
        InterstitialAD.LoadInterstitialAD();
    }
    //播放插屏广告
    public static void ShowInterstitialAD()
    {
        InterstitialAD.ShowInterstitialAD();
    }


}
