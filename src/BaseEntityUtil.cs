/*
 * Classifies a scene entity into an NPC script type from properties of its networked scene object,
 * and tells whether it is a function NPC. Both methods look the object up by the entity's ID and
 * fall back to a default when the entity or the object is missing.
 */
using UnityEngine;

public static class BaseEntityUtil
{
    public static bool IsMainPlayer(BaseEntity entity)
    {
        return EntityManager.IsMainPlayer(entity);
    }

    public static NPC_SCRIPT_TYPE GetNpcScriptType(BaseEntity entity)
    {
        NPC_SCRIPT_TYPE eNpcScriptType = NPC_SCRIPT_TYPE.DEFAULT_NPC;

        if (entity != null)
        {
            NetObject obj = NetObjectManager.GetSceneObject(entity.ID);
            if (obj == null)
            {
                return eNpcScriptType;
            }

            // The tests below run in order. AttackNpc with BossType 0 and EscortState 0 or less is
            // common, a nonzero BossType makes it a boss, and a positive EscortState makes it an
            // escort. AttackNpc with both set falls through to the function check, which fails for
            // that name, so it stays DEFAULT_NPC.
            string strNpcScriptName = obj.GetPropString("Script", "");
            int ibossType = obj.GetPropInt("BossType", 0);
            int iCompType = obj.GetPropInt("EscortState", 0);
            // attack npc common
            if (strNpcScriptName == "AttackNpc" && ibossType == 0 && iCompType <= 0)
            {
                eNpcScriptType = NPC_SCRIPT_TYPE.ATTACK_NPC_COMMON;
            }
            // attack npc boss
            else if (strNpcScriptName == "AttackNpc" && ibossType != 0 && iCompType <= 0)
            {
                eNpcScriptType = NPC_SCRIPT_TYPE.ATTACK_NPC_BOSS;
            }
            // attack npc comp npc
            else if (strNpcScriptName == "AttackNpc" && ibossType == 0 && iCompType > 0)
            {
                eNpcScriptType = NPC_SCRIPT_TYPE.ESCORT_NPC;
            }
            // func npc
            else if (IsFuncnpcNpc(entity))
            {
                eNpcScriptType = NPC_SCRIPT_TYPE.FUNCTION_NPC;
            }
        }

        return eNpcScriptType;
    }

    public static bool IsFuncnpcNpc(BaseEntity entity)
    {
        bool isFuncNpc = false;
        if (entity != null)
        {
            NetObject obj = NetObjectManager.GetSceneObject(entity.ID);
            if (obj == null)
            {
                return false;
            }
            string strNpcScriptName = obj.GetPropString("Script", "");
            // The match on the three script names is exact and case-sensitive; any other name,
            // including an empty Script property, gives false.
            if (strNpcScriptName == "funcnpc" || strNpcScriptName == "GatherNpc" || strNpcScriptName == "FlowNpc")
            {
                isFuncNpc = true;
            }
        }

        return isFuncNpc;
    }
}
