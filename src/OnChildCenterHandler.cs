using UnityEngine;

/// <summary>
/// Told which child is first after CenterOnChild has moved the top child to the end.
/// </summary>
public delegate void OnChildCenterHandler(GameObject centeredObject);
