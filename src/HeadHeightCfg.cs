/*
 * Offset texts for six role slots in each scene.
 */
using UnityEngine;

public class HeadHeightCfg
{
    public int SceneID;
    public string Role1;
    public string Role2;
    public string Role3;
    public string Role4;
    public string Role5;
    public string Role6;
}
