/*
 * On start, begins background downloads into the persistent data folder and compares the client
 * version bundled in streaming assets with the remote version file saved there. GetFile hands a
 * WWW request to the DownloadFile coroutine, which waits for it to finish and writes the bytes to
 * disk. The two version readers fill the shared static fields currentVersions and newVersions, and
 * each overwrites versionsCfg. InitManager therefore runs the bundled reader first, and only when
 * the remote version is newer does it set isUpdataClinet and open the update panel. The last three
 * classes are plain shapes for LitJson to map JSON arrays onto.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using LitJson;

public class HTTPDownloadManager : ManagerTemplate<HTTPDownloadManager>
{
    /// <summary>
    /// Holds whichever version file was parsed last, so after a remote read it no longer holds the
    /// bundled entries.
    /// </summary>
    public static List<ClientVersions> versionsCfg = new List<ClientVersions>();
    public static Version currentVersions = null;
    public static Version newVersions = null;
    /// <summary>
    /// Set only when the update panel is opened, so other code can tell an update was offered.
    /// </summary>
    public static bool isUpdataClinet = false;

    #region Start  Update检查相应文件版本更新
    protected override void InitManager()
    {
        // Started without waiting, and nothing in this class reads the saved q.jpg.
        GetFile(GameInfoManager.GetAttibute("image_url"), "q.jpg");

        Debug.Log("开始获取本地的版本和远程服务器版本");

        // Must run before the remote read, because the null check below depends on the
        // currentVersions it sets.
        GetClinetCurrentVersionsCode();
        // null means no bundled version file was found. The remote comparison is skipped in that
        // case.
        if (currentVersions != null)
        {
            // The download ends after this check, so the check reads the file that an earlier start
            // saved.
            GetFile(GameInfoManager.GetAttibute("client_versions_url"), "ClientVersions.json");
            GetClinetNewVersionsCode();
            // Versions compare part by part, so "1.10" is newer than "1.9".
            if (currentVersions < newVersions)
            {
                isUpdataClinet = true;
                PanelManager.OpenPanel("UpdataClientPanel", UILAYER.HIGH);
            }
        }
    }
    #endregion
    #region Fun GetServerList 获取远端 服务器列表
    /// <summary>
    ///下载文件并保存到本地持久化目录
    /// </summary>
    /// <param name="_Url"></param>
    /// <param name="_fileName"></param>
    public void GetFile(string _Url, string _fileName)
    {
        // Only errors raised while creating the request or starting the coroutine land here;
        // errors during the transfer show up later in _www.error.
        try
        {
            Debug.Log("开始下载");

            WWW www = new WWW(_Url);
            StartCoroutine(DownloadFile(www, _fileName));
        }
        catch (Exception e)
        {
            Debug.Log("下载失败" + e);
        }
    }

    /// <summary>
    /// Yielding the WWW resumes the coroutine once the transfer has finished, successfully or not.
    /// </summary>
    IEnumerator DownloadFile(WWW _www, string _fileName)
    {
        yield return _www;
        // A failed download writes nothing; the other downloads go on.
        if (_www.error != null)
        {
            yield break;
        }
        else
        {
            string _savePath = string.Empty;
                // For example, "ClientVersions.json" is saved as persistentDataPath +
                // "/ClientVersions.json", and a file already there is overwritten.
                _savePath = Application.persistentDataPath + "/" + _fileName;

            if (!Directory.Exists(Application.persistentDataPath))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
            }
            File.WriteAllBytes(_savePath, _www.bytes);
            Debug.Log("文件下载成功!" + _savePath);
        }
    }

    #endregion
    #region 读取本地json文件储存版本信息、用于检查更新
    public List<ServerList> ServerListJosnReader(string _path)
    {
        // Reads a fixed server_list.json under Application.dataPath and maps its JSON array to
        // ServerList objects; a missing file throws.
        return JsonMapper.ToObject<List<ServerList>>(new JsonReader(File.ReadAllText( Application.dataPath + "/server_list.json")));
    }
    /// <summary>
    /// 获取本地客户端版本号
    /// </summary>
    public static void GetClinetCurrentVersionsCode()
    {
        if (File.Exists(UpdaterUtils.streamingAsset + "/ClientVersions.json"))
        {   //如果文件存在则读取本地版本 
            Debug.Log("正在读取本地版本文件");
            versionsCfg = JsonMapper.ToObject<List<ClientVersions>>(new JsonReader(File.ReadAllText(UpdaterUtils.streamingAsset + "/ClientVersions.json")));
            // Only the first entry is read. An empty list throws.
            for (int i = 0; i < 1; i++)
            {
                currentVersions = new Version(versionsCfg[i].versions);
                Debug.Log("当前版本号:" + currentVersions);
            }
        }
        else
        {
            // currentVersions stays as it was, null on a first run, so InitManager skips the
            // remote comparison.
            Debug.Log("没有找到本地版本号文件");
        }
    }
    /// <summary>
    /// 获取存储到本地的新版本号（远程服务器版本号）
    /// </summary>
    public static void GetClinetNewVersionsCode()
    {

        // Reads the copy that an earlier DownloadFile run saved; if it is missing, newVersions
        // keeps its previous value.
        if (File.Exists(UpdaterUtils.persistentDataPath + "/ClientVersions.json"))
        {   //如果文件存在则读取远程版本 
            versionsCfg = JsonMapper.ToObject<List<ClientVersions>>(new JsonReader(File.ReadAllText(UpdaterUtils.persistentDataPath + "/ClientVersions.json")));
            // As with the bundled file, only entry 0 is used, and an empty array throws.
            for (int i = 0; i < 1; i++)
            {
                newVersions = new Version(versionsCfg[i].versions);
                Debug.Log("远程版本号:" + newVersions);
            }
        }
        else
        {
            Debug.Log("没有找到存有远程客户端版本号的文件");
        }
    }
    #endregion
}
public class ServerList
{
    public string sid { get; set; }
    public string sname { get; set; }
    public string s_ip { get; set; }
    public string s_port { get; set; }
    public string idx { get; set; }
    public string open_status { get; set; }
    public string is_hot { get; set; }
    public string is_new { get; set; }
}
/// <summary>
/// Of these fields, only versions is read in this class.
/// </summary>
public class ClientVersions
{
    public string channel { get; set; }
    public string versions { get; set; }
    public string url { get; set; }
}
public class Notice
{
    public string headline { get; set; }
    public string variety { get; set; }
}
