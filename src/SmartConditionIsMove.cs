/*
 * A condition that is true while the owner is moving, either by IsMoving or by auto-moving. The
 * "inverse" attribute can flip the answer.
 */
using System.Xml;

public class SmartConditionIsMove : SmartConditionBase
{
    private bool isInverse = false;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        string value = element.GetAttribute("inverse");

        // An absent or empty attribute leaves isInverse false.
        if (!string.IsNullOrEmpty(value))
        {
            isInverse = GameConvert.BoolConvert(value, false);
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        // The owner is not null-checked here.
        bool ret = args.Owner.IsMoving() || args.Owner.IsAutoMoving;

        if (isInverse)
        {
            return !ret;
        }
        return ret;
    }
}
