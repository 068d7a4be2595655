/// <summary>
/// Match result of SERVER_CUSTOMMSG_CLONE_SCENE_RESULT (field 1).
/// </summary>
public enum SceneResult
{
    SceneResult_Init = 0,
    SceneResult_Failure = 1,
    SceneResult_Success = 2,
}
