using System.Xml;
using UnityEngine;

public class SmartConditionSameScene : SmartConditionBase
{
    private string propKey = string.Empty;

    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        propKey = element.GetAttribute("prop");
        return true;
    }

    public override bool OnExecute( SmartArgs args )
    {
        if(!base.OnExecute(args))
        {
            return false;
        }

        BaseEntity entity = args.Owner;
        if(entity == null)
        {
            return false;
        }

        NetObject logicObject = entity.NetObject;
        if(logicObject == null)
        {
            return false;
        }

        // The scene id comes from the owner's property named by the "prop" attribute; a missing
        // property reads as 0.
        int sceneId = logicObject.GetPropInt(propKey, 0);
        int mainSceneId = NetObjectManager.Scene.GetPropInt("SceneID", 0);
        // Passes only when the scene ids match, so a missing property on both sides counts as the
        // same scene and passes.
        if (sceneId != mainSceneId)
            return false;

        return true;
    }
}
