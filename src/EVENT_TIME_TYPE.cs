/// <summary>
/// Kinds of a rule's TimeSchedule ("type>payload"): fixed windows, weekly windows, or a repeat
/// period in seconds.
/// </summary>
public enum EVENT_TIME_TYPE
{
    EVENT_TIME_FIX_TIME = 1,
    EVENT_TIME_WEEK = 2,
    EVENT_TIME_REPEAT = 3,
}
