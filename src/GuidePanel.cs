using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guide's spotlight over a widget of an open panel (guide_obj_args "Panel/path/to/widget"):
/// show type 1 is the rectangle (UIGuideRect), any other the round one (UIGuide, width as its
/// diameter when set), with content as the tip. Clicks pass to the widget alone.
/// </summary>
public class GuidePanel : UIBase
{
    const string NAME = "GuidePanel";

    GuideShowArgs m_args;

    /// <summary>
    /// Shows the guide unless it is already shown; nothing while its widget is not there.
    /// </summary>
    public static void Show(GuideShowArgs args)
    {
        GuidePanel panel = PanelManager.GetPanel<GuidePanel>(NAME);
        if (args == null || panel != null && panel.IsOpen && panel.m_args == args)
        {
            return;
        }
        UIBase owner = PanelManager.GetPanel(args.guidePanelName);
        RectTransform target = owner == null ? null : owner.transform.Find(args.guideObjArgs.Substring(args.guidePanelName.Length + 1)) as RectTransform;
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            return;
        }
        panel = PanelManager.OpenPanel<GuidePanel>(NAME, UILAYER.HIGH);
        if (panel != null)
        {
            panel.Play(args, target);
        }
    }

    public static void Hide()
    {
        PanelManager.ClosePanel(NAME);
    }

    void Play(GuideShowArgs args, RectTransform target)
    {
        m_args = args;
        bool rect = args.showType == 1;
        GameObject round = transform.Find("Round").gameObject;
        GameObject square = transform.Find("Rect").gameObject;
        round.SetActive(!rect);
        square.SetActive(rect);
        if (rect)
        {
            square.GetComponent<UIGuideRect>().PlayGuide(target);
        }
        else
        {
            round.GetComponent<UIGuide>().PlayGuide(target, args.width);
        }
        transform.Find("Content").GetComponent<Text>().text = args.content;
    }

    protected override void OnClose()
    {
        m_args = null;
    }
}
