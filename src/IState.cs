/// <summary>
/// A startup state of StateControllerManager: entered when it becomes active, exited before the next one.
/// </summary>
public interface IState
{
    void Enter();
    void Exit();
}
