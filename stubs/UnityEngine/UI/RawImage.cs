// Stand-in for UnityEngine.UI.RawImage (Unity UI): keeps the texture shown.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
