/*
 * Shows a message box with one of three layouts: Yes and No buttons, a single Yes button, or a
 * single Yes button plus an on/off option. The caller picks the layout with one of the public Init
 * overloads, which also store the callbacks. Confirm runs the confirm action and then the option
 * callback, and Cancel runs the cancel action. Confirm, Cancel and Exit all close the panel by
 * name.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class CommonMessagePanel : UIBase
{
    public string panelData;

    UnityAction m_confirm;

    UnityAction m_cancel;

    public TriggerListener Yes1Btn;
    public TriggerListener Yes2Btn;
    public TriggerListener NoBtn;

    public Transform PromitOption;
    public Text PromitOptionText;
    public Transform PromitOptionChoose;
    private bool IsChoose;
    private Action<bool> OptionChoose;

    protected override void Init()
    {
        // Both Yes buttons go to Confirm, and each Init overload shows only one of them.
        SetButton(Yes1Btn, EventTriggerType.PointerClick, Confirm);
        SetButton(Yes2Btn, EventTriggerType.PointerClick, Confirm);
        SetButton(NoBtn, EventTriggerType.PointerClick, Cancel);
        // The Exit button is looked up by child name under the panel's transform.
        SetButton(cacheTransform, "Exit",EventTriggerType.PointerClick, DoExit);
    }

    protected override void OnStart()
    {
    }

    protected override void OnUpdate()
    {
    }

    protected override void Register()
    {
    }

    protected override void UnRegister()
    {
    }

    protected override void Destroy()
    {
        // Drops the stored actions so the destroyed panel keeps no reference to the caller's
        // delegates.
        m_confirm = null;
        m_cancel = null;
    }

    public void Init(UnityAction confirm, UnityAction cancel, string content)
    {
        m_confirm = confirm;
        m_cancel = cancel;
        transform.Find("message").GetComponent<Text>().text = content;
        transform.Find("yes2").gameObject.SetActive(false);
        transform.Find("yes").gameObject.SetActive(true);
        transform.Find("no").gameObject.SetActive(true);
        SetObjectActive(PromitOption.gameObject, false);
    }

    /// <summary>
    /// Only the option overload sets OptionChoose and IsChoose, and this overload and the first
    /// leave them as they were. m_cancel is set only by the first overload.
    /// </summary>
    public void Init(UnityAction confirm, string content)
    {
        m_confirm = confirm;
        transform.Find("message").GetComponent<Text>().text = content;
        transform.Find("yes2").gameObject.SetActive(true);
        transform.Find("yes").gameObject.SetActive(false);
        transform.Find("no").gameObject.SetActive(false);
        SetObjectActive(PromitOption.gameObject, false);
    }

    public void Init(UnityAction confirm, string content, bool IsChoose, string PromitOptionMessage,
        Action<bool> OptionChoose)
    {
        m_confirm = confirm;
        transform.Find("message").GetComponent<Text>().text = content;
        transform.Find("yes2").gameObject.SetActive(true);
        transform.Find("yes").gameObject.SetActive(false);
        transform.Find("no").gameObject.SetActive(false);
        SetObjectActive(PromitOption.gameObject, true);
        // The check mark starts in the state the caller passes, and ClickPromitOption flips it.
        SetObjectActive(PromitOptionChoose.gameObject, IsChoose);
        SetText(PromitOptionText, PromitOptionMessage);
        this.OptionChoose = OptionChoose;
        this.IsChoose = IsChoose;
    }

    void Confirm(EventTriggerType type, GameObject go)
    {
        if (m_confirm != null)
        {
            m_confirm();
        }

        // The option callback receives the toggle's final state, on or off.
        if (OptionChoose != null)
        {
            OptionChoose(this.IsChoose);
        }

        PanelManager.ClosePanel("CommonMessagePanel", true);
    }

    void Cancel(EventTriggerType type, GameObject go)
    {
        if (m_cancel != null)
        {
            m_cancel();
        }

        PanelManager.ClosePanel("CommonMessagePanel", true);
    }

    void DoExit(EventTriggerType type, GameObject go)
    {

        // Closes the panel without running any callback.
        PanelManager.ClosePanel("CommonMessagePanel", true);

    }

    public void ClickPromitOption(EventTriggerType type, GameObject go)
    {
        // Each click flips the stored state and shows or hides the check mark to match; for
        // example, starting from false, two clicks leave it false.
        IsChoose = !IsChoose;
        SetObjectActive(PromitOptionChoose.gameObject, IsChoose);
    }
}
