/// <summary>
/// Values of a player's RobotFlag property; 0 is a real player.
/// </summary>
public enum ROBOT_FLAG
{
    TOWER_TIMER_ROBOT = 2,
}
