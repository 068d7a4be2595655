/*
 * One help entry: its scene icon, name and description.
 */
using UnityEngine;
public class HelpCfg
{
    public int ID;
    public string SceneIcon;
    public string SceneName;
    public string SceneDesc;
}
