/// <summary>
/// One ad SDK identifier, found by Name ("AppInitAnd", "CodeId").
/// </summary>
public class AdvertCfg
{
    public int ID;
    public string Name;
    public string AppOrUnitID;
}
