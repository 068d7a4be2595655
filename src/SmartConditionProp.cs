/*
 * Condition that reads one property from the owner's network object and compares it with a literal
 * or another property. The operator and numeric type come from the XML element. OnLoad fills the
 * four fields before OnExecute uses them, and any not named in the element keep the defaults Equal
 * and Int.
 */
using System.Xml;
using System;
using UnityEngine;
public class SmartConditionProp : SmartConditionBase
{
  public override bool OnLoad(SmartBase parent, XmlElement element)
  {
    if (!base.OnLoad(parent, element)) {
      return false;
    }
    propKey = element.GetAttribute("prop");
    propCompare = element.GetAttribute("compare");
    string type = element.GetAttribute("compare_type");
    if (!string.IsNullOrEmpty(type)) {
      // Enum.Parse is case-sensitive and throws for a name that is not a member, so a misspelled
      // compare_type aborts loading instead of returning false.
      compareType = (SmartPropCompareType)Enum.Parse(typeof(SmartPropCompareType), type);
    }
    string valueType = element.GetAttribute("value_type");
    if (!string.IsNullOrEmpty(valueType)) {
      this.valueType = (SmartPropValueType)Enum.Parse(typeof(SmartPropValueType), valueType);
    }
    return true;
  }
  /// <summary>
  /// Fails when the base check fails or there is no owner or network object. For prop="hp",
  /// compare="max_hp" and compare_type="Less", the Int branch returns true while hp is below
  /// max_hp.
  /// </summary>
  public override bool OnExecute(SmartArgs args)
  {
    if (!base.OnExecute(args)) {
      return false;
    }
    BaseEntity entity = args.Owner;
    if (entity == null) {
      return false;
    }
    NetObject netObject = entity.NetObject;
    if (netObject == null) {
      return false;
    }
    switch (valueType) {
    case SmartPropValueType.Byte:
    {
      byte value = netObject.GetPropByte(propKey, 0);
      byte target = GetPropCompareByte(netObject, propCompare);
      // There is no byte overload, so both bytes widen to int and use the int comparison.
      return CompareValue(value, target, compareType);
    }
    case SmartPropValueType.Int:
    {
      int value = netObject.GetPropInt(propKey, 0);
      int target = GetPropCompareInt(netObject, propCompare);
      return CompareValue(value, target, compareType);
    }
    case SmartPropValueType.Float:
    {
      float value = netObject.GetPropFloat(propKey, 0);
      float target = GetPropCompareFloat(netObject, propCompare);
      return CompareValue(value, target, compareType);
    }
    case SmartPropValueType.Double:
    {
      double value = netObject.GetPropDouble(propKey, 0);
      double target = GetPropCompareDouble(netObject, propCompare);
      return CompareValue(value, target, compareType);
    }
    case SmartPropValueType.Long:
    {
      long value = netObject.GetPropLong(propKey, 0);
      long target = GetPropCompareLong(netObject, propCompare);
      return CompareValue(value, target, compareType);
    }
    // Reached only for a value outside the enum, such as a numeric value_type string, and then the
    // condition passes.
    default:
      return true;
    }
  }
  bool CompareValue(int v1, int v2, SmartPropCompareType type)
  {
    switch (type) {
    case SmartPropCompareType.Equal:
      return v1 == v2;
    case SmartPropCompareType.NotEqual:
      return v1 != v2;
    case SmartPropCompareType.Greater:
      return v1 > v2;
    case SmartPropCompareType.GreaterEqual:
      return v1 >= v2;
    case SmartPropCompareType.Less:
      return v1 < v2;
    case SmartPropCompareType.LessEqual:
      return v1 <= v2;
    }
    // An undefined compare type fails the condition rather than passing it.
    return false;
  }
  /// <summary>
  /// Equality is exact, and a NaN operand makes every operator except NotEqual return false.
  /// </summary>
  bool CompareValue(float v1, float v2, SmartPropCompareType type)
  {
    switch (type) {
    case SmartPropCompareType.Equal:
      return v1 == v2;
    case SmartPropCompareType.NotEqual:
      return v1 != v2;
    case SmartPropCompareType.Greater:
      return v1 > v2;
    case SmartPropCompareType.GreaterEqual:
      return v1 >= v2;
    case SmartPropCompareType.Less:
      return v1 < v2;
    case SmartPropCompareType.LessEqual:
      return v1 <= v2;
    }
    return false;
  }
  bool CompareValue(double v1, double v2, SmartPropCompareType type)
  {
    switch (type) {
    case SmartPropCompareType.Equal:
      return v1 == v2;
    case SmartPropCompareType.NotEqual:
      return v1 != v2;
    case SmartPropCompareType.Greater:
      return v1 > v2;
    case SmartPropCompareType.GreaterEqual:
      return v1 >= v2;
    case SmartPropCompareType.Less:
      return v1 < v2;
    case SmartPropCompareType.LessEqual:
      return v1 <= v2;
    }
    return false;
  }
  bool CompareValue(long v1, long v2, SmartPropCompareType type)
  {
    switch (type) {
    case SmartPropCompareType.Equal:
      return v1 == v2;
    case SmartPropCompareType.NotEqual:
      return v1 != v2;
    case SmartPropCompareType.Greater:
      return v1 > v2;
    case SmartPropCompareType.GreaterEqual:
      return v1 >= v2;
    case SmartPropCompareType.Less:
      return v1 < v2;
    case SmartPropCompareType.LessEqual:
      return v1 <= v2;
    }
    return false;
  }

  /// <summary>
  /// Member names must match the compare_type attribute text exactly.
  /// </summary>
  enum SmartPropCompareType
  {
    Greater,
    GreaterEqual,
    Equal,
    Less,
    LessEqual,
    NotEqual
  }
  enum SmartPropValueType
  {
    Byte,
    Int,
    Float,
    Long,
    Double
  }
  string propKey = string.Empty;
  /// <summary>
  /// Operand text is kept unparsed, and GetPropCompare decides on each execution whether it is a
  /// literal or a property key, so a key's current value is read each time.
  /// </summary>
  string propCompare = string.Empty;
  SmartPropCompareType compareType = SmartPropCompareType.Equal;
  SmartPropValueType valueType = SmartPropValueType.Int;
}
