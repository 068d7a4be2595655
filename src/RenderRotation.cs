using UnityEngine;

/// <summary>
/// Marks the image that shows a rendered player model (BagPanel, HobbyPanel).
/// </summary>
public class RenderRotation : MonoBehaviour
{
}
