/*
 * Forwards Unity's CharacterController collision callback to a delegate that another component
 * assigns; with none assigned, hits are ignored.
 */
using UnityEngine;

public class CharacterControllerHitProxy : MonoBehaviour
{
    public System.Action<ControllerColliderHit> onControllerColliderHitCallback;

    public void OnControllerColliderHit(ControllerColliderHit hitInfo)
    {
        if (onControllerColliderHitCallback != null)
        {
            onControllerColliderHitCallback(hitInfo);
        }
    }
}
