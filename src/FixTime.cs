using System;

/// <summary>
/// A daily time window of a rule, as written ("hh:mm:ss") and parsed.
/// </summary>
public class FixTime
{
    public string StrStartTime;
    public string StrFinishTime;
    public TimeSpan StartTime;
    public TimeSpan FinishTime;
}
