using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A pointer handler bound through TriggerListener: the event type and the object it happened on.
/// </summary>
public delegate void TriggerHandler(EventTriggerType type, GameObject go);

/// <summary>
/// Fills a list cell with the data at index (LoopScrollView).
/// </summary>
public delegate void LoopItemShowHandler(LoopViewPoolCell cell, int index);

/// <summary>
/// Fills a chat cell with the data at index (ChatControl).
/// </summary>
public delegate void ChatControlUpdater(LoopViewPoolCell cell, int index);

/// <summary>
/// A button callback of the tips panel.
/// </summary>
public delegate void TipsCallBack();
