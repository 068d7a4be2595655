using System.Collections;
using UnityEngine;

/// <summary>
/// A dragon pet (dragon_main_cfg) following its Master.
/// </summary>
public class PetEntity : BaseEntity
{
    protected override void OnSetupLayer()
    {
        SetLayer(LayerMask.NameToLayer("Pet"));
    }

    /// <summary>
    /// The model is bundle models/mdl_&lt;ModelName&gt; of the pet's config (a blank object when the art is missing).
    /// </summary>
    protected override IEnumerator OnSetupAvatar()
    {
        DragonMainCfg cfg = ConfigManager.Get<DragonMainCfgLoader>().GetConfig(ConfigID);
        string modelName = cfg != null ? cfg.ModelName : "pet_" + ConfigID;
        yield return LoadAvatar(modelName);
    }

    protected override IEnumerator OnSetupController()
    {
        yield break;
    }

    protected override void OnSetupMovementMode()
    {
        EnableMovementMode(MovementMode.Run);
        SetMovementMode(MovementMode.Run);
    }
}
