// Stand-in for UnityEngine.UI.Button (Unity UI): a click or a submit on an active, interactable button invokes onClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable)
                onClick.Invoke();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && interactable)
                onClick.Invoke();
        }
    }
}
