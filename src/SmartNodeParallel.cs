/*
 * Runs every child each time the interval gate passes, ignores the children's results, and then
 * reports success.
 */
using UnityEngine;

public class SmartNodeParallel : SmartNodeBase
{
    public override bool OnExecute( SmartArgs args )
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        for (int i = 0; i < childSmartList.Count;++i)
        {
            childSmartList[i].OnExecute(args);
        }
        return true;
    }
}
