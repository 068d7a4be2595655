// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity UI): while enabled, the graphics of its canvas take pointer hits.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour { }
}
