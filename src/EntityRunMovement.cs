/*
 * Moves an owner entity in a straight horizontal line toward a destination each frame, and keeps
 * its position and facing in step over the network. MoveTo sets the destination and starts the run
 * animation. Update then advances the owner by at most speed times frame time, fits the step onto
 * the navigation mesh for non-NPC owners or onto terrain height for NPCs, and calls OnReachTarget
 * once the owner is within the reach radius. The reachDest flag is the shared state: while it is
 * true Update does nothing, and StopMove acts only while it is false. OnSerialize writes the
 * current pose and reports whether it changed since the last broadcast, while the OnDeserialize
 * methods apply received destinations, relocations and rotations.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

/// <summary>
/// 普通的奔跑移动，用于Player或者Entity
/// </summary>
public class EntityRunMovement : EntityMovementBase
{
    /// <summary>
    /// 目的地
    /// </summary>
    Vector3 destination;
    /// <summary>
    /// 是否已经到达了目的地
    /// </summary>
    bool reachDest;

    /// <summary>
    /// 到达目的地的阈值
    /// </summary>
    const float REACH_TRHESHOLD = 0.1f;
    /// <summary>
    /// 下落的阈值
    /// </summary>
    const float FALL_THRESHOLD = 1.1f;
    /// <summary>
    /// 缓慢下落的速度
    /// </summary>
    const float SMALL_FALL_SPEED = 2;
    /// <summary>
    /// 爬山的高度
    /// </summary>
    const float CLIMB_HEIGHT = 0.8f;
    /// <summary>
    /// 爬山是角度
    /// </summary>
    const float CLIMB_ANGLE = 55;

    const float Precision = 0.01f;
    /// <summary>
    /// Not constant: OnDeserialize resets it to 10 in snow scenes and 5 elsewhere before each use,
    /// so its starting value matters only until the first received update.
    /// </summary>
    float RELOCATE_THRESHOLD = 5f;
    bool IsSnow;
    Vector3 m_lastpos = Vector3.zero;


    public override void OnEnter()
    {
        // Starts idle, so Update returns at once until MoveTo clears this flag.
        reachDest = true;
        owner.SetAnimationBool("run",false);
        SetAnimationBoolName = "";
        // Read once on entry; OnDeserialize uses it to choose the relocation distance.
        IsSnow = NetObjectManager.GetCurSceneType() == SceneType.SCENE_LOGIC_TYPE_SNOW;
    }

    public override void OnExit()
    {
        StopMove();
    }
    
    public override void MoveTo(Vector3 dest)
    {
        owner.SetAnimationBool("run",true);
        SetAnimationBoolName = "run";
        reachDest = false;
        destination = dest;
    }

    public override void StopMove()
    {
        // The guard stops repeated calls from sending the animation change again, so OnExit can
        // call this whether or not a move is running.
        if (!reachDest)
        {
            owner.SetAnimationBool("run",false);
            reachDest = true;
            SetAnimationBoolName = "";
        }
    }

    public override void Update()
    {
        if (reachDest)
        {
            //到达目的地/不可控制状态, 停止计算位置
            return;
        }

        Vector3 moveDir = Vector3.zero;
        float moveDistance = 0;
        CalcDirectWalk(ref moveDir, ref moveDistance);
        owner.SetOrient(moveDir, false);

        // Adds a downward offset of 2 units per second before sampling, e.g. about 0.033 at 60
        // fps, on top of the horizontal step.
        Vector3 predictPosition = owner.Position + moveDir * moveDistance + Vector3.down * 2f * Time.deltaTime;

        if(!(owner is NpcEntity))
        { 
            NavMeshHit navMeshHit;
            // Takes the nearest nav-mesh point within 2 units; if none is found, the unadjusted
            // predicted position, downward offset included, is used.
            if (NavMesh.SamplePosition(predictPosition, out navMeshHit, 2.0f, NavMesh.AllAreas))
            {
                // When CheckStepDistance returns false the owner stays put this frame, but
                // reachDest stays false, so Update tries again on the next frame.
                if (!CheckStepDistance(navMeshHit.position))
                {
                    return;
                }

                // Keeps the step length but points it at the sampled point, so the owner follows
                // slopes without covering more than moveDistance.
                Vector3 realDis = navMeshHit.position - owner.Position;
                realDis.Normalize();
                realDis *= moveDistance;
                
                predictPosition = owner.Position + realDis;
            }
        }
        else
        {
            // NPCs sample terrain one unit ahead along moveDir, and the height is then forced to
            // destination.y, so they move at the destination's height.
            Vector3 terrainHeight = PathFindingManager.GetTerrianHeight(owner.Position+moveDir);
            Vector3 realDis = terrainHeight - owner.Position;
            realDis.Normalize();
            realDis *= moveDistance;
            predictPosition = owner.Position + realDis;
            predictPosition.y = destination.y;
        }

        owner.SetPosition(predictPosition);

        // Arrival is tested on the horizontal plane only, within 0.1 units; e.g. a gap of (0.05,
        // 3, 0.05) has squared length 0.005, below 0.01, so it counts as arrived.
        Vector3 gap = destination - owner.Position;
        gap.y = 0f;
        if (gap.sqrMagnitude < REACH_TRHESHOLD * REACH_TRHESHOLD)
        {
            OnReachTarget();
        }
    }


    void CalcDirectWalk(ref Vector3 dir, ref float distance)
    {
        dir = destination - owner.Position;
        dir.y = 0f; //水平奔跑
        float max = dir.magnitude;
        dir.Normalize(); // 方向已经计算出来了,现在去确定移动距离
        // Clamping to the remaining distance prevents overshoot: at speed 6 and a 0.05 s frame the
        // step is 0.3, but only 0.2 if 0.2 is left.
        distance = Mathf.Min(GetMoveSpeed() * Time.deltaTime, max);
    }

    protected virtual void OnReachTarget()
    {
        StopMove();
    }

    protected virtual float GetMoveSpeed()
    {
        return owner.MoveSpeed;
    }

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo)
    {
        
    }

    /// <summary>
    /// True when the two values differ by at most 0.01.
    /// </summary>
    bool FloatEquals(float f1, float f2)
    {
        if (Mathf.Abs(f1 - f2) > Precision)
        {
            return false;
        }
        return true;
    }

    Vector3 m_lastPos = Vector3.zero;
    float m_lastOrient;
    bool m_lastReachDest;
    int m_lastMovemntModeIndex = -1;

    /// <returns>
    /// True: broadcast to other clients.
    /// False: don't broadcast message.
    /// </returns>
    public override bool OnSerialize(ref QuickVarList data)
    {
        Vector3 curpos = owner.Position;
        Vector3 curdest = destination;
        // The first int already in data is taken as the current movement-mode index and compared
        // with the one last broadcast.
        int modeIndex = data.ReadNextInt32();
        data.AddFloat(curpos.x);
        data.AddFloat(curpos.y);
        data.AddFloat(curpos.z);
        data.AddFloat(owner.Orient);
        // Position and orientation are written even when nothing changed; false only suppresses
        // the broadcast. The position test compares squared distance with 0.01, which means a move
        // of 0.1 units.
        if ((m_lastPos - curpos).sqrMagnitude <= Precision && FloatEquals(m_lastOrient, owner.Orient) && m_lastReachDest == reachDest 
            && m_lastMovemntModeIndex == modeIndex)
        {
            return false;
        }
        // The remembered values change only on a broadcast, so small drifts add up until they
        // cross the thresholds.
        m_lastPos = curpos;
        m_lastOrient = owner.Orient;
        m_lastReachDest = reachDest;
        m_lastMovemntModeIndex = modeIndex;
        return true;
    }

    public override void OnDeserialize(ref QuickVarList data)
    {
        Vector3 dest = Vector3.zero;
        dest.x = data.ReadNextFloat();
        dest.y = data.ReadNextFloat();
        dest.z = data.ReadNextFloat();
        float orient = data.ReadNextFloat();
        owner.SetOrient(orient, false);

        // Only players can be placed directly; every owner then runs toward the received point
        // through MoveTo.
        if (owner is PlayerEntity)
        {
            //如果偏移比较大，就强制移动过去
            Vector3 dir = owner.Position - dest;
            // In snow scenes the threshold is 10, elsewhere 5.
            if (IsSnow)
            {
                RELOCATE_THRESHOLD = 10.0f;
            }
            else
            {
                RELOCATE_THRESHOLD = 5f;
            }
            // Squared comparison: in a normal scene an offset over 5 units (25 squared) places the
            // owner at dest before the run starts.
            if (dir.sqrMagnitude > RELOCATE_THRESHOLD * RELOCATE_THRESHOLD)
            {
                owner.SetPosition(dest);
            }
        }

        MoveTo(dest);
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    {
        StopMove();
        byte flags = data.ReadNextUInt8();
        // Bit 0 marks a position and bit 1 an orientation, and their fields follow in that order.
        if ((flags & 0x01) > 0)
        {
            float x = data.ReadNextFloat();
            float y = data.ReadNextFloat();
            float z = data.ReadNextFloat();
            Vector3 pos = PathFindingManager.GetTerrianHeight(new Vector3(x, y, z));
            owner.SetPosition(pos);
        }

        if ((flags & 0x02) > 0)
        {
            float orient = data.ReadNextFloat();
            owner.SetOrient(orient, true);
        }
    }

    public override void OnDeserializeRotate(ref QuickVarList data)
    {
        float x = data.ReadNextFloat();
        float y = data.ReadNextFloat();
        float z = data.ReadNextFloat();
        controller.Rotate(x, y, z);
    }
}
