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
        string bundleName = string.Format("models/mdl_{0}.bundle", modelName);
        AssetBundleLoadAssetOperation request = AssetLoadManager.LoadAssetAsync(bundleName, "mdl_" + modelName, typeof(GameObject));
        AutoUnloadAsset(request);
        yield return request;
        GameObject model = request.GetAsset<GameObject>();
        SetAvatar(model != null ? Instantiate(model) : new GameObject(modelName));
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
