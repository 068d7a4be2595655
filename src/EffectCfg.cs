/*
 * An effect row whose position, rotation and scale texts Init turns into Vector3 values with
 * ConfigParseUtil.ParseVec3.
 */
using UnityEngine;
using MsgPack.Serialization;
public class EffectCfg
{
	public int ID;
	public string AssetName;            // 特效预设名字
	public string BindPoint;            // 挂载点定义(equip_main.model.bind_hit 或 bind_weapon)
	public int Delay;                   // 延迟播放,如果主体(绑定)已消亡,则不播放
	public int Lifetime;                // 持续时间 -1为长期持续,特效自己销毁, 0 为粒子自己判断销毁
	public bool FollowPosition;         // 是否跟随位置
	public bool FollowRotation;         // 是否跟随旋转
	public bool FollowScale;            // 是否跟随缩放
	public int FadeOutTime;             // 淡化时间
	public int Audio;                   // 播放声音
	public int Priority;                // 优先级

	[MessagePackIgnore]
	public string LocalPosition;        // 局部变换
	[MessagePackIgnore]
	public string LocalRotation;
	[MessagePackIgnore]
	public string LocalScale;           // 局部变换

	//临时变量
	public bool InitFollowRotation;     // 记录是否是特效生成就定位过了
	public Vector3 LocalPositionVec3;        // 局部变换
	public Vector3 LocalRotationVec3;
	public Vector3 LocalScaleVec3;           // 局部变换

	//解析有关数据
	public void Init()
    {
		// Until Init runs, the three Vec3 fields hold Vector3.zero, the struct default, so Init
		// must come before anything reads them. The raw strings are kept unchanged.
		LocalPositionVec3 = ConfigParseUtil.ParseVec3(LocalPosition);
		LocalRotationVec3 = ConfigParseUtil.ParseVec3(LocalRotation);
		LocalScaleVec3 = ConfigParseUtil.ParseVec3(LocalScale);

	}
}
