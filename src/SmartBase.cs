/*
 * Base for loaded script nodes. OnLoad rejects a null element and records the parent. The OnEntry,
 * OnExecute and OnLevel hooks do nothing or succeed by default, so subclasses call base first. The
 * GetPropCompare helpers resolve an operand that may be a number literal or a property key.
 */
using System.Globalization;
using System.Xml;
public class SmartBase 
{
  protected SmartBase parentBase;
  int SmartID;
  public SmartBase Parent
  {
    get { return parentBase; }
  }
  public virtual bool OnLoad(SmartBase parent, XmlElement element)
  {
    if (element == null) {
      return false;
    }
    parentBase = parent;
    return true;
  }

  public virtual void OnEntry(SmartArgs args)
  {

  }
  public virtual bool OnExecute(SmartArgs args)
  {
    return true;
  }
  public virtual void OnLevel(SmartArgs args)
  {

  }
  /// <summary>
  /// A string that parses as a number is used as is. Otherwise it is looked up as a property on the
  /// object, with default 0. So "5" gives 5, and "hp" gives the hp property.
  /// </summary>
  protected long GetPropCompareLong(NetObject netObject, string propCompare)
  {
    long value = 0;
    if (long.TryParse(propCompare, out value)) {
      return value;
    }
    return netObject.GetPropLong(propCompare, 0);
  }
  protected double GetPropCompareDouble(NetObject netObject, string propCompare)
  {
    double value = 0;
    if (double.TryParse(propCompare, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
      return value;
    }
    return netObject.GetPropDouble(propCompare, 0);
  }
  protected float GetPropCompareFloat(NetObject netObject, string propCompare)
  {
    float value = 0;
    if (float.TryParse(propCompare, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
      return value;
    }
    return netObject.GetPropFloat(propCompare, 0);
  }
  protected int GetPropCompareInt(NetObject netObject, string propCompare)
  {
    int value = 0;
    if (int.TryParse(propCompare, out value)) {
      return value;
    }
    return netObject.GetPropInt(propCompare, 0);
  }
  /// <summary>
  /// Text outside the byte range, such as "300", fails to parse and is then treated as a property
  /// key.
  /// </summary>
  protected byte GetPropCompareByte(NetObject netObject, string propCompare)
  {
    byte value = 0;
    if (byte.TryParse(propCompare, out value)) {
      return value;
    }
    return netObject.GetPropByte(propCompare, 0);
  }
}
