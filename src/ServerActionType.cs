/// <summary>
/// Actions the server forces on an entity (knock back, knock out, rush, ...).
/// </summary>
public enum ServerActionType
{
    Invalid = 0,
    Hitback,
    HitOut,
    DEAD_HITOUT,
    Rush,
    Trajecotry,
    Pull,
    Fly,
}
