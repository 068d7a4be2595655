/*
 * Help text rows grouped by panel name, with a lookup by button inside a panel. Rows for one panel
 * keep the order they were read in, and a lookup never returns null.
 */
using System.Collections.Generic;
using UnityEngine;


public class ConmandHelpCfg
{
    public int ID;
    public string PanelName;
    public string ButtonName;
    public string HelpText;
}
public class ConmandHelpCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
    }
    private void OnReadRow(ConmandHelpCfg row)
    {
        // The first row for a panel creates its list; later rows with the same PanelName are
        // appended to that list.
        if (m_data.ContainsKey(row.PanelName))
        {
            m_data[row.PanelName].Add(row);
        }
        else
        {
            List<ConmandHelpCfg> rows = new List<ConmandHelpCfg>();
            rows.Add(row);
            m_data.Add(row.PanelName, rows);
        }
    }
    protected override void OnUnload()
    {
        m_data.Clear();
    }
    /// <summary>
    /// 获取对应名称的帮助信息
    /// </summary>
    /// <param name="panelName">界面名称</param>
    /// <param name="buttonName">按钮名称</param>
    /// <returns></returns>
    public ConmandHelpCfg GetConfig(string buttonName,string panelName)
    {
        // The fallback is a blank row (ID 0, null texts), returned when the panel or the button is
        // not found. The button name comes first in the arguments.
        ConmandHelpCfg config = new ConmandHelpCfg();
        if (m_data.ContainsKey(panelName))
        {
            List<ConmandHelpCfg> rows = m_data[panelName];
            for(int i=0;i<rows.Count;i++)
            {
                ConmandHelpCfg row = rows[i];
                // If a panel lists the same button twice, the first matching ButtonName wins.
                if(row.ButtonName == buttonName)
                {
                    config = row;
                    break;
                }
            }
        }
        return config;
    }
    private Dictionary<string, List<ConmandHelpCfg>> m_data = new Dictionary<string, List<ConmandHelpCfg>>();

}
