/// <summary>
/// A state whose Enter immediately hands control to the login state.
/// </summary>
public class CheckVersionState : IState
{
    public void Enter()
    {
        StateControllerManager.ChangeState(StateEnum.LOGIN);
    }
        
    public void Exit()
    {
    }
}
