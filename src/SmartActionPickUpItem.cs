/*
 * Reads a pick-up radius from the element's "radius" attribute. Execution only passes on the base
 * check's result.
 */
using System.Xml;
using UnityEngine;

public class SmartActionPickUpItem : SmartActionBase
{
    private float radius;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        this.radius = GameConvert.IntConvert(element.GetAttribute("radius"), 0);

        // A converted value of 0 or below, for example from an absent attribute, becomes 10.
        if (this.radius <= 0)
        {
            this.radius = 10;
        }

        return true;
    }

    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        return true;
    }
}
