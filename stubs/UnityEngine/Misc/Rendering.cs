// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh, Material, Shader, Light, RenderSettings and
// PrimitiveType (Unity engine): plain state, nothing is drawn; a material keeps the colors, vectors, floats and keywords set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared;
        [NonSerialized] Material[] own;
        public bool enabled = true;
        /// <summary>Bounds of the drawn mesh in its own space (there is no mesh data here; a view may set it).</summary>
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        /// <summary>This renderer's own copies of its materials, made on first ask as Unity does (a blank one if it has none).</summary>
        public Material[] materials
        {
            get
            {
                if (own == null)
                    own = shared == null || shared.Length == 0 ? new[] { new Material("Default-Material") }
                        : Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                return own;
            }
            set { shared = own = value; }
        }

        public Material material { get { return materials[0]; } set { materials = new[] { value }; } }

        /// <summary>World axis-aligned box around localBounds.</summary>
        public Bounds bounds { get { return Physics.WorldBox(transform, localBounds.center, localBounds.size); } }
    }

    public class MeshRenderer : Renderer { }

    public enum PrimitiveType { Sphere = 0, Cube = 3 }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object { }

    public class Shader : Object
    {
        internal Shader() { }
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        /// <summary>A named placeholder shader, one per name.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader;

        internal Material() { }
        internal Material(string name) { this.name = name; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            floats = new Dictionary<string, float>(source.floats);
            keywords = new HashSet<string>(source.keywords);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        /// <summary>An unset color answers white, the usual shader default.</summary>
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; vectors.TryGetValue(name, out v); return v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static bool fog;
    }
}
