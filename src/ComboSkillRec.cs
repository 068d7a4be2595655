/// <summary>
/// One default row of an entity's combo_skill_rec record: the entity's config ID and the row's int columns.
/// </summary>
public class ComboSkillRec
{
    public int ID;
    public int[] Values;
}
