// Stand-in for UnityEngine.UI.Selectable (Unity UI): the base of the controls; a control that is not interactable ignores the pointer.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
