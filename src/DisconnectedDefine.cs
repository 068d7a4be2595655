/*
 * Defines disconnect handlers. Each one reports through Check whether it applies, and reacts
 * through Entry and Leave. The login and version handlers match on the state controller's current
 * state. The loading-panel handler matches whenever PanelManager can return a LoadingPanel, and
 * the KuaFu handler never matches.
 */
using UnityEngine;

public class KuaFuDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();
        Priority = 100;
    }
    public override bool Check()
    {
        // Always false, so this handler never reports itself as applicable through Check.
        return false;
    }
    public override void Entry()
    {
        base.Entry();
    }
    public override void Leave()
    {
        base.Leave();
    }
}
public class LoadingPanelDisconnected : NormalWorldStateDisconnected
{
    public override void Init()
    {
        base.Init();
        Priority = 100;
    }
    public override bool Check()
    {
        LoadingPanel panel = PanelManager.GetPanel<LoadingPanel>("LoadingPanel");
        if (panel != null)
        {
            return true;
        }
        return false;
    }
    public override void Entry()
    {
        // Handling waits for the next EnterScene event instead of running now, and Leave must run
        // to remove this subscription again.
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }
    public override void Leave()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        UnRegisterEvent();
    }
    private void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        Debug.Log("打开loadingpanel");
        // Registers the base class events before doing the base entry work, and Leave undoes this
        // with UnRegisterEvent.
        RegisterEvent();
        DoEntry();
    }
}
public class LoginDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();
        Priority = 0;
    }
    public override bool Check()
    {
        IState state = StateControllerManager.CurrentState();
        return state is LoginState;
    }
    public override void Entry()
    {
        // The switch to LOGIN comes first, and then the handler clears itself from the manager, so
        // it acts once per entry.
        StateControllerManager.ChangeState(StateEnum.LOGIN);
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }
    public override void Leave()
    {
    }
}
public class VersionDisconnected : IDisconnected
{
    public override void Init()
    {
        base.Init();
        Priority = 0;
    }
    public override bool Check()
    {
        IState state = StateControllerManager.CurrentState();
        return state is CheckVersionState;
    }
    public override void Entry()
    {
        // Clears the current handler before asking the manager to quit.
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
        MonoBehaviourSingleton<DisconnectedManager>.Instance.Quit();
    }
    public override void Leave()
    {
    }
}
