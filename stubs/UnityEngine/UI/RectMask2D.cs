// Stand-in for UnityEngine.UI.RectMask2D (Unity UI): clips its children to its rect; the pointer hits nothing of them outside it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour { }
}
