using System.Collections.Generic;

public class SignCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<SignCfg>("sign_cfg", OnReadRow);
    }

    private void OnReadRow(SignCfg cfg)
    {
        m_data[cfg.Day] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// The reward of a sign-in day (1 = first); null for an unknown day.
    /// </summary>
    public SignCfg GetCfg(int day)
    {
        SignCfg cfg;
        m_data.TryGetValue(day, out cfg);
        return cfg;
    }

    private Dictionary<int, SignCfg> m_data = new Dictionary<int, SignCfg>();
}
