/*
 * Loads role_audio_cfg into a dictionary keyed by Sex, so GetCfg returns one sex's voice sounds;
 * OnUnload empties it for a later reload.
 */
using System.Collections.Generic;

public class RoleAudioCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<RoleAudioCfg>("role_audio_cfg", OnReadRow);
    }

    private void OnReadRow(RoleAudioCfg cfg)
    {
        // The indexer is used instead of Add, so a repeated Sex replaces the earlier row instead
        // of throwing.
        m_data[cfg.Sex] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns null for a sex with no row.
    /// </summary>
    public RoleAudioCfg GetCfg(int sex)
    {
        RoleAudioCfg cfg;
        m_data.TryGetValue(sex, out cfg);
        return cfg;
    }

    private Dictionary<int, RoleAudioCfg> m_data = new Dictionary<int, RoleAudioCfg>();
}
