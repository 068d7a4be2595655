using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("InGame")]
public class SmartTests
{
    readonly LoggedServer m_server;

    public SmartTests(LoggedServer server) { m_server = server; }

    /// <summary>
    /// J26: StartSmart runs the shipped tree for the main player: state 0's condition holds on the
    /// gold, its loop buys twice, the fsm goes on to the item use and the sell, then waits for the
    /// joystick, which stops auto-play (no guide then).
    /// </summary>
    [Fact]
    public void TheShippedTreeRunsItsStatesUntilTheJoystickStopsIt()
    {
        InGame.Lobby();
        System.Threading.Thread.Sleep(500); // what earlier tests sent is logged by then
        int from = m_server.Log.Length;
        GameEventManager.RaiseEvent(GameEventTypes.StartSmart, null);
        InGame.StepUntil(() => Sent().Contains("CLIENT_CUSTOMMSG_AUTO_SELL"), 300);
        Assert.Equal(2, Regex.Matches(Sent(), "ingame: CLIENT_CUSTOMMSG_STORE_BUY 0 1").Count);
        Assert.Contains("ingame: CLIENT_CUSTOMMSG_USEITEM 1 1", Sent());
        InGame.Step(10);
        Assert.Single(Regex.Matches(Sent(), "CLIENT_CUSTOMMSG_AUTO_SELL"));
        InputManager.UpdateAxis(InputManager.horizontalAxisName, 1);
        InGame.Step(2);
        InputManager.UpdateAxis(InputManager.horizontalAxisName, 0);
        PanelManager.OpenPanel("HelpPanel");
        InGame.Step(2);
        Assert.False(PanelManager.IsOpen("GuidePanel"));
        PanelManager.ClosePanel("HelpPanel");

        string Sent() { return m_server.Log.Substring(from); }
    }

    /// <summary>J26: with the help panel open the tree's guide spotlights its close button; a click there closes the panel, one elsewhere does nothing.</summary>
    [Fact]
    public void TheGuidePassesAClickToItsWidgetOnly()
    {
        InGame.Lobby();
        GameEventManager.RaiseEvent(GameEventTypes.StartSmart, null);
        PanelManager.OpenPanel("HelpPanel");
        InGame.Step(2);
        GameObject spot = GameObject.Find("UIRoot/HIGH/GuidePanel/Round");
        Assert.NotNull(spot);
        Transform close = PanelManager.GetPanel("HelpPanel").transform.Find("close");
        Click(spot, close.position + new Vector3(300, 0, 0));
        Assert.True(PanelManager.IsOpen("HelpPanel"));
        Click(spot, close.position);
        Assert.False(PanelManager.IsOpen("HelpPanel"));
        InGame.Step(2);
        Assert.False(PanelManager.IsOpen("GuidePanel"));
        GameEventManager.RaiseEvent(GameEventTypes.StopSmart, null);
    }

    static void Click(GameObject go, Vector3 at)
    {
        var data = new PointerEventData(EventSystem.current) { position = at };
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
    }
}
