/*
 * Runs a buffered player action for at most 0.8 seconds after entry. OnEntry records the entry
 * time, stores the argument list and sets Activate. Each OnUpdate then calls OnExecute until the
 * window passes or UseComplete clears Activate. The update after that asks the manager to clear
 * the current behavior.
 */
using UnityEngine;

public class BehaviorBufferBase
{
    protected const float allTime = 0.8f;
    protected BaseEntity Owner;
    protected int priority;
    public bool Activate;
    /// <summary>
    /// 使用前可以修改参数
    /// </summary>
    protected QuickVarList m_param;
    public float enterTime;
    public QuickVarList Param
    {
        get { return m_param; }
        set
        {
            // Replacing the list disposes the previous one, so OnLeave setting Param to null
            // releases the entry arguments.
            if (m_param != null)
                m_param.Dispose();
            m_param = value;
        }
    }

    /// <summary>
    /// 行为管理器初始化后调用
    /// </summary>
    public virtual void OnInit(BaseEntity owner)
    {
        Owner = owner;
        priority = 0;
        Activate = false;
    }

    public virtual bool OnEntry(QuickVarList args)
    {
        enterTime = Time.time;
        Param = args;
        Activate = true;

        return true;
    }

    public virtual void OnLeave()
    {
        Param = null;
    }
    public virtual void OnUpdate()
    {
        if (!Activate)
        {
            MonoBehaviourSingleton<BehaviorBufferManager>.Instance.ClearCurrentBehavior();
            return;
        }

        // For example, if it was entered at 10.0, then at 10.9 the gap of 0.9 exceeds 0.8 and the
        // action completes.
        if (Time.time - enterTime > allTime)
        {
            UseComplete();
            return;
        }
        OnExecute(Param);
    }

    protected void UseComplete()
    {
        Activate = false;
    }
    public virtual void OnExecute(QuickVarList args)
    {

    }

}
