/// <summary>
/// Passes while either input axis reads non-zero; with inverse set, it passes only while both axes
/// read exactly zero. Axes are read on every execute, so nothing carries between calls.
/// </summary>
public class SmartConditionJoyStick : SmartConditionBase
{
    bool isInverse = false;

    #region 成员函数
    /// <summary>
    /// 读取xml文件的数据，来初始化变量
    /// </summary>
    public override bool OnLoad(SmartBase parent, System.Xml.XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }
        // A missing or empty inverse attribute leaves isInverse false.
        string inverseValue = element.GetAttribute("inverse");
        if(!string.IsNullOrEmpty(inverseValue))
            isInverse = GameConvert.BoolConvert(inverseValue);


        return true;
    }

    /// <summary>
    /// 执行
    /// </summary>
    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }
        float h = InputManager.GetAxis(InputManager.horizontalAxisName);
        float v = InputManager.GetAxis(InputManager.verticalAxisName);

        bool isKeyClick = h != 0 || v != 0;

        if (isInverse)
            return !isKeyClick;

        return isKeyClick;
    }
    #endregion


}
