/*
 * Keeps the client's copy of the server's world and applies each engine message to it. Init points
 * every listed engine event at OnMessage. OnMessage takes the NetReceiver from the event args and
 * decodes ids, config ids and properties into the scene, scene objects and NetViews. It passes
 * record events on to OnRecordMessage. Properties and records are looked up by their int16
 * position in the declared tables, so the declare messages must come before any message that uses
 * them. Adding scene objects also creates EntityManager entities, and EnterScene is raised once
 * the main player's object has been added.
 */
using System.Collections.Generic;

/// <summary>
/// Holds what the server declares and shows: the property and record tables, the scene, its
/// objects (the main player among them) and the views, and applies the server's changes.
/// Properties travel as [int16 count]{int16 table index, value of the declared type}; object 0
/// is the scene.
/// </summary>
public static class NetObjectManager
{
    /// <summary>
    /// Both tables start empty and are replaced whole by each declare message; indexes read later
    /// point into whichever table is current.
    /// </summary>
    static LSPropertyEntry[] s_propTable = new LSPropertyEntry[0];
    static LSRecordTableEntry[] s_recordTable = new LSRecordTableEntry[0];
    /// <summary>
    /// Holds only scene objects, keyed by id; view items live in their NetView and the scene in
    /// Scene, so Find checks all three places.
    /// </summary>
    static Dictionary<long, NetObject> s_objects = new Dictionary<long, NetObject>();
    static Dictionary<int, NetView> s_views = new Dictionary<int, NetView>();
    /// <summary>
    /// Decremented before use and never reset by Clear, so client ids run -1, -2, ... and never
    /// reach the scene's id 0.
    /// </summary>
    static long s_lastClientID;

    /// <summary>
    /// Four of these events, the record ones, have no case in OnMessage's switch and reach
    /// OnRecordMessage through its default branch.
    /// </summary>
    static readonly GameEventTypes[] s_events =
    {
        GameEventTypes.EngineDeclarePropertyTable, GameEventTypes.EngineDeclareRecordTable,
        GameEventTypes.EngineEnterScene, GameEventTypes.EngineAddSceneObject, GameEventTypes.EngineRemoveSceneObject,
        GameEventTypes.EngineSetSceneProperty, GameEventTypes.EngineSetObjectProperty,
        GameEventTypes.EngineCreateView, GameEventTypes.EngineDeleteView, GameEventTypes.EngineSetViewPropery,
        GameEventTypes.EngineViewAdd, GameEventTypes.EngineViewRemove, GameEventTypes.EngineViewChange,
        GameEventTypes.EngineRecordAddRow, GameEventTypes.EngineRecordRemoveRow,
        GameEventTypes.EngineRecordSetValue, GameEventTypes.EngineRecordClear,
    };

    public static NetObject Scene { get; private set; }
    public static long MainPlayerID { get; private set; }
    /// <summary>
    /// Looked up on each access, so it is null until the main player's object has been added and
    /// again after LeaveScene.
    /// </summary>
    public static NetObject MainPlayer { get { return GetSceneObject(MainPlayerID); } }

    public static void Init()
    {
        foreach (GameEventTypes type in s_events)
        {
            // Every event shares one handler; OnMessage tells them apart by its type argument.
            GameEventManager.RegisterEvent(type, OnMessage);
        }
    }

    public static NetObject GetSceneObject(long id)
    {
        NetObject obj;
        // TryGetValue leaves obj null on a miss, so an unknown id gives null instead of throwing.
        s_objects.TryGetValue(id, out obj);
        return obj;
    }

    public static bool IsMainPlayer(NetObject obj)
    {
        return obj != null && obj.ID == MainPlayerID;
    }

    /// <summary>
    /// The current scene's kind from scene_list_cfg; NORMAL without a scene or a config row.
    /// </summary>
    public static SceneType GetCurSceneType()
    {
        SceneListCfg cfg = Scene == null ? null : ConfigManager.Get<SceneListCfgLoader>().GetConfig(Scene.ConfigID);
        return cfg == null ? SceneType.SCENE_LOGIC_TYPE_NORMAL : (SceneType)cfg.SceneType;
    }

    /// <summary>
    /// Every scene but the lobby is an instance (a match).
    /// </summary>
    public static bool IsFuBen(int sceneType) { return sceneType != (int)SceneType.SCENE_LOGIC_TYPE_NORMAL; }
    public static bool IsJumpScene(int sceneType) { return sceneType == (int)SceneType.SCENE_LOGIC_TYPE_JUMP; }
    public static bool IsSawScene(int sceneType) { return sceneType == (int)SceneType.SCENE_LOGIC_TYPE_SAW; }
    public static bool IsBridgeScene(int sceneType) { return sceneType == (int)SceneType.SCENE_LOGIC_TYPE_BRIDGE; }

