// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, ControllerColliderHit, RaycastHit, Physics and LayerMask (Unity engine):
// a ray hits the nearest enabled collider of an active object on a wanted layer whose world bounds it crosses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>World axis-aligned box around the collider.</summary>
        public virtual Bounds bounds { get { return Physics.WorldBox(transform, Vector3.zero, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        public override Bounds bounds { get { return Physics.WorldBox(transform, center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public override Bounds bounds { get { return Physics.WorldBox(transform, center, Vector3.one * (radius * 2)); } }
    }

    /// <summary>The hit a CharacterController reports; the stand-in reports none.</summary>
    public class ControllerColliderHit { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float d;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                    && Enter(ray, c.bounds, out d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Slab test: the distance along the ray where it enters the box (0 if it starts inside).</summary>
        static bool Enter(Ray ray, Bounds b, out float enter)
        {
            float lo = 0, hi = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) hi = -1;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                lo = Mathf.Max(lo, Mathf.Min(t1, t2));
                hi = Mathf.Min(hi, Mathf.Max(t1, t2));
            }
            enter = lo;
            return lo <= hi;
        }

        /// <summary>World axis-aligned box around a local box of the transform.</summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(new Bounds(t.TransformPoint(center + new Vector3(size.x * ((i & 1) - 0.5f), size.y * ((i & 2) / 2 - 0.5f), size.z * ((i & 4) / 4 - 0.5f))), Vector3.zero));
            return b;
        }
    }

    /// <summary>Layer names: Unity's built-in ones, and each other name gets the next free user layer (from 8) on first ask.</summary>
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i < 0 && names.Count < 32) { i = names.Count; names.Add(layerName); }
            return i;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int i = NameToLayer(n);
                if (i >= 0) mask |= 1 << i;
            }
            return mask;
        }
    }
}
