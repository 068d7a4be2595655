/// <summary>
/// Stage tip kinds of SERVER_CUSTOMMSG_CLONE_SCENE_TIPS (field 1): a player reached the goal, the
/// stage is about to start, a player left.
/// </summary>
public enum SceneTips
{
    SceneTips_In = 0,
    SceneTips_Prepare = 1,
    SceneTips_Out = 2,
}
