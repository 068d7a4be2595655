/*
 * Holds a skinned mesh's bone names, materials, mesh and extra transform names as an asset, and
 * defines three XML-configured actions built on SmartBase. Each action reads its attributes in
 * OnLoad and acts in OnExecute only when the base call succeeds: one switches the nearest
 * SmartNodeOpFsm ancestor's state, one clears the current buffered behaviour, and one logs a
 * message.
 */
using System.Xml;
using UnityEngine;

public class SkinnedMeshData : ScriptableObject {
  public string[] bones;
  public Material[] materials;
  public Mesh mesh;
  public string[] extraTransformNames;
}
public class SmartActionBase : SmartBase {
}
public class SmartActionChangeFsm : SmartActionBase {
  public override bool OnLoad(SmartBase parent, XmlElement element) {
    if (!base.OnLoad (parent, element))
      return false;
    index = GameConvert.IntConvert (element.GetAttribute ("index"));
    // Any negative parsed value, such as -1, is replaced with 1.
    if (index < 0)
      index = 1;
    return true;
  }
  public override bool OnExecute(SmartArgs args) {
    if (!base.OnExecute (args))
      return false;
    SmartBase smartBase = parentBase;
    // Walks up the Parent chain and stops at the first SmartNodeOpFsm; with no such ancestor
    // nothing changes, yet true is still returned.
    while (smartBase != null) {
      if(smartBase is SmartNodeOpFsm) {
        (smartBase as SmartNodeOpFsm).ChangeFSM (index, args);
        break;
      }
      smartBase = smartBase.Parent;
    }
    return true;
  }
  private int index = -1;
}
public class SmartActionClearBehaviour : SmartActionBase {
  public override bool OnLoad(SmartBase parent, XmlElement element) {
    if (!base.OnLoad (parent, element))
      return false;
    return true;
  }
  public override bool OnExecute(SmartArgs args) {
    if (!base.OnExecute (args))
      return false;
    BehaviorBufferManager.Instance.ClearCurrentBehavior ();
    return true;
  }
}
public class SmartActionDebug : SmartActionBase {
  public override bool OnLoad(SmartBase parent, XmlElement element) {
    if (!base.OnLoad (parent, element))
      return false;
    message = GameConvert.StringConvert (element.GetAttribute ("message"));
    return true;
  }
  public override bool OnExecute(SmartArgs args) {
    if (!base.OnExecute (args))
      return false;
    Debug.Log (message);
    return true;
  }
  private string message = string.Empty;
}
