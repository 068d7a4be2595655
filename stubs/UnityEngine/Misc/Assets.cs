// Stand-in for UnityEngine.Texture, RenderTexture, RenderTextureFormat, Sprite and ScriptableObject (Unity engine):
// assets as named, sized placeholders with no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture() { }
        public int width, height, anisoLevel = 1;
    }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RenderTexture : Texture
    {
        public int depth, antiAliasing = 1;
        public bool useMipMap;
        public RenderTextureFormat format;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
        public Rect rect;
    }

    public class ScriptableObject : Object { }
}
