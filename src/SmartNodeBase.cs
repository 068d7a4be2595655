/*
 * Base for composite nodes. OnLoad turns the name of each non-comment XML child element into a
 * type through SmartUtils and keeps only the children whose own OnLoad succeeds. OnExecute
 * throttles the node with an interval timer stored in the shared SmartArgs. OnEntry and OnLevel
 * forward to every loaded child after the base call.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SmartNodeBase : SmartBase
{
    protected List<SmartBase> childSmartList;

    private string waitTimeKey = string.Empty;
    float intervalTime = 0.0f;
    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        // The key includes this instance's hash code, so several nodes sharing one SmartArgs keep
        // separate timers.
        waitTimeKey = "waitTime" + GetHashCode();

        childSmartList = new List<SmartBase>();
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        intervalTime = GameConvert.FloatConvert(element.GetAttribute("interval"), 0f);

        XmlNode node = element;
        if (node == null)
        {
            return false;
        }

        XmlNodeList nodeList = node.ChildNodes;
        // An element with no child nodes fails to load.
        if (nodeList == null || nodeList.Count <= 0)
        {
            return false;
        }

        for (int i= 0; i < nodeList.Count; ++i)
        {
            XmlNode childElement = nodeList[i];
            if (childElement is XmlComment)
                continue;

            string nodeName = childElement.Name;

            SmartBase childNode = SmartUtils.GetSmartBase(nodeName);
            if(childNode != null && childNode.OnLoad(this, childElement as XmlElement))
            {
                childSmartList.Add(childNode);
            }
        }

        return true;
    }

    public override bool OnExecute( SmartArgs args )
    {
        float wait = args.GetArg(waitTimeKey);
        wait += Time.deltaTime;
        // For example, with an interval of 0.5 and 0.2-second frames, the timer holds 0.2, then
        // 0.4, then 0.6; the third frame passes and the timer resets to 0.
        if(wait <= intervalTime)
        {
            args.SetArg(waitTimeKey, wait);
            return false;
        }
        else
        {
            wait = 0;
            args.SetArg(waitTimeKey, wait);
        }

        if (!base.OnExecute(args))
        {
            return false;
        }
        return true;
    }

    public override void OnEntry( SmartArgs args )
    {
        base.OnEntry(args);
        for (int i = 0; i < childSmartList.Count; ++i)
        {
            childSmartList[i].OnEntry(args);
        }
    }

    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);
        for (int i = 0; i < childSmartList.Count; ++i)
        {
            childSmartList[i].OnLevel(args);
        }
    }
}
