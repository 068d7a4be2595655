/*
 * Moves an entity along a fixed 1.5-second jump arc. The height follows a parabola that rises from
 * the start height and returns to it, while x and z step toward the target at a fixed speed and
 * snap to the NavMesh. OnEnter records the start and plays the jump animation, and MoveTo or a
 * deserialized unfinished jump sets the target and starts Update's motion. When the timer reaches
 * the jump time, the entity is reset, given an idle or dead animation, and placed on the terrain.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 跳跃运动
/// 玩家状态：执行起跳动作，在移动方向上保持速度不变，退出时执行落地动作。
/// </summary>
public class EntityJumpMovement : EntityMovementBase
{
    Vector3 targetPos = Vector3.zero;
    Vector3 startPos = Vector3.zero;

    bool IsFirstReceive = true;
    bool IsReachTarget = true;
    float movespeed = 4f;

    const float gravity = -9.8f;
    const float JumpTime = 1.5f;
    float timer = 0f;

    Vector3 m_lastpos = Vector3.zero;
    int m_lastmoveindex = -1;
    float m_time = 0;

    float radius = 0.1f;
    float maxradius = 0.15f;

    const int Layer = 11;

    bool m_lastReach = false;
    float m_lastorient = 0;

    RaycastHit hit;

    public override void MoveTo(Vector3 dest)
    {
        // The timer is reset only in OnEnter, so the arc is timed from entering the mode; a later
        // MoveTo changes only the horizontal target.
        IsReachTarget = false;
        targetPos = dest;
        m_time = timer;
    }

    public override void OnCharacterControllerHit(ControllerColliderHit hitInfo) { }

    public override void OnDeserialize(ref QuickVarList data)
    {
        Vector3 pos = Vector3.zero;
        pos.x = data.ReadNextFloat();
        pos.y = data.ReadNextFloat();
        pos.z = data.ReadNextFloat();
        float orient = data.ReadNextFloat();
        bool isover = data.ReadNextBool();

        // A finished jump reported by the sender just sets the flag, which stops Update without
        // the landing steps. An unfinished one retargets the horizontal motion and applies the
        // sent orientation.
        IsReachTarget = isover;
        if (!IsReachTarget)
        {
            MoveTo(pos);
            owner.SetOrient(orient, false);
        }
        else
        {
            return;
        }
    }

    public override void OnDeserializeRotate(ref QuickVarList data)
    {
        var x = data.ReadNextFloat();
        var y = data.ReadNextFloat();
        var z = data.ReadNextFloat();
        controller.Rotate(x, y, z);
    }

    void SetPosAndOrient(Vector3 pos, float orient)
    {
        owner.SetPosition(pos);
        owner.SetOrient(orient, false);
    }

    public override void OnEnter()
    {
        IsReachTarget = true;
        timer = 0;
        startPos = owner.Position;
        targetPos = owner.Position;
        owner.PlayJumpAnim();
    }

    public override void OnExit()
    {
        StopMove();
    }

    public override void OnnDeserializeRelocate(ref QuickVarList data)
    {
        StopMove();

        byte flag = data.ReadNextUInt8();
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

    bool FloatEquals(float f1, float f2)
    {
        if (Mathf.Abs(f1 - f2) > 0.01f)
        {
            return false;
        }
        return true;
    }

    public override bool OnSerialize(ref QuickVarList data)
    {
        Vector3 pos = owner.Position;       // current position

        int index = data.ReadNextInt32();
        data.AddFloat(pos.x);
        data.AddFloat(pos.y);
        data.AddFloat(pos.z);
        data.AddFloat(owner.Orient);
        data.AddBool(IsReachTarget);

        // Returns false only when the orientation is within 0.01, the reached flag and the int
        // read from data are unchanged, and the position moved less than sqrMagnitude 0.01 (0.1
        // units). The fields are appended either way.
        if (FloatEquals(m_lastorient, owner.Orient) && m_lastReach == IsReachTarget && m_lastmoveindex == index)
        {
            if ((m_lastpos - pos).sqrMagnitude < 0.01f)// 位置没有改变
            {
                return false;
            }
        }

        m_lastorient = owner.Orient;
        m_lastReach = IsReachTarget;
        m_lastmoveindex = index;
        m_lastpos = pos;

        return true;
    }

    public override void StopMove()
    {
        owner.PlayIdelAnim();
    }

    public override void Update()
    {
        if (IsReachTarget)
        {
            return;
        }

        timer += Time.deltaTime;
        float Y = GetCurPointY(startPos, timer, JumpTime);

        Vector3 curDir = targetPos - owner.Position;
        curDir.y = 0;
        float distance = curDir.magnitude;
        // The horizontal step is capped at movespeed·deltaTime (4 per second, about 0.067 at 60
        // fps) and at the remaining distance, so it never passes the target.
        distance = Mathf.Min(Time.deltaTime * movespeed, distance);

        Vector3 dir = curDir.normalized;
        Vector3 newpos = owner.Position + dir * distance;
        newpos.y = Y;

        NavMeshHit outhit;
        // Only x and z take a NavMesh sample found within 5 units, and y keeps the arc height.
        // With no sample, the unsnapped position is used.
        if (NavMesh.SamplePosition(newpos, out outhit, 5, NavMesh.AllAreas))
        {
            Vector3 hitpos = outhit.position;
            newpos.x = hitpos.x;
            newpos.z = hitpos.z;
        }

        owner.SetPosition(newpos);

        // The arc ends on time, not on arrival, so x and z may still fall short of the target.
        if (timer >= JumpTime)
        {
            OnReachTargetCallBack();
            return;
        }

        // Ends the jump without the landing animation or terrain snap once the owner is 5 or more
        // units below the start height. For the main player it also reports a fall death.
        if (startPos.y - owner.Position.y >= 5)
        {
            owner.ResetToDefaultMode();
            if (NetObjectManager.IsMainPlayer(owner.NetObject))
            {
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_PLAYER_FALL_DEAD);
            }
            IsReachTarget = true;
        }
    }

    /// <summary>
    /// Returns the owner's position nudged 0.05 along a wall: the normal is turned 90° about Y,
    /// toward the side chosen by the sign of cross(normal, dic).y. When that y is zero, there is no
    /// nudge.
    /// </summary>
    Vector3 JumpAloneWall(Vector3 normal, Vector3 dic)
    {
        Vector3 cross = Vector3.Cross(normal, dic);
        if (Vector3.Dot(normal, dic) == -1)
        {
            dic = Vector3.zero;
        }

        if (cross.y > 0)
        {
            dic = Quaternion.Euler(0, 90, 0) * normal;
        }
        else if (cross.y < 0)
        {
            dic = Quaternion.Euler(0, -90, 0) * normal;
        }
        else
        {
            dic = Vector3.zero;
        }
        return owner.Position + dic * 0.05f;
    }

    Vector3 GetOrient(Vector3 target)
    {
        return (target - owner.Position).normalized;
    }

    bool IsOnGround()
    {
        return PathFindingManager.IsOnGround(owner.Position);
    }

    void OnReachTargetCallBack()
    {
        IsReachTarget = true;
        owner.ResetToDefaultMode();

        StopMove();
        if (owner is PlayerEntity)
        {
            // A player with a nonzero Dead property gets the dead animation instead of idle. The
            // last line snaps the owner to terrain height wherever the arc ended.
            if (owner.NetObject.GetPropInt("Dead", 0) == 0)
            {
                owner.PlayIdelAnim();
            }
            else
            {
                owner.PlayDeadAnim();
            }
        }

        owner.SetPosition(PathFindingManager.GetTerrianHeight(owner.Position));
    }

    void ChangeDrapMoveMode()
    {
        if (owner is PlayerEntity)
        {
            (owner as PlayerEntity).ChangeDropMoveMode();
        }
    }
    #region 抛物线， 跳跃以及移动相同距离的情况
    /// <summary>
    /// Half the time rises and half falls, symmetrically. With 1.5 s, the launch speed v1 is 7.35,
    /// the peak at 0.75 s is start + 2.76, and at 1.5 s the height is back at start.y. A total time
    /// of zero or less returns 0.
    /// </summary>
    float GetCurPointY(Vector3 startpos, float curtime, float totaltime)
    {
        float cury = 0.0f;

        float f1 = gravity * 0.5f;
        float f3 = curtime * curtime;

        float s1 = totaltime / 2;//对称的时间
        float s2 = totaltime / 2;//平分时间

        if (s1 > 0 && s2 > 0)
        {
            float v1 = -gravity * s1;

            if (curtime <= s1)
            {
                cury = startpos.y + v1 * curtime + f1 * f3;
            }
            else
            {
                float time1 = curtime - s1;
                cury = startpos.y + (0 + v1) * s1 / 2 + f1 * time1 * time1;
            }
        }
        return cury;
    }

    /// <summary>
    /// Uses the same height curve as GetCurPointY, with x and z interpolated linearly from start to
    /// end by curtime/totaltime. The y is 0 when totaltime is not positive.
    /// </summary>
    Vector3 GetParabolPoint(Vector3 start, Vector3 end, float curtime, float totaltime)
    {
        Vector3 cur = Vector3.Lerp(start, end, curtime / totaltime);
        cur.y = 0;

        float f1 = gravity * 0.5f;
        float f3 = curtime * curtime;

        float s1 = totaltime / 2;//对称的时间
        float s2 = totaltime - s1;//剩余的时间

        if (s1 > 0 && s2 > 0)
        {
            float v1 = -gravity * s1;

            if (curtime <= s1)
            {
                float cury = start.y + v1 * curtime + f1 * f3;
                cur.y = cury;
            }
            else
            {
                float time1 = curtime - s1;
                float cury = start.y + (0 + v1) * s1 / 2 + f1 * time1 * time1;
                cur.y = cury;
            }
        }
        return cur;
    }
    #endregion
}
