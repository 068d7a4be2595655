using System.Collections.Generic;

/// <summary>
/// Binds properties of a net object: prop_list holds each bound property's latest value, and a
/// change of any of them runs Execution.
/// </summary>
public abstract class PropBindingOperation
{
    protected class BindingPropInfo
    {
        public string prop_name;
        public object prop_value;
    }

    protected List<BindingPropInfo> prop_list = new List<BindingPropInfo>();

    protected PropBindingOperation(NetObject netobj, params string[] propNames)
    {
        foreach (string name in propNames)
        {
            prop_list.Add(new BindingPropInfo { prop_name = name, prop_value = netobj.GetPropertyUnsafe(name).Value });
        }
        netobj.RegisterPropertyChange(OnPropertyChange);
    }

    void OnPropertyChange(NetObject netobj, string propName, Variant oldValue, Variant newValue)
    {
        BindingPropInfo prop = prop_list.Find(p => p.prop_name == propName);
        if (prop != null)
        {
            prop.prop_value = newValue.Value;
            Execution();
        }
    }

    public abstract void Execution();
}
