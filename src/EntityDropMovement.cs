/*
 * Drops an entity straight down in free fall from a stored height until it has fallen farther than
 * the scene's configured drop height. It then resets the controller to its default mode and, for
 * the main player, reports a fall death to the server. OnEnter captures the height and config,
 * MoveTo or OnDeserialize clear the reached flag to start the fall, and Update advances it.
 */
using UnityEngine;

/// <summary>
/// 跳落运动
/// </summary>
public class EntityDropMovement : EntityMovementBase
{
    bool isreachTarget = false;
    const float REACH_TRHESHOLD = 1.0f;

    Vector3 targetPos = Vector3.zero;
    bool IsFirstReceive = true;

    Vector3 lastpos = Vector3.zero;
    const float Precision = 0.1f;

    float timer = 0f;
    const float gravity = 9.8f;
    float Height = 0f;
    float DownTime = 0f;

    SceneListCfgLoader loader;
    float DropHeight = 0;
    bool lastReach = false;

    public override void MoveTo(Vector3 dest)
    {
        isreachTarget = false;
        targetPos = dest;
    }

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo) { }

    public override void OnDeserialize(ref QuickVarList data)
    {
        Vector3 pos = Vector3.zero;
        pos.x = data.ReadNextFloat();
        pos.y = data.ReadNextFloat();
        pos.z = data.ReadNextFloat();
        float speed = data.ReadNextFloat();

        Height = pos.y;
        if (pos.y > Height)
        {
            Height = pos.y;
        }
        isreachTarget = false;
    }

    public override void OnDeserializeRotate(ref QuickVarList data)
    {
        var x = data.ReadNextFloat();
        var y = data.ReadNextFloat();
        var z = data.ReadNextFloat();
        controller.Rotate(x, y, z);
    }

    public override void OnEnter()
    {
        // Starts in the reached state, so Update does nothing until MoveTo or a deserialized move
        // clears the flag. Height is the current y unless a deserialized position replaces it.
        isreachTarget = true;
        IsFirstReceive = true;
        timer = 0;
        owner.SetAnimationBool("run", false);
        Height = owner.Position.y;

        loader = ConfigManager.Get<SceneListCfgLoader>();
        SceneListCfg cfg = loader.GetConfig(NetObjectManager.Scene.ConfigID);
        if (cfg != null)
        {
            // With no scene config, DropHeight keeps its earlier value (0 on first use), and then
            // any fall ends on its first moving frame.
            DropHeight = cfg.DropHeight;
        }
    }

    public override void OnExit()
    {
        StopMove();
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    {
        StopMove();

        byte flag = data.ReadNextUInt8();
        // Bit 0x01 carries a position, snapped to terrain height, and bit 0x02 carries an
        // orientation; when both are set they are read in that order.
        if ((flag & 0x01) > 0)
        {
            float x = data.ReadNextFloat();
            float y = data.ReadNextFloat();
            float z = data.ReadNextFloat();
            Vector3 p = new Vector3(x, y, z);
            Vector3 p1 = PathFindingManager.GetTerrianHeight(p);
            owner.SetPosition(p1);    // just set position, no more operations(walk to)
        }

        if ((flag & 0x02) > 0)
        {
            float orient = data.ReadNextFloat();
            owner.SetOrient(orient, true);
        }
    }

    public override bool OnSerialize(ref QuickVarList data)
    {
        Vector3 pos = owner.Position;       // current position
        data.AddFloat(pos.x);
        data.AddFloat(pos.y);
        data.AddFloat(pos.z);
        data.AddFloat(owner.Orient);
        data.AddBool(isreachTarget);

        // The fields are appended even when false is returned. False means the entity moved less
        // than sqrMagnitude 0.1 (about 0.32 units) and its reached flag is unchanged since the
        // last true result.
        if ((lastpos - pos).sqrMagnitude < Precision && lastReach == isreachTarget)
        {
            return false;
        }
        else
        {
            lastpos = pos;
            lastReach = isreachTarget;
            return true;
        }
    }

    public override void StopMove()
    {
        owner.PlayIdelAnim();
    }

    public override void Update()
    {
        if (isreachTarget)
        {
            return;
        }
        timer += Time.deltaTime;
        // The fall distance is g·t²/2 below Height, with x and z unchanged. For example, with
        // DropHeight 10 the fall ends once t passes about 1.43 s (4.9·1.43² ≈ 10.02).
        float dy = gravity * 0.5f * timer * timer;
        Vector3 cp = new Vector3(owner.Position.x, Height - dy, owner.Position.z);
        owner.SetPosition(cp);

        if (dy > DropHeight)
        {
            OnReachTarget();
        }
    }

    void OnReachTarget()
    {
        isreachTarget = true;
        controller.ResetToDefaultMode();

        if (EntityManager.IsMainPlayer(owner))
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_PLAYER_FALL_DEAD);
        }
    }
}
