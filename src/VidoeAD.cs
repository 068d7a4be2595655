/*
 * Static wrapper around the SDK rewarded-video singleton for one placement id. The first LoadVideo
 * call creates a single listener, registers it and hands per-network settings for the placement to
 * the SDK; every call then requests a video with a small fixed parameter dictionary. The listener
 * turns SDK events into ADManager.MessageListener codes: 11 on load, 13 on load failure, 14 on
 * play start and 12 on play end, while play failure, close and click are only logged. ShowVideo
 * and CleanAD act on the same placement id.
 */
using System;
using System.Collections.Generic;
using UpArpuAds.ThirdParty.MiniJSON;
 
using UnityEngine;
using UnityEngine.UI;
using UpArpuAds.Api;
 

public  class VidoeAD : MonoBehaviour
{
    public Text message;
    static string mPlacementId_rewardvideo_all = "YOUR_REWARDED_VIDEO_PLACEMENT_ID";

    UpArpuRewardedVideo rewardedVideo;

    static UpArpuCallbackListener callbackListtener;

    //加载视屏广告
    public static void LoadVideo()
    {
        // The null check makes listener setup and the settings call run once per app run, since
        // callbackListtener is static and only assigned here.
        if (callbackListtener == null)
        {
            callbackListtener = new UpArpuCallbackListener();
            UpArpuRewardedVideo.Instance.setListener(callbackListtener);

            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_all, addsetting());
        }



        // Request parameters are rebuilt on every load; all three values are fixed strings.
        Dictionary<String, String> mDict = new Dictionary<String, String>();
        mDict.Add("age", "22");
        mDict.Add("sex", "lady");
        mDict.Add("rv", "1");

        UpArpuRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardvideo_all, mDict);


    }

    //播放视屏广告
    public static void ShowVideo()
    {
        UpArpuRewardedVideo.Instance.showAd(mPlacementId_rewardvideo_all);
    }

    //关闭视屏
    public static void CleanAD()
    {
        UpArpuRewardedVideo.Instance.cleanAd(mPlacementId_rewardvideo_all);

    }

    /// <summary>
    /// Builds a map from numeric network id strings to JSON text; 2 + "" gives the key "2", and an
    /// empty dictionary serializes to "{}".
    /// </summary>
    private static Dictionary<string, object> addsetting()//广告平台的参数（广告填的参数）
    {
        //key 参考 com.arpuads.settings.NetId
        //value 参考 广告平台官方提供的具体示例

        Dictionary<string, object> dict = new Dictionary<string, object>();


        Dictionary<string, object> gdax = new Dictionary<string, object>();

        dict.Add(2 + "", Json.Serialize(gdax));

        Dictionary<string, object> mob = new Dictionary<string, object>();

        dict.Add(6 + "", Json.Serialize(mob));

        Dictionary<string, object> inmobi = new Dictionary<string, object>();

        dict.Add(5 + "", Json.Serialize(inmobi));

        Dictionary<string, object> applvin = new Dictionary<string, object>();

        dict.Add(4 + "", Json.Serialize(applvin));

        Dictionary<string, object> tapjoy = new Dictionary<string, object>();

        dict.Add(3 + "", Json.Serialize(tapjoy));

        Dictionary<string, object> oneway = new Dictionary<string, object>();

        dict.Add(7 + "", Json.Serialize(oneway));

        Dictionary<string, object> olad = new Dictionary<string, object>();

        dict.Add(9 + "", Json.Serialize(olad));

        Dictionary<string, object> unityads = new Dictionary<string, object>();

        dict.Add(10 + "", Json.Serialize(unityads));

        Dictionary<string, object> vungle = new Dictionary<string, object>();

        dict.Add(11 + "", Json.Serialize(vungle));

        Dictionary<string, object> chartboost = new Dictionary<string, object>();

        dict.Add(12 + "", Json.Serialize(chartboost));

        Dictionary<string, object> bigo = new Dictionary<string, object>();
        // Only the entries for keys 13 and 14 carry values, written as JSON numbers and booleans,
        // e.g. key 13 becomes
        // {"orientation":2,"isSoundEnable":true,"isBackButtonImmediatelyEnable":false}.
        bigo.Add("orientation",2);
        bigo.Add("isSoundEnable", true);
        bigo.Add("isBackButtonImmediatelyEnable", false);

        dict.Add(13 + "", Json.Serialize(bigo));

        Dictionary<string, object> ironsource = new Dictionary<string, object>();
        ironsource.Add("enableConfirmationDialog" , false);
        ironsource.Add("enableResultsDialog", false);

        dict.Add(14 + "", Json.Serialize(ironsource));

        Dictionary<string, object> adtiming = new Dictionary<string, object>();

        Dictionary<string, object> tuiaad = new Dictionary<string, object>();
        tuiaad.Add("orientation", 2);
        // Key "15" holds the dictionary object itself rather than a JSON string, unlike the other
        // entries.
        dict.Add("15", tuiaad);

        UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_all, adtiming);
        return dict;
    }

    class UpArpuCallbackListener : UpArpuRewardedVideoListener   //广告接口调用监听
    {
        public void onRewardedVideoAdLoaded(String unitId)
        {
            Debug.Log("广告加载成功------");
            ADManager.MessageListener(11);
           
        }

        public void onRewardedVideoAdLoadFail(String unitId, String code, String message)
        {
            Debug.Log("广告加载失败------:code" + code + "--message:" + message);
            ADManager.MessageListener(13);
        }

        public void onRewardedVideoAdPlayStart(String unitId)
        {
            Debug.Log("广告开始播放------");
            ADManager.MessageListener(14);
        }

        public void onRewardedVideoAdPlayEnd(String unitId)
        {
            //奖励领取；

            Debug.Log("广告播放结束------");
            // ADManager's reward step runs from this end-of-play event; the isReward value
            // reported on close is only logged.
            ADManager.MessageListener(12);
        }

        public void onRewardedVideoAdPlayFail(String unitId, String code, String message)
        {
            Debug.Log("广告播放失败------code:" + code + "---message:" + message);
        }

        public void onRewardedVideoAdPlayClosed(String unitId, bool isReward)
        {
            Debug.Log("广告视频页面关闭------isReward:" + isReward);
        }

        public void onRewardedVideoAdPlayClicked(String unitId)
        {
            Debug.Log("广告被点击------");
        }


    }
}
