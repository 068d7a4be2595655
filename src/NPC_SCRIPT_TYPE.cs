/// <summary>
/// NPC kinds by server script (see BaseEntityUtil.GetNpcScriptType).
/// </summary>
public enum NPC_SCRIPT_TYPE
{
    DEFAULT_NPC = 0,
    ATTACK_NPC_COMMON,
    ATTACK_NPC_BOSS,
    ESCORT_NPC,
    FUNCTION_NPC,
}
