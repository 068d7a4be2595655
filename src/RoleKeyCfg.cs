/// <summary>
/// One playable role model, keyed by the player's RoleKey.
/// </summary>
public class RoleKeyCfg
{
    public int ID;
    public int Sex;
    public string Photo;
    /// <summary>
    /// Height of the name plate above the model's feet.
    /// </summary>
    public float ModelHeight;
}
