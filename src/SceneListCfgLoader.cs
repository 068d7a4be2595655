/*
 * Loads scene_list_cfg into a dictionary keyed by scene ID for GetConfig; OnUnload empties it so a
 * reload starts fresh.
 */
using System.Collections.Generic;

public class SceneListCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<SceneListCfg>("scene_list_cfg", OnReadRow);
    }

    private void OnReadRow(SceneListCfg cfg)
    {
        // A repeated ID overwrites the earlier row, so the last row read wins.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns null for an unknown scene.
    /// </summary>
    public SceneListCfg GetConfig(int id)
    {
        SceneListCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    private Dictionary<int, SceneListCfg> m_data = new Dictionary<int, SceneListCfg>();
}
