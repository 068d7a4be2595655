/// <summary>
/// One scene, keyed by the scene object's config ID.
/// </summary>
public class SceneListCfg
{
    public int ID;
    /// <summary>
    /// Language key of the scene name.
    /// </summary>
    public string Name;
    public int SceneType;
    /// <summary>
    /// A fall longer than this kills the player.
    /// </summary>
    public float DropHeight;
}
