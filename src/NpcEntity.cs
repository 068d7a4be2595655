using System.Collections;
using UnityEngine;

/// <summary>
/// An NPC or monster (npc_main_cfg); it runs where the server moves it.
/// </summary>
public class NpcEntity : BaseEntity
{
    protected override void OnSetupLayer()
    {
        SetLayer(LayerMask.NameToLayer("Npc"));
    }

    /// <summary>
    /// The model is bundle models/mdl_npc_&lt;ConfigID&gt; (a blank object when the art is missing).
    /// </summary>
    protected override IEnumerator OnSetupAvatar()
    {
        string modelName = "npc_" + ConfigID;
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
