/*
 * Holds head offset rows by scene and turns the text for a given scene and role slot into a
 * Vector2.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
public class HeadHeightCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<HeadHeightCfg>("head_height_cfg", OnReadRow);
    }

    private void OnReadRow(HeadHeightCfg cfg)
    {
        // Add throws if two rows share a SceneID.
        headDic.Add(cfg.SceneID, cfg);
    }

    protected override void OnUnload()
    {
        headDic.Clear();
    }

    public Vector2 GetOffect(int sceneid, int roleid)
    {
        // The scan stops at the scene's row. A roleid outside 1 to 6 matches no case, so the loop
        // goes on and Vector2.zero is returned, the same result as for an unknown scene.
        foreach (HeadHeightCfg item in headDic.Values)
        {
            if (item.SceneID == sceneid)
            {
                switch (roleid)
                {
                    case 1: return Split(item.Role1);
                    case 2: return Split(item.Role2);
                    case 3: return Split(item.Role3);
                    case 4: return Split(item.Role4);
                    case 5: return Split(item.Role5);
                    case 6: return Split(item.Role6);
                }
            }
        }
        return Vector2.zero;
        
    }

    private Vector2 Split(string text)
    {
        string[] parts = text.Split(',');
        // Both parts are read with the invariant culture, so "0.5,1.2" gives (0.5, 1.2). A text
        // with fewer than two parts or a badly formed number throws.
        return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    private Dictionary<int, HeadHeightCfg> headDic = new Dictionary<int, HeadHeightCfg>();
}
