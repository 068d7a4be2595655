/// <summary>
/// UIFollowTarget's state: not following, following a live target, or its target is gone.
/// </summary>
public enum FollowState
{
    None,
    Active,
    Expired,
}
