/*
 * Plays a server-driven displacement of the owner, such as a knockback, pull or rush, from a
 * source point to a destination. OnEnter resets the action and saves the shadow mode. Update adds
 * the frame time to elapsed and dispatches on serverActionType, and a finished hitback, pull or
 * rush, or the 10-second timeout, hands control back through controller.ResetToDefaultMode. OnExit
 * restores the shadow mode and avatar transform and stops any running skill action. Network
 * serialization does nothing here, and MoveTo and StopMove are ignored.
 */
using UnityEngine;

/// <summary>
/// 服务器下发的类似击飞等等的动作
/// </summary>
public class EntityServerActionMovement : EntityMovementBase
{
    Vector3 source;
    Vector3 destination;
    ServerActionType serverActionType;
    float moveSpeed;

    /// <summary>
    /// 超时结束
    /// </summary>
    const float TIMEOUT = 10f;
    /// <summary>
    /// 飞行结束时间
    /// </summary>
    const float FLY_FINISH_TIME = 1f;

    float elapsed;

    bool trajectoryFlying;

    bool playSkillAction;

    EntityShadowMode savedShadowMode;


    public override void OnEnter()
    {
        serverActionType = ServerActionType.Invalid;
        // The destination defaults to the current position, so a timeout before any action leaves
        // the owner where it is.
        destination = owner.Position;
        elapsed = 0f;
        moveSpeed = owner.MoveSpeed;
        trajectoryFlying = false;
        playSkillAction = false;
        savedShadowMode = owner.ShadowMode;
    }

    public override void OnExit()
    {
        if(playSkillAction){
            owner.StopSkillAction();
            playSkillAction = false;
        }
        owner.ShadowMode = savedShadowMode;
        owner.ResetAvatarLocalTransform();
    }

    public override void MoveTo(Vector3 dest)
    {
    }

    public override void StopMove()
    {
    }

    public override void Update()
    {
        // 运动超时
        elapsed += Time.deltaTime;
        // After 10 seconds the owner is placed at the destination, however far the motion has
        // progressed.
        if (elapsed > TIMEOUT)
        {
            owner.SetPosition(destination);
            controller.ResetToDefaultMode();
            return;
        }
        switch (serverActionType)
        {
            case ServerActionType.Hitback:
                UpdateHitback();
                break;
            case ServerActionType.HitOut:
            case ServerActionType.DEAD_HITOUT:
                UpdateHitOut();
                break;
            case ServerActionType.Rush:
                UpdateRush();
                break;
            case ServerActionType.Trajecotry:
                UpdateTrajectory();
                break;
            // Pull reuses the hitback easing.
            case ServerActionType.Pull:
                UpdateHitback();
                break;
            case ServerActionType.Fly:
                UpdateFly();
                break;
            default:
                break;
        }
    }

    void UpdateHitback()
    {
        Vector3 diff = destination - source;
        // A zero offset returns early, which also avoids dividing by zero below; the action then
        // ends only at the timeout.
        if (diff == Vector3.zero) return;

        float distance = diff.magnitude;
        Vector3 dir = diff / distance;
       
        // Capped at 10 seconds, the same as TIMEOUT; a zero moveSpeed gives infinity here, which
        // the cap turns into 10.
        float source2DestTime = Mathf.Min(distance / moveSpeed, TIMEOUT);

        // Eased by elapsed squared: 8 units over 2 s covers 2 units at 1 s and all 8 at 2 s.
        float move = distance*elapsed*elapsed / (source2DestTime*source2DestTime);
        Vector3 pos = source + dir * move;

        UnityEngine.AI.NavMeshHit hit;
        if (UnityEngine.AI.NavMesh.SamplePosition(pos, out hit, 2.0f, UnityEngine.AI.NavMesh.AllAreas))
        {
            pos = hit.position;
        }

        // 实现简单的时候,关键帧丢弃,不可控制
        if (pos != owner.Position)
        {
            owner.SetPosition(pos);
        }

        // Ending also stops the skill action and clears playSkillAction, so OnExit does not stop
        // it a second time.
        if (elapsed >= source2DestTime)
        {
            controller.ResetToDefaultMode();
            owner.StopSkillAction();
            playSkillAction = false;
        }
    }

    void UpdateHitOut()
    {}

    void UpdateRush()
    {
        Vector3 diff = destination - source;
        if (diff == Vector3.zero) return;

        float distance = diff.magnitude;
        Vector3 dir = diff / distance;

        float source2DestTime = Mathf.Min(distance / moveSpeed, TIMEOUT);

        // Linear: 8 units over 2 s covers 4 units at 1 s.
        float move = distance * elapsed / source2DestTime;
        Vector3 pos = source + dir * move;

        UnityEngine.AI.NavMeshHit hit;
        if (UnityEngine.AI.NavMesh.SamplePosition(pos, out hit, 2.0f, UnityEngine.AI.NavMesh.AllAreas))
        {
            pos = hit.position;
        }
        
        // 实现简单的时候,关键帧丢弃,不可控制
        if (pos != owner.Position)
        {
            owner.SetPosition(pos);
        }

        if (elapsed >= source2DestTime)
        {
            controller.ResetToDefaultMode();
        }
    }

    void UpdateTrajectory()
    {}

    void UpdateFly()
    {}

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo)
    { }

    //--------------------------- 逻辑已经不控制这个状态了----------------------------

    public override bool OnSerialize(ref QuickVarList data)
    {
        return false;
    }

    public override void OnDeserialize(ref QuickVarList data)
    {
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    {
    }

    public override void OnDeserializeRotate(ref QuickVarList data)
    { 
    }
}
