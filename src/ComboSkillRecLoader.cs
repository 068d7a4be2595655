using System.Collections.Generic;

public class ComboSkillRecLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<ComboSkillRec>("combo_skill_rec", OnReadRow);
    }

    /// <summary>
    /// Rows of the same ID gather, in file order, into that ID's record.
    /// </summary>
    private void OnReadRow(ComboSkillRec cfg)
    {
        string id = cfg.ID.ToString();
        List<List<Variant>> rows;
        if (!m_data.TryGetValue(id, out rows))
        {
            rows = new List<List<Variant>>();
            m_data.Add(id, rows);
        }
        List<Variant> row = new List<Variant>();
        foreach (int value in cfg.Values)
            row.Add(Variant.MakeForInt(value));
        rows.Add(row);
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// The default record rows of a config ID; null when it has none.
    /// </summary>
    public List<List<Variant>> GetConfig(string id)
    {
        List<List<Variant>> rows;
        m_data.TryGetValue(id, out rows);
        return rows;
    }

    private Dictionary<string, List<List<Variant>>> m_data = new Dictionary<string, List<List<Variant>>>();
}
