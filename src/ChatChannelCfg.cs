/*
 * A chat channel row whose comma-separated Channels text Init turns into a list of integers.
 */
using System.Collections.Generic;
using MsgPack.Serialization;
using UnityEngine;

public class ChatChannelCfg
{
    public int ID;

    [MessagePackIgnore()]
    public string Channels;

    public List<int> ChannelList = new List<int>();

    public void Init()
    {
        // Channels of "1,3,4" gives ChannelList [1,3,4]. Init appends to the list without clearing
        // it, so a second call duplicates the entries.
        string[] values = Channels.Split(',');
        for (int i = 0; i < values.Length; i++)
        {
            ChannelList.Add(GameConvert.IntConvert(values[i]));
        }
    }
}
