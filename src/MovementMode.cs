/// <summary>
/// Movement modes of an entity; the value is the mode's slot in EntityMovementController and the
/// mode index sent in movement messages. Invalid means no mode.
/// </summary>
public enum MovementMode
{
    Invalid = -1,
    Run = 0,
    Drop = 1,
    Mount = 2,
    Jump = 3,
    ServerAction = 4,
    Rush = 5,
    Max = 6,
}
