using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays its object's scale from "from" to "to" over duration (and a CanvasGroup's alpha from 0 to
/// 1), or back with ReversePlay; onFinish is invoked at the end, with reverse telling the way.
/// </summary>
public class SimpleTween : MonoBehaviour
{
    public float duration = 0.3f;
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;
    public bool playOnEnable;
    public UnityEvent onFinish = new UnityEvent();
    public bool reverse;
    float m_time = -1;

    void OnEnable()
    {
        if (playOnEnable)
            Play();
    }

    public void Play()
    {
        reverse = false;
        m_time = 0;
        Apply(0);
    }

    public void ReversePlay()
    {
        reverse = true;
        m_time = 0;
        Apply(1);
    }

    void Update()
    {
        if (m_time < 0)
            return;
        m_time += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(m_time / duration) : 1;
        Apply(reverse ? 1 - t : t);
        if (t < 1)
            return;
        m_time = -1;
        onFinish.Invoke();
    }

    void Apply(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group != null)
            group.alpha = t;
    }
}
