/*
 * Creates a smart node by reflection from a type name; an unknown name logs an error and returns
 * null.
 */
using System;
using UnityEngine;

public class SmartUtils
{
    public static SmartBase GetSmartBase(string nodeName)
    {
        Type type = Type.GetType(nodeName);
        if (null == type)
        {
            Debug.LogErrorFormat("create smart is error: type[{0}] not find.", nodeName);
            return null;
        }

        return Activator.CreateInstance(type) as SmartBase;
    }
}
