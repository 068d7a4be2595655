/*
 * Maps chat channel rows by ID and answers GetChannels with each row's parsed channel list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatChannelCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<ChatChannelCfg>("chat_channel_cfg", OnReadRow);
    }

    private void OnReadRow(ChatChannelCfg cfg)
    {
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public List<int> GetChannels(int id)
    {
        ChatChannelCfg cfg = null;
        if (!m_data.TryGetValue(id, out cfg))
        {
            // An unknown id yields a fresh empty list. A known id returns the row's own
            // ChannelList, so any change a caller makes to it stays in the cache.
            return new List<int>();
        }
        return cfg.ChannelList;
    }

    private Dictionary<int, ChatChannelCfg> m_data = new Dictionary<int, ChatChannelCfg>();
}
