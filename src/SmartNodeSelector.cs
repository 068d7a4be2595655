/*
 * After the interval gate, tries the children in order and succeeds at the first child that
 * succeeds; fails when none succeed.
 */
using UnityEngine;

public class SmartNodeSelector : SmartNodeBase
{
    public override bool OnExecute( SmartArgs args )
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        for (int i = 0; i < childSmartList.Count; ++i)
        {
            if (childSmartList[i].OnExecute(args))
            {
                return true;
            }
        }

        return false;
    }
}
