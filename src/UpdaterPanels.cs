/*
 * Drives the updater UI: a progress bar, a status label, an error box and a confirm/cancel message
 * box, each shown by activating its transform. The Show methods store the callbacks that the
 * button handlers _SureClick and _CancelClick invoke later. A button therefore does nothing until
 * its box has been shown with a callback. ShowErrorBox and ShowMsgBox both write SureClick, so the
 * latest call decides what confirm does. Nothing here hides a box again.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.UI;

public class UpdaterPanels : MonoBehaviour
{
    [Header("进度条设置")]
    public Slider slider;
    public Text m_progress;
    public Text m_progressLabel;


    [Header("消息框设置")]
    private MsgCallBack SureClick;
    private MsgCallBack CancleClick;

    [Header("消息框设置")]
    public Text m_errorText;
    public Text m_msgLabel;
    public Text m_msgBoxLabel;

    public Transform msgboxtrans;
    public Transform progresstrans;
    public Transform msgLabeltrans;
    public Transform errorboxtrans;

    /// <summary>
    /// Resets the bar and labels so no leftover text shows before the first Show call.
    /// </summary>
    private void Awake()
    {
        
        slider.value = 0f;
        m_progress.text = string.Empty;
        m_progressLabel.text = string.Empty;


        m_errorText.text = string.Empty;
        m_msgLabel.text = string.Empty;
    }

    /// <summary>
    /// 消息框确定按钮事件
    /// </summary>
    public void _SureClick()
    {
        if (SureClick != null)
        {
            SureClick.Invoke();
        }
    }

    /// <summary>
    /// 消息框取消按钮事件
    /// </summary>
    public void _CancelClick()
    {
        if (CancleClick != null)
        {
            CancleClick.Invoke();
        }
    }

    /// <summary>
    /// Leaving callback null also clears any confirm handler set by an earlier ShowMsgBox.
    /// </summary>
    public void ShowErrorBox(string error, MsgCallBack callback = null)
    {
        errorboxtrans.gameObject.SetActive(true);
        m_errorText.text = error;
        SureClick = callback;
    }

    public void ShowMsgLabel(string msg)
    {
        msgLabeltrans.gameObject.SetActive(true);
        m_msgLabel.text = msg;
    }

    /// <summary>
    /// Passing null for either callback leaves that button doing nothing.
    /// </summary>
    public void ShowMsgBox(string msg, MsgCallBack cancelback, MsgCallBack sureback)
    {
        SureClick = sureback;
        CancleClick = cancelback;
        msgboxtrans.gameObject.SetActive(true);
        m_msgBoxLabel.text = msg;
    }

    /// <summary>
    /// 显示进度条当前进度
    /// </summary>
    /// <param name="progress"></param>
    /// <param name="msg"></param>
    public void ShowProgress(float progress, string msg = "")
    {
        progresstrans.gameObject.SetActive(true);
        slider.value = progress;
        m_progressLabel.text = msg;
        // Progress is taken as a fraction from 0 to 1; for example, 0.5 displays "50%".
        m_progress.text = string.Format("{0}%",progress *100f);
    }
}
