/*
 * After the interval gate, runs the children in order and fails at the first child that fails;
 * otherwise succeeds.
 */
using UnityEngine;

public class SmartNodeSequence : SmartNodeBase
{
    public override bool OnExecute( SmartArgs args )
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        for (int i = 0;i < childSmartList.Count;++i)
        {
            if (!childSmartList[i].OnExecute(args))
            {
                return false;
            }
        }
        return true;
    }
}
