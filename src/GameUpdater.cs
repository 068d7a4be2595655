/*
 * Runs the startup update flow and then hands control to the launcher object. Coroutines load the
 * built-in client config and any cached copy, may fetch a remote config, and then branch to a
 * store-package update, a server-list refresh, a patch download or a direct launch. Coroutines
 * only record a state and a message through SetState. Update reads that shared pair every frame,
 * drives the panels and the download and unzip managers, and moves to the next state. Patch and
 * pack versions are saved only in the UnPackEnded state, so the Update loop must keep running
 * until that state is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System;
using System.Xml;
/* 项目热更新请使用UTF8格式编码 */
/// <summary>
/// 实现游戏的更新功能
/// </summary>
public class GameUpdater : MonoBehaviour {

    /// <summary>
    /// 游戏开始前的更新界面物体
    /// </summary>
    public GameObject gameLauncher;

    private GameLauncher gameLauncherScript;
    /// <summary>
    /// 界面管理对象
    /// </summary>
    public UpdaterPanels updaterPanels;
    //查询服务器包信息
    RequestInfo m_requestInfo;

    //更新过程信息显示文本
    private string m_log;
    /// <summary>
    /// Message templates loaded in Awake from the GameUpdaterConfig JSON, looked up by numeric
    /// string keys; a missing key throws KeyNotFoundException where it is indexed.
    /// </summary>
    private Dictionary<string, string> m_logConfig;

    private string m_buglyappid = string.Empty;
    /// <summary>
    /// 是否是小包 true:小包 false:大包
    /// </summary>
    public static bool isSmallClient { get; private set; }

    private bool m_configDebugMode;

    private int OverseasVersion;
    /// <summary>
    /// This is a serialized public field that defaults to true, so the remote update path below
    /// runs only when the inspector sets it to false.
    /// </summary>
    public bool IsTest = true;

    //预加载配置
    void Awake()
    {  
        // Awake runs before Start, so the message table and managers exist before LoadLocalFile
        // first indexes m_logConfig.
        gameLauncherScript = gameLauncher.GetComponent<GameLauncher>();
        TextAsset updaterConfig = Resources.Load<TextAsset>("GameUpdaterConfig");
        m_logConfig = JsonMapper.ToObject<Dictionary<string, string>>(updaterConfig.text);
        MonoBehaviourSingleton<GameEventManager>.CreateInstance();
        GameInfoManager.Init();

    }
    //进入逻辑
    void Start () { 
        StartCoroutine(LoadLocalFile());
    }

    /// <summary>
    /// Set only on the remote path; the UnPackEnded branch of Update reads its versions, which that
    /// path always sets first.
    /// </summary>
    private ClientConfig m_remoteConfig;

