using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("InGame")]
public class SmartTests
{
    readonly LoggedServer m_server;

    public SmartTests(LoggedServer server) { m_server = server; }

    /// <summary>
    /// StartSmart runs the shipped tree for the main player: state 0's condition holds on the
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

    /// <summary>
    /// A click on the round or the rectangle spotlight reaches its target button once; the
    /// rectangle's opening eases to the size of a target stretched over its 300x200 canvas.
    /// </summary>
    [Fact]
    public void AGuidePassesOneClickToItsTargetAndOpensToItsSize()
    {
        var canvas = new GameObject("GuideCanvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)) { tag = "GuiCanvas" };
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(300, 200);
        var target = new GameObject("target", typeof(RectTransform), typeof(Image), typeof(Button));
        target.transform.SetParent(canvas.transform, false);
        var rect = (RectTransform)target.transform;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        int clicks = 0;
        target.GetComponent<Button>().onClick.AddListener(() => clicks++);
        var overlay = new GameObject("overlay", typeof(RectTransform), typeof(Image));
        overlay.transform.SetParent(canvas.transform, false);
        overlay.AddComponent<UIGuide>().PlayGuide(rect);
        Program.Click(overlay);
        Assert.Equal(1, clicks);
        Object.Destroy(overlay.GetComponent<UIGuide>());
        InGame.Step(1);
        overlay.AddComponent<UIGuideRect>().PlayGuide(rect);
        Program.Click(overlay);
        Assert.Equal(2, clicks);
        InGame.Step(60);
        Vector4 opening = overlay.GetComponent<Image>().material.GetVector("_OutVector");
        Assert.Equal(300, opening.x, 0);
        Assert.Equal(200, opening.y, 0);
        Object.Destroy(canvas);
    }

    /// <summary>A node loaded from its XML element and run once for the main player.</summary>
    static bool Execute(string xml)
    {
        var doc = new System.Xml.XmlDocument();
        doc.LoadXml(xml);
        SmartBase node = SmartUtils.GetSmartBase(doc.DocumentElement.Name);
        node.OnLoad(null, doc.DocumentElement);
        return node.OnExecute(new SmartArgs { Owner = InGame.Lobby() });
    }

    /// <summary>NotEqual holds for differing float, double and long values; same-scene holds for equal ids (no SceneID on either: 0).</summary>
    [Fact]
    public void ConditionsHoldForDifferingValuesOfEveryTypeAndForTheSameScene()
    {
        Assert.True(Execute("<SmartConditionProp prop=\"MoveSpeed\" compare=\"4\" compare_type=\"NotEqual\" value_type=\"Float\"/>"));
        Assert.True(Execute("<SmartConditionProp prop=\"MoveSpeed\" compare=\"4\" compare_type=\"NotEqual\" value_type=\"Double\"/>"));
        Assert.True(Execute("<SmartConditionProp prop=\"RGuid\" compare=\"0\" compare_type=\"NotEqual\" value_type=\"Long\"/>"));
        Assert.True(Execute("<SmartConditionSameScene prop=\"SceneID\"/>"));
    }

    /// <summary>SmartActionUseItem's item_type picks by use type: the bag holds use types 1 and 0, so type 2 finds nothing to use.</summary>
    [Fact]
    public void UsingAnItemTypeTheBagLacksUsesNothing()
    {
        Assert.False(Execute("<SmartActionUseItem item_type=\"2\" view_id=\"1\"/>"));
    }
}
