/// <summary>物品操作按钮</summary>
public enum BUTTON_CONTENT
{
    /// <summary>
    /// The enum's default value, 0, is this named None.
    /// </summary>
    None = 0,
    Use = 1,
    Split = 2,
    Sell = 3,
    PutOnSell = 4,
    PutOffSell = 5,
    Compound = 6,
    Equip = 7,
    Unload = 8,
    Intensify = 9,
    PutInto = 10,
    TakeOut = 11,
    Buy = 12,
    Donate = 13,
    Exchange = 14,
    Upgrade = 15,
    Wear = 16,
    Resolve = 17,
    Soul = 18,
    Replace = 19,
    BatchUse = 20,
    Refine = 21,
    Active = 22,
    Destroy = 23,
    /// <summary>
    /// The values run without gaps from 0 to 24.
    /// </summary>
    Inlay = 24,
}

/// <summary>聊天频道</summary>
public enum CHAT_CHANNEL
{
    /// <summary>
    /// None is -1, so default(CHAT_CHANNEL) is Integrated, not None. Total is Integrated's 0: the
    /// list of every channel's lines.
    /// </summary>
    None = -1,
    /// <summary>
    /// Integrated and Total share 0, so a switch cannot list both as cases, and Enum.ToString on 0
    /// may give either name.
    /// </summary>
    Integrated = 0,
    Visualrange = 1,
    Scene = 2,
    Secret = 3,
    Team = 4,
    Friend = 5,
    Gang = 6,
    World = 7,
    TeamInfo = 8,
    System = 9,
    MakeTeam = 10,
    /// <summary>
    /// The highest channel value. None, at -1, is below every real channel.
    /// </summary>
    Paid = 11,
    Total = 0,
}

