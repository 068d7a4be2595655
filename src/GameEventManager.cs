using System.Collections.Generic;
using UnityEngine;

public delegate void GameEventHandler(GameEventTypes eventType, QuickVarList args);

/// <summary>
/// The game's event bus. RaiseEvent calls the handlers at once; RaiseEventSocket queues the event
/// from the socket thread and Update delivers it on the main thread, in order. A message event
/// reaches its handlers as a list whose object 0 is the NetReceiver, which goes back to its pool
/// after the handlers ran.
/// </summary>
public class GameEventManager : MonoBehaviourSingleton<GameEventManager>
{
    private static readonly Dictionary<GameEventTypes, List<GameEventHandler>> m_handlers = new Dictionary<GameEventTypes, List<GameEventHandler>>();
    private static readonly Queue<KeyValuePair<GameEventTypes, object>> m_socketEvents = new Queue<KeyValuePair<GameEventTypes, object>>();

    public static void RegisterEvent(GameEventTypes eventType, GameEventHandler handler)
    {
        lock (m_handlers)
        {
            List<GameEventHandler> list;
            if (!m_handlers.TryGetValue(eventType, out list))
            {
                list = new List<GameEventHandler>();
                m_handlers.Add(eventType, list);
            }
            if (!list.Contains(handler))
            {
                list.Add(handler);
            }
        }
    }

    public static void UnregisterEvent(GameEventTypes eventType, GameEventHandler handler)
    {
        lock (m_handlers)
        {
            List<GameEventHandler> list;
            if (m_handlers.TryGetValue(eventType, out list))
            {
                list.Remove(handler);
            }
        }
    }

    public static void RaiseEvent(GameEventTypes eventType, QuickVarList args)
    {
        GameEventHandler[] handlers;
        lock (m_handlers)
        {
            List<GameEventHandler> list;
            if (!m_handlers.TryGetValue(eventType, out list) || list.Count == 0)
            {
                return;
            }
            handlers = list.ToArray();
        }
        foreach (GameEventHandler handler in handlers)
        {
            try
            {
                handler(eventType, args);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static void RaiseEventSocket(GameEventTypes eventType, QuickVarList args)
    {
        lock (m_socketEvents)
        {
            m_socketEvents.Enqueue(new KeyValuePair<GameEventTypes, object>(eventType, args));
        }
    }

    public static void RaiseEventSocket(GameEventTypes eventType, NetReceiver msg)
    {
        lock (m_socketEvents)
        {
            m_socketEvents.Enqueue(new KeyValuePair<GameEventTypes, object>(eventType, msg));
        }
    }

    /// <summary>Delivers a message event at once, on the calling thread.</summary>
    public static void RaiseEventSocketSync(GameEventTypes eventType, NetReceiver msg)
    {
        Deliver(eventType, msg);
    }

    private static void Deliver(GameEventTypes eventType, object arg)
    {
        NetReceiver msg = arg as NetReceiver;
        if (msg == null && arg is QuickVarList)
        {
            RaiseEvent(eventType, (QuickVarList)arg);
            return;
        }
        QuickVarList args = QuickVarList.Get();
        if (msg != null)
        {
            args.AddObject(msg);
        }
        RaiseEvent(eventType, args);
        args.Dispose();
        if (msg != null)
        {
            LSProtocolAdapter.PutNetReceiver(msg);
        }
    }

    /// <summary>The bus ends with the game: the handlers and the queued events go with it.</summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        lock (m_handlers)
        {
            m_handlers.Clear();
        }
        lock (m_socketEvents)
        {
            m_socketEvents.Clear();
        }
    }

    private void Update()
    {
        while (true)
        {
            KeyValuePair<GameEventTypes, object> ev;
            lock (m_socketEvents)
            {
                if (m_socketEvents.Count == 0)
                {
                    break;
                }
                ev = m_socketEvents.Dequeue();
            }
            Deliver(ev.Key, ev.Value);
        }
    }
}
