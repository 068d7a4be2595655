/// <summary>
/// Handles an account-change disconnect: it clears the flag, switches to the login state, then
/// releases itself as DisconnectedManager's active handler.
/// </summary>
public class ChangeAccountDisconnected : LoginDisconnected
{
    public override void Init()
    {
        base.Init();
        // Assigned after base.Init, so this value wins; higher priorities are checked first.
        Priority = 100;
    }

    public override bool Check()
    {
        return MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType == DisconnectedType.DisconnectedTypeChangeAccount;
    }

    public override void Entry()
    {
        base.Entry();
        MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType = DisconnectedType.DisconnectedTypeNone;
        StateControllerManager.ChangeState(StateEnum.LOGIN);
        MonoBehaviourSingleton<DisconnectedManager>.Instance.LeaveCurDisconnected();
    }
}
