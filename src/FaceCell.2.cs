using UnityEngine;

public class FaceCell : LoopViewPoolCell {	
	[UIComponentManifest(typeof(FaceCellManifest))]
	public string facedata;
	
	FaceCellManifest m_manifest;

	public FaceCfg Info {
		get;
		private set;
	}

	public override void Init()
	{
		m_manifest = this.ReadManifest<FaceCellManifest>(facedata);
	}
	
	public void SetFaceInfo(FaceCfg info)
	{
		Info = info;
	}

	public FaceCellManifest cellmanifest {
		get {
			return m_manifest;
		}
	}
	
	/// <summary>
	/// Drop Info before the base reset so a recycled cell holds no earlier FaceCfg.
	/// </summary>
	public override void Reset()
	{
		Info = null;
		base.Reset();
	}
}
