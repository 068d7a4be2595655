/*
 * Caches item rows by ID, and can also build an item from a RuleCfg by filling each public
 * ItemMainCfg field from the property with the same name. Reflection drives this, choosing a
 * parser by the field's type. GetKeys and GetData expose the live dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

//tolua_struct
public class ItemMainCfgLoader : ConfigLoaderBase
{

	protected override void OnLoad()
	{
		ReadBinary<ItemMainCfg>("item_main_cfg", OnReadRow);
	}

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    private void OnReadRow(ItemMainCfg row)
    {
        m_data[row.ID] = row;
    }


    public ItemMainCfg GetValue(int item_id)
    {
        ItemMainCfg cfg = null;
        m_data.TryGetValue(item_id, out cfg);
        return cfg;
    }
    public void AddConfigByConfig(RuleCfg ruleCfg)
    {
        // GetFields without flags lists only public fields, so private fields keep their defaults
        // in the new item.
        FieldInfo[] fields = typeof(ItemMainCfg).GetFields();
        ItemMainCfg newcfg = new ItemMainCfg();
        for (int i = 0; i < fields.Length; ++i)
        {
            FieldInfo field = fields[i];
            string propValue = ruleCfg.GetProp(field.Name);
            // A null or empty property leaves the field at its type default, for example 0 for an
            // int.
            if (string.IsNullOrEmpty(propValue))
            {
                continue;
            }
            else
            {
                System.Type type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(newcfg, propValue);
                }
                else if (type == typeof(int))
                {
                    int temp_int = 0;
                    // TryParse writes 0 on failure, so text such as "abc" stores 0 instead of
                    // throwing. The whole-number types parse with the current culture.
                    int.TryParse(propValue, out temp_int);
                    field.SetValue(newcfg, temp_int);
                }
                else if (type == typeof(long))
                {
                    long temp_long = 0;
                    long.TryParse(propValue, out temp_long);
                    field.SetValue(newcfg, temp_long);
                }
                else if (type == typeof(float))
                {
                    float temp_float = 0;
                    // Decimals use the invariant culture, so "1.5" parses as 1.5 whatever the
                    // device locale is.
                    float.TryParse(propValue, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_float);
                    field.SetValue(newcfg, temp_float);
                }
                else if (type == typeof(double))
                {
                    double temp_double = 0;
                    double.TryParse(propValue, NumberStyles.Float, CultureInfo.InvariantCulture, out temp_double);
                    field.SetValue(newcfg, temp_double);
                }
                else if (type == typeof(uint))
                {
                    uint temp_uint = 0;
                    uint.TryParse(propValue, out temp_uint);
                    field.SetValue(newcfg, temp_uint);
                }
                else if (type == typeof(ulong))
                {
                    ulong temp_ulong = 0;
                    ulong.TryParse(propValue, out temp_ulong);
                    field.SetValue(newcfg, temp_ulong);
                }
                else if (type == typeof(bool))
                {
                    bool temp_bool = false;
                    // Only "true" or "false", in any letter case, parse; text such as "1" stores
                    // false.
                    bool.TryParse(propValue, out temp_bool);
                    field.SetValue(newcfg, temp_bool);
                }
                else
                {
                    // After this error the field keeps its default and the loop continues.
                    Debug.LogErrorFormat("Unsupported config type {0}", type.ToString());
                }
            }
        }
        // Add throws ArgumentException if an item with this ID is already cached. That includes ID
        // 0 when no ID property was given.
        m_data.Add(newcfg.ID, newcfg);
    }
    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    public Dictionary<int ,ItemMainCfg> GetData()
    {
        return m_data;
    }


	private Dictionary <int, ItemMainCfg> m_data = new Dictionary<int, ItemMainCfg>();
}
