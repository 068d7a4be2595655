/*
 * Gathers the non-empty words of sensitive_cfg, in table order, into the list that
 * FromatDirtyLanguage masks; OnUnload empties it.
 */
using System.Collections.Generic;

public class SensitiveCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<SensitiveCfg>("sensitive_cfg", OnReadRow);
    }

    private void OnReadRow(SensitiveCfg cfg)
    {
        // Empty words must stay out, because string.Replace throws on an empty oldValue.
        if (!string.IsNullOrEmpty(cfg.Word))
            m_words.Add(cfg.Word);
    }

    protected override void OnUnload()
    {
        m_words.Clear();
    }

    /// <summary>
    /// Replaces every listed word in the text with as many '*'.
    /// </summary>
    public string FromatDirtyLanguage(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        foreach (string word in m_words)
            text = text.Replace(word, new string('*', word.Length));
        return text;
    }

    private List<string> m_words = new List<string>();
}
