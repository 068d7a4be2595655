using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns the shown role's model about its up axis while dragged across.
/// </summary>
public class RotationComponent : MonoBehaviour, IDragHandler
{
    public BaseEntity entity;
    public float speed = 0.5f;

    public void OnDrag(PointerEventData eventData)
    {
        if (entity != null)
        {
            entity.AvatarRoot.Rotate(Vector3.up, -eventData.delta.x * speed);
        }
    }
}
