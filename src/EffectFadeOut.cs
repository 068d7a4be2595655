/*
 * Stops emission on the listed particle systems so the particles already alive can finish; skips
 * null slots.
 */
using UnityEngine;

public class EffectFadeOut : MonoBehaviour
{
	public ParticleSystem[] particleSystems;
	
    public void OnDisable()
    {
    }

    public void BeginFadeOut()
    {
        for (int i = 0; i < particleSystems.Length; ++i)
        {
            if (particleSystems[i] != null)
                particleSystems[i].Stop(false);
        }
    }

    public void EnableFadeOut()
    {
    }
}
