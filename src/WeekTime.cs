using System;

/// <summary>
/// One weekly window of a rule's schedule: the weekday, and the start and finish as shown ("hh:mm") and as parsed.
/// </summary>
public class WeekTime
{
    public int Week;
    public string StrStartTime;
    public string StrFinishTime;
    public TimeSpan StartTime;
    public TimeSpan FinishTime;
}
