using UnityEngine;


/// <summary>
/// LangUage is the lookup key, and each other field is one translation.
/// </summary>
public class LanguageChangeCfg
{
    /// <summary>
    /// 语言
    /// </summary>
    public string LangUage;

    /// <summary>
    /// 中文
    /// </summary>
    public string Chinese;

    /// <summary>
    /// 英语
    /// </summary>
    public string English;

    /// <summary>
    /// 日文
    /// </summary>
    public string Japanese;
   
}
