/*
 * Makes the rider follow its mount. On entry it sets the mount animation flag and, for players
 * only, takes their mount entity. Each Update copies the mount's position and orientation, mirrors
 * its running state and binds the rider's avatar to the mounting point. Movement commands and
 * serialization go to the mount entity, and with no mount every call does nothing, with
 * serialization reporting false.
 */
using UnityEngine;

/// <summary>
/// 坐骑运动模式。
/// 角色状态：切换到坐骑运动模式之后，本地角色切换到骑乘状态。
/// 本地控制：驱动坐骑运动。
/// 服务器数据：驱动骑乘实体的运动。
/// </summary>
public class EntityMountMovement : EntityMovementBase
{
    MountEntity mountEntity;

    //~下面所有的方法 判空皆缘于可能存在没有坐骑的角色做骑乘动作，如飞行的时候。
    public override void OnEnter()
    {
        // The animation flag is set for any owner, with or without a mount.
        owner.SetAnimationBool("mount", true);
        SetAnimationBoolName = "mount";
        var player = owner as PlayerEntity;
        if (player == null)
        {
            return;
        }
        mountEntity = player.GetMountEntity();
    }

    public override void OnExit()
    {
        mountEntity = null;
        owner.SetAnimationBool("mount", false);
        SetAnimationBoolName = "";
        owner.UnbindAvatar();
    }

    public override void MoveTo(Vector3 dest)
    {
        if (mountEntity != null)
        {
            mountEntity.MoveTo(dest);
        }
    }

    public override void StopMove()
    {
        if (mountEntity != null)
        {
            mountEntity.StopMove();
        }
    }

    public override void Update()
    {
        if (mountEntity == null)
        {
            return;
        }

        // The rider is driven from the mount every frame, so any position set on the rider
        // elsewhere is overwritten on the next Update.
        owner.SetPosition(mountEntity.Position);
        owner.SetOrient(mountEntity.Orient, false);

        if (mountEntity.IsMoving())
        {
            owner.SetAnimationBool("run", true);
        }
        else
        {
            owner.SetAnimationBool("run", false);
        }

        if (mountEntity.MountingPoint != null)
        {
            // Binding repeats every frame while a mounting point exists, and OnExit undoes it with
            // UnbindAvatar.
            owner.BindAvatarTo(mountEntity.MountingPoint, true, false);
        }
    }

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo)
    {
    }

    public override bool OnSerialize(ref QuickVarList data)
    {
        if (mountEntity == null)
        {
            return false;
        }
        return mountEntity.SerializeMovement(ref data);
    }

    public override void OnDeserialize(ref QuickVarList data)
    {
        if (mountEntity == null)
        {
            return;
        }
        mountEntity.DeserializeMovement(ref data);
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    {
        if (mountEntity == null)
        {
            return;
        }
        mountEntity.DeserializeRelocate(ref data);
    }

    public override void OnDeserializeRotate(ref QuickVarList data)
    {
        if (mountEntity == null)
        {
            return;
        }
        mountEntity.DeserializeRotate(ref data);
    }
}
