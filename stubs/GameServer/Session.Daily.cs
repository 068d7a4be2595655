// Stand-in for the game server's daily screens: sign-in sets the day's SignInRec state, the mail messages update RecvLetterRec, and both send a system message.
using System.Collections.Generic;
using System.Text.RegularExpressions;

partial class Session
{
    /// <summary>[day] or [day, 1] (doubled by a video): a claimable day turns claimed; a notice "Day n" follows.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SIGN_IN)]
    void OnSignIn(List<object> args)
    {
        int day = GameConvert.IntConvert(args[1]);
        int row = FindRow("SignInRec", r => (int)r[0] == day && (int)r[1] == (int)SignState.CanSign);
        if (row >= 0)
        {
            SetRecordValue("SignInRec", row, 1, (int)SignState.Sign);
            SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, 2, "signday", day.ToString());
        }
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_READ_LETTER)]
    void OnReadLetter(List<object> args)
    {
        int row = FindLetter(args[1]);
        if (row >= 0)
        {
            SetRecordValue("RecvLetterRec", row, 10, 1);
        }
    }

    /// <summary>The attachment is taken once (column 7): its items join the bag; the first item's name scrolls by.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_LETTER_APPENDIX)]
    void OnGetLetterAppendix(List<object> args)
    {
        int row = FindLetter(args[1]);
        if (row >= 0 && (int)m_role.Records["RecvLetterRec"][row][7] == 0)
        {
            SetRecordValue("RecvLetterRec", row, 7, 1);
            string appendix = (string)m_role.Records["RecvLetterRec"][row][8];
            MatchCollection items = Regex.Matches(appendix, "cfg=\"(\\d+)\"");
            foreach (System.Text.RegularExpressions.Match item in items)
            {
                AddToolItem(int.Parse(item.Groups[1].Value));
            }
            SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, 1, "name_" + items[0].Groups[1].Value);
        }
    }

    /// <summary>[1, id]: the letter's row goes.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_DEL_LETTER)]
    void OnDelLetter(List<object> args)
    {
        int row = FindLetter(args[2]);
        if (row >= 0)
        {
            m_role.Records["RecvLetterRec"].RemoveAt(row);
            NetSender sender = BeginRecord(ProtocolCode.L2C_RECORD_REMOVE_ROW, "RecvLetterRec");
            sender.WriteInt16((short)row);
            Send(sender);
        }
    }

    int FindLetter(object id)
    {
        long letter = GameConvert.LongConvert(id);
        return FindRow("RecvLetterRec", r => (long)r[0] == letter);
    }

    int FindRow(string record, System.Predicate<object[]> match)
    {
        return m_role == null ? -1 : m_role.Records[record].FindIndex(match);
    }

    NetSender BeginRecord(ProtocolCode code, string record)
    {
        NetSender sender = Begin(code);
        sender.WriteInt64((long)m_role.Props["RGuid"]);
        sender.WriteInt16((short)System.Array.IndexOf(RecordNames, record));
        return sender;
    }

    void SetRecordValue(string record, int row, int column, object value)
    {
        m_role.Records[record][row][column] = value;
        NetSender sender = BeginRecord(ProtocolCode.L2C_RECORD_SET_VALUE, record);
        sender.WriteInt16((short)row);
        sender.WriteInt16((short)column);
        sender.WriteData(RecordColumns[System.Array.IndexOf(RecordNames, record)][column], value);
        Send(sender);
    }
}
