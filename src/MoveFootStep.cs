/*
 * Unity component that caches its transform in Awake; Footstep logs and returns early for audio id
 * 0 and otherwise does nothing.
 */
using UnityEngine;

public class MoveFootStep : MonoBehaviour
{
    private Transform cacheTransform;
    void Awake()
    {
        cacheTransform = transform;
    }
    public void Footstep(int audioid)
    {
        if (audioid == 0)
        {
            Debug.Log("audioid == 0");
            return;
        }
    }
}
