/*
 * Relays Unity trigger enter, stay and exit events on this object to at most one delegate per
 * event type, passing the type and the other collider. Registering again for a type replaces its
 * delegate, and destroying the component drops all three.
 */
using UnityEngine;

internal class EntityTriggerListener : MonoBehaviour
{
    private OnTriggerDelegate onTriggerEnterDelegate;
    private OnTriggerDelegate onTriggerStayDelegate;
    private OnTriggerDelegate onTriggerExitDelegate;
    /// <summary>
    /// Register trigger.
    /// </summary>
    /// <description> Collider must be trigger type! </description>
    public void RegisterTrigger(EntityTriggerType type, OnTriggerDelegate onTriggerDelegate)
    {
        // Types other than Enter, Stay and Exit are ignored. Registering null turns that event
        // off, since each handler checks for null.
        switch (type)
        {
            case EntityTriggerType.Enter:
                this.onTriggerEnterDelegate = onTriggerDelegate;
                break;
            case EntityTriggerType.Stay:
                this.onTriggerStayDelegate = onTriggerDelegate;
                break;
            case EntityTriggerType.Exit:
                this.onTriggerExitDelegate = onTriggerDelegate;
                break;

        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (onTriggerEnterDelegate != null)
        {
            onTriggerEnterDelegate.Invoke(EntityTriggerType.Enter, collider);
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (onTriggerStayDelegate != null)
        {
            onTriggerStayDelegate.Invoke(EntityTriggerType.Stay, collider);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (onTriggerExitDelegate != null)
        {
            onTriggerExitDelegate.Invoke(EntityTriggerType.Exit, collider);
        }
    }

    private void OnDestroy()
    {
        onTriggerEnterDelegate = null;
        onTriggerStayDelegate = null;
        onTriggerExitDelegate = null;
    }
}
