/*
 * Plain pair of public strings, a code and its value, with no logic.
 */
using ICSharpCode.SharpZipLib.Tar;
using MsgPack.Serialization;
using UnityEngine;

/// <summary>
/// 语言包
/// </summary>
public class LanguagePack {
    public string code;
    public string value;
}
