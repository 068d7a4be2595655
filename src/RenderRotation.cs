using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The image that shows a rendered player model (BagPanel, HobbyPanel); a horizontal drag turns
/// the model.
/// </summary>
public class RenderRotation : MonoBehaviour, IDragHandler
{
    public float rotationspeed = 0.5f;
    RenderObject m_render;

    public void SetRenderObject(RenderObject render)
    {
        m_render = render;
        GetComponent<RawImage>().texture = render != null ? render.texture : null;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_render != null)
        {
            m_render.Rotate(-eventData.delta.x * rotationspeed);
        }
    }
}
