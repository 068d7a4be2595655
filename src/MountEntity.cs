/*
 * A mount entity configured from mount configs by its network config ID. It loads its model
 * asynchronously from an asset bundle, enables and selects run movement, and joins the Mount
 * layer. Once ready, it finds the bind point that riders attach to, and its speed follows its
 * rider.
 */
using System.Collections;
using UnityEngine;

public class MountEntity : BaseEntity
{
    /// <summary>
    /// Both loaders are fetched once, at the class's first use.
    /// </summary>
    static MountAttributeCfgLoader s_mountCfgLoader = ConfigManager.Get<MountAttributeCfgLoader>();
    static MountSkinCfgLoader s_mountSkinCfgLoader = ConfigManager.Get<MountSkinCfgLoader>();

    public PlayerEntity Owner;

    public override float MoveSpeed
    {
        get
        {
            if (Owner != null)
            {
                return Owner.MoveSpeed;
            }
            // Without a rider, the speed falls back to 4.
            return 4.0f;
        }
    }

    private Transform m_mountingPoint;

    public Transform MountingPoint
    {
        get { return m_mountingPoint; }
    }

    protected override IEnumerator OnSetupAvatar()
    {
        int configID = netObject.ConfigID;
        string modelName = string.Empty;
        MountAttributeCfg attributeCfg = s_mountCfgLoader.GetConfig(configID);
        if (attributeCfg != null)
        {
            modelName = attributeCfg.ModelName;
        }
        else
        {
            var skinCfg = s_mountSkinCfgLoader.GetConfig(configID);
            modelName = skinCfg.ModelName;
        }
        if (string.IsNullOrEmpty(modelName))
        {
            Debug.LogErrorFormat("Mount config {0} does not have a model name", configID);
            yield break;
        }
        // For example, a model name of horse gives bundle models/mdl_horse.bundle and asset
        // mdl_horse.
        string bundleName = string.Format("models/mdl_{0}.bundle", modelName);
        AssetBundleLoadAssetOperation request = AssetLoadManager.LoadAssetAsync(bundleName, "mdl_" + modelName, typeof(GameObject));
        AutoUnloadAsset(request);//资源自动管理

        yield return request;

        GameObject avatar = GameObject.Instantiate(request.GetAsset<GameObject>());
        SetAvatar(avatar);
    }

    protected override IEnumerator OnSetupController()
    {
        int configID = netObject.ConfigID;
        string controllerName = string.Empty;
        MountAttributeCfg attributeCfg = s_mountCfgLoader.GetConfig(configID);
        // Only checks that the attribute config names a controller, logging and stopping
        // otherwise. Nothing is loaded, and the coroutine ends after one frame.
        if (attributeCfg == null)
        {
            Debug.LogErrorFormat("Can not find Mount config of id: {0}", configID);
            yield break;
        }

        if (attributeCfg != null)
        {
            controllerName = attributeCfg.ControllerName;
        }
        else
        {
            var skinCfg = s_mountSkinCfgLoader.GetConfig(configID);
            controllerName = skinCfg.ControllerName;
        }
        if (string.IsNullOrEmpty(controllerName))
        {
            Debug.LogErrorFormat("Mount config {0} does not have a controller name", configID);
            yield break;
        }
        yield return null;
    }

    protected override void OnSetupMovementMode()
    {
        EnableMovementMode(MovementMode.Run);
        SetMovementMode(MovementMode.Run);
    }

    protected override void OnSetupLayer()
    {
        int layer = LayerMask.NameToLayer("Mount");
        SetLayer(layer);
    }

    protected override void OnReady()
    {
        base.OnReady();
        // EntityMountMovement binds the rider here each frame; if the point is not found, riding
        // goes on without binding.
        m_mountingPoint = FindBindPoint("z_zuo");
    }

    protected override void OnSetupShadowQuality()
    {
        // Base shadow setup runs only when there is no rider or the rider has no NetObject; a
        // ridden mount skips it.
        if (Owner == null || Owner.NetObject == null)
        {
            base.OnSetupShadowQuality();
            return;
        }
    }
}
