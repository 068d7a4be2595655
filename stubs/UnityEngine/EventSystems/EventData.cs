// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (Unity UI): what one pointer event carries.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        /// <summary>Screen position of the pointer, and its move since the last event.</summary>
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerPress { get; set; }
        /// <summary>The stand-in's canvases take screen points as they are, so no camera.</summary>
        public Camera enterEventCamera { get { return null; } }
    }
}
