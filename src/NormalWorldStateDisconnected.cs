/// <summary>
/// A lost connection in the world goes back to LOGIN, which connects again; the rule stays active
/// (later disconnects are ignored) until that connection attempt ends.
/// </summary>
public class NormalWorldStateDisconnected : IDisconnected
{
    public override bool Check()
    {
        return StateControllerManager.CurrentState() is WorldState;
    }

    public override void Entry()
    {
        RegisterEvent();
        DoEntry();
    }

    public override void Leave()
    {
        UnRegisterEvent();
    }

    protected void RegisterEvent()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, OnConnectEnded);
        GameEventManager.RegisterEvent(GameEventTypes.ConnectServerFailed, OnConnectEnded);
    }

    protected void UnRegisterEvent()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectedToServer, OnConnectEnded);
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectServerFailed, OnConnectEnded);
    }

    protected void DoEntry()
    {
        StateControllerManager.ChangeState(StateEnum.LOGIN);
    }

    void OnConnectEnded(GameEventTypes eventType, QuickVarList args)
    {
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }
}
