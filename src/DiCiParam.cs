/*
 * Keeps an entered flag: Enter sets it and plays audio ID 49 at this transform, and Exit or
 * SetPlayDC clear it.
 */
using UnityEngine;
using DG.Tweening;

public class DiCiParam : MonoBehaviour
{
    private bool IsDiCi = false;

    public void Enter(string msg)
    {
        IsDiCi = true;
        AudioManager.PlayAudio(49, this.transform);
    }

    public void Exit(string msg)
    {
        IsDiCi = false;
    }

    public bool IsPlayDC { get { return IsDiCi; } }

    public void SetPlayDC()
    {
        IsDiCi = false;
    }
}
