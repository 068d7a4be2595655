using UnityEngine;

/// <summary>
/// A playing effect (made by EffectManager). It ends by itself after its lifetime, or, with
/// lifetime 0, when its particle systems stop; a negative lifetime loops until Stop.
/// </summary>
public class EffectObject : MonoBehaviour
{
    EffectCfg cfg;
    float lifetime;
    float elapsed;
    bool stopping;

    public bool IsLoop { get { return lifetime < 0; } }

    public void Init(EffectCfg config, float life)
    {
        cfg = config;
        lifetime = life;
    }

    void Update()
    {
        if (stopping || IsLoop)
        {
            return;
        }
        elapsed += Time.deltaTime;
        bool ended = lifetime > 0 ? elapsed >= lifetime : !IsPlaying();
        if (ended)
        {
            Stop();
        }
    }

    bool IsPlaying()
    {
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
        {
            if (p.isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fades out (EffectFadeOut parts stop emitting) and destroys after the fade-out time.
    /// </summary>
    public void Stop()
    {
        if (stopping)
        {
            return;
        }
        stopping = true;
        foreach (EffectFadeOut fade in GetComponentsInChildren<EffectFadeOut>(true))
        {
            fade.BeginFadeOut();
        }
        Destroy(gameObject, cfg != null ? cfg.FadeOutTime / 1000f : 0f);
    }

    public void StopImmediate()
    {
        stopping = true;
        Destroy(gameObject);
    }
}
