/*
 * Builds, once at manager initialisation, static lookup tables that map integer config IDs to an
 * entity type and to a reflection-based reader of default field values, plus a table of record
 * readers keyed by record name. Callers then ask by config ID for the entity type, one default
 * property, or a default record list. Unknown IDs or names give null. The tables are filled with
 * Dictionary.Add, so an ID repeated across config sources, or a second init, throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/************************************************************************************
	功能: 实体默认属性
***********************************************************************************/
public class EntityDefaultPropManager : ManagerTemplate<EntityDefaultPropManager> 
{
	/// <summary>
	/// ID 0 maps to PlayerEntity. NPC IDs whose script is ClonePlayer also map to PlayerEntity but
	/// get no property reader, so GetDefaultProperty returns null for them.
	/// </summary>
	static Dictionary<int, Type>                    m_entityTypeMap = new Dictionary<int, Type>();
    static Dictionary<int, DefaultPropReader>       m_propReader = new Dictionary<int, DefaultPropReader>();
    static Dictionary<string, DefaultRecReader>     m_recReader = new Dictionary<string, DefaultRecReader>();

    protected override void InitManager()
    {
        //构建实体配置映射表，动态决定实体类型和属性默认值的配置读取方式
        m_entityTypeMap.Add(0, typeof(PlayerEntity));
        //Npc
        var npcCfgLoader = ConfigManager.Get<NpcMianCfgLoader>();
        // One reader serves every NPC ID. It calls GetConfig with the requested ID only at read
        // time, so values come from the loader when read.
        var npcPropReader = DefaultPropReader.Create<NpcMainCfg>(npcCfgLoader.GetConfig);
        foreach (var id in npcCfgLoader.GetKeys())
        {
            //脚本配置不是分身玩家, 就是NPC
            if (npcCfgLoader.GetConfig(id).Script == "ClonePlayer")
                m_entityTypeMap.Add(id, typeof(PlayerEntity));
            else
            {
                m_entityTypeMap.Add(id, typeof(NpcEntity));
                m_propReader.Add(id, npcPropReader);
            }
        }
        //物品
        var itemCfgLoader = ConfigManager.Get<ItemMainCfgLoader>();
        // Item and equipment IDs get a property reader but no entity type entry, so
        // GetEntityTypeByConfigID returns null for them.
        var itemPropReader = DefaultPropReader.Create<ItemMainCfg>(itemCfgLoader.GetValue);
        foreach (int itemID in itemCfgLoader.GetKeys())
            m_propReader.Add(itemID, itemPropReader);
        //装备
        var equipCfgLoader = ConfigManager.Get<EquipMainCfgLoader>();
        var equipPropReader = DefaultPropReader.Create<EquipMainCfg>(equipCfgLoader.GetValue);
        foreach (int equipID in equipCfgLoader.GetKeys())
            m_propReader.Add(equipID, equipPropReader);
        //坐骑
        var mountAttrCfgLoader = ConfigManager.Get<MountAttributeCfgLoader>();
        var mountAttrPropReader = DefaultPropReader.Create<MountAttributeCfg>(mountAttrCfgLoader.GetConfig);
        foreach (var id in mountAttrCfgLoader.GetKeys())
        {
            m_entityTypeMap.Add(id, typeof(MountEntity));
            m_propReader.Add(id, mountAttrPropReader);
        }
        var mountSkinCfgLoader = ConfigManager.Get<MountSkinCfgLoader>();
        var mountSkinPropReader = DefaultPropReader.Create<MountSkinCfg>(mountSkinCfgLoader.GetConfig);
        // Skin IDs share the tables with mount attribute IDs, so an ID present in both loaders
        // makes Add throw.
        foreach (var id in mountSkinCfgLoader.GetKeys())
        {
            m_entityTypeMap.Add(id, typeof(MountEntity));
            m_propReader.Add(id, mountSkinPropReader);
        }
        //龙宠
        var dragonCfgLoader = ConfigManager.Get<DragonMainCfgLoader>();
        var dragonPropReader = DefaultPropReader.Create<DragonMainCfg>(dragonCfgLoader.GetConfig);
        foreach (var id in dragonCfgLoader.GetKeys())
        {
            m_entityTypeMap.Add(id, typeof(PetEntity));
            m_propReader.Add(id, dragonPropReader);
        }
        //经脉
        var comboSkillRecReader = DefaultRecReader.Create(ConfigManager.Get<ComboSkillRecLoader>().GetConfig);
        // Record readers are keyed by record name, not by config ID.
        m_recReader.Add("combo_skill_rec",comboSkillRecReader);
    }

