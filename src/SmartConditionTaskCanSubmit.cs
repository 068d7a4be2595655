/*
 * A condition that passes only for the main player, when the TaskAccepted record has a row whose
 * first column equals the configured task_id and whose column 7 equals 1. It scans the rows in
 * order and returns at the first match.
 */
using System.Xml;

public class SmartConditionTaskCanSubmit : SmartConditionBase
{
    private int taskID;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        taskID = GameConvert.IntConvert(element.GetAttribute("task_id"), 0);
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity entity = args.Owner;
        if (entity == null)
        {
            return false;
        }

        NetObject logicObject = entity.NetObject;
        if (!NetObjectUtil.IsMainPlayer(logicObject))
        {
            return false;
        }

        // Column 0 holds the task id and column 7 the submit flag, and only the value 1 counts as
        // submittable.
        int rows = logicObject.GetRecordRowNum("TaskAccepted");
        for (int i = 0;i < rows; ++i)
        {
            int taskid = logicObject.GetRecordValue("TaskAccepted", i, 0).GetInt32();
            int canSubmit = logicObject.GetRecordValue("TaskAccepted", i, 7).GetInt32();
            if(taskID == taskid && canSubmit == 1)
            {
                return true;
            }
        }

        return false;
    }
}
