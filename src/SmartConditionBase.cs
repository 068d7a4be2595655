/// <summary>
/// 智能条件
/// </summary>
public class SmartConditionBase : SmartBase
{
}
