// Stand-in for UnityEngine.Camera, CameraClearFlags, CullingGroup and BoundingSphere (Unity engine): keeps what is set
// and projects with plain perspective or orthographic math over the stand-in Screen (or the target texture); nothing is drawn.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f;
        public bool orthographic, useOcclusionCulling = true;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        int W { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        int H { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>Half the view height at camera depth z.</summary>
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * MathF.Tan(fieldOfView * MathF.PI / 360f); }

        public void Render() { }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            float h = HalfHeight(l.z), a = (float)W / H;
            return new Vector3((l.x / (h * a) + 1) * 0.5f * W, (l.y / h + 1) * 0.5f * H, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z), a = (float)W / H;
            Vector3 l = new Vector3((s.x * 2 / W - 1) * h * a, (s.y * 2 / H - 1) * h, s.z);
            return transform.TransformPoint(l);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.forward : (o - transform.position).normalized);
        }

        /// <summary>Whether a sphere reaches into the view frustum (sphere against each side plane).</summary>
        internal bool Sees(Vector3 p, float r)
        {
            Vector3 l = transform.InverseTransformPoint(p);
            float a = (float)W / H, t = MathF.Tan(fieldOfView * MathF.PI / 360f);
            if (l.z + r < nearClipPlane) return false;
            if (orthographic) return Mathf.Abs(l.x) - r <= orthographicSize * a && Mathf.Abs(l.y) - r <= orthographicSize;
            return Mathf.Abs(l.x) - t * a * l.z <= r * Mathf.Sqrt(1 + t * a * t * a) && Mathf.Abs(l.y) - t * l.z <= r * Mathf.Sqrt(1 + t * t);
        }
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
    }

    /// <summary>Answers visibility of its spheres against the target camera when asked.</summary>
    public class CullingGroup : IDisposable
    {
        BoundingSphere[] spheres;
        int count;
        public Camera targetCamera;
        public bool enabled = true;

        public void SetBoundingSpheres(BoundingSphere[] array) { spheres = array; count = array == null ? 0 : array.Length; }
        public void SetBoundingSphereCount(int n) { count = n; }
        public bool IsVisible(int i)
        {
            return enabled && targetCamera != null && spheres != null && i < count && targetCamera.Sees(spheres[i].position, spheres[i].radius);
        }
        public void Dispose() { spheres = null; count = 0; }
    }
}
