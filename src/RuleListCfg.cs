/*
 * Serializable rule-reference configuration: a list of entries for scenes plus four single entries
 * for skill main, action, sphere and other rules, each a name with its rule strings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RuleListCfg
{
	public List<RuleReferenceInfo> SceneRuleList = new List<RuleReferenceInfo>();
	public RuleReferenceInfo SkillMainList = new RuleReferenceInfo();
	public RuleReferenceInfo SkillActionList = new RuleReferenceInfo();
	public RuleReferenceInfo SkillSphereList = new RuleReferenceInfo();
	public RuleReferenceInfo OtherRuleList = new RuleReferenceInfo();
}

[System.Serializable]
public class RuleReferenceInfo
{
    public string Name;
    public List<string> RuleList;
} 
