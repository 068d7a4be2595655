/*
 * Composite node that runs all of its children a set number of times on each execution.
 */
using System.Xml;

public class SmartNodeLoop : SmartNodeBase
{
  int loop_number = 0;
  public override bool OnLoad(SmartBase parent, XmlElement element)
  {
    if (!base.OnLoad(parent, element)) {
      return false;
    }
    loop_number = GameConvert.IntConvert(element.GetAttribute("loop_number"), 0);
    return true;
  }
  public override bool OnExecute(SmartArgs args)
  {
    if (!base.OnExecute(args)) {
      return false;
    }
    // A loop_number of zero or less fails the node without running any child.
    if (loop_number <= 0) {
      return false;
    }
    // Child results are ignored, so with loop_number 3 and two children there are six child runs
    // and the node returns true.
    for (int i = 0; i < loop_number; ++i) {
      // 遍历所有的孩子
      for (int j = 0; j < childSmartList.Count; ++j) {
        childSmartList[j].OnExecute(args);
      }
    }
    return true;
  }
}
