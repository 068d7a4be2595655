/*
 * Starts the ad SDK with an app id and key and logs whether initialization succeeded, and offers a
 * consent flow that first hands per-network GDPR settings to the SDK and then shows the SDK's own
 * GDPR dialog. Init is static and is called by ADManager when its manager initializes;
 * showGDPRAuth and ShowMessage are instance methods that need a scene object, and ShowMessage
 * writes to the message Text field, which must be assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UpArpuAds.Api;

public class InitSDK : MonoBehaviour
{

    public Text message;


    static SDKInitListener listener;
   

 


    // Use this for initialization
    void Start()
    {


    }
    public static void Init()
    {
        // The result arrives asynchronously on the nested SDKInitListener, which only logs it.
        UpArpuSDKAPI.initSDK("YOUR_APP_ID", "YOUR_APP_KEY", new SDKInitListener());
    }

    public void ShowMessage(string msg)
    {
        message.text = msg;

    }
    

    /**show gdpr dialog*/
    public void showGDPRAuth()
    {
        Debug.Log("Developer showGDPRAuth");

        // Network settings are registered before the dialog opens.
        addNetworkGDPR();

        UpArpuSDKAPI.showGDPRAuth();
    }

    /**GDPR信息传给各网络平台，说明是否允许广告个性化，是否允许广告标识，是否成人内容*/
    private void addNetworkGDPR()
    {
        Debug.Log("Developer addNetworkGDPR");
        // Each block builds a fresh dictionary for the numeric network id passed as the first
        // argument; all values are strings, even flag-like ones such as "true" and "1", and the
        // keys are passed exactly as written.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("ConsentStaus", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(2, dict);

        dict = new Dictionary<string, object>();
        dict.Add("GDPRAvailable", "true");
        dict.Add("GDPRScope", "1");
        UpArpuSDKAPI.addNetworkGDPRInfo(3, dict);

        dict = new Dictionary<string, object>();
        dict.Add("ConsentString", "");
        dict.Add("GDPRScope", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(4, dict);

        dict = new Dictionary<string, object>();
        dict.Add("HasUserConstent", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(5, dict);

        dict = new Dictionary<string, object>();
        dict.Add("GDPRAvailable", "1");
        UpArpuSDKAPI.addNetworkGDPRInfo(6, dict);

        dict = new Dictionary<string, object>();
        dict.Add("Consent", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(7, dict);

        dict = new Dictionary<string, object>();
        dict.Add("restrictData", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(9, dict);

        dict = new Dictionary<string, object>();
        dict.Add("userConsent", "1");
        dict.Add("subjectGDPR", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(10, dict);

        dict = new Dictionary<string, object>();
        dict.Add("Consent", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(11, dict);

        dict = new Dictionary<string, object>();
        dict.Add("GDPRConsent", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(12, dict);


        dict = new Dictionary<string, object>();
        dict.Add("Consent", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(13, dict);

        dict = new Dictionary<string, object>();
        dict.Add("GDPRConstentString", "1");
        dict.Add("GDPRRequired", "true");
        UpArpuSDKAPI.addNetworkGDPRInfo(14, dict);

    }

    //广告sdk初始化监听
    class SDKInitListener : UpArpuSDKInitListener
    {
        public void initFail(string message)
        {
            Debug.Log("广告sdk初始化失败!");
        }

        public void initSuccess()
        {
            Debug.Log("广告sdk初始化成功!");
        }
    }
}
