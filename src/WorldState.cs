/// <summary>
/// Follows the scene the server puts the main player in: the lobby shows HobbyPanel and the city
/// chat strip, a match scene FightGamePanel, ModelTopPanel and the scene chat strip. Panels of
/// the scene left are destroyed, as they hold the main player object of that scene.
/// </summary>
public class WorldState : IState
{
    static readonly string[] s_lobbyPanels = { "HobbyPanel", "CityChatUIPanel" };
    static readonly string[] s_matchPanels = { "FightGamePanel", "ModelTopPanel", "WorldChatUIPanel" };
    /// <summary>Opened by the match itself (stage tips, result, rewards), closed with it.</summary>
    static readonly string[] s_matchResultPanels = { "CarnetTipPanel", "SettlePanel", "GetItemPanel" };

    public void Enter()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        OnEnterScene(GameEventTypes.EnterScene, null);
    }

    public void Exit()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        Close(s_lobbyPanels);
        Close(s_matchPanels);
        Close(s_matchResultPanels);
    }

    void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        bool match = NetObjectManager.IsFuBen((int)NetObjectManager.GetCurSceneType());
        Close(s_lobbyPanels);
        Close(s_matchPanels);
        Close(s_matchResultPanels);
        foreach (string name in match ? s_matchPanels : s_lobbyPanels)
        {
            PanelManager.OpenPanel(name);
        }
    }

    static void Close(string[] names)
    {
        foreach (string name in names)
        {
            PanelManager.DestroyPanel(name);
        }
    }
}
