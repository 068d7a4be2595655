/// <summary>
/// The startup states: version check, login (role screens), world (the server's scenes).
/// </summary>
public enum StateEnum
{
    VERSION,
    LOGIN,
    WORLD,
}
