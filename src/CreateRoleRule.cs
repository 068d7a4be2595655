/// <summary>
/// The keys of a role's "key:value,..." parameters in the role list.
/// </summary>
public enum CreateRoleRule
{
    Lv = 1,
    RoleKey = 3,
    BodyKey = 4,
    WeaponKey = 5,
}
