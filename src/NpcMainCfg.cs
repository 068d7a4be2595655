/// <summary>
/// One NPC; its public fields are the NPC's default properties.
/// </summary>
public class NpcMainCfg
{
    public int ID;
    /// <summary>
    /// "ClonePlayer" makes the NPC a player entity.
    /// </summary>
    public string Script;
}
