/*
 * A per-entity controller holds one lazily created instance per movement mode. It routes movement
 * commands, per-frame updates and network serialization to whichever mode is current. SetMode
 * exits the old mode and enters the new one, guarded against re-entry. The mode index is the first
 * int of each serialized movement, so the receiver switches mode before that mode reads its own
 * fields. Ahead of each mode update, the controller also runs a timed rotation of the owner's
 * orientation the short way round.
 */
using UnityEngine;
using UnityEngine.AI;

public class EntityMovementController
{
    BaseEntity owner;
    /// <summary>
    /// Indexed by the MovementMode value cast to int, and sized 7 on the first EnableMode, so mode
    /// values must stay below 7.
    /// </summary>
    EntityMovementBase[] movementModes;

    float srcOrient;
    float dstOrient;
    float rotateBeginTime;
    float rotateSpeed;
    bool rotating;

    bool inModeTransition = false;
    /// <summary>
    /// -1 means no current mode: MoveTo, StopMove and Update then do nothing, and OnSerialize
    /// returns false.
    /// </summary>
    int curMovemntModeIndex = -1;

    UnityEngine.AI.NavMeshAgent navMeshAgent;

    public BaseEntity Owner { get { return this.owner; } }

    /// <summary>
    /// 当前运动模式。
    /// </summary>
    public MovementMode CurrentMode { get { return (MovementMode)curMovemntModeIndex; } }

    public EntityMovementBase entityMovement
    {
        get
        {
            return movementModes[(int)CurrentMode];
        }
    }

    public EntityMovementController(BaseEntity entity)
    {
        this.owner = entity;
    }

    public void EnableMode(MovementMode mode)
    {
        if (movementModes == null)
        {
            movementModes = new EntityMovementBase[7];
        }

        EntityMovementBase movementModeInstance = null;
        switch (mode)
        {
            case MovementMode.Run:
                {
                    if (movementModes[(int)mode] == null)
                    {
                        movementModeInstance = new EntityRunMovement();
                    }
                }
                break;
            case MovementMode.Drop:
                {
                    if (movementModes[(int)mode] == null)
                    {
                        movementModeInstance = new EntityDropMovement();
                    }
                }
                break;
            case MovementMode.Mount:
                {
                    if (movementModes[(int)mode] == null)
                    {
                        movementModeInstance = new EntityMountMovement();
                    }
                }
                break;
            case MovementMode.Jump:
                {
                    if (movementModes[(int)mode] == null)
                    {
                        movementModeInstance = new EntityJumpMovement();
                    }
                }
                break;
            case MovementMode.ServerAction:
                {
                    if (movementModes[(int)mode] == null)
                    {
                        movementModeInstance = new EntityServerActionMovement();
                    }
                }
                break;
            case MovementMode.Rush:
                {
                    if (movementModes[(int)mode] == null)
                    {
                        movementModeInstance = new EntityRushMovement();
                    }
                }
                break;
        }
        // Only an empty slot gets a new instance, which is initialised and enabled. A filled slot
        // keeps its instance and its enabled flag, and a mode without a case here leaves the slot
        // empty.
        if (movementModeInstance != null)
        {
            movementModeInstance.Init(this);
            movementModeInstance.enabled = true;
            movementModes[(int)mode] = movementModeInstance;
        }
    }

    public void DisableMode(MovementMode mode)
    {
        EntityMovementBase movementMode = movementModes[(int)mode];
        if (movementMode == null)
        {
            return;
        }
        // Clears only the flag that ResetToDefaultMode checks; SetMode can still select this mode.
        movementMode.enabled = false;
    }

    public bool SetMode(MovementMode mode)
    {
        int oldIndex = curMovemntModeIndex;
        // Asking for the current mode returns false with no exit or enter.
        if (mode == (MovementMode)oldIndex)
        {
            return false;
        }

        // A SetMode made from inside another mode's OnExit or OnEnter returns false and is
        // dropped.
        if (inModeTransition)
        {
            return false;
        }

        inModeTransition = true;
        if (oldIndex != -1)
        {
            // The old mode exits before the new one is checked, so Max or Invalid leaves no mode
            // active. For example, Jump to Run runs Jump.OnExit (idle animation), then
            // Run.OnEnter.
            movementModes[oldIndex].OnExit();
        }
        if (mode == MovementMode.Max || mode == MovementMode.Invalid)
        {
            curMovemntModeIndex = -1;
            inModeTransition = false;
            return false;
        }
        if (movementModes[(int)mode] == null)
        {
            EnableMode(mode);
        }

        curMovemntModeIndex = (int)mode;
        movementModes[curMovemntModeIndex].OnEnter();
        inModeTransition = false;

        return true;
    }

