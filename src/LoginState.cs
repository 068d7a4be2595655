using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Logs in without a login screen: the first server of the server list, the account and password
/// of the client config. Each role list the server sends while no role request is pending opens
/// ChooseRolePanel with it, or CreateRolePanel when it is empty; the main player entering a scene
/// moves on to WORLD.
/// </summary>
public class LoginState : IState
{
    public void Enter()
    {
        User.server = JsonMapper.ToObject<List<ServerList>>(File.ReadAllText(GameInfoManager.GetAttibute("server_list_local")))[0];
        User.account = GameInfoManager.GetAttibute("account");
        User.password = GameInfoManager.GetAttibute("password");
        GameEventManager.RegisterEvent(GameEventTypes.EngineLoginSuccess, OnRoleList);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        NetworkManager.Connect(User.server.s_ip, int.Parse(User.server.s_port));
    }

    public void Exit()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EngineLoginSuccess, OnRoleList);
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        PanelManager.DestroyPanel("ChooseRolePanel");
        PanelManager.DestroyPanel("CreateRolePanel");
    }

    void OnRoleList(GameEventTypes eventType, QuickVarList args)
    {
        // After a create request the new role enters at once (NetworkManager), a refused one stays.
        if (NetworkManager.userType != NetworkUserType.Login)
            return;
        if (NetworkManager.RoleList.Count == 0)
        {
            PanelManager.OpenPanel("CreateRolePanel");
            return;
        }
        QuickVarList data = QuickVarList.Get();
        data.Add(NetworkManager.RoleList);
        PanelManager.OpenPanel("ChooseRolePanel", UILAYER.NORMAL, data);
    }

    void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        StateControllerManager.ChangeState(StateEnum.WORLD);
    }
}
