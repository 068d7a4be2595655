/*
 * Collects the IDs of panels marked as full screen and answers whether a given panel name is one
 * of them.
 */
using System.Collections.Generic;
using UnityEngine;


public class FullScreenCfg
{
    public string ID;
}
public class FullScreenCfgLoader:ConfigLoaderBase
{
    protected override void OnLoad()
    {
    }
    private void OnReadRow(FullScreenCfg cfg)
    {
        // Skipping names that are already present keeps each ID once. Both this check and the
        // lookup are case-sensitive linear scans.
        if(!FullScreenNameS.Contains(cfg.ID))
        FullScreenNameS.Add(cfg.ID);
    }
    protected override void OnUnload()
    {
        FullScreenNameS.Clear();
    }
    /// <summary>
    /// 判断当前要打开的界面是否是全屏界面
    /// </summary>
    /// <param name="name">面板名称</param>
    /// <returns></returns>
    public bool OpenPanelIsFullScreen(string name)
    {
        if (FullScreenNameS.Contains(name))
            return true;
        return false;
    }
    private List<string> FullScreenNameS = new List<string>();
}
