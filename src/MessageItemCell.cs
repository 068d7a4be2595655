/*
 * A pooled list row showing one letter's sender and title, with the look button or the get/delete
 * buttons chosen by its read flag. Reset returns the row to the unread look and drops the letter,
 * so a recycled row never reports an old letter through GetLetter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessageItemCellManifest
{
    [UIManifestComment("name")]
    public Text name;
    [UIManifestComment("message")]
    public Text message;
    [UIManifestComment("delete")]
    public Transform deletebtn;
    [UIManifestComment("get")]
    public Transform gettra;
    [UIManifestComment("look")]
    public Transform looktra;
}

public class MessageItemCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(MessageItemCellManifest))]
    public string paneldata = null;
    MessageItemCellManifest manifest = null;
    E_Letter m_letter = null;


    //初始化
    public override void Init()
    {
        manifest = this.ReadManifest<MessageItemCellManifest>(paneldata);
    }
    /// <summary>
    /// 获取私信得到
    /// </summary>
    public E_Letter GetLetter()
    {
        return m_letter;
    }
    //重置
    public override void Reset()
    {
        base.Reset();
        // Cleared so GetLetter returns null until SetMessageInfo fills the reused cell again.
        m_letter = null;
        manifest.deletebtn.gameObject.SetActive(false);
        manifest.gettra.gameObject.SetActive(false);
        manifest.looktra.gameObject.SetActive(true);
    }
    /// <summary>
    /// 设置单个私信信息
    /// </summary>
    public void SetMessageInfo(E_Letter letter)
    {
        // letter must not be null, since its fields are read right away.
        m_letter = letter;
        manifest.name.text = letter.letter_sender;
        manifest.message.text =letter.letter_title;
        SetState(letter.read_flag);
    }
    /// <summary>
    /// 设置状态 
    /// </summary>
    public void SetState(int state)
    {
        // 0 shows only look, and 1 shows get and delete; any other value leaves the buttons as
        // they were.
        switch (state)
        {
            //未查看
            case 0:
                manifest.deletebtn.gameObject.SetActive(false);
                manifest.gettra.gameObject.SetActive(false);
                manifest.looktra.gameObject.SetActive(true);
                break;
            //可领取/删除
            case 1:
                manifest.deletebtn.gameObject.SetActive(true);
                manifest.gettra.gameObject.SetActive(true);
                manifest.looktra.gameObject.SetActive(false);
                break;    
        }
    }
}
