/// <summary>
/// Logic type of a scene: scene_list_cfg's SceneType column.
/// </summary>
public enum SceneType
{
    SCENE_LOGIC_TYPE_SNOW = 5,
}
