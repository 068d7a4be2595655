using System.Collections.Generic;

/// <summary>
/// The message texts (system messages, panel formats, names), one language, keyed by code.
/// </summary>
public class LanguagePackLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<LanguagePack>("language_pack", OnReadRow);
    }

    private void OnReadRow(LanguagePack row)
    {
        m_data[row.code] = row.value;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns string.Empty for an unknown code.
    /// </summary>
    public string GetConfig(string code)
    {
        string value;
        if (m_data.TryGetValue(code, out value))
            return value;
        return string.Empty;
    }

    private Dictionary<string, string> m_data = new Dictionary<string, string>();
}
