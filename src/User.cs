/// <summary>
/// The logged-in user: the account and password sent on each connection and the chosen server.
/// </summary>
public static class User
{
    public static string account;
    public static string password;
    public static ServerList server;
}
