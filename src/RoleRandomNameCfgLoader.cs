/*
 * Splits the rows of role_random_name_cfg into two separate lists of first and last parts, so
 * RandomRoleName can pair parts from different rows; OnUnload empties both.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleRandomNameCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<RoleRandomNameCfg>("role_random_name_cfg", OnReadRow);
    }

    /// <summary>
    /// An empty part is left out of its list.
    /// </summary>
    private void OnReadRow(RoleRandomNameCfg cfg)
    {
        if (!string.IsNullOrEmpty(cfg.FirstName))
            m_firstNames.Add(cfg.FirstName);
        if (!string.IsNullOrEmpty(cfg.LastName))
            m_lastNames.Add(cfg.LastName);
    }

    protected override void OnUnload()
    {
        m_firstNames.Clear();
        m_lastNames.Clear();
    }

    public string RandomRoleName()
    {
        // The parts are joined with no space: first "A" and last "B" give "AB". An empty list adds
        // "", so with no rows loaded the name is "".
        return RandomPart(m_firstNames) + RandomPart(m_lastNames);
    }

    private static string RandomPart(List<string> parts)
    {
        // Random.Range with int arguments excludes its maximum, so the index runs from 0 to
        // Count-1.
        return parts.Count == 0 ? string.Empty : parts[Random.Range(0, parts.Count)];
    }

    private List<string> m_firstNames = new List<string>();
    private List<string> m_lastNames = new List<string>();
}
