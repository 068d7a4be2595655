using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Hands pointer events on its object to the handler bound per EventTriggerType (UIBase.SetButton),
/// and viewTrigger events to the handlers bound in the view (onTrigger). Inside a
/// TriggerListenerGroup a click also selects it; selectedObj is shown while selected.
/// </summary>
public class TriggerListener : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
{
    public EventTriggerType viewTrigger = EventTriggerType.PointerClick;
    public UnityEvent<EventTriggerType, GameObject> onTrigger = new UnityEvent<EventTriggerType, GameObject>();
    public GameObject selectedObj;
    readonly Dictionary<EventTriggerType, KeyValuePair<TriggerHandler, GameObject>> m_handlers = new Dictionary<EventTriggerType, KeyValuePair<TriggerHandler, GameObject>>();
    bool m_selected;

    public bool Selected
    {
        get { return m_selected; }
        set
        {
            m_selected = value;
            if (selectedObj != null)
                selectedObj.SetActive(value);
        }
    }

    /// <summary>
    /// Binds handler to type, replacing the earlier one; it gets go, or this object when go is null.
    /// </summary>
    public void SetHandler(EventTriggerType type, TriggerHandler handler, GameObject go)
    {
        m_handlers[type] = new KeyValuePair<TriggerHandler, GameObject>(handler, go != null ? go : gameObject);
    }

    /// <summary>
    /// Marks this one selected, and the others of its group not.
    /// </summary>
    public void DoSelect()
    {
        TriggerListenerGroup group = GetComponentInParent<TriggerListenerGroup>();
        if (group != null)
            group.SelectTrigger(this);
        Selected = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Fire(EventTriggerType.PointerDown);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GetComponentInParent<TriggerListenerGroup>() != null)
            DoSelect();
        Fire(EventTriggerType.PointerClick);
    }

    void Fire(EventTriggerType type)
    {
        KeyValuePair<TriggerHandler, GameObject> bound;
        if (m_handlers.TryGetValue(type, out bound))
            bound.Key(type, bound.Value);
        if (type == viewTrigger)
            onTrigger.Invoke(type, gameObject);
    }
}
