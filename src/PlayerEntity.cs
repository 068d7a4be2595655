using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// A player (and a clone-player NPC). The main player gets the third-person controller that
/// moves it from input, and sends its movement to the server when it changes. It also runs
/// auto-play: StartSmart loads a Smart tree (XML under Resources/Smart) that it ticks each frame
/// until StopSmart.
/// </summary>
public class PlayerEntity : BaseEntity
{
    const float SEND_INTERVAL = 0.1f;
    /// <summary>
    /// Reach of a jump: the jump mode's 4 units/s over its 1.5 s.
    /// </summary>
    const float JUMP_DISTANCE = 6f;

    const string SMART_PATH = "Smart/";
    const string DEFAULT_SMART = "AutoPlay";

    float sendTimer;
    SmartBase smartRoot;
    SmartArgs smartArgs;

    /// <summary>
    /// Robot players (worship statues, tower robots) carry a nonzero RobotFlag.
    /// </summary>
    public bool isRobotFlag
    {
        get { return netObject != null && netObject.GetPropInt("RobotFlag", 0) > 0; }
    }

    /// <summary>
    /// Snow scenes slide the player on.
    /// </summary>
    public bool IsAutoSlide
    {
        get { return NetObjectManager.GetCurSceneType() == SceneType.SCENE_LOGIC_TYPE_SNOW; }
    }

    protected override void OnSetupLayer()
    {
        SetLayer(LayerMask.NameToLayer("Player"));
    }

    /// <summary>
    /// The model is bundle models/mdl_role_&lt;RoleKey&gt; (a blank object when the art is missing).
    /// </summary>
    protected override IEnumerator OnSetupAvatar()
    {
        // Added here, while InitEntity still runs, so the controller is there once the entity exists.
        if (EntityManager.IsMainPlayer(this) && GetComponent<FixedCamThirdPersonController>() == null)
        {
            gameObject.AddComponent<FixedCamThirdPersonController>().SetControlTarget(this, SceneManager.mainCamera);
        }
        string modelName = "role_" + netObject.GetPropInt("RoleKey", 0);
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

    protected override void OnReady()
    {
        base.OnReady();
        if (EntityManager.IsMainPlayer(this))
        {
            GameEventManager.RegisterEvent(GameEventTypes.StartSmart, OnStartSmart);
            GameEventManager.RegisterEvent(GameEventTypes.StopSmart, OnStopSmart);
        }
    }

    protected override void OnRemove()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.StartSmart, OnStartSmart);
        GameEventManager.UnregisterEvent(GameEventTypes.StopSmart, OnStopSmart);
        EndSmart();
        base.OnRemove();
    }

    /// <summary>
    /// [tree name] (AutoPlay without one): a running tree ends, and the tree of
    /// Resources/Smart/&lt;name&gt;.xml (its root element names its node class) starts.
    /// </summary>
    void OnStartSmart(GameEventTypes eventType, QuickVarList args)
    {
        EndSmart();
        string name = args != null && args.Length > 0 ? args.GetValueToString(0) : DEFAULT_SMART;
        TextAsset text = Resources.Load<TextAsset>(SMART_PATH + name);
        if (text == null)
        {
            Debug.LogErrorFormat("smart [{0}] not find.", name);
            return;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.text);
        SmartBase root = SmartUtils.GetSmartBase(doc.DocumentElement.Name);
        if (root == null || !root.OnLoad(null, doc.DocumentElement))
        {
            return;
        }
        smartArgs = new SmartArgs();
        smartArgs.Owner = this;
        smartRoot = root;
        root.OnEntry(smartArgs);
    }

    void OnStopSmart(GameEventTypes eventType, QuickVarList args)
    {
        EndSmart();
    }

    void EndSmart()
    {
        if (smartRoot == null)
        {
            return;
        }
        SmartBase root = smartRoot;
        smartRoot = null;
        root.OnLevel(smartArgs);
        smartArgs.ClearArgs();
    }

    protected override void OnUpdate()
    {
        if (!EntityManager.IsMainPlayer(this))
        {
            return;
        }
        if (smartRoot != null)
        {
            smartRoot.OnExecute(smartArgs);
        }
        sendTimer -= Time.deltaTime;
        if (sendTimer > 0)
        {
            return;
        }
        sendTimer = SEND_INTERVAL;
        // [mode index, the mode's fields]; the server passes it on to the others as SERVER_CUSTOMMSG_MOVE.
        QuickVarList data = QuickVarList.Get();
        if (SerializeMovement(ref data))
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REQUEST_MOVE, data);
        }
        data.Dispose();
    }

    /// <summary>
    /// Jumps forward: the jump mode arcs toward the point a jump reaches.
    /// </summary>
    public void ChangeJumpMoveMode()
    {
        SetMovementMode(MovementMode.Jump);
        MoveTo(Position + Forward * JUMP_DISTANCE);
    }

    /// <summary>
    /// Falls from here; the drop mode ends the fall past the scene's drop height.
    /// </summary>
    public void ChangeDropMoveMode()
    {
        SetMovementMode(MovementMode.Drop);
        MoveTo(Position);
    }

    /// <summary>
    /// Stops auto-play: the move it made, and the tree (through the StopSmart event).
    /// </summary>
    public void StopSmart()
    {
        StopMove();
        using (QuickVarList args = QuickVarList.Get())
        {
            args.AddObject(this);
            GameEventManager.RaiseEvent(GameEventTypes.StopSmart, args);
        }
    }

    /// <summary>
    /// Pets name their player in their Master property.
    /// </summary>
    public PetEntity GetPetEntity()
    {
        string name = netObject.GetPropString("Name", "");
        return EntityManager.FindEntity<PetEntity>(e => e.NetObject.GetPropString("Master", "") == name);
    }

    /// <summary>
    /// The mount whose Master is this player; it becomes the mount's Owner.
    /// </summary>
    public MountEntity GetMountEntity()
    {
        string name = netObject.GetPropString("Name", "");
        MountEntity mount = EntityManager.FindEntity<MountEntity>(e => e.NetObject.GetPropString("Master", "") == name);
        if (mount != null)
        {
            mount.Owner = this;
        }
        return mount;
    }

    /// <summary>
    /// Takes a buff's tint off the weapon (the renderers under bind_weapon).
    /// </summary>
    public void UnsetWeaponColor(Color color)
    {
        Transform weapon = FindBindPointTransform("bind_weapon");
        if (weapon == null)
        {
            return;
        }
        foreach (Renderer renderer in weapon.GetComponentsInChildren<Renderer>(true))
        {
            renderer.material.SetColor("_Color", Color.white);
        }
    }
}
