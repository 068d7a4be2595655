/*
 * Keeps the scene's entities in a map keyed by object ID and builds them from network objects,
 * reusing an idle pooled entity of the same config ID when one exists. Each frame it copies entity
 * positions into a Unity CullingGroup's bounding spheres, so a screen pick only tests spheres the
 * camera can see. A second map holds client-side copies created by ID; IsMainPlayer rejects any ID
 * found there, and PutEntity refuses to pool them. Scene enter and exit events turn the culling
 * group on and off, and exit removes every tracked and pooled entity. Server messages for
 * movement, relocation, rotation and skill actions are routed by object ID to the matching entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EntityManager : ManagerTemplate<EntityManager>
{
    /// <summary>
    /// Filled only by CreateClientEntityFromNetObject and kept apart from entityMap, so these
    /// entities get no bounding sphere and are never picked.
    /// </summary>
    public static Dictionary<Int64, BaseEntity> clientEntityMap = new Dictionary<Int64, BaseEntity>();
    /// <summary>
    /// AddEntity enqueues to this queue and entityNameQueue in the same call, so their entries line
    /// up pair by pair.
    /// </summary>
    public static Queue<Int64> entityIdQueue = new Queue<Int64>();
    public static Queue<string> entityNameQueue = new Queue<string>();

    //拍卖行的替身和水晶令牌的替身的创建，查询id对象
    public static BaseEntity CreateClientEntityFromNetObject(NetObject netObj)
    {
        // If creation fails, the null result is still stored under the ID, replacing any earlier
        // entity.
        BaseEntity entity = CreateEntityFromNetObject(netObj);
        if (clientEntityMap.ContainsKey(netObj.ID))
        {
            clientEntityMap[netObj.ID] = entity;
        }
        else
        {
            clientEntityMap.Add(netObj.ID, entity);
        }

        return entity;
    }

    public static BaseEntity GetClientEntity(Int64 id)
    {
        BaseEntity entity;
        // On a miss TryGetValue sets entity to null, so callers get null rather than an exception.
        clientEntityMap.TryGetValue(id, out entity);
        return entity;
    }

    public static bool CheckClientEntity(Int64 id)
    {
        return clientEntityMap.ContainsKey(id);
    }

    static int s_visual_range = 18; 
    /// <summary>
    /// Update clears this list and then removes each key it holds from entityMap and RobotDic.
    /// </summary>
    static List<long> keyToRemove = new List<long>();
    /// <summary>
    /// Main registry; Update walks it in enumeration order to assign bounding-sphere slots 0, 1, 2
    /// and so on.
    /// </summary>
    public static Dictionary<Int64, BaseEntity> entityMap = new Dictionary<Int64, BaseEntity>();
    public static PlayerEntity MainPlayer
    {
        get
        {
            // Looked up on every access, so it is null while the main player's ID is missing from
            // entityMap or maps to something other than a PlayerEntity.
            return GetMainPlayerEntity();
        }
    }

    public static int VISUAL_RANGE
    {
        get { return s_visual_range; }
        // Only an upper clamp: setting 30 stores 18, setting 10 stores 10, and negative values
        // pass through unchanged.
        set { s_visual_range = Math.Min(18, value); }
    }

    public static int EntityCount
    {
        get { return entityMap.Count; }   
    }

    /// <summary>
    /// The culling group holds these arrays from InitManager on, so they are written in place; they
    /// are replaced, twice as long, only when the entities outgrow them (Update).
    /// </summary>
    static BoundingSphere[] boundingSphereBuff = new BoundingSphere[100];
    static int[] visibleIndicesBuff = new int[100];
    /// <summary>
    /// Maps a bounding-sphere slot back to the entity ID that filled it in the last Update.
    /// </summary>
    static Int64[] boundingIndex2ObjID = new Int64[100]; //索引对应的objId
    /// <summary>
    /// Number of slots filled by the last Update; only slots below this are queried for visibility.
    /// </summary>
    static int boundingSphereCount = 0;
    static CullingGroup cullingGroup;

    protected override  void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
        RegisterCustomMessages();

        // Unity returns -1 when no layer has this name.
        s_hidelayer = LayerMask.NameToLayer("HideLayer");


        cullingGroup = new CullingGroup();
        // The culling group keeps this array itself, so later writes to its elements take effect
        // without calling this again.
        cullingGroup.SetBoundingSpheres(boundingSphereBuff);
    }

    static int s_hidelayer;
    public static int HideLayer
    {
        get { return s_hidelayer; }
    }

    public static Dictionary<long, string> GetEntityName()
    {
        Dictionary<long, string> retList = new Dictionary<long, string>();
        var enumerator = entityMap.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // Keys come from entityMap and are unique, so Add cannot collide; an entity without a
            // Name maps to an empty string.
            retList.Add(enumerator.Current.Key, enumerator.Current.Value.NetObject.GetPropString("Name", ""));
        }
        return retList;
    }
    static void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        // PickEntity casts its ray from this camera, so picking needs a scene to have been
        // entered.
        cullingGroup.targetCamera = Camera.main;
        cullingGroup.enabled = true;

    }

    static void OnExitScene(GameEventTypes eventType, QuickVarList args)
    {
        cullingGroup.targetCamera = null;
        cullingGroup.enabled = false;

        // Reset so no stale slot is queried before the next Update refills the buffers.
        boundingSphereCount = 0;

        var enumerator = entityMap.GetEnumerator();

        while (enumerator.MoveNext())
        {
            // Each entity is told to remove itself while the map is being enumerated; the map
            // itself is cleared only after the loop.
            enumerator.Current.Value.Remove(true);
        }
        entityMap.Clear();
        clientEntityMap.Clear();

        // Pooled entities are not in entityMap, so they are removed in their own pass.
        foreach (var entity in entityPool)
        {
            entity.Remove(true);
        }
        entityPool.Clear();
    }

    protected override  void OnDestroy()
    {
        // Releases the culling group's Unity-side resources before the manager goes away.
        cullingGroup.Dispose();

        base.OnDestroy();
    }

    public static BaseEntity CreateEntityFromNetObject(NetObject netObj)
    {

        BaseEntity entity = null;
        // Returns an idle pooled entity with the same config ID, or null if none matches.
        entity = FetchEntity(netObj);

        if (entity != null)
        {
            entity.ReInitEntity(netObj);
        }
        else 
        {
            GameObject gameObject = new GameObject();
            // Null when no entity type is mapped to this config ID.
            Type entityType = EntityDefaultPropManager.GetEntityTypeByConfigID(netObj.ConfigID);
            if (entityType == null) return null;
            // The as-cast gives null when the added component does not derive from BaseEntity.
            entity = gameObject.AddComponent(entityType) as BaseEntity;
            if (entity == null) return null;

            entity.InitEntity(netObj);
        }

        return entity;

    }

    public static void AddRobotToDic(long id, PlayerEntity entity)
    {
        if (RobotDic.ContainsKey(id))
        {
            RobotDic[id] = entity;
            return;
        }
        RobotDic.Add(id, entity);
    }

    public static string GetRobotNameByIndex(int index)
    {
        // Position is 1-based in dictionary enumeration order; past the last robot the name comes
        // from the scene record instead. Example: with 2 robots, index 3 reads row 2, column 3 of
        // "worship_info_rec".
        int i = 1;
        var dicEnumerator = RobotDic.GetEnumerator();
        while(dicEnumerator.MoveNext())
        {
            if(index == i)
            {
                return dicEnumerator.Current.Value.NetObject.GetPropString("Name", "");
            }
            i++;
        }
        return NetObjectManager.Scene.GetRecordValue("worship_info_rec", index - 1, 3).GetString();
    }

    static Dictionary<Int64, PlayerEntity> RobotDic = new Dictionary<Int64, PlayerEntity>();

    public static void AddEntity(BaseEntity entity)
    {
        // Dictionary.Add throws on a duplicate key, so an ID must be removed before it can be
        // added again.
        entityMap.Add(entity.ID, entity);
        entityIdQueue.Enqueue(entity.ID);
        // The entity's NetObject must already be set, since its Name is read here.
        entityNameQueue.Enqueue(entity.NetObject.GetPropString("Name", ""));
    }

    public static void RemoveEntity(Int64 objID)
    {
        BaseEntity entity = null;
        if (entityMap.TryGetValue(objID, out entity))
        {
            entityMap.Remove(entity.ID);
            entity.Remove(true);
        }
    }

    public static BaseEntity GetEntity(Int64 objID)
    {
        BaseEntity entity = null;
        entityMap.TryGetValue(objID, out entity);

        return entity;
    }

   public static T GetEntity<T>(Int64 objID) where T : BaseEntity
    {
        BaseEntity entity = null;
        entityMap.TryGetValue(objID, out entity);

        // The as-cast yields null both on a miss and when the stored entity is not a T.
        return entity as T;
    }

   public static T FindEntity<T>(Func<BaseEntity, bool> findFunc) where T : BaseEntity
   {
       var enumerator = entityMap.GetEnumerator();

       while (enumerator.MoveNext())
       {
           BaseEntity entity = enumerator.Current.Value;
           // Type is checked before the predicate runs, so findFunc only sees T instances; the
           // first match in enumeration order wins.
           if (entity is T)
           {
               if (findFunc(enumerator.Current.Value) == true)
               {
                   return entity as T;
               }
           }
       }

       return null;
   }

   public static int FindEntities<T>(ref List<T> list, Func<BaseEntity, bool> findFunc, int maxCount = 0) where T : BaseEntity
   {
       int count = 0;

       var enumerator = entityMap.GetEnumerator();
       while (enumerator.MoveNext())
       {
           BaseEntity entity = enumerator.Current.Value;
           if (entity is T)
           {
               if (findFunc(enumerator.Current.Value) == true)
               {
                   list.Add(entity as T);
                   // The counter only moves when maxCount is positive, so with the default 0 every
                   // match is appended and the return value stays 0. With maxCount 3 the loop
                   // stops after the third match and returns 3.
                   if (maxCount > 0)
                   {
                       count++;
                       if (count >= maxCount) break;
                   }
               }
           }
       }

       return count;
   }

   public static int FindEntitiesByConfigID<T>(ref List<T> list, int configID, int maxCount = 0) where T : BaseEntity
   {
       // A null list yields 0 without scanning.
       if (list == null) return 0;

       return FindEntities(ref list, (entity) => 
       {
           // Entities without a NetObject never match.
           if (entity.NetObject == null) return false;

           return entity.NetObject.ConfigID == configID;
       }, maxCount);
   }

   public static T FindEntityByConfigID<T>(int configID) where T : BaseEntity
   {
       return FindEntity<T>((entity) => 
       {
           if (entity.NetObject == null) return false;

           return entity.NetObject.ConfigID == configID;
       });
   }

   public static T FindEntityByRguid<T>(long rguid) where T : BaseEntity
   {
       return FindEntity<T>((entity) =>
       {
           if (entity.NetObject == null) return false;

           // The property defaults to 0, so asking for rguid 0 also matches entities with no RGuid
           // set.
           return entity.NetObject.GetPropLong("RGuid", 0) == rguid;
       });
   }

   /// <summary>
   /// Matches are appended; result is not cleared first.
   /// </summary>
   public static void CollectEntities(Func<BaseEntity, bool> collectFunc, ref List<BaseEntity> result)
   {
       var enumerator = entityMap.GetEnumerator();

       while (enumerator.MoveNext())
       {
           BaseEntity entity = enumerator.Current.Value;
           if (collectFunc(entity) == true)
           {
               result.Add(entity);
           }
       }
   }

   /// <summary>
   /// Lets the predicate compare every entity against a fixed reference entity passed through
   /// unchanged.
   /// </summary>
   public delegate bool CollectEntityCallback(BaseEntity thisEntity, BaseEntity otherEntity);
   public static void CollectEntities(CollectEntityCallback collectFunc, BaseEntity thisEnttiy, ref List<BaseEntity> result)
   {
       var enumerator = entityMap.GetEnumerator();

       while (enumerator.MoveNext())
       {
           BaseEntity entity = enumerator.Current.Value;
           if (collectFunc(thisEnttiy, entity) == true)
           {
               result.Add(entity);
           }
       }
   }

   public static bool IsMainPlayer(BaseEntity entity)
   {
       // ID 0 never counts, and a client copy sharing the main player's ID is excluded.
       return entity != null &&
              entity.ID != 0 &&
              entity.ID == NetObjectManager.MainPlayerID &&
              (clientEntityMap.ContainsKey(entity.ID) == false);
   }

   public static bool IsMainPlayer(GameObject entity)
   {
       // Requires the main player to be registered, since MainPlayer is dereferenced directly.
       return MainPlayer.gameObject == entity;
   }
   

    private static PlayerEntity GetMainPlayerEntity()
    {
        return GetEntity<PlayerEntity>(NetObjectManager.MainPlayerID);
    }

    public static BaseEntity PickEntity(Vector3 mousePosition){
        return PickEntity(mousePosition, null);
    }

    static int CullingGroupQueryIndices(bool visible, int[] result, int firstIndex)
    {
        // Writes the matching slot indices to the front of result and returns how many; result
        // must hold boundingSphereCount entries, which Update's resizing keeps true.
        int resultCount = 0;
        for (int i = 0; i < boundingSphereCount; i++)
        {
            if (cullingGroup.IsVisible(i) == visible)
                result[resultCount++] = i;
        }
        return resultCount;
    }

    //选择一个游戏物件
    public static BaseEntity PickEntity(Vector3 mousePosition, Type entityType)
    {

        int count = CullingGroupQueryIndices(true, visibleIndicesBuff, 0);

        Ray ray = cullingGroup.targetCamera.ScreenPointToRay(mousePosition);

        float minDistance = float.MaxValue;

        BaseEntity result = null;
        for (int i = 0; i < count; i++)
        {
            int index = visibleIndicesBuff[i];
            // A slot can name an entity removed since the last Update; the lookup then gives null
            // and the slot is skipped.
            BaseEntity entity = GetEntity(boundingIndex2ObjID[index]);

            if (entity == null) continue;

            // Exact type comparison: subclasses of entityType are rejected.
            if (entityType != null && entity.GetType() != entityType) continue;

            Vector3 p0 = boundingSphereBuff[index].position;
            // Projects the sphere centre onto the ray: vdDot is the distance along the ray to the
            // closest point, and a negative value means the sphere is behind the camera.
            Vector3 v = p0 - ray.origin;
            Vector3 d = ray.direction.normalized;

            var vdDot = Vector3.Dot(v, d);

            if (vdDot < 0)
                continue;

            Vector3 p = ray.origin + d * vdDot;

            // Hit when that closest point lies inside the sphere. Example: origin (0,0,0),
            // direction (0,0,1), centre (0,0,10), radius 2 gives vdDot 10 and distance 0, a hit at
            // 10; the smallest vdDot among hits is returned.
            if (Vector3.Distance(p0, p) < boundingSphereBuff[index].radius)
            {
                if (vdDot < minDistance)
                {
                    minDistance = vdDot;
                    result = entity;
                }
            }
        }

        return result;
    }

    public static void RefreshShadowSettings()
    {
        var enumerator = entityMap.GetEnumerator();

        while (enumerator.MoveNext())
        {
            enumerator.Current.Value.RefreshShadowSettings();
        }
    }

    public static PlayerEntity GetNearestToMainPlayerStatue()
    {
        PlayerEntity nearestStatue = null;
        // Zero stands for "none found yet"; MainPlayer must be non-null once any robot entity is
        // met.
        float statueMinDistance = 0;

        var enumerator = entityMap.GetEnumerator();

        while (enumerator.MoveNext())
        {
            BaseEntity entity = enumerator.Current.Value;
            // Entities flagged as robots are the statues here.
            if (entity is PlayerEntity && ((PlayerEntity)entity).isRobotFlag)
            {
                float distance = Vector3.Distance(MainPlayer.Position, entity.Position);
                if (statueMinDistance == 0 || distance < statueMinDistance)
                {
                    nearestStatue = (PlayerEntity)entity ;
                    statueMinDistance = distance;
                }
            }   
        }

        return nearestStatue;
    }

    static float checkVisiblityTimer = 0;

    void Update()
    {
        Vector3 mainPlayerPos = Vector3.zero;

        // Counts down in seconds; each time it drops below zero it is reset to one second and the
        // main player's position is read.
        checkVisiblityTimer -= Time.deltaTime;

        if (checkVisiblityTimer < 0)
        {
            checkVisiblityTimer = 1.0f;
            if (MainPlayer != null)
                mainPlayerPos = MainPlayer.Position;
        }

        keyToRemove.Clear();
        var enumerator = entityMap.GetEnumerator();        
        int index = 0;

        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<Int64, BaseEntity> kv = enumerator.Current;

                // More entities than slots: the buffers double and the culling group gets the new
                // spheres.
                if (index == boundingSphereBuff.Length)
                {
                    // Example: with 100 slots, the 101st entity reaches index 100 and all three
                    // arrays grow to 200, keeping slot indices aligned across them.
                    Array.Resize(ref boundingSphereBuff, index * 2);
                    Array.Resize(ref visibleIndicesBuff, index * 2);
                    Array.Resize(ref boundingIndex2ObjID, index * 2);
                    // Resize creates a new array, so the culling group must be pointed at it
                    // again.
                    cullingGroup.SetBoundingSpheres(boundingSphereBuff);
                }
                Vector3 pos = kv.Value.Position;
                // The sphere centre is raised one unit above the entity's position.
                boundingSphereBuff[index].position = pos + Vector3.up;

                //塔防机器人的radiu为8， 其余的radiu为2
                if (kv.Value is PlayerEntity && kv.Value.NetObject.GetPropInt("RobotFlag", 0) == (int)ROBOT_FLAG.TOWER_TIMER_ROBOT)
                {
                    boundingSphereBuff[index].radius = 8.0f;
                }
                else
                {
                    boundingSphereBuff[index].radius = 2.0f;
                }

                // Recorded so PickEntity can turn a visible slot back into an entity.
                boundingIndex2ObjID[index] = kv.Key;

                index++;
            }
        }

        int remCount = keyToRemove.Count;
        for (int i = 0; i < remCount; i++)
        {
            entityMap.Remove(keyToRemove[i]);
            if (RobotDic.ContainsKey(keyToRemove[i]) == true)
            {
                RobotDic.Remove(keyToRemove[i]);
            }
        }
        boundingSphereCount = index;
        // Slots at or past index are ignored by the culling group, so leftovers from a larger
        // earlier frame do no harm.
        cullingGroup.SetBoundingSphereCount(index);


        // Trims the pool by at most one entity per frame.
        UpdateEntityPool();
            

    }

    private void EntitysShowPolicy(BaseEntity entity, Vector3 mainPlayerPos, Vector3 entityPos)
    {
        // Beyond the visual range the entity is hidden; inside it, pets of other players and
        // players owning a pet are shown along with that pet.
        if (Vector3.Distance(mainPlayerPos, entityPos) > s_visual_range)
        {

            entity.HideByDistance();
            return;
        }

        PetEntity petentity = null;

        if (isOhterBeauty(entity))
        {
            entity.ShowByDistance();
        }
        else if (!IsMainPlayer(entity) && hasPet(entity, ref petentity))
        {
            petentity.ShowByDistance();
            entity.ShowByDistance();
        }
        else
        {
            entity.ShowByDistance();
        }
    }

    public static bool isOhterBeauty(BaseEntity entity)
    {
        // True only for entities with the "Pet" script whose Master differs, by ordinal
        // comparison, from the main player's Name.
        if (entity.Script != null && entity.Script.Equals("Pet"))
        {
            string petname = entity.NetObject.GetPropString("Master", "");
            return !NetObjectManager.MainPlayer.GetPropString("Name", "").Equals(petname, System.StringComparison.Ordinal);
        }
        return false;
    }

    public static bool hasPet(BaseEntity entity, ref PetEntity petentity)
    {
        if (entity is PlayerEntity)
        {
            // Sets petentity as a side effect, even when it comes back null.
            petentity = (entity as PlayerEntity).GetPetEntity();
            if (petentity != null)
                return true;
        }
        return false;
    }

    public static BaseEntity GetEntityByName(string name)
    {
        // Null or empty names return null at once; otherwise the first entity whose Name equals it
        // exactly is returned.
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        var enumerator = entityMap.GetEnumerator();
        while (enumerator.MoveNext())
        {
            string entityname = enumerator.Current.Value.NetObject.GetPropString("Name", "");
            if (entityname.Equals(name))
            {
                return enumerator.Current.Value;
            }
        }
        return null;
    }

    private void RegisterCustomMessages()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_PLAY_SKILL_ACTION, HandlePlaySkillAction);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_STOP_SKILL_ACTION, HandleStopSkillAction);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_MOVE, HandleMove);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RELOCATE, HandleRelocate); //重定位
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ROTATE, HandleRotate);
    }

    private void HandleMove(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // The leading int is skipped, then the object ID is read; the entity continues reading the
        // rest of the same list by reference.
        varList.ReadNextInt32();
        var entity = GetEntity(varList.ReadNextInt64());
        if (entity != null)
        {
            entity.DeserializeMovement(ref varList);
        }
    }
    //重定位
    private void HandleRelocate(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        varList.ReadNextInt32();
        var entity = GetEntity(varList.ReadNextInt64());
        if (entity != null)
        {
            entity.DeserializeRelocate(ref varList);
        }
    }
    //旋转
    private void HandleRotate(SERVER_CUSTOM_MESSAGE_ENUM msgType , QuickVarList varList)
    {
        print("调用管理旋转的方法");
        varList.ReadNextInt32();
        var entity = GetEntity(varList.ReadNextInt64());
        if (entity != null)
        {
            entity.DeserializeRotate(ref varList);
        }
    }
    private void HandlePlaySkillAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        print("调用管理玩家技能cd的方法");
        // These values are read by fixed position, 1 to 3, rather than sequentially.
        Int64 objID = varList.ReadInt64(1);
        Int32 skillAction = varList.ReadInt32(2);
        Int32 skillCD = varList.ReadInt32(3);


        BaseEntity entity = GetEntity<BaseEntity>(objID);
        if (entity != null)
        {
            entity.PlaySkillAction(skillAction, skillCD);
        }
    }

    private void HandleStopSkillAction(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        Int64 objID = varList.ReadInt64(1);

        BaseEntity entity = GetEntity<BaseEntity>(objID);
        if (entity != null)
        {
            entity.StopSkillAction();
        }
    }


    /// <summary>
    /// Above this many pooled entities, UpdateEntityPool starts discarding the oldest.
    /// </summary>
    const int ENTITY_POOL_COUNT = 5; //BaseEntity池个数  5个  

    static List<BaseEntity> entityPool = new List<BaseEntity>();

    private static BaseEntity FetchEntity(NetObject netObject)
    {
        int configID = netObject.ConfigID;

        for (int i = 0; i < entityPool.Count; i++)
        {
            BaseEntity entity = entityPool[i];

            // Ready == false marks an idle pooled entity; removing it here is safe because the
            // method returns at once.
            if (entity.ConfigID == configID && entity.Ready == false)
            {
                //从池中取出来使用后需要删除剔除池
                entityPool.Remove(entity); 
                return entity;
            }
        }
        return null;
    }

    public static bool PutEntity(BaseEntity entity)
    {
        NetObject netObj = entity.NetObject;
        // Refuses entities without a NetObject or with a config ID of 0 or less; false tells the
        // caller the entity was not kept.
        if(netObj == null || netObj.ConfigID <= 0)
        {
            return false;
        }

        // Client copies are never pooled.
        if(EntityManager.CheckClientEntity(entity.NetObject.ID))
        {
            return false;
        }

        //仅回收NPC和怪物
        if (!netObj.GetPropString("Script", "").Contains("AttackNpc"))
        {
            return false;
        }

        //回收对象
        entityPool.Add(entity);
        return true;
    }

    public static void UpdateEntityPool()
    {
        // One entity per call: a pool of 7 shrinks to 6 and then to 5 over two frames, and if the
        // oldest entry is Ready nothing is removed that frame.
        if (entityPool.Count > ENTITY_POOL_COUNT)
        {
            BaseEntity entity = entityPool[0];

            //未动态分配
            if (entity.Ready == false)
            {
                // Marked Ready first so FetchEntity can no longer hand it out.
                entity.Ready = true;
                entity.Remove(true);

                entityPool.RemoveAt(0); 
            }
        }
    }
}