/// <summary>客户端自定义消息</summary>
public enum CLIENT_CUSTOM_MESSAGE_ENUM
{
    /// <summary>
    /// There is no member at 0, so default(CLIENT_CUSTOM_MESSAGE_ENUM) has no name. Every member
    /// carries an explicit value. A member added without one takes the previous value plus 1, so
    /// one placed right after CLIENT_CUSTOMMSG_CHAT would get 2, the same value as GM.
    /// </summary>
    CLIENT_CUSTOMMSG_CHAT = 1,
    CLIENT_CUSTOMMSG_GM = 2,
    CLIENT_CUSTOMMSG_REQUEST_MOVE = 3,
    CLIENT_CUSTOMMSG_SELECT = 9,
    CLIENT_CUSTOMMSG_OPEN_SERVER_TIME = 13,
    CLIENT_CUSTOMMSG_MOVEITEM = 19,
    CLIENT_CUSTOMMSG_SPLITITEM = 21,
    CLIENT_CUSTOMMSG_LOCKITEM = 23,
    CLIENT_CUSTOMMSG_ARANGEITEM = 24,
    CLIENT_CUSTOMMSG_LEAVE_CLONE_SCENE = 28,
    CLIENT_CUSTOMMSG_NAME_COLOR_BUY = 29,
    CLIENT_CUSTOMMSG_NAME_COLOR_SET = 30,
    CLIENT_CUSTOMMSG_SKIN_BUY = 32,
    CLIENT_CUSTOMMSG_SKIN_PUTON = 33,
    CLIENT_CUSTOMMSG_STORE_BUY = 35,
    CLIENT_CUSTOMMSG_ITEM_BUY = 36,
    CLIENT_CUSTOMMSG_GUIDE_END = 41,
    CLIENT_CUSTOMMSG_QUERY_SERVER_TIME = 56,
    CLIENT_CUSTOMMSG_SAVE_ONESELF = 58,
    CLIENT_CUSTOMMSG_LOGOUT = 59,
    CLIENT_CUSTOMMSG_QUIT_GAME = 64,
    CLIENT_CUSTOMMSG_SIGN_IN = 70,
    CLIENT_CUSTOMMSG_READ_LETTER = 80,
    CLIENT_CUSTOMMSG_DEL_LETTER = 81,
    CLIENT_CUSTOMMSG_GET_LETTER_APPENDIX = 82,
    CLIENT_CUSTOMMSG_DEL_ALL_LETTER = 83,
    CLIENT_CUSTOMMSG_FRIEND = 90,
    CLIENT_CUSTOMMSG_RIDE_MOUNT = 102,
    CLIENT_CUSTOMMSG_CREATE_ROOM = 108,
    CLIENT_CUSTOMMSG_JOIN_ROOM = 109,
    CLIENT_CUSTOMMSG_QUIT_ROOM = 110,
    CLIENT_CUSTOMMSG_REFRESH_ROLEINFO = 111,
    CLIENT_CUSTOMMSG_ROOM_START = 112,
    CLIENT_CUSTOMMSG_KICK_MEMBER = 113,
    CLIENT_CUSTOMMSG_JOIN_WORLD = 120,
    CLIENT_CUSTOMMSG_QUIT_WORLD = 121,
    CLIENT_CUSTOMMSG_USEITEM = 160,
    CLIENT_CUSTOMMSG_USEITEM_AMOUNT = 161,
    CLIENT_CUSTOMMSG_TRIGGER_NPC = 200,
    CLIENT_CUSTOMMSG_TRIGGER_NPC_END = 201,
    CLIENT_CUSTOMMSG_GIFT_GET = 210,
    CLIENT_CUSTOMMSG_SELECT_TARGET = 212,
    CLIENT_CUSTOMMSG_ADVERT_PRIZE = 280,
    CLIENT_CUSTOMMSG_RELIVE = 290,
    CLIENT_CUSTOMMSG_RELIVE_CANCEL = 291,
    /// <summary>
    /// CHAT_CLEAN_SCREEN at 298 and CHAT_CLEAR_SCREEN at 737 are separate values.
    /// </summary>
    CLIENT_CUSTOMMSG_CHAT_CLEAN_SCREEN = 298,
    CLIENT_CUSTOMMSG_CHAT_CHECK_INFO = 299,
    CLIENT_CUSTOMMSG_CHECK_CHAT = 300,
    CLIENT_CUSTOMMSG_SET_CMVRC = 307,
    CLIENT_CUSTOMMSG_PLAYER_BE_DAMAGE = 320,
    CLIENT_CUSTOMMSG_PLAYER_TRIGGER_TRAP = 321,
    CLIENT_CUSTOMMSG_PLAYER_FALL_DEAD = 322,
    CLIENT_CUSTOMMSG_CLONE_FAILURE = 351,
    CLIENT_CUSTOMMSG_ADVERT_REWARD = 352,
    CLIENT_CUSTOMMSG_GET_LEVEL_TOP = 355,
    CLIENT_CUSTOMMSG_GET_ESCAPE_TOP = 356,
    CLIENT_CUSTOMMSG_SWITCH_SCENE = 420,
    CLIENT_CUSTOMMSG_ACHIEVEMENT_PRIZE = 472,
    CLIENT_CUSTOMMSG_GET_RECHARGE_BILL = 547,
    CLIENT_CUSTOMMSG_VERIFY_RECHARGE_BILL = 548,
    CLIENT_CUSTOMMSG_EXCHANGE_GOLD_COIN = 549,
    CLIENT_CUSTOMMSG_REMOVE_IAD = 550,
    CLIENT_CUSTOMMSG_NEW_ACTIVITY_GET_REWARD = 623,
    CLIENT_CUSTOMMSG_AUTO_SELL = 730,
    CLIENT_CUSTOMMSG_CHAT_CLEAR_SCREEN = 737,
    CLIENT_CUSTOMMSG_OTHER_ROLE_INFO = 742,
    /// <summary>
    /// The highest value, 770. The numbers are sparse, so the values cannot be used as indexes.
    /// </summary>
    CLIENT_CUSTOMMSG_CLIENT_GM = 770,
}

/// <summary>颜色</summary>
public enum ColorType
{
    /// <summary>
    /// white is 0, so an unset ColorType reads as white.
    /// </summary>
    white = 0,
    red = 1,
    orange = 2,
    blue = 3,
    black = 4,
    green = 5,
    chocolate = 6,
    purple = 7,
    pink = 8,
}

/// <summary>当前场景</summary>
public enum CurrentScene
{
    /// <summary>
    /// Home, at 0, is the default.
    /// </summary>
    Home = 0,
    Game = 1,
}

