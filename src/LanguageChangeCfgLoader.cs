/*
 * Maps each row by its LangUage key and returns the Chinese, Japanese or English text for that
 * key. All three getters follow one pattern: look up the row, then return the chosen column.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageChangeCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<LanguageChangeCfg>("language_change_cfg", OnReadRow);
    }

    private void OnReadRow(LanguageChangeCfg cfg)
    {
        // A repeated key keeps the later row.
        languageDic[cfg.LangUage] = cfg;
    }

    protected override void OnUnload()
    {
        languageDic.Clear();
    }

    /// <summary>
    /// 通过语言获取中文
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public string GetChinese(string language)
    {
        LanguageChangeCfg value;
        // TryGetValue throws ArgumentNullException for a null key, and an unknown key leaves value
        // null.
        languageDic.TryGetValue(language, out value);

        if (value != null)
        {
            return value.Chinese;
        }
        // An unknown key gives string.Empty, while a found row whose column is null gives null.
        return string.Empty;
    }

    /// <summary>
    /// 通过语言获取日文
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public string GetJapanese(string language)
    {
        LanguageChangeCfg value;
        languageDic.TryGetValue(language, out value);

        if (value != null)
        {
            return value.Japanese;
        }
        return string.Empty;
    }

    /// <summary>
    /// 通过语言获取英文
    /// </summary>
    /// <param name="language"></param>
    /// <returns></returns>
    public string GetEnglish(string language)
    {
        LanguageChangeCfg value;
        languageDic.TryGetValue(language, out value);
        if (value != null)
        {
            return value.English;
        }
        return string.Empty;
    }

    private Dictionary<string, LanguageChangeCfg> languageDic = new Dictionary<string, LanguageChangeCfg>();

}