    /// <summary>
    /// 根据配置ID 读取默认记录列表
    /// </summary>
    static public List<List<Variant>> GetDefaultRecord(string recordName, int id)
    {
        // For a known name, the ID is passed on as a decimal string, e.g. 1001 becomes "1001".
        if (!m_recReader.TryGetValue(recordName, out var reader))
            return null;
        else
            return reader.ReadRecord(id.ToString());                
    }

    /// <summary>
    /// 根据配置ID 获取实体类型
    /// </summary>
    static public Type GetEntityTypeByConfigID(int configID)
    {
        Type type = null;
        m_entityTypeMap.TryGetValue(configID, out type);
        return type;
    }

    /// <summary>
    /// 通过配置属性读取器， 获取实体属性配置， 一定要保证 Config 对应属性名是Name
    /// 简单理解， 输入（配置ID=1，属性名="Name") ， 输出 = ConfigManager获得的1号配置的Name值
    /// </summary>
    static public object GetDefaultProperty(int configID, string propName)
    {
        // The reader stays null when the ID was never registered.
        DefaultPropReader reader = null;
        m_propReader.TryGetValue(configID, out reader);
        if (reader == null)
            return null;
        else
            return reader.ReadProperty(configID, propName);
    }

    /// <summary>
    /// 配置属性读取器
    /// </summary>
    private class DefaultPropReader
    {
        /// <summary>
        /// The getter is stored as an untyped Delegate so one class can wrap getters for any config
        /// type, and it is called through DynamicInvoke.
        /// </summary>
        private Delegate m_configGetter = null;
        private Dictionary<string, RuntimeFieldHandle> m_fields = new Dictionary<string, RuntimeFieldHandle>();

        static public DefaultPropReader Create<T>(Func<int, T> configGetter)
        {
            var reader = new DefaultPropReader();
            // Combining a single delegate returns that same delegate.
            reader.m_configGetter = Delegate.Combine(configGetter);
            // GetFields with no flags lists only public instance and static fields, so config
            // properties cannot be read. Lookups use the exact, case-sensitive field name.
            foreach (var field in typeof(T).GetFields())
                reader.m_fields.Add(field.Name, field.FieldHandle);

            return reader;
        }

        public object ReadProperty(int configID, string propName)
        {
            // DynamicInvoke boxes the ID. An exception thrown by the getter arrives wrapped in
            // TargetInvocationException.
            object config = m_configGetter.DynamicInvoke(configID);
            if (config == null)
                return null;
            RuntimeFieldHandle field;
            if (!m_fields.TryGetValue(propName, out field))
                return null;
            // E.g. configID 1 and "Name": the getter returns config 1, and the stored handle is
            // turned back into a FieldInfo whose value is read from that object.
            return FieldInfo.GetFieldFromHandle(field).GetValue(config);
        }
    }

    /// <summary>
    /// Thin wrapper that passes a string ID straight to a record getter, without reflection.
    /// </summary>
    private class DefaultRecReader
    {
        Func<string, List<List<Variant>>> m_configGetter;

        static public DefaultRecReader Create(Func<string, List<List<Variant>>> configGetter)
        {
            var reader = new DefaultRecReader();
            reader.m_configGetter = configGetter;
            return reader;
        }

        public List<List<Variant>> ReadRecord(string configID)
        {
            // Returns whatever the getter yields, including null.
            return m_configGetter(configID);
        }
    }
}