/// <summary>登录类型</summary>
public enum E_LOGIN_TYPE
{
    /// <summary>
    /// Values jump from 3 to 11, and no member is 0, so the default value has no name.
    /// </summary>
    LOGIN_ANDROID = 1,
    LOGIN_UC = 2,
    LOGIN_XIANFENG_IOS = 3,
    LOGIN_YSDK_QQ = 11,
    LOGIN_YSDK_WECHAT = 12,
}

/// <summary>容器视图编号</summary>
public enum E_VIEW_ID_DEF
{
    /// <summary>
    /// Ids start at 1, so 0 names no view.
    /// </summary>
    VIEW_ID_TOOL = 1,
    VIEW_ID_EQUIP = 2,
    VIEW_ID_RULE_CONTAINER = 3,
    VIEW_ID_SKILL_CONTAINER = 4,
    VIEW_ID_ATTACK_CONTAINER = 5,
    VIEW_ID_EQUIP_BAG = 6,
    VIEW_ID_JEWEL_BAG = 7,
    VIEW_ID_RUNE_BAG = 8,
    VIEW_ID_PASSIVE_CONTAINER = 9,
    VIEW_ID_SOUL_BOX = 10,
    VIEW_ID_SOUL_BAG = 11,
    VIEW_ID_SURPLUS_BAG = 12,
    VIEW_ID_STAMP_BOX = 13,
    VIEW_ID_STAMP_BAG = 14,
    VIEW_ID_MOUNT_BOX = 15,
    VIEW_ID_PET_BOX = 16,
    VIEW_ID_PET_BAG = 17,
    VIEW_ID_GROWTH_BOX = 18,
    VIEW_ID_TREASURE_BAG = 19,
    VIEW_ID_PET_PASSIVE_CONTAINER = 20,
    VIEW_ID_MOUNT_EQUIP_BOX = 21,
    VIEW_ID_GODBEAST_EQUIP_BAG = 22,
    VIEW_ID_GODBEAST_BAG = 23,
    VIEW_ID_GODBEAST_EQUIP_BOX = 24,
    VIEW_ID_PET_EQUIP_BOX = 25,
    VIEW_ID_STORE = 26,
    VIEW_ID_CROSS_BAG = 27,
    /// <summary>
    /// 28 is one above the highest real id, 27, so a check written as id &lt; VIEW_ID_MAX covers 1
    /// through 27.
    /// </summary>
    VIEW_ID_MAX = 28,
}

/// <summary>机关类型</summary>
public enum FightNpcType
{
    NPC_TYPE_NONE = 0,
    NPC_TYPE_ARROW = 1,
    NPC_TYPE_TRIGGER = 2,
    NPC_TYPE_TRAP = 3,
    NPC_TYPE_GEAR_KNIFE = 4,
    NPC_TYPE_STONE = 5,
    NPC_TYPE_LURK = 6,
    NPC_TYPE_MAZE_LURK = 7,
    NPC_TYPE_SAW = 8,
    NPC_TYPE_GHOST = 9,
    NPC_TYPE_SWAY_KNIFE = 10,
    /// <summary>
    /// Its prefix differs from the others, but it sits in the same sequence at 11.
    /// </summary>
    SCENE_LOGIC_TYPE_FLAME = 11,
    NPC_TYPE_PILLAR = 12,
}

/// <summary>功能机关类型</summary>
public enum FunctionNpcType
{
    /// <summary>
    /// FUNC_NONE at 0 is the default.
    /// </summary>
    FUNC_NONE = 0,
    FUNC_DOOR_SPRING = 1,
    FUNC_SWITCH = 2,
}

