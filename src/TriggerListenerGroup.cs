using UnityEngine;

/// <summary>
/// Keeps one TriggerListener below it selected at a time.
/// </summary>
public class TriggerListenerGroup : MonoBehaviour
{
    /// <summary>
    /// Clears Selected on every listener of the group but listener, which is selected.
    /// </summary>
    public void SelectTrigger(TriggerListener listener)
    {
        foreach (TriggerListener other in GetComponentsInChildren<TriggerListener>(true))
            other.Selected = other == listener;
    }
}
