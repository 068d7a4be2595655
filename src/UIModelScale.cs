using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scales every child down uniformly when the screen is narrower than the design aspect, so the
/// layout fits the width: only this object is scaled, and its children follow it.
/// </summary>
public class UIModelScale : MonoBehaviour
{
    public float designWidth = 1920f;
    public float designHeight = 1080f;

    private List<ScaleData> m_list = new List<ScaleData>();

    class ScaleData
    {
        public Transform transform;
        public Vector3 beginScale = Vector3.one;
    }

    void Awake()
    {
        // GetComponentsInChildren includes this transform itself, and the scales are captured in
        // Awake before Start changes them.
        Transform[] transformArr = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transformArr.Length; ++i)
        {
            ScaleData data = new ScaleData()
            {
                transform = transformArr[i],
                beginScale = transformArr[i].localScale,
            };
            m_list.Add(data);
        }
    }

    void Start()
    {
        float designRatio = designWidth / designHeight;
        float screenRatio = (float)Screen.width / (float)Screen.height;
        foreach (var item in m_list)
        {
            if (item.transform == null)
            {
                continue;
            }
            //屏幕偏窄
            if (screenRatio < designRatio && item.transform == transform)
            {
                // For example, a 4:3 screen (1.333) against 16:9 (1.778) gives 0.75, so every
                // child is shown at 75% of its original scale.
                float ratio = screenRatio / designRatio;
                item.transform.localScale = item.beginScale * ratio;
            }
            else
            {
                item.transform.localScale = item.beginScale;
            }
        }
    }
}
