/// <summary>
/// The loading screen, a view outside this code; named here for the disconnect rule that asks for it.
/// </summary>
public class LoadingPanel : UIBase
{
}
