/*
 * Holds the tips panel's name text, icon, description text and button label references.
 */
using UnityEngine;

using UnityEngine.UI;
public class TipsPanelManifest
{
    [UIManifestComment("name")] public Text name;
    [UIManifestComment("icon")] public SImage icon;
    [UIManifestComment("des")] public Text des;
    [UIManifestComment("btnname")] public Text btnName;
}
