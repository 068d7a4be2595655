/*
 * A condition that reads a round count from the round attribute and passes only when the base
 * checks pass and the args have an owner.
 */
using System.Xml;
using UnityEngine;

public class SmartConditionRoundEnemy : SmartConditionBase
{
    private float roundNumber = 10.0f;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        roundNumber = GameConvert.FloatConvert(element.GetAttribute("round"), 0f);
        // A missing, zero or negative round value falls back to 10.
        if (roundNumber <= 0)
        {
            roundNumber = 10.0f;
        }
        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        if (args.Owner == null)
        {
            return false;
        }
        return true;
    }
}
