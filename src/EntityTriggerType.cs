using System;
using UnityEngine;

/// <summary>
/// Trigger phases; flags, so one registration may cover several.
/// </summary>
[Flags]
public enum EntityTriggerType
{
    Enter = 1,
    Stay = 2,
    Exit = 4,
}

public delegate void OnTriggerDelegate(EntityTriggerType type, Collider collider);
