/// <summary>
/// 有目标
/// </summary>
public class SmartConditionHasTarget : SmartConditionBase
{
	#region 成员函数

	/// <summary>
	/// 执行
	/// </summary>
	public override bool OnExecute(SmartArgs args)
	{
		if (!base.OnExecute(args))
		{
			return false;
		}

		BaseEntity owner = args.Owner;

		// A dead owner fails even with a target set; otherwise the result is whether Target is
		// non-null.
		if (owner == null || owner.IsDead())
		{
			return false;
		}

		return owner.Target != null;
	}
	#endregion
}
