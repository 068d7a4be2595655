/*
 * Estimates server time in milliseconds since the Unix epoch. It stores the last server timestamp
 * together with the client clock reading taken when that timestamp arrived. A query goes out when
 * the main player's entity is created and, while connected, every CHECK_TIME seconds from Update.
 * Each query carries the client send time, and the reply echoes it back. GetServerTime
 * extrapolates from the stored pair, so before any reply it equals client time. The remaining
 * helpers convert millisecond and second values, and OLE Automation style day counts, to DateTime,
 * and format spans as hours:minutes:seconds.
 */
using System;
using System.Text;

public class ServerTimeManager : ManagerTemplate<ServerTimeManager>
{
    static StringBuilder stringBuilder = new StringBuilder();
    /// <summary>
    /// Seconds between periodic queries, compared with Time.time.
    /// </summary>
    const int CHECK_TIME = 5;
    static long lastReceiveClientTime = 0;
    static long lastReceiveServerTime = 0;
    /// <summary>
    /// Time.time of the last query; at 0, the first periodic query fires once Time.time passes 5
    /// while connected.
    /// </summary>
    static float checkTime = 0;
    protected override void InitManager()
    {
        lastReceiveClientTime = ServerTimeManager.GetClientTime();
        lastReceiveServerTime = lastReceiveClientTime;
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_SERVER_TIME, OnServerCustommsgSendSeverTime);
        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCraete);
    }

    static void OnEntityCraete(GameEventTypes eventType, QuickVarList args)
    {
        // An event with no arguments carries no entity to check.
        if (args.Length == 0)
            return;

        BaseEntity entity = (BaseEntity)args.GetObject(0);
        if (entity == null)
            return;

        // Only the local player's entity triggers an immediate query.
        if (entity.ID != NetObjectManager.MainPlayerID)
            return;

        QueryServerTime();
    }

    static void OnServerCustommsgSendSeverTime(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // The fields must be read in the order the reply carries them.
        int serverMsgType = varList.ReadNextInt32();
        long clientSendTime = varList.ReadNextInt64();
        long serverTime = varList.ReadNextInt64();
        long clientTime = ServerTimeManager.GetClientTime();
        // A reply whose echoed send time is later than the current client time is dropped, and the
        // stored pair stays unchanged.
        if (clientSendTime > clientTime)
            return;
        lastReceiveClientTime = clientTime;
        lastReceiveServerTime = serverTime;
    }

    private void Update()
    {
        if (NetworkManager.Connected && (UnityEngine.Time.time - checkTime > CHECK_TIME))
        {
            QueryServerTime();
        }
    }

    public static void QueryServerTime()
    {
        // Recording the time before sending restarts the interval, including for queries triggered
        // by entity creation.
        checkTime = UnityEngine.Time.time;
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUERY_SERVER_TIME, ServerTimeManager.GetClientTime());
    }

    public static void RequestServerOpenTime()
    {
    }

    #region 
    public static long GetServerTime()
    {
        // Example: server time 1,000,000 stored at client time 400,000; at client time 403,000
        // this returns 1,003,000.
        return lastReceiveServerTime + GetClientTime() - lastReceiveClientTime;
    }
    public static DateTime GetCurrDateTime()
    {
        // Integer division drops the milliseconds before conversion, so 1,003,999 ms becomes 1003
        // s.
        double currSecond = (ServerTimeManager.GetServerTime() / 1000);
        // The epoch is moved into the local zone, so the result reads as local wall-clock time.
        DateTime currTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return currTime.AddSeconds(currSecond);
    }
    /// <summary>
    /// Takes seconds since the epoch, not milliseconds.
    /// </summary>
    public static DateTime GetCurrDateTime(double time)
    {
        DateTime currTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return currTime.AddSeconds(time);
    }

    public static String GetCurrFormatTime()
    {
        DateTime dt = GetCurrDateTime();
        return dt.ToString("HH:mm:ss");
    }


    public static long GetClientTime()
    {
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
        // DateTime ticks are 100 ns, so dividing by 10000 gives UTC milliseconds since the Unix
        // epoch.
        return (DateTime.UtcNow.Ticks - epoch.Ticks) / 10000;
    }


    public static DateTime ConvertDoubleToDateTime(double t)
    {
        // t counts days, fractions included, from the base used by OLE Automation dates.
        DateTime converTime = new DateTime(1899, 12, 30);
        return converTime.AddDays(t);
    }
    public static DateTime ConvertLongToDateTime(long t)
    {
        // As in GetCurrDateTime, integer division drops the milliseconds before conversion.
        double currSecond = t / 1000;
        DateTime currTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return currTime.AddSeconds(currSecond);
    }
    public static String TimeSpanToString(TimeSpan span)
    {
        // Resetting Length reuses the shared static builder; ToString returns a separate string.
        stringBuilder.Length = 0;

        // Days are folded into hours and each part below 10 gets a leading zero. So 1 day 2 h 3
        // min 4 s gives "26:03:04", and 5 h 7 min 30 s gives "05:07:30".
        if (span.Days * 24 + span.Hours < 10)
        {
            stringBuilder.AppendFormat("0{0}", span.Days * 24 + span.Hours);
            if (span.Minutes < 10)
            {
                stringBuilder.AppendFormat(":0{0}", span.Minutes);
                if (span.Seconds < 10)
                {
                    stringBuilder.AppendFormat(":0{0}", span.Seconds);
                }
                else
                {
                    stringBuilder.AppendFormat(":{0}", span.Seconds);
                }
            }
            else
            {
                stringBuilder.AppendFormat(":{0}", span.Minutes);
                if (span.Seconds < 10)
                {
                    stringBuilder.AppendFormat(":0{0}", span.Seconds);
                }
                else
                {
                    stringBuilder.AppendFormat(":{0}", span.Seconds);
                }
            }
        }
        else
        {
            stringBuilder.AppendFormat("{0}", span.Days * 24 + span.Hours);
            if (span.Minutes < 10)
            {
                stringBuilder.AppendFormat(":0{0}", span.Minutes);
                if (span.Seconds < 10)
                {
                    stringBuilder.AppendFormat(":0{0}", span.Seconds);
                }
                else
                {
                    stringBuilder.AppendFormat(":{0}", span.Seconds);
                }
            }
            else
            {
                stringBuilder.AppendFormat(":{0}", span.Minutes);
                if (span.Seconds < 10)
                {
                    stringBuilder.AppendFormat(":0{0}", span.Seconds);
                }
                else
                {
                    stringBuilder.AppendFormat(":{0}", span.Seconds);
                }
            }
        }
        return stringBuilder.ToString();

    }
    #endregion
}