    //开始加载本地文件
    IEnumerator LoadLocalFile()
    {
        //设置提示信息
        SetState(UpdaterState.LocalChecking, m_logConfig["10000"]);
        // The config bundled in Resources is always loaded first; a cached file at
        // client_config_local, if present, is then loaded through the same call.
        TextAsset clientConfigTxt = Resources.Load<TextAsset>("clientConfig");
        if (clientConfigTxt == null)
        {
            Debug.Log("localasset is null...");
            yield break;
        }
        if (!GameInfoManager.LoadClientConfigLocal(clientConfigTxt.text))
        {
            SetState(UpdaterState.Error, "load app clientConfig.json failed");
            yield break;
        }
            
        string pathClientConfig = GameInfoManager.GetAttibute("client_config_local");
        Debug.LogFormat("load local config: {0}", pathClientConfig);
        if (!string.IsNullOrEmpty(pathClientConfig) && File.Exists(pathClientConfig))
        {
            WWW localConfig = new WWW("file://" + pathClientConfig);
            yield return localConfig;
            if (localConfig.error != null || !localConfig.isDone)
            {
                string log = string.Format("download local clientConfig.json failed\nfile:{0}\nerror:{1}", pathClientConfig, localConfig.error);
                SetState(UpdaterState.Error, log);
                yield break;
            }
            if (!GameInfoManager.LoadClientConfigLocal(localConfig.text))
            {
                string log = string.Format("load local clientConfig.json failed file:{0}", pathClientConfig);
                SetState(UpdaterState.Error, log);
                yield break;
            }

        }

        // Remote checking requires both the use_update attribute and IsTest set to false;
        // otherwise control falls through to GameLauncher.
        bool isUpdate = GameInfoManager.GetAttibuteBool("use_update");
        Debug.LogFormat("use update:{0}", isUpdate);
        Debug.Log(quicksdk.QuickSDK.getInstance().channelType());
        if (isUpdate&&IsTest!=true)
        {
            string remoteConfgUrl = GameInfoManager.GetAttibute("client_config_url");
            Debug.LogFormat("download remote clientConfig.json file:{0}", remoteConfgUrl);
            SetState(UpdaterState.RemoteChecking, m_logConfig["10001"]);
            WWW remoteConfg = new WWW(remoteConfgUrl);
            yield return remoteConfg;
            if (remoteConfg.error != null || !remoteConfg.isDone)
            {
                string log = string.Format("download remote clientConfig.json failed\nfile:{0}\nerror:{1}", remoteConfgUrl, remoteConfg.error);
                SetState(UpdaterState.Error, log);
                yield break;
            }
            m_remoteConfig = GameInfoManager.LoadClientConfigRemote(remoteConfg.text);
            if (m_remoteConfig == null)
            {
                string log = string.Format("load remote clientConfig.json failed file:{0}", remoteConfgUrl);
                SetState(UpdaterState.Error, log);
                yield break;
            }
            // The downloaded remote config is cached at the local config path, so the next start
            // reads it from there.
            File.WriteAllText(pathClientConfig, remoteConfg.text);

            // System.Version compares component by component, for example "1.2.0" > "1.1.5" is
            // true, which sends the player to a full package download instead of patching; an
            // unparsable string throws.
            Version version = new Version(GameInfoManager.GetAttibute("app_version"));
            Version appVersion = new Version(Application.version);
            if (version > appVersion)
            {
                //需要使用包体更新
                string apkurl = GameInfoManager.GetAttibute("apk_url");
                WWW wwwXML = new WWW(apkurl);
                yield return wwwXML;

                if (wwwXML.error != null || !wwwXML.isDone)
                {
                    Debug.Log("download apk error!");
                    string log = string.Format("download apk list failed\nfile:{0}\nerror:{1}", apkurl, wwwXML.error);
                    SetState(UpdaterState.Error, log);
                    yield break;
                }
                var Channelid = quicksdk.QuickSDK.getInstance().channelType().ToString();
                var cpsid = "";
                string url=string.Empty;
                if (!IsTest) //IsTest 代表是不是自己测试包
                {
                    // Reads the channel code from the current Android activity through JNI, so
                    // this branch only works in an Android player.
                    AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    cpsid = activity.Call<string>("getCpsChannelCode", activity);
                    Debug.Log("从android获得:"+cpsid);
                }
                Debug.Log(Channelid);
                url = GetApkUrl(wwwXML.text, Channelid, cpsid);
                Debug.Log(url);
                // The coroutine ends right after showing the box and the launcher is never
                // started; confirming only opens the package URL.
                updaterPanels.ShowErrorBox("current appVersion is low,please click surebtn,go to download", () => {
                    Application.OpenURL(url);
                });
                yield break;
            }

            Debug.LogFormat("server_list version local:{0} remote:{1}", GameInfoManager.ServerListVersion, m_remoteConfig.server_list_version);
            // The server list is fetched only when the remote version is strictly higher; the new
            // version is saved right after the file is written, so a failed download is retried on
            // the next start.
            if (m_remoteConfig.server_list_version > GameInfoManager.ServerListVersion)
            {
                SetState(UpdaterState.LoadServerList, m_logConfig["10002"]);
                string remoteServerList = GameInfoManager.GetAttibute("server_list_url");
                string localServerList = GameInfoManager.GetAttibute("server_list_local");
                remoteConfg = new WWW(remoteServerList);
                Debug.LogFormat("download server_list {0}", remoteServerList);
                yield return remoteConfg;
                if (remoteConfg.error != null || !remoteConfg.isDone)
                {
                    string log = string.Format("download server_list failed\nfile:{0}\nerror:{1}", remoteServerList, remoteConfg.error);
                    SetState(UpdaterState.Error, log);
                    yield break;
                }
                File.WriteAllText(localServerList, remoteConfg.text);
                Debug.LogFormat("download server list success :{0}", localServerList);
                GameInfoManager.ServerListVersion = m_remoteConfig.server_list_version;
                GameInfoManager.SaveClientConfig();
            }
            Debug.LogFormat("patch_version local:{0} remote:{1}", GameInfoManager.PatchVersion, m_remoteConfig.patch_version);
            // When a newer patch exists, the launch is deferred: LoadPatchesXml and the Update
            // state machine start the game once unpacking ends.
            if (m_remoteConfig.patch_version > GameInfoManager.PatchVersion)
            {
                StartCoroutine(LoadPatchesXml(m_remoteConfig));
                yield break;
            }
        }
        yield return StartCoroutine(GameLauncher());
    }
    /// <summary>
    /// Finds the package URL for a channel in an XML table whose root is Table. With an empty cpsid
    /// it takes the appurl attribute of a row whose id matches; if several rows match, the last one
    /// wins. Otherwise it returns the appurl of the first nested cpsid element whose id matches. It
    /// returns an empty string when nothing matches.
    /// </summary>
    private string GetApkUrl(string xml,string channelid,string cpsid="")
    {
        string appurl = string.Empty;
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the downloaded
        // text refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml);
        XmlNode Node = xmlDoc.SelectSingleNode("Table");
        if (Node == null)
        {
            return appurl;
        }
        XmlNodeList rows = Node.SelectNodes("channelid ");//读取所有子节点列表
        for (int i = 0; i < rows.Count; i++)
        {
            XmlNode xn = rows[i];
            XmlElement xe = (XmlElement)xn;
            string id = xe.GetAttribute("id");
            if (channelid == id)
            {
                if (cpsid == "") //如果cpsid为空
                {
                    appurl = xe.GetAttribute("appurl");
                }
                else
                {
                    XmlNodeList cpsRows = xn.SelectNodes("cpsid");
                    for (int j = 0; j < cpsRows.Count; j++)
                    {
                        XmlElement cpsElement = (XmlElement)cpsRows[j];
                        if (cpsElement.GetAttribute("id").Equals(cpsid) )
                        {
                            appurl = cpsElement.GetAttribute("appurl");
                            return appurl;
                        }
                    }
                }
            }
        }
        return appurl;
    }
    //加载patches.xml
    IEnumerator LoadPatchesXml(ClientConfig remoteConfig)
    {
        // Packs are downloaded into patch_cache, the same folder StartUnPack later unzips from.
        string resUrl = GameInfoManager.GetAttibute("patch_url");
        string resLocal = GameInfoManager.GetAttibute("patch_cache");
        SetState(UpdaterState.LoadPatches, m_logConfig["10003"]);

        string remotePatches = string.Format("{0}/Patches.xml", resUrl);
        WWW requestResource = new WWW(remotePatches);
        Debug.LogFormat("download patches.xml {0}", remotePatches);
        yield return requestResource;
        try
        {
            // An empty body counts as a failure even when the request reports no error.
            if (requestResource.error != null || !requestResource.isDone || string.IsNullOrEmpty(requestResource.text))
            {
                string log = string.Format("download patches.xml failed\nfile:{0}\nerror:{1}", remotePatches, requestResource.error);
                SetState(UpdaterState.Error, log);
                yield break;
            }
            m_requestInfo = UpdaterUtils.ParseRequestInfo(requestResource.text);
            int packVersion = GameInfoManager.GetAttibuteInt("pack_version");
            Debug.LogFormat("packversion local:{0} remote:{1}", packVersion, m_requestInfo.packversion);
            //如果本地包的版本号大于等于服务器上的版本，无需操作
            if (m_requestInfo.packversion <= packVersion)
            {
                SetState(UpdaterState.UnPackEnded, "");
                yield break;
            }
            // A fresh install fetches one full pack named from 0 to the remote version; for
            // example, remote version 5 gives "0-5.zip".
            if (packVersion == 0)
            {
                string packname = string.Format("{0}-{1}.zip", 0, m_requestInfo.packversion);
                RequestFileInfo fileinfo = m_requestInfo.filelist.Find(p => p.name == packname);

                ZipManager.Enqueue(fileinfo);
                HttpRequestManager.EnqueueRequest(fileinfo, resUrl, resLocal);
                Debug.LogFormat("load pack EnqueueRequest {0} {1} {2}", fileinfo.name, fileinfo.crc, fileinfo.size);
            }
            else
            {
                // An existing install fetches each incremental pack in order; for example, local 3
                // and remote 5 queue "4.zip" then "5.zip".
                for (int i = packVersion + 1; i <= m_requestInfo.packversion; i++)
                {
                    string packname = string.Format("{0}.zip", i);
                    RequestFileInfo fileinfo = m_requestInfo.filelist.Find(p => p.name == packname);

                    // Each pack is queued with both managers, so the unzip queue matches the
                    // download queue.
                    ZipManager.Enqueue(fileinfo);
                    HttpRequestManager.EnqueueRequest(fileinfo, resUrl, resLocal);
                    Debug.LogFormat("load pack EnqueueRequest {0} {1} {2}", fileinfo.name, fileinfo.crc, fileinfo.size);
                }
            }
            long totalsize = HttpRequestManager.totalSize;            
            Debug.LogFormat("load pack EnqueueRequest beginsize:{0} totalsize:{1}",HttpRequestManager.loadedSize, totalsize);
            // A nonzero size waits for the player to confirm in the ResReady box; zero skips
            // straight to unpacking.
            if (totalsize > 0)
            {
                // Bytes become megabytes rounded to two places; for example, 5242880 total and
                // 1048576 loaded give "1M/5M".
                double totalMB =System.Math.Round( totalsize / 1048576.0,2);
                double curMB = System.Math.Round(HttpRequestManager.loadedSize / 1048576.0,2);
                string msg = string.Format( m_logConfig["10004"],curMB + "M/"+totalMB);

                SetState(UpdaterState.ResReady, msg);                
            }
            else
            {
                SetState(UpdaterState.DownEnded, "");
            }
        }
        catch (System.Exception ex)
        {
            SetState(UpdaterState.Error, ex.Message);
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Makes sure a local server list exists before the game starts, seeding it from the built-in
    /// resource on first run; if that resource text is empty, nothing is written and the game is
    /// not started.
    /// </summary>
    IEnumerator GameLauncher()
    {
        string serverListPath = GameInfoManager.GetAttibute("server_list_local");
        if (!File.Exists(serverListPath))
        {  
            TextAsset serverList = Resources.Load<TextAsset>("server_list");
            if (serverList == null)
            {
                SetState(UpdaterState.Error, "asset is null");
                yield break;
            }
            if (!string.IsNullOrEmpty(serverList.text))
            {
                File.WriteAllText(serverListPath, serverList.text);
                StartGame();
            }
        }
        else  //非第一次进入游戏
        {
  
            StartGame();
        }
    }

    /// <summary>
    /// Confirming an error box quits the application, so every error state ends the session.
    /// </summary>
    void ErrorCallback()
    {
        Application.Quit();
    }

    void CancelDownLoad()
    {
        Application.Quit();
    }

    /// <summary>
    /// Only stores the pair; Update acts on it in the next frame, so when several calls happen in
    /// the same frame, only the last one is handled.
    /// </summary>
    void SetState(UpdaterState state, string msg = "")
    {
        m_state = state;
        m_log = msg;
    }

    /// <summary>
    /// Hiding the updater panels and activating the launcher object is the hand-off point.
    /// </summary>
    void StartGame()
    {
        this.updaterPanels.gameObject.SetActive(false);
        gameLauncher.SetActive(true);
    }
    /// <summary>
    /// 根据线程管理器中设定的更新状态更新UI
    /// </summary>
    private UpdaterState m_state;
    void Update()
    {
        // One-shot states show their UI once and reset to None; DownLoading and UnPacking are
        // polled every frame until the manager reports that it is done or has failed.
        switch (m_state)
        {
            case UpdaterState.LocalChecking:
            case UpdaterState.RemoteChecking:
            case UpdaterState.LoadServerList:
            case UpdaterState.LoadPatches:
                updaterPanels.ShowMsgLabel(m_log);
                SetState(UpdaterState.None);
                break;
            case UpdaterState.ResReady:
                // Cancel quits the application; confirm calls ExecuteDownLoad, which starts the
                // queued downloads.
                updaterPanels.ShowMsgBox(m_log, CancelDownLoad, ExecuteDownLoad);
                SetState(UpdaterState.None);
                break;
            case UpdaterState.DownLoading:       
                if (HttpRequestManager.isError)
                {
                    Debug.Log("ceshi3....");
                    SetState(UpdaterState.Error, HttpRequestManager.errorMessage);
                }                 
                else if (!HttpRequestManager.isDone)
                {
                    float downValue = HttpRequestManager.loadedSize / (float)HttpRequestManager.totalSize;
                    // Sizes are shown in KB by integer division; for example, 1536000 loaded bytes
                    // show as 1500.
                    string downText = String.Format(m_logConfig["10005"],HttpRequestManager.loadedSize / 1024, HttpRequestManager.totalSize / 1024);
                    updaterPanels.ShowProgress(downValue, downText);
                }
                else if(HttpRequestManager.isDone)
                {
                    updaterPanels.ShowProgress(1, "");
                    SetState(UpdaterState.DownEnded);
                }
                break;
            case UpdaterState.DownEnded:
                // The state is changed before the coroutine starts so the next frame does not
                // start unpacking a second time.
                SetState(UpdaterState.UnPacking);
                StartCoroutine(StartUnPack());
                break;
            case UpdaterState.UnPacking:
                if (ZipManager.isError)
                {
                    SetState(UpdaterState.Error, ZipManager.message);
                }
                else if (!ZipManager.isDone)
                {
                    float upzipValue = ZipManager.loadedSize / (float)ZipManager.totalSize;
                    string msg = string.Format(m_logConfig["10006"], ZipManager.message);
                    updaterPanels.ShowProgress(upzipValue, msg);
                }
                else if(ZipManager.isDone)
                {
                    updaterPanels.ShowMsgLabel(m_logConfig["10007"]);                 
                    SetState(UpdaterState.UnPackEnded);
                }                   
                break;
            case UpdaterState.UnPackEnded:
                // Resetting to None first makes this branch run only once before the versions are
                // saved and the launch starts.
                SetState(UpdaterState.None);                 
                GameInfoManager.PatchVersion = m_remoteConfig.patch_version;
                GameInfoManager.PackVersion = m_requestInfo.packversion;
                GameInfoManager.ServerListVersion = m_remoteConfig.server_list_version;
                GameInfoManager.SaveClientConfig();
                StartCoroutine(GameLauncher()); 

                string remoteConfigFile = GameInfoManager.GetAttibute("client_config_local");
                if (Directory.Exists(remoteConfigFile))
                    Directory.Delete(remoteConfigFile,true);
                break;
            case UpdaterState.Error:
                updaterPanels.ShowErrorBox(m_log, ErrorCallback);
                SetState(UpdaterState.None);
                break;
            case UpdaterState.DownLoadPause:
                break;
            case UpdaterState.Complete:
                break;
        }
    }
       
    IEnumerator StartUnPack()
    {
        string fromDir = GameInfoManager.GetAttibute("patch_cache");
        string toDir = GameInfoManager.GetAttibute("patch_local");
        // Unzips the downloaded packs from the cache folder into patch_local; progress is read
        // from ZipManager in Update.
        ZipManager.StartUnZips(fromDir,toDir,true);
        yield return null;
    }

    void OnDestroy()
    {
    }

    #region updaterPanels回调
    void ExecuteDownLoad()
    {
        // The state is set before the requests start so the next frame begins polling
        // HttpRequestManager progress.
        SetState(UpdaterState.DownLoading);
        HttpRequestManager.StartRequest();
    }
    #endregion
}
