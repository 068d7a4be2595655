/*
 * Role selection screen with four fixed slots named role_0 to role_3, filled from the role list
 * passed in Data. SetRoles fills the slots of existing roles, marks the rest empty and previews
 * the last selected role, whose slot index is stored in PlayerPrefs. Clicking a slot either
 * selects an existing role and shows its 3D entity, or opens CreateRolePanel for the first role
 * index not yet used. Enter and delete pass the selected role to NetworkManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ChooseRolePanel : UIBase
{
    private Transform[] m_role_trans;
    private IList<RoleInfo> m_roles;
    private RoleInfo m_selectRole;
    private BaseEntity m_entity;
    private int m_curIndex;
    private const int roleCount = 4;
    private RotationComponent m_rotationcomp;
    private LoginDebutController m_debutController;
    /// <summary>
    /// Maps each slot object's name to its index so a click can be resolved to a slot.
    /// </summary>
    private Dictionary<string, int> m_roleIndexs = new Dictionary<string, int>();
    private RoleKeyCfgLoader m_roleKeyCfgLoader = ConfigManager.Get<RoleKeyCfgLoader>();
    private string lastRoleKey = "LastRole";
    protected override void Init()
    {
        m_role_trans = new Transform[roleCount];
        for (int i = 0; i < roleCount; i++)
        {
            string name = string.Format("role_{0}", i);
            m_role_trans[i] = gameObject.transform.Find(name);
            m_roleIndexs.Add(name, i);
        }
        m_rotationcomp = transform.Find(@"rotation").GetComponent<RotationComponent>();
        // Restores the last selected slot, defaulting to 0; SetRoles lowers it when fewer roles
        // exist.
        m_curIndex = PlayerPrefs.GetInt(lastRoleKey, 0);
    }

    protected override void OnStart()
    {
        // Without a role list in Data, no slot is filled and no role is shown.
        if (Data != null && Data.Length > 0)
        {
            m_roles = Data.GetObject(0) as IList<RoleInfo>;
        }

        if (m_roles != null)
        {
            SetRoles();
        }
    }

    private void ClosePanel()
    {
        NetworkManager.Disconnect();
    }

    /// <summary>
    /// Clicking the current slot does nothing; any other click hides the shown entity and saves the
    /// new index, even when the click leads to role creation.
    /// </summary>
    private void DoSelectOrCreateRole(GameObject child)
    {
        int index = m_roleIndexs[child.name];
        if (m_curIndex == index) return;
        if (m_entity != null)
        {
            m_entity.SetOrient(Vector3.forward, false);
            m_entity.AvatarRoot.gameObject.SetActive(false);
        }

        m_curIndex = index;
        PlayerPrefs.SetInt(lastRoleKey, m_curIndex);
        string[] list = new string[m_roles.Count];


        // An index inside the role list selects that role and returns; otherwise this loop
        // collects every role's RoleIndex for the search below.
        for (int i = 0; i < m_roles.Count; i++)
        {
            if (i == index)
            {
                m_selectRole = m_roles[i];
                SetRoleInfo(index);
                ShowRole(m_selectRole, index);
                return;
            }
            list[i] = m_roles[i].RoleIndex.ToString();
        }

		// Finds the lowest slot number not used as any RoleIndex. Example: roles with RoleIndex 0
		// and 2 send index 1 to creation, whichever empty slot was clicked.
		for (int i = 0; i < roleCount; i++)
		{
			bool have = false;
			for (int j = 0; j < list.Length; j++)
			{
				if (int.Parse(list[j]) == i)
				{
					have = true;
					break;
				}
			}
			if(!have)
			{
				CreateRole(i);
				break;
			}
		}
    }
    private void DoEnterGame()
    {
        NetworkManager.userType = NetworkUserType.EnterGame;
        NetworkManager.ChooseRole(m_selectRole);
    }
    private void DoDelectRole()
    {
        NetworkManager.DeleteRole(m_selectRole.RoleName);
        // The selection is reset to the first slot after a delete is requested.
        m_curIndex = 0;
    }

    private void CreateRole(int roleindex)
    {
        // This panel is closed before CreateRolePanel opens and receives the slot index as its
        // data.
        PanelManager.ClosePanel(@"ChooseRolePanel",true);
        PanelManager.OpenPanel(@"CreateRolePanel", UILAYER.NORMAL,roleindex);
    }

    private void SetRoles()
    {
        int hascount = m_roles.Count;
        // Example: a saved index of 3 with only 2 roles becomes 1, and that value is saved back.
        if (m_curIndex >= hascount)
        {
            m_curIndex = hascount - 1;
            Debug.Log(lastRoleKey + m_curIndex);
            PlayerPrefs.SetInt(lastRoleKey, m_curIndex);
        }
        int maxLv = 0;
        for (int i = 0; i < hascount; i++ )
        {
            var role = m_roles[i];
            
           Dictionary<int, int> dict = PraseRoleInfo(role);
            int level = dict[(int)CreateRoleRule.Lv];
            int key = dict[(int)CreateRoleRule.RoleKey];
            // Roles whose RoleKey has no config are skipped, so their slot is not filled.
            if(m_roleKeyCfgLoader.GetConfig(key) == null)
            {
                continue;
            }
            string name = role.RoleName;
            if(level > maxLv)
            {
                maxLv = level;
            }

			SetPhoto(m_role_trans[i], @"have/role_pic", GetPhoto(role));
			SetObjectActive(m_role_trans[i], @"without", false);
			SetObjectActive(m_role_trans[i], @"have", true);
            SetText(m_role_trans[i], @"have/rolename", name);
            string lv = GameItemUtil.FormatStringByLanguage(GetLanguageText("PanelTextTools_95"), new string[] { level.ToString() });
            SetText(m_role_trans[i], @"have/rolelevel", lv);
            dict.Clear();
        }

        // Slots beyond the role count show the empty-slot view.
        for (int i = hascount; i < roleCount;i++ )
        {
            SetObjectActive(m_role_trans[i], @"without", true);
			SetObjectActive(m_role_trans[i], @"have", false);
        }
        ShowRole(m_roles[m_curIndex], m_curIndex);
    }

    private string GetPhoto(RoleInfo info)
    {
        string roleIcon = "";
        int roleKey = GameItemUtil.GetRoleKey(info);
        RoleKeyCfg cfg = m_roleKeyCfgLoader.GetConfig(roleKey);
        return roleIcon;
    }
    /// <summary>
    /// Hides the previous entity, takes the preloaded entity for the role's RoleKey, applies body
    /// and weapon from the parsed params, highlights the slot and hands the entity to the rotation
    /// control.
    /// </summary>
    private void ShowRole(RoleInfo role, int index)
    {
        LoginDebutController.StopLast();
        if (m_entity != null)
        {
            m_entity.SetOrient(Vector3.forward, false);
            m_entity.AvatarRoot.gameObject.SetActive(false);
        }
        m_selectRole = role;

        Dictionary<int, int> dict = PraseRoleInfo(role);

        int roleKey = dict[(int)CreateRoleRule.RoleKey];
        int body = dict[(int)CreateRoleRule.BodyKey];
        int weapon = dict[(int)CreateRoleRule.WeaponKey];
        m_entity = SceneManager.GetPreLoadEntity(roleKey);
        m_entity.AvatarRoot.gameObject.SetActive(true);
        m_entity.NetObject.SetPropInt("Body", body);
        m_entity.NetObject.SetPropInt("Weapon", weapon);
        
        
        SetRoleInfo(index);
        m_rotationcomp.entity = m_entity;
        if (m_debutController != null)
        {
            m_debutController.Play(SceneManager.mainCamera, m_entity);
        }
    }

    //解析人物数据
    private Dictionary<int, int> PraseRoleInfo(RoleInfo role)
    {
        // RoleParams holds comma-separated key:value pairs; for example "1:5,2:30" gives {1:5,
        // 2:30}. Empty segments are skipped, parts that do not parse become 0, a repeated key
        // makes Add throw, and a segment without a colon makes value[1] throw.
        Dictionary<int, int> info = new Dictionary<int, int>();
        string[] strs = role.RoleParams.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            if (!string.IsNullOrEmpty(strs[i]))
            {
                string[] value = strs[i].Split(':');
                int rulevalue;
                int.TryParse(value[1], out rulevalue);
                int key;
                int.TryParse(value[0], out key);
                info.Add(key, rulevalue);
            }
        }
        return info;
    }

    /// <summary>
    /// Turns on the have/bg highlight only in the slot at roleIndex.
    /// </summary>
    private void SetRoleInfo(int roleIndex)
    {
        for (int i = 0; i < roleCount; i++)
        {
            string childName = string.Format("role_{0}", i);
            if (!string.IsNullOrEmpty(childName))
            {
                GameObject infoBg = GetTargetGameObject(childName).transform.Find("have/bg").gameObject;
                SetObjectActive(infoBg, i == roleIndex);
            }
        }
    }

    public void OnclickEvent(EventTriggerType type, GameObject go)
    {
        // Slot objects go to selection first; the switch then handles the named buttons.
        if (go.name.Contains("role_"))
        {
            DoSelectOrCreateRole(go);
        }
        switch (go.name)
        {
            case "enterGame":
                DoEnterGame();
                break;
            case "delectRole":
                DoDelectRole();
                break;
            case "Esc":
                ClosePanel();
                break;

        }
    }

    /// <summary>
    /// The preview entity is hidden on close so it does not stay visible in the scene.
    /// </summary>
    protected override void OnClose()
    {
        if (m_entity != null)
        {
            m_entity.SetOrient(Vector3.forward, false);
            m_entity.AvatarRoot.gameObject.SetActive(false);
        }
    }
}
