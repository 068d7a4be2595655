using UnityEngine;

/// <summary>
/// Plays effect_cfg effects: the prefab Resources/Effect/&lt;AssetName&gt; (a blank object of that
/// name when the art is missing), placed on the owner's bind point or the given parent.
/// </summary>
public static class EffectManager
{
    public static EffectObject Play(int id, BaseEntity owner, Transform parent)
    {
        return Play(id, owner, parent, 0, EffectRuntimeQuality.High);
    }

    public static EffectObject Play(int id, BaseEntity owner, Vector3 position, Quaternion rotation)
    {
        EffectObject effect = Play(id, owner, null, 0, EffectRuntimeQuality.High);
        if (effect != null)
        {
            effect.transform.position = position;
            effect.transform.rotation = rotation;
        }
        return effect;
    }

    /// <summary>
    /// lifetime in seconds; 0 takes the config's (-1 loops, 0 lasts while its particles play).
    /// </summary>
    public static EffectObject Play(int id, BaseEntity owner, Transform parent, float lifetime, EffectRuntimeQuality quality)
    {
        EffectCfg cfg = ConfigManager.Get<EffectCfgLoader>().GetConfig(id);
        if (cfg == null)
        {
            Debug.LogWarningFormat("Effect {0} is not in effect_cfg", id);
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>("Effect/" + cfg.AssetName);
        GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
        go.name = cfg.AssetName;

        Transform bind = parent;
        if (!string.IsNullOrEmpty(cfg.BindPoint) && owner != null)
        {
            bind = owner.FindBindPoint(cfg.BindPoint);
        }
        Transform t = go.transform;
        if (bind != null)
        {
            // A following effect rides on the bind point; otherwise it is only placed there.
            t.SetParent(bind, false);
            t.localPosition = cfg.LocalPositionVec3;
            t.localRotation = Quaternion.Euler(cfg.LocalRotationVec3);
            if (!cfg.FollowPosition)
            {
                t.SetParent(null, true);
            }
        }
        if (cfg.LocalScaleVec3 != Vector3.zero)
        {
            t.localScale = cfg.LocalScaleVec3;
        }

        EffectQualitySwitcher switcher = go.GetComponent<EffectQualitySwitcher>();
        if (switcher != null)
        {
            switcher.SetQuality(quality);
        }
        EffectObject effect = go.AddComponent<EffectObject>();
        effect.Init(cfg, lifetime != 0 ? lifetime : cfg.Lifetime / 1000f);
        return effect;
    }
}
