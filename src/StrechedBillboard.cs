/*
 * Every frame, points this object's up axis along the parent's forward direction and spins it
 * about that axis to face the main camera.
 */
using UnityEngine;

public class StrechedBillboard : MonoBehaviour
{
    private Transform parent;
    private Transform transCache;

    void Start()
    {
        parent = transform.parent;
        transCache = transform;
    }

    void Update()
    {
        Camera camera = SceneManager.mainCamera;
        if (camera == null)
        {
            return;
        }

        Vector3 wing = parent.forward;
        wing.Normalize();               //正规化

        Vector3 toCamera = (transCache.position - camera.transform.position);
        // The normal is perpendicular to both the wing and the camera ray. Crossing it with the
        // wing gives a forward that lies in their shared plane and at right angles to the wing.
        Vector3 normal = Vector3.Cross(wing, toCamera);
        normal.Normalize();

        Vector3 forward = Vector3.Cross(normal, wing);

        forward.Normalize();
        transCache.rotation = Quaternion.LookRotation(forward, wing);  //朝向
    }
}
