using UnityEngine;

/// <summary>
/// ModelTopPanel's parts: the pool of name labels, the parent they show under and the rectangle
/// they are placed in.
/// </summary>
public class ModelTopPanelManifest
{
    [UIManifestComment("namepool")] public LoopViewPool namepool;
    [UIManifestComment("nameparent")] public Transform nameparent;
    [UIManifestComment("range")] public RectTransform range;
}
