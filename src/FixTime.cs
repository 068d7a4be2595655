using System;

/// <summary>
/// One fixed window of a rule's schedule, as written ("start-finish") and as parsed.
/// </summary>
public class FixTime
{
    public string StrStartTime;
    public string StrFinishTime;
    public TimeSpan StartTime;
    public TimeSpan FinishTime;
}
