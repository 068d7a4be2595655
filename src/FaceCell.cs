/*
 * Emoticon cell for the face list: Init reads the image manifest, SetFaceInfo stores the FaceCfg
 * that ChatUIPanel reads through Info when the cell is clicked, and Reset clears it before the
 * pooled cell is reused.
 */
using UnityEngine;
using UnityEngine.UI;
public class FaceCellManifest
{
    [UIManifestComment(@"表情图片")]
    public SImage faceImg;
}       
public partial class FaceCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(FaceCellManifest))]
    public string paneldata;
    public FaceCellManifest cellmanifest;
    public override void Init()
    {
        cellmanifest = this.ReadManifest<FaceCellManifest>(paneldata);
    }

    private FaceCfg info;
    public FaceCfg Info
    {
        get
        {
            return info;
        }
    }
    //设置表情信息
    public void SetFaceInfo(FaceCfg faceInfo)
    {
        info = faceInfo;
    }

	public override void Reset()
	{
		info = null;
		base.Reset();
	}
}
