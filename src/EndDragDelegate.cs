using UnityEngine;

/// <summary>
/// Told the dragged object and the object under the pointer when a MoveMap drag begins.
/// </summary>
public delegate void EndDragDelegate(GameObject pointerDrag, GameObject pointerEnter);
