/*
 * Keeps one buffered behavior per type and at most one current behavior. InitManager registers the
 * horse behavior and listens for entity creation, so every behavior is initialized with the main
 * player's entity as owner. The UseBehaviorBuffer overloads wrap a single int or bool into a
 * pooled list, or pass null. The core overload leaves an already-current behavior as it is;
 * otherwise it clears the current behavior and enters the new one. Update drives the current
 * behavior each frame, and the behavior calls ClearCurrentBehavior once it is inactive.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 对玩家的动作进行打断的管理器
/// </summary>
public class BehaviorBufferManager : ManagerTemplate<BehaviorBufferManager>
{
    private Dictionary<BehaviorBufferType, BehaviorBufferBase> BehaviorBufferList = new Dictionary<BehaviorBufferType, BehaviorBufferBase>();
    private BehaviorBufferBase CurrentBehaviorBuffer;
    private float CanBreakTime = 0.2f;

    public BehaviorBufferBase BehaviorBuffer
    {
        get { return CurrentBehaviorBuffer; }
    }
    protected override void InitManager()
    {
        BehaviorBufferList.Add(BehaviorBufferType.Horse, new BehaviorBufferHorse());
        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, OnEntityCraete);
    }

    // 初始化，毕竟需要owner。
    private void OnEntityCraete(GameEventTypes eventType, QuickVarList args)
    {
        BaseEntity owner = (BaseEntity)args.GetObject(0);
        if (owner.ID != NetObjectManager.MainPlayerID )
            return;
        foreach (BehaviorBufferBase item in BehaviorBufferList.Values)
        {
            item.OnInit(owner);
        } 
    }

    public bool UseBehaviorBuffer(BehaviorBufferType type)
    {
        return UseBehaviorBuffer(type, null);
    }
    public bool UseBehaviorBuffer(BehaviorBufferType type, int arg)
    {
        QuickVarList vals = QuickVarList.Get();
        vals.AddInt(arg);
        return UseBehaviorBuffer(type, vals);
    }

    public bool UseBehaviorBuffer(BehaviorBufferType type, bool arg)
    {
        QuickVarList vals = QuickVarList.Get();
        vals.AddBool(arg);
        return UseBehaviorBuffer(type, vals);
    }


    public bool UseBehaviorBuffer(BehaviorBufferType type, QuickVarList args)
    {
        if (!(BehaviorBufferList.ContainsKey(type)))
        {
            Debug.LogErrorFormat("not find this behavior : {0}", type.ToString());
            return false;
        }
        BehaviorBufferBase buffer = BehaviorBufferList[type];
        // Asking again for the current behavior returns true without re-entering it, so its entry
        // time and parameters stay unchanged.
        if (CurrentBehaviorBuffer == buffer)
        {
            return true;
        }
        ClearCurrentBehavior();
        CurrentBehaviorBuffer = buffer;
        if (CurrentBehaviorBuffer == null)
            return false;
        return CurrentBehaviorBuffer.OnEntry(args);
    }

    public bool CanBreakCurrentBehavior()
    {
        if (CurrentBehaviorBuffer == null)
            return true;
        // A behavior can be broken once more than 0.2 s have passed since entry; if it was entered
        // at 5.0, then at 5.1 this returns false.
        return Time.time - CurrentBehaviorBuffer.enterTime > CanBreakTime;
    }
 
    public void ClearCurrentBehavior()
    {
        if (CurrentBehaviorBuffer != null)
        {
            // OnLeave sets Param to null, which disposes the behavior's argument list.
            CurrentBehaviorBuffer.OnLeave();
        }

        CurrentBehaviorBuffer = null;
    }
    private void Update()
    {
        if (CurrentBehaviorBuffer != null)
        {
            CurrentBehaviorBuffer.OnUpdate();
        }
    }
}
