/*
 * Holds the VERSION, LOGIN and WORLD states and switches between them. InitManager registers the
 * states and selects VERSION, and Start enters it. Entering VERSION moves straight to LOGIN
 * through ChangeState. ChangeState always exits the current state before entering the next. A
 * successful server connection sends a login request with the stored account. A failed connection
 * removes the loading panel and shows an error message.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateControllerManager : ManagerTemplate<StateControllerManager>
{
    static IState m_activeState;
    static Dictionary<StateEnum, IState> m_stateDic = new Dictionary<StateEnum, IState>();

    protected override void InitManager()
    {
        m_stateDic.Add(StateEnum.VERSION, new CheckVersionState());
        m_stateDic.Add(StateEnum.LOGIN, new LoginState());
        m_stateDic.Add(StateEnum.WORLD, new WorldState());
        GameEventManager.RegisterEvent(GameEventTypes.ConnectedToServer, OnConnected);
        GameEventManager.RegisterEvent(GameEventTypes.ConnectServerFailed, OnConnectFailed);
        m_activeState = m_stateDic[StateEnum.VERSION];
    }

    void Start()
    {
        // Because CheckVersionState.Enter calls ChangeState inside this call, LOGIN is already
        // active when Start returns.
        m_activeState.Enter();
    }

    protected override void OnDestroy()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectedToServer, OnConnected);
        GameEventManager.UnregisterEvent(GameEventTypes.ConnectServerFailed, OnConnectFailed);
        // Clearing the dictionary makes any later ChangeState call throw.
        m_stateDic.Clear();
    }

    public static IState ChangeState(StateEnum se)
    {
        if (m_activeState != null)
        {
            m_activeState.Exit();
        }
        // Indexing throws KeyNotFoundException for a state not added in InitManager, after Exit
        // has already run on the old state.
        m_activeState = m_stateDic[se];
        m_activeState.Enter();
        return m_activeState;
    }

    public static IState CurrentState()
    {
        return m_activeState;
    }

    void OnConnected(GameEventTypes eventType, QuickVarList args)
    {
        NetworkManager.SendDefaultLoginRequest(User.account, User.password);
    }

    void OnConnectFailed(GameEventTypes eventType, QuickVarList args)
    {
        PanelManager.DestroyPanel("LoadingPanel");
        GameItemUtil.ShowSystemMessageByLanguage("error_52015", new string[] { });
    }

    void ShowMsg(string msg)
    {
        PanelManager.DestroyPanel("LoadingPanel");
        QuickVarList list = QuickVarList.Get();
        list.AddString(msg);
    }
}
