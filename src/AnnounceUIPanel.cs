/*
 * Fetches an announcement list as XML over HTTP and shows it as a scrollable list of titles, with
 * one detail area for the chosen entry. Init wires the row callback and starts the request. The
 * platform picks a config key whose value is the URL, a coroutine downloads it, and AnalyMsg fills
 * announceList and resizes the scroll view, which then calls ItemShow for each row. Clicking a
 * title looks up its row index and copies that entry's big title and content into the detail area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AnnounceUIPanel : UIBase
{
    /// <summary>
    /// Filled only by AnalyMsg; row index i of the scroll view reads entry i.
    /// </summary>
    private List<AnnounceCfg> announceList = new List<AnnounceCfg>();
    private string announce_path = string.Empty;

    [UIComponentManifest(typeof(AnnounceUIPanelManifest))]
    public string paneldata;
    private AnnounceUIPanelManifest manifest;

    protected override void Init()
    {
        this.manifest = this.ReadManifest<AnnounceUIPanelManifest>(this.paneldata);

        this.manifest.titleScrollview.totalCount = 0;
        // The count starts at 0, so no rows are drawn until the download finishes and AnalyMsg
        // calls Resume.
        this.manifest.titleScrollview.ItemShowHandler = ItemShow;

        RequestAnnounceInfo();
    }

    private void ItemShow(LoopViewPoolCell cell, int index)
    {
        var cCell = cell as AnnounceUIPanelCell;
        // Guards rows beyond the list: with 3 entries, index 3 or more returns at once.
        if (index > this.announceList.Count - 1) return;
        var cfg = this.announceList[index];
        cCell.SetTitle(cfg.smalltitle);

        //如果第一条是公告内容 写死成第一条公告
        if (index == 0)
            SetConentAndTitle(cfg.bigtitle, cfg.content);
    }

    private void SetConentAndTitle(string title, string content)
    {
        this.manifest.title.text = title;
        this.manifest.content.text = content;
    }

    public void TitleClick(EventTriggerType type, GameObject go)
    {
        // GetIndex maps the clicked row's RectTransform back to a list index; negative results and
        // indices past the end are ignored below.
        var index = this.manifest.titleScrollview.GetIndex(go.GetComponent<RectTransform>());

        if (index < 0 || index > this.announceList.Count - 1) return;

        var cfg = this.announceList[index];
        SetConentAndTitle(cfg.bigtitle, cfg.content);
    }

    protected override void OnStart()
    {

    }

    private void RequestAnnounceInfo()
    {
        string announce = string.Empty;
        // Only iPhone and Android choose a key here; the Windows editor and other platforms keep
        // the key as initialised.
        switch (Application.platform)
        {
            case (RuntimePlatform.IPhonePlayer):
                announce = "announce_ios_cfg";
                Debug.Log("ios ...");
                break;
            case (RuntimePlatform.Android):
                announce = "announce_android_cfg";
                Debug.Log("android...");
                break;
            case (RuntimePlatform.WindowsEditor):
                Debug.Log("windowns..");
                break;
        }

        // The config value read for the key is the URL that AsynRequest downloads.
        announce_path = GameInfoManager.GetAttibute(announce);

        // The coroutine runs on the EntityManager singleton, not on this panel.
        MonoBehaviourSingleton<EntityManager>.Instance.StartCoroutine(AsynRequest());
    }

    private IEnumerator AsynRequest()
    {
        var www = new WWW(this.announce_path);
        yield return www;
        // On a download error the list keeps its old contents and the view is not resized.
        if (www.isDone)
        {
            //下载失败
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("annnounce is null");
                yield break;
            }

            AnalyMsg(www.text);
        }
    }

    private void AnalyMsg(string msg)
    {
        // Cleared first so that a repeated parse replaces the entries instead of appending to
        // them.
        this.announceList.Clear();
        var xmlDoc = new XmlDocument();
        // With no resolver, external references in the downloaded XML are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(msg);
        // Expected shape is a root Table element with announce children that carry smalltitle,
        // bigtitle and content attributes. Without a Table the list stays empty, and GetAttribute
        // gives an empty string for a missing attribute.
        var xmlNode = xmlDoc.SelectSingleNode("Table");
        if (xmlNode == null) return;
        var xmlList = xmlNode.SelectNodes("announce");
        for (int i = 0; i < xmlList.Count; i++)
        {
            var element = (XmlElement)xmlList[i];
            var cfg = new AnnounceCfg();
            cfg.smalltitle = element.GetAttribute("smalltitle");
            cfg.bigtitle = element.GetAttribute("bigtitle");
            cfg.content = element.GetAttribute("content");
            announceList.Add(cfg);
        }

        // Resume sets the row count, which triggers ItemShow; row 0 also fills the detail area.
        this.manifest.titleScrollview.Resume(this.announceList.Count);
    }

    public void CloseClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("AnnounceUIPanel");
    }
}
