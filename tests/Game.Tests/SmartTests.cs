using System.Text.RegularExpressions;
using Xunit;

[Collection("InGame")]
public class SmartTests
{
    readonly LoggedServer m_server;

    public SmartTests(LoggedServer server) { m_server = server; }

    /// <summary>
    /// J26: StartSmart runs the shipped tree for the main player: state 0's condition holds on the
    /// gold, its loop buys twice, the fsm goes on to the item use and the sell, then waits for the
    /// joystick, which stops auto-play.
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

        string Sent() { return m_server.Log.Substring(from); }
    }
}
