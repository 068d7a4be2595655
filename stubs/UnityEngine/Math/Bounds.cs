// Stand-in for UnityEngine.Bounds (Unity engine): an axis-aligned box by centre and size.
namespace UnityEngine
{
    public struct Bounds
    {
        /// <summary>
        /// Public fields here; Unity exposes center and size as properties.
        /// </summary>
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;

        public void Encapsulate(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            lo = new Vector3(Mathf.Min(lo.x, blo.x), Mathf.Min(lo.y, blo.y), Mathf.Min(lo.z, blo.z));
            hi = new Vector3(Mathf.Max(hi.x, bhi.x), Mathf.Max(hi.y, bhi.y), Mathf.Max(hi.z, bhi.z));
            center = (lo + hi) * 0.5f;
            size = hi - lo;
        }
    }
}
