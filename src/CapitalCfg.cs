/*
 * Plain record of public fields: an integer ID and three strings.
 */
using ICSharpCode.SharpZipLib.Tar;
using UnityEngine;
using MsgPack.Serialization;

public class CapitalCfg {
    public int CaptialID;
    public string CaptialType;
    public string Photo;
    public string BtnPhoto;
}
