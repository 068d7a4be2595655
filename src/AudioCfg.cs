using MsgPack.Serialization;
using UnityEngine;

//tolua_struct
public class AudioCfg
{
	/// <summary>
	/// ID is the lookup key in AudioCfgLoader; when two rows share an ID, the row read last is the
	/// one kept.
	/// </summary>
	public int ID;
	public string AssetName;
	public bool Loop;
	public float Volume;
	public int Priority;
	public int Fadein;			    // 渐入时间, 使用时传入a值(ms), 引擎里使用s
	public int Fadeout;			    // 渐出时间, 置空则为音效源自带的播放时长
}
