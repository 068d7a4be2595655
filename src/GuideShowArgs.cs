/// <summary>
/// Guide展示参数
/// </summary>
public class GuideShowArgs
{
	public int guideId;
	public int showType;
	public int guideObjType;
	public string guideObjArgs;
	public float width;
	public float height;
	public float offsetRight;
	public float offsetUp;
	public int isRotate;
	public int isNeedTween;
	public int isNeedSkip;
	public string content;
	/// <summary>
	/// Set by SmartActionGuideShow.OnLoad to the text before the first '/' of guideObjArgs; stays
	/// null otherwise.
	/// </summary>
	public string guidePanelName;
}
