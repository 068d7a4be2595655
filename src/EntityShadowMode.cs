/// <summary>
/// Shadow of an entity: the quality default, or none (hidden or sinking entities).
/// </summary>
public enum EntityShadowMode
{
    Default = 0,
    None,
}
