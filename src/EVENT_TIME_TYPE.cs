/// <summary>
/// How a rule's TimeSchedule payload is read (see RuleCfg.OnLoad).
/// </summary>
public enum EVENT_TIME_TYPE
{
    EVENT_TIME_NONE = 0,
    EVENT_TIME_FIX_TIME,
    EVENT_TIME_WEEK,
    EVENT_TIME_REPEAT,
}