    public static NetView GetView(E_VIEW_ID_DEF id)
    {
        return GetView((int)id);
    }

    public static NetView GetView(int id)
    {
        NetView view;
        s_views.TryGetValue(id, out view);
        return view;
    }

    /// <summary>
    /// A client-side object (a preview model) with its own negative id.
    /// </summary>
    public static NetObject CreateClientObject(int configID)
    {
        // For example, the first call gives id -1 and the next -2. These objects are not put in
        // s_objects, so Find and GetSceneObject never return them.
        return new NetObject(--s_lastClientID, configID);
    }

    /// <summary>
    /// Forgets the scene, its objects and the views, as before a new login.
    /// </summary>
    public static void Clear()
    {
        LeaveScene();
        s_views.Clear();
        MainPlayerID = 0;
    }

    static void LeaveScene()
    {
        if (Scene != null)
        {
            // Raised before Scene and s_objects are cleared, so ExitScene listeners can still read
            // the old scene.
            GameEventManager.RaiseEvent(GameEventTypes.ExitScene, null);
        }
        Scene = null;
        s_objects.Clear();
    }

    /// <summary>
    /// The scene (id 0), a scene object or an object in a view.
    /// </summary>
    static NetObject Find(long id)
    {
        // Id 0 is the scene, which is held in Scene rather than in s_objects.
        if (id == 0)
            return Scene;
        NetObject obj = GetSceneObject(id);
        foreach (NetView view in s_views.Values)
        {
            // The first match is kept: once obj is set, ?? skips the remaining FindObject calls,
            // so a scene object wins over a view item with the same id.
            obj = obj ?? view.FindObject(id);
        }
        return obj;
    }

