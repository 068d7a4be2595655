/*
 * Stops the owner's smart behaviour through PlayerEntity.StopSmart. Execution fails when the owner
 * is not a PlayerEntity, including when it is null, because the as cast then gives null.
 */
using System.Xml;
/// <summary>
/// 停止AI自动寻路
/// </summary>
public class SmartActionStopSmart : SmartActionBase
{
	#region 成员函数
	/// <summary>
	/// 读取xml文件的数据，来初始化变量
	/// </summary>
	public override bool OnLoad(SmartBase parent, XmlElement element)
	{
		if (!base.OnLoad(parent, element))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 执行
	/// </summary>
	public override bool OnExecute(SmartArgs args)
	{
		if (!base.OnExecute(args))
		{
			return false;
		}

        PlayerEntity player = args.Owner as PlayerEntity;

        if(player == null)
        {
            return false;
        }
        player.StopSmart();
        return true;
	}
	#endregion
}
