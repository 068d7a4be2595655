using UnityEngine;

/// <summary>
/// Null-safe helpers for showing, hiding and ordering UI objects.
/// </summary>
public static class UIUtil
{
    public static void SetActive(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
            go.SetActive(active);
    }

    public static void SetSiblingIndex(GameObject go, int index)
    {
        if (go != null)
            go.transform.SetSiblingIndex(index);
    }

    public static bool IsActive(GameObject go)
    {
        return go != null && go.activeSelf;
    }
}