/// <summary>游戏事件</summary>
public enum GameEventTypes
{
    /// <summary>
    /// Inavlid is 0, the default. The values run without gaps from 0 to 77, so adding a member in
    /// the middle without a value would shift every later one.
    /// </summary>
    Inavlid = 0,
    ConnectedToServer = 1,
    DisconnectedFromServer = 2,
    ConnectServerFailed = 3,
    EngineLoginSuccess = 4,
    EngineDeclarePropertyTable = 5,
    EngineDeclareRecordTable = 6,
    EngineEnterScene = 7,
    EngineAddSceneObject = 8,
    EngineRemoveSceneObject = 9,
    EngineSetSceneProperty = 10,
    EngineSetObjectProperty = 11,
    EngineCreateView = 12,
    EngineDeleteView = 13,
    EngineSetViewPropery = 14,
    EngineViewAdd = 15,
    EngineViewRemove = 16,
    EngineViewChange = 17,
    EngineRecordAddRow = 18,
    EngineRecordRemoveRow = 19,
    EngineRecordSetValue = 20,
    EngineRecordClear = 21,
    EngineServerCustom = 22,
    EngineRelocate = 23,
    EngineMove = 24,
    EngineMultiMove = 25,
    EngineSetMultiObjectProp = 26,
    EngineAddMultiSceneObject = 27,
    EngineRemoveMultiSceneObject = 28,
    EngineServerErrorCode = 29,
    EngineIdle = 30,
    EngineLoginQueue = 31,
    EngineCpAddSceneObject = 32,
    EngineCpRecordAddRow = 33,
    EngineCpViewAdd = 34,
    EngineCpServerCustom = 35,
    EngineCpMultiMove = 36,
    EngineCpSetMultiObjectProp = 37,
    EngineCpAddMultiSceneObject = 38,
    /// <summary>
    /// The names after this point drop the Engine prefix used by entries 1 to 38.
    /// </summary>
    ExitScene = 39,
    EnterScene = 40,
    ChangeSceneUIControl = 41,
    MainUIReady = 42,
    BeginSkill = 43,
    EndSkill = 44,
    EntityCreated = 45,
    EntityDestroy = 46,
    StartSmart = 47,
    StopSmart = 48,
    CutsceneBegin = 49,
    CutsceneEnd = 50,
    NetViewAdd = 51,
    TaskFinished = 52,
    FakeRuleComplete = 53,
    ChatDatasReady = 54,
    ChatData = 55,
    SystemMessage = 56,
    ChatPlayerInfo = 57,
    ChatClear = 58,
    SkillDamage = 59,
    SkillMiss = 60,
    SkillDizz = 61,
    PlayerAddHp = 62,
    PlayerAddMp = 63,
    PlayerAddExp = 64,
    RedPointRefresh = 65,
    OpenDrug = 66,
    ClosePanelEvent = 67,
    OpenPanelEvent = 68,
    DestroyPanelEvent = 69,
    KillNpc = 70,
    ClickWidget = 71,
    ClientRuleEnd = 72,
    VoiceRecordFinish = 73,
    VoiceRecognizeFinish = 74,
    VoicePlayFinish = 75,
    ReleaseSkill = 76,
    ChangeLanguage = 77,
}

/// <summary>地图格子类型</summary>
public enum GridType
{
    /// <summary>
    /// barrier is 0, so an unset GridType reads as barrier.
    /// </summary>
    barrier = 0,
    trap = 1,
    cliff = 2,
    road = 3,
    trigger = 4,
    snow = 5,
}

/// <summary>全面屏机型</summary>
public enum IphoneType
{
    /// <summary>
    /// Values start at 1, so the default 0 names no model.
    /// </summary>
    iphone_x = 1,
    iphone_xr = 2,
    iphone_xs_max = 3,
}

/// <summary>跳跃状态</summary>
public enum JumpState
{
    /// <summary>
    /// none is 0, the default.
    /// </summary>
    none = 0,
    addpower = 1,
}

/// <summary>语言</summary>
public enum LanguageType
{
    /// <summary>
    /// Chinese is 0, the default.
    /// </summary>
    Chinese = 0,
    English = 1,
    Japanese = 2,
}

/// <summary>潜伏机关状态</summary>
public enum LurkType
{
    /// <summary>
    /// LurkInit is 0, the default.
    /// </summary>
    LurkInit = 0,
    LurkAttack = 1,
}

/// <summary>邮件附件物品</summary>
public struct MailItem
{
    /// <summary>
    /// A struct, so assigning a MailItem copies both fields. A default instance has id 0 and num 0.
    /// </summary>
    public int id;
    public int num;
}
