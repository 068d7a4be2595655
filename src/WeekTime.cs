using System;

/// <summary>
/// A weekly time window of a rule: the weekday, and the start and finish ("hh:mm" shown, parsed).
/// </summary>
public class WeekTime
{
    public int Week;
    public string StrStartTime;
    public string StrFinishTime;
    public TimeSpan StartTime;
    public TimeSpan FinishTime;
}
