/// <summary>
/// One row of name parts; a random name joins a random FirstName and a random LastName.
/// </summary>
public class RoleRandomNameCfg
{
    public string FirstName;
    public string LastName;
}