    /// <summary>
    /// 设置移动附带动作
    /// </summary>
    /// <param name="action"></param>
    public void SetModeAciton(System.Action action)
    {
        if (curMovemntModeIndex == -1)
        {
            return;
        }
        movementModes[curMovemntModeIndex].Action = action;
    }

    /// <summary>
    /// Mount's slot is checked before Mount is set, and Run's before Run. When both are enabled, the
    /// second call leaves Run active.
    /// </summary>
    public void ResetToDefaultMode()
    {
        if (movementModes[(int)MovementMode.Mount] != null
            && movementModes[(int)MovementMode.Mount].enabled)
        {
            SetMode(MovementMode.Mount);
        }
        if (movementModes[(int)MovementMode.Run] != null
            && movementModes[(int)MovementMode.Run].enabled)
        {
            SetMode(MovementMode.Run);
        }
    }

    public void EnableNavmeshAgent()
    {
    }

    public void Teleport(Vector3 position)
    {
        if (navMeshAgent == null)
        {
            owner.transform.position = position;
            return;
        }

        Vector3 currentPosition = owner.Position;
        Vector3 dis = (position - currentPosition);

        // Moves shorter than 3 units (squared length below 9) use the agent's Move; longer ones
        // warp. For example, (2,0,2) has 8 and moves, while (3,0,0) has 9 and warps.
        if (dis.sqrMagnitude < 9)
        {
            navMeshAgent.Move(dis);
        }
        else
        {
            navMeshAgent.Warp(position);
        }
    }

    public void MoveTo(Vector3 dest)
    {
        if (curMovemntModeIndex == -1)
        {
            return; //not init yet...
        }
        movementModes[curMovemntModeIndex].MoveTo(dest);
    }

    public void StopMove()
    {
        if (curMovemntModeIndex == -1)
        {
            return; //not init yet...
        }
        movementModes[curMovemntModeIndex].StopMove();
    }

    public bool OnSerialize(ref QuickVarList data)
    {
        if (curMovemntModeIndex != -1)
        {
            // The mode index goes first, so OnDeserializeMove can switch mode before the mode
            // reads its fields.
            data.AddInt32(curMovemntModeIndex);
            return movementModes[curMovemntModeIndex].OnSerialize(ref data);
        }
        return false;
    }

    public void OnDeserializeMove(ref QuickVarList data)
    {
        // Cancels any rotation in progress, which UpdateRotation would otherwise keep applying
        // over the received orientation.
        StopRotate();

        int index = data.ReadNextInt32();
        // An index equal to the current mode keeps that mode without re-entering it. Max or
        // Invalid leaves no mode, and then the rest of the data is not read.
        SetMode((MovementMode)index);

        if (curMovemntModeIndex != -1)
        {
            movementModes[curMovemntModeIndex].OnDeserialize(ref data);
        }
    }

    public void OnDeserializeMove(ref QuickVarList data, System.Action action)
    {
        StopRotate();

        int index = data.ReadNextInt32();
        SetMode((MovementMode)index);

        if (curMovemntModeIndex != -1)
        {
            movementModes[curMovemntModeIndex].Action = action;
            movementModes[curMovemntModeIndex].OnDeserialize(ref data);
        }
    }

    public void OnDeserializeRelocate(ref QuickVarList data)
    {
        if (curMovemntModeIndex != -1)
        {
            movementModes[curMovemntModeIndex].OnnDeserializeRelocate(ref data);
        }
    }

    public void OnDeserializeRotate(ref QuickVarList data)
    {
        if (curMovemntModeIndex != -1)
        {
            movementModes[curMovemntModeIndex].OnDeserializeRotate(ref data);
        }
    }

    public void Update()
    {
        // Rotation runs before the mode's Update, even when no mode is set.
        UpdateRotation();   //追加一个旋转的功能

        if (curMovemntModeIndex == -1)
        {
            return;
        }
        movementModes[curMovemntModeIndex].Update();
    }

