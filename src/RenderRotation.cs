using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The image that shows a rendered player model (BagPanel, HobbyPanel).
/// </summary>
public class RenderRotation : MonoBehaviour
{
    public void SetRenderObject(RenderObject render)
    {
        GetComponent<RawImage>().texture = render.texture;
    }
}
