// Stand-in for UnityEngine.RectTransformUtility (Unity UI): screen points onto a rect's plane.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rect's plane: as it is with no camera (overlay), else where the camera's ray meets the plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam == null)
                return true;
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Vector3 n = rect.rotation * Vector3.forward;
            float d = Vector3.Dot(ray.direction, n);
            if (Mathf.Abs(d) < 1e-6f)
                return false;
            worldPoint = ray.origin + ray.direction * (Vector3.Dot(rect.position - ray.origin, n) / d);
            return true;
        }

        /// <summary>The screen point in the rect's own (local) plane coordinates.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world;
            bool hit = ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world);
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = hit ? new Vector2(local.x, local.y) : Vector2.zero;
            return hit;
        }
    }
}