    public void Rotate(float fromOrient, float toOrient, float rotateSpeed)
    {
        if (rotating == false)//Orient属性指的是坐标周的朝向，rotation表示的是实际的朝向
        {
            // Only a fresh rotation snaps to fromOrient; a call during a rotation restarts from
            // fromOrient on the next update.
            Owner.SetOrient(fromOrient, false);
        }
        rotateBeginTime = Time.time;
        srcOrient = fromOrient;
        dstOrient = toOrient;
        this.rotateSpeed = rotateSpeed;
        this.rotating = true;
    }

    void StopRotate()
    {
        rotating = false;
    }

    void UpdateRotation()
    {
        if (!rotating)
        {
            return;
        }
        // Wraps the difference into (-π, π] so the turn goes the short way. For example, from 0.1
        // to 6.2 the raw 6.1 becomes about -0.18.
        float diff = Mathf.Repeat(this.dstOrient - this.srcOrient, Mathf.PI * 2);
        if (diff > Mathf.PI)
        {
            diff -= Mathf.PI * 2;
        }
        // Duration is |diff| / rotateSpeed. For example, π/2 at π rad/s takes 0.5 s; a turn of
        // zero ends at once.
        float time = diff == 0 ? 1f : (Time.time - this.rotateBeginTime) / (Mathf.Abs(diff) / this.rotateSpeed);
        time = Mathf.Clamp01(time);
        if (time >= 1f)
        {
            StopRotate();
        }
        Owner.SetOrient(srcOrient + diff * time, false);//限制方向改变的速度
    }

    /// <summary>
    /// 根据输入位置得到地形高度, 并返回是否采样成功
    /// </summary>
    public static bool SnapTerrain(Vector3 input, float cctRadius, out Vector3 output, float snapDistance = 1f)
    {
        // snapDistance is the sampling range, and the result is whatever
        // PathFindingManager.SamplePosition reports.
        return PathFindingManager.SamplePosition(input, out output, snapDistance);
    }
}

/// <summary>
/// 运动模式，独立于实体类型，独立于运动控制器。
/// </summary>
public abstract class EntityMovementBase
{
    public bool enabled;
    protected EntityMovementController controller;
    protected BaseEntity owner;

    int stepErrorIndex = 0;
    /// <summary>
    /// 移动动作附带执行的动作
    /// </summary>
    public System.Action Action;
    /// <summary>
    /// Holds the animation flag name a mode records while active; EntityMountMovement sets it to
    /// mount and clears it on exit.
    /// </summary>
    public string SetAnimationBoolName = "";
    public abstract void MoveTo(Vector3 dest);

    public abstract void StopMove();
    public abstract void Update();
    public abstract void OnEnter();
    public abstract void OnExit();

    public abstract void OnCharacterControllerHit(ControllerColliderHit hitInfo);

    public abstract bool OnSerialize(ref QuickVarList data);
    public abstract void OnDeserialize(ref QuickVarList data);
    public abstract void OnnDeserializeRelocate(ref QuickVarList data);
    public abstract void OnDeserializeRotate(ref QuickVarList data);

    /// <summary>
    /// Must run before any other call, since controller and owner are null until then; EnableMode
    /// calls it on each new instance.
    /// </summary>
    public virtual void Init(EntityMovementController controller)
    {
        this.controller = controller;
        this.owner = controller.Owner;
        stepErrorIndex = 0;
    }

    protected virtual bool CheckStepDistance(Vector3 hitPositione)
    {
        float dis = Vector3.Distance(owner.Position, hitPositione);
        // Reads the main player's auto-slide setting whatever the owner is. With auto-slide on,
        // hit points closer than 0.1 stop the owner; otherwise the limit is 0.05. Returns true
        // when the step may continue.
        bool autoSlide = EntityManager.MainPlayer.IsAutoSlide;
        if (autoSlide)
        {
            if (dis < 0.1f)
            {
                owner.StopMove();
                return false;
            }
        }
        else if (dis < 0.05f)
        {
            owner.StopMove();
            return false;
        }
        stepErrorIndex = 0;
        return true;
    }

    protected float GetTerrainHeight(float x, float z)
    {
        return owner.transform.position.y;
    }

    /// <summary>
    /// The speed arrives as an int in tenths, so 45 reads as 4.5.
    /// </summary>
    protected float GetMoveSpeed(ref QuickVarList data)
    {
        int speed = data.ReadNextInt32();
        return speed / 10f;
    }
}
