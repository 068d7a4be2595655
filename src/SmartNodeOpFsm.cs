/*
 * State machine node with one active child at a time. OnEntry selects child 0, OnExecute runs only
 * the active child, and ChangeFSM switches children.
 */
using System.Xml;

public class SmartNodeOpFsm : SmartNodeBase
{
  SmartBase currentActiviChild = null;
  public override bool OnLoad(SmartBase parent, XmlElement element)
  {
    if (!base.OnLoad(parent, element)) {
      return false;
    }
    return true;
  }

  public override void OnEntry(SmartArgs args)
  {
    base.OnEntry(args);
    ChangeFSM(0,args);
  }
  public override bool OnExecute(SmartArgs args)
  {
    if (!base.OnExecute(args)) {
      return false;
    }

    if (currentActiviChild != null) {
      currentActiviChild.OnExecute(args);
    }

    return true;
  }

  /// <summary>
  /// An out-of-range index keeps the current child. Otherwise the previous child gets OnLevel
  /// before the switch, and the new child's OnEntry is not called here.
  /// </summary>
  public void ChangeFSM(int index, SmartArgs args = null)
  {
    if (childSmartList == null || index < 0 || childSmartList.Count <= index) {
      return;
    }
    if (currentActiviChild != null) {
      currentActiviChild.OnLevel(args);
    }
    currentActiviChild = childSmartList[index];
  }
}
