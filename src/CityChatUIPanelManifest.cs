/*
 * Holds the city chat panel's single ChatControl reference, labelled for the editor by
 * UIManifestComment.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CityChatUIPanelManifest
{
    ///<summary>
    ///请使用UIManifestComment进行名字附注，由于Unity资源名不能重复，所以该处名字也不能重复
    ///其他结构一样，这个描述在编辑器中会有相关名称显示
    ///</summary>
    [UIManifestComment("chatcontrol")]
    public ChatControl chatcontrol;
}
