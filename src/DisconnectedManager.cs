/*
 * Picks and runs one disconnect handler at a time. At startup the handlers are created,
 * initialised and sorted by descending Priority. On DisconnectedFromServer the first handler whose
 * Check passes becomes current and gets Entry, then receives Update every frame until
 * LeaveCurDisconnected calls its Leave. DisconnectType and the recorded server address are shared
 * state that handlers read and change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 断线管理。
/// </summary>
public enum DisconnectedType
{
	/// <summary>
	/// Value set at startup and again after an account-change disconnect is handled.
	/// </summary>
	DisconnectedTypeNone,
	DisconnectedTypeLoginDisconnectedWithMsg,
    DisconnectedTypeChangeAccount,
}

public class DisconnectedManager : ManagerTemplate<DisconnectedManager>
{
    string ServiceIP;
    int ServiceProt = 0;
    public DisconnectedType DisconnectType { get; set; }
    public float DisconnectedTime { get; set; }

    List<IDisconnected> disconnectedList = new List<IDisconnected>();
    IDisconnected currentDisconnected;
    LanguagePackLoader languagePack;

    protected override void InitManager()
    {
        DisconnectedTime = 0;
        DisconnectType = DisconnectedType.DisconnectedTypeNone;
        languagePack = ConfigManager.Get<LanguagePackLoader>();
        disconnectedList.Add(new LoadingPanelDisconnected());
        disconnectedList.Add(new LoginDisconnected());
        disconnectedList.Add(new NormalWorldStateDisconnected());
        disconnectedList.Add(new VersionDisconnected());
        disconnectedList.Add(new KuaFuDisconnected());
        disconnectedList.Add(new ChangeAccountDisconnected());

        for (int i = 0; i < disconnectedList.Count; i++)
        {
            disconnectedList[i].Init();
        }

        // List.Sort is not stable, so handlers with equal Priority have no guaranteed order.
        disconnectedList.Sort(SortDisconnectedList);

        GameEventManager.RegisterEvent(GameEventTypes.DisconnectedFromServer, OnDisconnected);
    }

    protected override void OnDestroy()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.DisconnectedFromServer, OnDisconnected);
    }

    /// <summary>
    /// Descending: Priority 100 against 0 returns -1, so the 100 handler comes first.
    /// </summary>
    int SortDisconnectedList(IDisconnected d1, IDisconnected d2)
    {
        int p1 = d1.Priority;
        int p2 = d2.Priority;
        if (p1 > p2)
            return -1;
        else if (p1 < p2)
            return 1;
        return 0;
    }

    void OnDisconnected(GameEventTypes eventType, QuickVarList args)
    {
        // Further disconnect events are ignored until the active handler is released via
        // LeaveCurDisconnected.
        if (currentDisconnected != null)
            return;

        // Stamped before matching, so it is updated even when no handler accepts the event.
        DisconnectedTime = Time.time;
        for (int i = 0; i < disconnectedList.Count; i++)
        {
            IDisconnected d = disconnectedList[i];
            if (d.Check())
            {
                currentDisconnected = d;
                currentDisconnected.Entry();
                return;
            }
        }
    }

    void Update()
    {
        if (currentDisconnected == null)
            return;
        currentDisconnected.Update();
    }

    public void LeaveCurDisconnected()
    {
        if (currentDisconnected == null)
            return;
        // Leave runs before the field is cleared, so the next disconnect event can pick a handler
        // again.
        currentDisconnected.Leave();
        currentDisconnected = null;
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void RecordServiceInfo(string ip, int port)
    {
        ServiceIP = ip;
        ServiceProt = port;
    }

    public void ReConnect()
    {
        // Uses the address from the last RecordServiceInfo; before that call the port is 0.
        NetworkManager.Connect(ServiceIP, ServiceProt);
    }

    public string GetLanguage(string key)
    {
        return languagePack.GetConfig(key);
    }
}
