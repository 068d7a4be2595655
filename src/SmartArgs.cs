/*
 * Holds an owner entity and a string-keyed table of float values shared across one evaluation of a
 * smart tree.
 */
using System.Collections.Generic;

public class SmartArgs
{
    public BaseEntity Owner
    {
        get;
        set;
    }

    private Dictionary<string, float> argsTable = new Dictionary<string, float>();

    public void SetArg(string key, float val)
    {
        argsTable[key] = val;
    }

    public float GetArg(string key)
    {
        float val;
        // Keys that were never set, or were cleared, read as 0.
        if(!argsTable.TryGetValue(key, out val))
        {
            return 0;
        }
        return val;
    }

    public void ClearArgs()
    {
        argsTable.Clear();
    }
}
