using UnityEngine;
using UnityEngine.UI;

#region [公告界面]
/// <summary>
/// 显示公告界面
/// </summary>
public class AnnounceUIPanelManifest
{
    //left scrollview==>loop script
    [UIManifestComment("titlescrollview")]
    public LoopVerticalScrollView titleScrollview;

    //title==>text
    [UIManifestComment("titletext")]
    public Text title;

    //content==>text
    [UIManifestComment("content")]
    public Text content;
}
#endregion
