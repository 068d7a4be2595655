/*
 * A condition that holds when the owner is the main player and the configured task id appears in
 * column 0 of some row of its "TaskAccepted" record. OnLoad sets the id. A failed base check, a
 * null owner or any other owner gives false.
 */
using System.Xml;
using UnityEngine;

public class SmartConditionAcceptTask : SmartConditionBase
{
    private int taskID;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        this.taskID = GameConvert.IntConvert(element.GetAttribute("task_id"), 0);

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity baseEntity = args.Owner;

        if (baseEntity == null)
        {
            return false;
        }

        NetObject netObject = baseEntity.NetObject;

        if (!NetObjectUtil.IsMainPlayer(netObject))
        {
            return false;
        }

        int rows = netObject.GetRecordRowNum("TaskAccepted");
        // The loop stops at the first match, so an empty record gives false.
        for (int i = 0; i < rows; ++i)
        {
            int _taskID = netObject.GetRecordValue("TaskAccepted", i, 0).GetInt32();

            if (this.taskID == _taskID)
            {
                return true;
            }
        }

        return false;
    }
}
