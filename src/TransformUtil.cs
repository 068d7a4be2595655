using UnityEngine;

public static class TransformUtil
{
    /// <summary>
    /// Resets local position, rotation and scale, so the transform sits exactly on its parent.
    /// </summary>
    public static void ResetPRS(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
}
