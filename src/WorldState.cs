using System.Collections.Generic;

/// <summary>
/// Follows the scene the server puts the main player in: the lobby shows HobbyPanel and the city
/// chat strip, a match scene FightGamePanel, ModelTopPanel and the scene chat strip, and both the
/// server notices (SystemMessagePanel). Panels of the scene left (every panel opened in it) are
/// destroyed, as they hold the main player object of that scene; so are those of the world when it
/// is left.
/// </summary>
public class WorldState : IState
{
    /// <summary>Every panel opened in the scene, destroyed with the scene's own when it is left.</summary>
    readonly HashSet<string> m_opened = new HashSet<string>();
    static readonly string[] s_lobbyPanels = { "HobbyPanel", "CityChatUIPanel" };
    static readonly string[] s_matchPanels = { "FightGamePanel", "ModelTopPanel", "WorldChatUIPanel" };

    public void Enter()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.RegisterEvent(GameEventTypes.OpenPanelEvent, OnOpenPanel);
        OnEnterScene(GameEventTypes.EnterScene, null);
    }

    public void Exit()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
        GameEventManager.UnregisterEvent(GameEventTypes.OpenPanelEvent, OnOpenPanel);
        CloseOpened();
    }

    void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        bool match = NetObjectManager.IsFuBen((int)NetObjectManager.GetCurSceneType());
        CloseOpened();
        foreach (string name in match ? s_matchPanels : s_lobbyPanels)
        {
            PanelManager.OpenPanel(name);
        }
        // Server notices (SERVER_CUSTOMMSG_SYSINFO) show only while SystemMessagePanel is open.
        PanelManager.OpenPanel("SystemMessagePanel", UILAYER.HIGH);
    }

    void OnOpenPanel(GameEventTypes eventType, QuickVarList args)
    {
        m_opened.Add(args.GetValueToString(0));
    }

    void CloseOpened()
    {
        List<string> opened = new List<string>(m_opened);
        m_opened.Clear();
        foreach (string name in opened)
        {
            PanelManager.DestroyPanel(name);
        }
    }
}
