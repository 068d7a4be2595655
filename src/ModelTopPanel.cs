/*
 * Keeps a floating level, name and heart label above player entities while the scene's type passes
 * NetObjectManager.IsFuBen. OnStart labels every ready player. Afterwards, entity created and
 * destroyed events fetch labels from a pool and return them. A server dodge message shows the
 * dodge marker. modelNameDic maps each player's network object to its label. A per-object property
 * callback keeps the hearts, color and follow height current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ModelTopPanel : UIBase
{
    [UIComponentManifestAttribute(typeof(ModelTopPanelManifest))]
    public string paneldata;
    private ModelTopPanelManifest manifest = null;

    /// <summary>
    /// Recycled objects stay as keys with a null value, so lookups test the cell for null.
    /// </summary>
    private Dictionary<NetObject, ModelNameCell> modelNameDic = new Dictionary<NetObject, ModelNameCell>();


    private RoleKeyCfgLoader loader;

    private SceneListCfgLoader sceneLoader;

    private ShopColorCfgLoader colorLoader;

    private HeadHeightCfgLoader headLoader;

    protected override void Init()
    {
        manifest = ReadManifest<ModelTopPanelManifest>(paneldata);
        loader = ConfigManager.Get<RoleKeyCfgLoader>();
        sceneLoader = ConfigManager.Get<SceneListCfgLoader>();
        colorLoader = ConfigManager.Get<ShopColorCfgLoader>();
        headLoader = ConfigManager.Get<HeadHeightCfgLoader>();
    }

    void InitEntity()
    {
        List<BaseEntity> baseEntityList = new List<BaseEntity>();
        EntityManager.FindEntities<BaseEntity>(ref baseEntityList, entity => { return entity.Ready; });
        for(int i=0;i<baseEntityList.Count;++i)
        {
            if(baseEntityList[i] is PlayerEntity)
            {
                AddPlayerName(baseEntityList[i]);
            }
        }
    }

    protected override void OnStart()
    {
        if(IsShowName())
        {
            InitEntity();
        }
    }

    bool IsShowName()
    {
        // A scene with no config shows no labels.
        SceneListCfg config = sceneLoader.GetConfig(NetObjectManager.Scene.ConfigID);
        if(config ==null)
        {
            return false;
        }
        if(NetObjectManager.IsFuBen(config.SceneType))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Computes (MaxHP + MaxHPAdd) * (1 + MaxHPMul), truncated toward zero. For example, 100, 20
    /// and 0.25 give 150.
    /// </summary>
    int CaculateMaxHp(NetObject netoject)
    {
        int maxHp = netoject.GetPropInt("MaxHP", 0);
        int maxAdd = netoject.GetPropInt("MaxHPAdd", 0);
        float maxMul = netoject.GetPropFloat("MaxHPMul", 0f);

        return ((int)((maxHp + maxAdd) * (1 + maxMul)));
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EntityCreated, EntityCreat);
        GameEventManager.RegisterEvent(GameEventTypes.EntityDestroy, EntityDestory);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PLAYER_DODGE, DoDGECallBack);
    }

    void DoDGECallBack(SERVER_CUSTOM_MESSAGE_ENUM type, QuickVarList varlist)
    {
        // Argument 1 is the player's object id. A linear search over the keys finds it. An id with
        // no label, or a recycled null entry, does nothing.
        long id = varlist.GetLong(1);
        NetObject player = null;
        foreach(NetObject netObj in modelNameDic.Keys)
        {
            if(netObj.ID == id)
            {
                player = netObj;
                break;
            }
        }
        if (player != null)
        {
            ModelNameCell cell = null;
            modelNameDic.TryGetValue(player, out cell);
            if (cell != null)
            {
                cell.SetDoDge();
            }
        }
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EntityCreated, EntityCreat);
        GameEventManager.UnregisterEvent(GameEventTypes.EntityDestroy, EntityDestory);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PLAYER_DODGE, DoDGECallBack);
    }

    /// <summary>
    /// Only player entities whose Render property is false get a label here. InitEntity labels
    /// every ready player without this check.
    /// </summary>
    void EntityCreat(GameEventTypes eventType, QuickVarList args)
    {
        if(!IsShowName())
        {
            return;
        }

        BaseEntity entity = args.GetObject(0) as BaseEntity;
        if(entity == null || !(entity is PlayerEntity))
        {
            return;
        }
        if((entity is PlayerEntity) && entity.NetObject.GetPropBool("Render",false) == false)
        {
            AddPlayerName(entity);
        }
    }

    void EntityDestory(GameEventTypes eventType, QuickVarList args)
    {
        BaseEntity entity = args.GetObject(0) as BaseEntity;
        if(entity == null)
        {
            return;
        }
        if(entity is PlayerEntity)
        {
            RecyclePlayerName(entity);
        }
    }

    /// <summary>
    /// 添加实体头顶信息
    /// </summary>
    /// <param name="entity"></param>
    void AddPlayerName(BaseEntity entity)
    {
        // The reset comes before SetMaxHp so the old hearts are gone. The label reads LV., the
        // level, a space and the name, for example LV.12 Hero.
        ModelNameCell cell = manifest.namepool.FetchItem<ModelNameCell>();
        cell.Reset();
        cell.SetEntity(entity);
        SetActive(cell.gameObject, true);
        int level = entity.NetObject.GetPropInt("Level", 0);
        string name = entity.NetObject.GetPropString("Name", "");
        string label = "LV." + level.ToString() + " " + name;

        cell.SetName(label);
        int color = entity.NetObject.GetPropInt("NameColor", 0);
        // When NameColor maps to a color config, the label is rewritten in that color. Otherwise
        // it stays plain.
        ShopColorCfg cfg = colorLoader.GetCfgByColor(color.ToString());
        if(cfg!=null)
        {
            cell.SetColor(label, cfg.ColorValue);
        }

        //血量
        int curHp = entity.NetObject.GetPropInt("HP", 0);
        int maxHp = CaculateMaxHp(entity.NetObject);
        // SetMaxHp must run first, because SetHp uses the heart count it stores.
        cell.SetMaxHp(maxHp);
        cell.SetHp(curHp);

        cell.transform.SetParent(manifest.nameparent, false);
        UIFollowTarget target = cell.Target;
        //修改最外层框
        target.range = manifest.range;
        //修改高度
        SetFollowTarget(entity, target);
        // Adding the same object again replaces its entry.
        if (!modelNameDic.ContainsKey(entity.NetObject))
        {
            modelNameDic.Add(entity.NetObject, cell);
        }
        else
        {
            modelNameDic[entity.NetObject] = cell;
        }
        // RecyclePlayerName unregisters this same callback.
        entity.NetObject.RegisterPropertyChange(PropertyChange);
    }

    /// <summary>
    /// An HP change redraws the hearts, a RoleKey change recomputes the height, and a NameColor
    /// change rebuilds the colored label from the current Level and Name. Other properties,
    /// including MaxHP, Level or Name alone, do nothing.
    /// </summary>
    void PropertyChange(NetObject netObj, string propName, Variant oldVal, Variant newVal)
    {
        ModelNameCell cell;
        modelNameDic.TryGetValue(netObj, out cell);
        if(cell == null)
        {
            return;
        }
        if(propName == "HP")
        {
            int hp = netObj.GetPropInt("HP", 0);
            cell.SetHp(hp);
        }
        else if(propName == "RoleKey")
        {
            ChangeHeight(cell.Entity, cell.Target);
        }
        else if(propName == "NameColor")
        {
            int color= netObj.GetPropInt("NameColor", 0);
            ShopColorCfg cfg = colorLoader.GetCfgByColor(color.ToString());
            if(cfg!=null)
            {
                string label = "LV." + netObj.GetPropInt("Level", 0).ToString() + " " + netObj.GetPropString("Name", "");
                cell.SetColor(label, cfg.ColorValue);
            }
        }
    }

    /// <summary>
    /// The map entry is set to null rather than removed, and then the property callback is dropped.
    /// </summary>
    void RecyclePlayerName(BaseEntity entity)
    {
        ModelNameCell cell;
        if(modelNameDic.TryGetValue(entity.NetObject,out cell))
        {
            manifest.namepool.PutItem<ModelNameCell>(cell.gameObject);
        }
        modelNameDic[entity.NetObject] = null; ;
        entity.NetObject.UnregisterPropertyChange(PropertyChange);
    }

    /// <summary>
    /// 跟随高度计算
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="target"></param>
    void SetFollowTarget(BaseEntity entity, UIFollowTarget target)
    {
        if(entity is PlayerEntity)
        {
            float height = 0f;
            int rolekey = entity.NetObject.GetPropInt("RoleKey", 0);

            RoleKeyCfg config = loader.GetConfig(rolekey);
            if (config != null)
            {
                height = config.ModelHeight;
            }
            GameObject pivot = new GameObject("pivot");
            pivot.transform.SetParent(entity.AvatarModel);
            SceneListCfg sceneconfig = sceneLoader.GetConfig(NetObjectManager.Scene.ConfigID);
            if(sceneconfig!=null)
            {
                if(sceneconfig.SceneType == (int)SceneType.SCENE_LOGIC_TYPE_SNOW)
                {
                    height += 0.5f;
                }
            }
            pivot.transform.localPosition = new Vector3(0f, height, 0f);
            target.FollowTransform(pivot.transform);
            target.offsetPosition = GetOffect(rolekey);
        }
    }

    /// <summary>
    /// The offset comes from the head-height config, keyed by the current scene config id and the
    /// role key.
    /// </summary>
    Vector2 GetOffect(int rolekey)
    {
        int scene = NetObjectManager.Scene.ConfigID;
        return headLoader.GetOffect(scene, rolekey);
    }
    
    /// <summary>
    /// Moves the existing pivot, or makes one if it is missing, using the same height rule as
    /// SetFollowTarget. Only the height changes; offsetPosition keeps its value.
    /// </summary>
    void ChangeHeight(BaseEntity entity,UIFollowTarget target)
    {
        if (entity is PlayerEntity)
        {
            float height = 0f;
            int rolekey = entity.NetObject.GetPropInt("RoleKey", 0);
            RoleKeyCfg config = loader.GetConfig(rolekey);
            if (config != null)
            {
                height = config.ModelHeight;
            }
            var trans = entity.AvatarModel.Find("pivot");
            if (trans == null)
            {
                GameObject go = new GameObject("pivot");
                go.transform.SetParent(entity.AvatarModel);
                trans = go.transform;
            }
            SceneListCfg sceneconfig = sceneLoader.GetConfig(NetObjectManager.Scene.ConfigID);
            if (sceneconfig != null)
            {
                if (sceneconfig.SceneType == (int)SceneType.SCENE_LOGIC_TYPE_SNOW)
                {
                    height += 0.5f;
                }
            }
            trans.localPosition = new Vector3(0f, height, 0f);
            target.FollowTransform(trans);
        }
    }
}
