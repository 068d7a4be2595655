/*
 * Base disconnect handler: every hook is empty, Check returns false, and Init sets Priority to 0
 * for subclasses to raise.
 */
using UnityEngine;



public class IDisconnected
{
    public int Priority { get; set; }
	public virtual void Init()
    {
        Priority = 0;
    }

    public virtual bool Check()
    {
        return false;
    }

    public virtual void Entry()
    {

    }

    public virtual void Leave()
    {

    }

    public virtual void Update()
    {
        
    }

}
