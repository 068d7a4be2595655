/*
 * Variant of the run movement that moves at the owner's RushSpeed property (10 when unset) and
 * accepts only the first destination given after entering. MoveTo adds the rush animation and
 * effect; StopMove clears them and asks the controller to return to its default mode.
 */
using UnityEngine;

/// <summary>
/// 用于实体冲刺
/// </summary>
public class EntityRushMovement : EntityRunMovement
{
    private bool canSetMoveDest = true;
    int RushEffect;
    EffectObject rushEffectObject;

    public override void Init(EntityMovementController controller)
    {
        base.Init(controller);
    }

    public override void OnEnter()
    {
        base.OnEnter();

        canSetMoveDest = true;
    }

    public override void MoveTo(Vector3 dest)
    {
        // Later calls are ignored until OnEnter resets the flag, so each rush has a single target.
        if (!canSetMoveDest) return;
        canSetMoveDest = false;
        base.MoveTo(dest);

        owner.SetAnimationBool("rush", true);
        SetAnimationBoolName = "rush";
        rushEffectObject = EffectManager.Play(RushEffect, owner, owner.transform, 0, EffectRuntimeQuality.High);
    }

    public override void StopMove()
    {
        base.StopMove();
        owner.SetAnimationBool("rush",false);
        SetAnimationBoolName = "";
        controller.ResetToDefaultMode();
        if (rushEffectObject != null)
        {
            rushEffectObject.Stop();
        }
        rushEffectObject = null;
    }

    protected override float GetMoveSpeed ()
    {
        return owner.NetObject.GetPropFloat("RushSpeed", 10f);
    }

}
