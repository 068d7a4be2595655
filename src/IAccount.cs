/// <summary>
/// 账号接口
/// </summary>
public interface IAccount
{
    /// <summary>
    /// Every member takes no arguments and returns nothing, so results have to be reported through
    /// other means.
    /// </summary>
    void Init();
    void Login();
    void Logout();
    void Exit();
    void SelectServer();
}
