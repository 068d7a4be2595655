/*
 * Activates the optional effect objects only at High quality and deactivates them at every other
 * level.
 */
using UnityEngine;

public class EffectQualitySwitcher : MonoBehaviour
{
	public GameObject[] optionals;
	
    private EffectRuntimeQuality m_quality = EffectRuntimeQuality.High;
	
    public void SetQuality(EffectRuntimeQuality quality)
    {
        // The field starts at High, so a first call with High changes nothing, and the objects
        // keep their scene state.
        if(m_quality == quality)
        {
            return;
        }
        m_quality = quality;

        for (int i = 0; i < optionals.Length; ++i)
        {
            optionals[i].SetActive(quality == EffectRuntimeQuality.High);   //替换为gameobject激活
        }
    }
}
