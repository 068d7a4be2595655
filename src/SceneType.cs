/// <summary>
/// Scene kinds, the SceneType column of scene_list_cfg: the lobby, and the match scenes.
/// </summary>
public enum SceneType
{
    SCENE_LOGIC_TYPE_NORMAL = 0,
    SCENE_LOGIC_TYPE_FUBEN = 1,
    SCENE_LOGIC_TYPE_SNOW = 2,
    SCENE_LOGIC_TYPE_JUMP = 3,
    SCENE_LOGIC_TYPE_SAW = 4,
    SCENE_LOGIC_TYPE_BRIDGE = 5,
}
