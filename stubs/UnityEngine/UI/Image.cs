// Stand-in for UnityEngine.UI.Image (Unity UI): keeps the sprite shown; its preferred size is the sprite's.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
        public virtual float preferredWidth { get { return sprite == null ? 0 : sprite.rect.width; } }
        public virtual float preferredHeight { get { return sprite == null ? 0 : sprite.rect.height; } }
    }
}
