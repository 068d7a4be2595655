/// <summary>
/// What the client asked for last on the role screens, so the reply can be handled for it.
/// </summary>
public enum NetworkUserType
{
    Login,
    CreateRole,
    EnterGame,
}