    static void ReadProperties(NetReceiver msg, NetObject obj)
    {
        // Example: a count of 2 reads an int16 index then a value, twice; each value's wire type
        // comes from its table entry's PropType.
        int count = msg.ReadInt16();
        for (int i = 0; i < count; i++)
        {
            // An index outside the declared table throws IndexOutOfRangeException, and the rest of
            // the message is not read.
            LSPropertyEntry entry = s_propTable[msg.ReadInt16()];
            obj.SetProperty(entry.PropName, LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)entry.PropType, msg));
        }
    }

    static List<Variant> ReadRow(NetReceiver msg, LSRecordTableEntry record)
    {
        List<Variant> row = new List<Variant>(record.ColumnCount);
        foreach (byte type in record.ColumnTypes)
        {
            // Values are read in ColumnTypes order, one per column, so the row's positions match
            // the record's columns.
            row.Add(LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)type, msg));
        }
        return row;
    }

    static void OnMessage(GameEventTypes type, QuickVarList args)
    {
        NetReceiver msg = args.GetObject(0) as NetReceiver;
        if (msg == null)
            return;
        switch (type)
        {
            case GameEventTypes.EngineDeclarePropertyTable:
            {
                // [int16 count]{string name, byte SC_DATA_TYPE_ENUM}
                LSPropertyEntry[] table = new LSPropertyEntry[msg.ReadInt16()];
                for (int i = 0; i < table.Length; i++)
                {
                    table[i] = new LSPropertyEntry { PropName = msg.ReadString(), PropType = msg.ReadByte() };
                }
                // Assigned only after the loop. A read that throws midway leaves the previous
                // table in use.
                s_propTable = table;
                break;
            }
            case GameEventTypes.EngineDeclareRecordTable:
            {
                // [int16 count]{string name, int16 columns, byte type per column}
                LSRecordTableEntry[] table = new LSRecordTableEntry[msg.ReadInt16()];
                for (int i = 0; i < table.Length; i++)
                {
                    // Read as unsigned, so a record can declare 0 to 65535 columns.
                    table[i] = new LSRecordTableEntry { RecordName = msg.ReadString(), ColumnCount = msg.ReadUInt16() };
                    table[i].ColumnTypes = new byte[table[i].ColumnCount];
                    for (int c = 0; c < table[i].ColumnCount; c++)
                    {
                        table[i].ColumnTypes[c] = msg.ReadByte();
                    }
                }
                s_recordTable = table;
                break;
            }
            case GameEventTypes.EngineEnterScene:
                // [int64 main player id][int32 scene config][properties]; EnterScene is raised when
                // the main player arrives.
                LeaveScene();
                MainPlayerID = msg.ReadObject();
                Scene = new NetObject(0, msg.ReadInt32());
                ReadProperties(msg, Scene);
                break;
            case GameEventTypes.EngineAddSceneObject:
            {
                // [int64 id][int32 config][properties]
                NetObject obj = new NetObject(msg.ReadObject(), msg.ReadInt32());
                ReadProperties(msg, obj);
                // Overwrites any object already held under this id.
                s_objects[obj.ID] = obj;
                // The object's entity, typed by its config ID, exists before EnterScene is raised.
                EntityManager.RemoveEntity(obj.ID);
                BaseEntity entity = EntityManager.CreateEntityFromNetObject(obj);
                if (entity != null)
                    EntityManager.AddEntity(entity);
                // Checked after the entity is added, so EnterScene listeners find the main
                // player's entity.
                if (obj.ID == MainPlayerID)
                {
                    GameEventManager.RaiseEvent(GameEventTypes.EnterScene, null);
                }
                break;
            }
            case GameEventTypes.EngineRemoveSceneObject:
            {
                long id = msg.ReadObject();
                s_objects.Remove(id);
                EntityManager.RemoveEntity(id);
                break;
            }
            case GameEventTypes.EngineSetSceneProperty:
                // Before the first EngineEnterScene, scene properties are dropped unread.
                if (Scene != null)
                    ReadProperties(msg, Scene);
                break;
            case GameEventTypes.EngineSetObjectProperty:
            {
                NetObject obj = Find(msg.ReadObject());
                if (obj != null)
                    ReadProperties(msg, obj);
                break;
            }
            case GameEventTypes.EngineCreateView:
            {
                // [int16 view id][int16 capacity][properties]
                NetView view = new NetView(msg.ReadInt16(), msg.ReadInt16());
                ReadProperties(msg, view);
                // A view re-created with the same id replaces the old instance. Callbacks
                // registered on the old one are not carried over.
                s_views[(int)view.ID] = view;
                break;
            }
            case GameEventTypes.EngineDeleteView:
                s_views.Remove(msg.ReadInt16());
                break;
            case GameEventTypes.EngineSetViewPropery:
            {
                NetView view = GetView(msg.ReadInt16());
                if (view != null)
                    ReadProperties(msg, view);
                break;
            }
            case GameEventTypes.EngineViewAdd:
            {
                // [int16 view id][int16 slot][int64 id][int32 config][properties]
                NetView view = GetView(msg.ReadInt16());
                int index = msg.ReadInt16();
                // The object is built even when the view is unknown, and is then dropped.
                NetObject obj = new NetObject(msg.ReadObject(), msg.ReadInt32());
                ReadProperties(msg, obj);
                if (view != null)
                    view.AddObject(index, obj);
                break;
            }
            case GameEventTypes.EngineViewRemove:
            {
                // [int16 view id][int16 slot]
                NetView view = GetView(msg.ReadInt16());
                if (view != null)
                    view.RemoveObject(msg.ReadInt16());
                break;
            }
            case GameEventTypes.EngineViewChange:
            {
                // [int16 view id][int16 from slot][int16 to slot]
                NetView view = GetView(msg.ReadInt16());
                if (view != null)
                    view.MoveObject(msg.ReadInt16(), msg.ReadInt16());
                break;
            }
            default:
                OnRecordMessage(type, msg);
                break;
        }
    }

    /// <summary>
    /// Record messages start [int64 object][int16 record table index].
    /// </summary>
    static void OnRecordMessage(GameEventTypes type, NetReceiver msg)
    {
        NetObject target = Find(msg.ReadObject());
        // Both header fields are read before the null check, so a bad record index throws even for
        // an unknown target.
        LSRecordTableEntry record = s_recordTable[msg.ReadInt16()];
        if (target == null)
            return;
        switch (type)
        {
            case GameEventTypes.EngineRecordAddRow:
            {
                // [int16 first row, -1 appends][int16 row count]{a value per column}
                int row = msg.ReadInt16();
                int count = msg.ReadInt16();
                for (int i = 0; i < count; i++)
                {
                    // Example: row 2 with count 3 adds at rows 2, 3 and 4. Any negative row passes
                    // -1 for every row, appending each one in turn.
                    target.AddRecordRow(record.RecordName, row < 0 ? -1 : row + i, ReadRow(msg, record));
                }
                break;
            }
            case GameEventTypes.EngineRecordRemoveRow:
                target.RemoveRecordRow(record.RecordName, msg.ReadInt16());
                break;
            case GameEventTypes.EngineRecordSetValue:
            {
                // [int16 row][int16 column][value]
                int row = msg.ReadInt16();
                int column = msg.ReadInt16();
                // The column picks the value's wire type from ColumnTypes. A column outside the
                // record throws before SetRecordValue runs.
                target.SetRecordValue(record.RecordName, row, column, LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)record.ColumnTypes[column], msg));
                break;
            }
            case GameEventTypes.EngineRecordClear:
                target.ClearRecord(record.RecordName);
                break;
        }
    }
}
