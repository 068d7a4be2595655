/*
 * Shows the player's received letters from the record RecvLetterRec in a looping scroll view. The
 * list is in reverse row order, so the last record row is at the top. A horizontal view shows the
 * attachments of the letter being read. OnStart rebuilds letterList from the record.
 * LetterRecordChange then keeps letterList, the row view and m_selectIndex in step as rows are
 * added, removed or changed. The read, accept and delete buttons only send requests by letter id.
 * Visible changes wait for the matching record change, except that the read and accept buttons
 * also show or hide the detail pane.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MessagePanel : UIBase
{
    [UIComponentManifestAttribute(typeof(MessagePanelManifest))]
    public string paneldata;
    private MessagePanelManifest manifest = null;

    /// <summary>
    /// Letters in display order, where index 0 is the last record row. List and view indices must
    /// always be changed together.
    /// </summary>
    private List<E_Letter> letterList = new List<E_Letter>();
    /// <summary>
    /// Attachments of the letter in the detail pane, parsed from its appendix XML and read by
    /// ItemShow through the view index.
    /// </summary>
    private List<MailItem> itemList = new List<MailItem>();

    private const string recordName = "RecvLetterRec";

    private NetObject m_player;

    /// <summary>
    /// Index into letterList of the letter last opened; ReadMessage sets it, only to a valid
    /// index, and added or removed rows keep it on that letter.
    /// </summary>
    private int m_selectIndex;

    /// <summary>
    /// Cell whose read button was last clicked. A null value means no letter is opened, and the
    /// AddRow and apdix handlers check it.
    /// </summary>
    private MessageItemCell m_curCell;

    private EquipMainCfgLoader equipLoader;
    private ItemMainCfgLoader itemLoader;

    protected override void Init()
    {
        manifest = ReadManifest<MessagePanelManifest>(paneldata);
        manifest.scrollView.totalCount = 0;
        manifest.scrollView.ItemShowHandler = MessageItemShow;
        m_player = NetObjectManager.MainPlayer;

        manifest.horizontalScrollView.totalCount = 0;
        manifest.horizontalScrollView.ItemShowHandler = ItemShow;

        equipLoader = ConfigManager.Get<EquipMainCfgLoader>();
        itemLoader = ConfigManager.Get<ItemMainCfgLoader>();


    }

    /// <summary>
    /// Rebuilds letterList in reverse row order. For example, with 3 rows letterList holds rows 2,
    /// 1 and 0, so view index 0 shows record row 2.
    /// </summary>
    public void GetAllMail()
    {
        letterList.Clear();

        // With no rows the hint is shown and the scroll view is emptied; with rows it is hidden.
        int count = m_player.GetRecordRowNum(recordName);
        SetActive(manifest.hint.gameObject, count <= 0);
        if (count <= 0)
        {
            manifest.scrollView.Resume(0, 0);
            return;
        }

        for (int i = count - 1; i >= 0; --i)
        {
            E_Letter letter = new E_Letter(m_player, i);
            letterList.Add(letter);
        }
        manifest.scrollView.Resume(count, 0);
    }

    /// <summary>
    /// Clears the selection and attachments before reloading, so the panel starts with no letter
    /// opened.
    /// </summary>
    protected override void OnStart()
    {
        m_selectIndex = 0;
        m_curCell = null;
        itemList.Clear();
        GetAllMail();
    }

    protected override void Register()
    {
        m_player.RegisterRecordChange(recordName, LetterRecordChange);
    }

    protected override void UnRegister()
    {
        m_player.UnregisterRecordChange(recordName, LetterRecordChange);
    }

    /// <summary>
    /// Resets the pooled cell first so a reused cell never keeps an older letter. An index past
    /// letterList leaves the cell blank.
    /// </summary>
    void MessageItemShow(LoopViewPoolCell cell, int index)
    {
        MessageItemCell tempCell = cell as MessageItemCell;
        tempCell.Reset();
        if (index > letterList.Count - 1)
        {
            return;
        }
        E_Letter letter = letterList[index];
        if (letter == null)
        {
            return;
        }
        tempCell.SetMessageInfo(letter);
    }

    /// <summary>
    /// Looks the id up in the equipment config first and then in the item config, so equipment wins
    /// when an id is in both. An id found in neither leaves the cell unchanged.
    /// </summary>
    void ItemShow(LoopViewPoolCell cell,int index)
    {
        MessageStageCell itemCell = cell as MessageStageCell;
        if (index > itemList.Count - 1)
        {
            return;
        }
        MailItem mailItem = itemList[index];
        int itemid = mailItem.id;
        EquipMainCfg equipCfg = equipLoader.GetValue(itemid);
        if (equipCfg != null)
        {
            itemCell.SetInfo(equipCfg.Photo, mailItem.num.ToString());
            return;
        }
        ItemMainCfg itemCfg = itemLoader.GetValue(itemid);
        if (itemCfg != null)
        {
            itemCell.SetInfo(itemCfg.Photo, mailItem.num.ToString());
        }
    }

    /// <summary>
    /// 领取附件按钮
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void AcceptMessage(EventTriggerType type, GameObject go)
    {
        // Uses the cell at m_selectIndex, the letter last opened by ReadMessage, not the row of
        // the clicked button.
        MessageItemCell itemcell = manifest.scrollView.GetRect(m_selectIndex).GetComponent<MessageItemCell>();
        if(itemcell == null)
        {
            return;
        }

        E_Letter letter = itemcell.GetLetter();
        if(letter == null)
        {
            return;
        }

        using(QuickVarList varlist = QuickVarList.Get())
        {
            long id = letter.letter_id;
            string appendix = letter.letter_appendix;
            int apdix = letter.letter_apdix;
            // Requests the attachment only when there is appendix text and apdix is 0 or less. For
            // example, apdix 1 skips the request.
            if(!string.IsNullOrEmpty(appendix) && apdix<=0)
            {
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_LETTER_APPENDIX, id);
            }
        }

        SetActive(manifest.showtra.gameObject, false);
    }

    public void DeleteMessage(EventTriggerType type,GameObject go)
    {
        // The button must be a direct child of its row. The letter leaves letterList only when the
        // record later reports RemoveRow.
        MessageItemCell itemcell = go.transform.parent.GetComponent<MessageItemCell>();
        if(itemcell == null)
        {
            return;
        }

        E_Letter letter = itemcell.GetLetter();
        if(letter == null)
        {
            return;
        }

        using(QuickVarList varlist = QuickVarList.Get())
        {
            long id = letter.letter_id;
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_DEL_LETTER, 1, id);
        }
    }
    
    /// <summary>
    /// Sends a read request, shows the detail pane and selects the clicked row. The pane text is
    /// filled later, when column 10 changes.
    /// </summary>
    public void ReadMessage(EventTriggerType type,GameObject go)
    {
        MessageItemCell itemcell = go.transform.parent.GetComponent<MessageItemCell>();
        if(itemcell == null)
        {
            return;
        }

        E_Letter letter = itemcell.GetLetter();
        if(letter == null)
        {
            return;
        }
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_READ_LETTER, letter.letter_id);

        SetActive(manifest.showtra.gameObject, true);
        // An index of -1, or one beyond letterList, keeps the earlier selection.
        int index = manifest.scrollView.GetIndex(itemcell.GetComponent<RectTransform>());
        if(index!=-1 && index<letterList.Count)
        {
            m_selectIndex = index;
            m_curCell = itemcell;
        }
    }

    /// <summary>
    /// itemList is cleared first, so a null letter leaves no attachments.
    /// </summary>
    void InitMailInfo(E_Letter letter)
    {
        itemList.Clear();
        if (letter == null)
        {
            return;
        }
        Text sename = manifest.showtra.GetChild(0).Find("name/Text").GetComponent<Text>();
        // The sender and title are used as language keys. When the lookup gives an empty string,
        // the raw value is shown instead.
        string sender = GetLanguageText(letter.letter_sender);
        if (sender.Equals(string.Empty))
        {
            sender = letter.letter_sender;
        }
        SetText(sename, sender);

        Text title = manifest.showtra.GetChild(0).Find("title/Text").GetComponent<Text>();
        string name = GetLanguageText(letter.letter_title);
        if (name.Equals(string.Empty))
        {
            name = letter.letter_title;
        }
        SetText(title, name);
        Text content = manifest.showtra.GetChild(0).Find("content/Text").GetComponent<Text>();
        SetText(content, letter.letter_content);

        string appendix = letter.letter_appendix;
        AnalysisMail(appendix);
    }

    /// <summary>
    /// Parses XML shaped as a mail root with obj children, adding one MailItem per obj with cfg as
    /// the id and amount as the count. Empty appendix text shows zero items. A missing mail root
    /// returns without resizing the view.
    /// </summary>
    void AnalysisMail(string appendix)
    {
        if (string.IsNullOrEmpty(appendix))
        {
            manifest.horizontalScrollView.Resume(itemList.Count, 0);
            return;
        }
        XmlDocument xml = new XmlDocument();
        // A null resolver stops external resources from being fetched while the XML loads.
        xml.XmlResolver = null;
        xml.LoadXml(appendix);
        XmlNode node = xml.SelectSingleNode("mail");
        if(node == null)
        {
            return;
        }
        XmlNodeList nodelist = node.SelectNodes("obj");
        List<XmlAttributeCollection> collectionlist = new List<XmlAttributeCollection>();
        for(int i=0;i<nodelist.Count;++i)
        {
            collectionlist.Add(nodelist[i].Attributes);
        }
        for(int i=0;i<collectionlist.Count;++i)
        {
            MailItem item = new MailItem();
            // A missing attribute or a non-numeric value throws here. The items parsed before it
            // stay in itemList, and the view is not resized.
            item.id = int.Parse(collectionlist[i].GetNamedItem("cfg").Value);
            item.num = int.Parse(collectionlist[i].GetNamedItem("amount").Value);
            itemList.Add(item);
        }
        manifest.horizontalScrollView.Resume(itemList.Count, 0);
    }

    void LetterRecordChange(NetObject netObj,string recordName, NetObjectRecordChangeTypes changeType, int row, int column,object oldValue)
    {
        switch(changeType)
        {
            case NetObjectRecordChangeTypes.AddRow:
            {
                //添加新邮件
                E_Letter letter = new E_Letter(m_player, row);
                // Inserting at 0 keeps the newest row on top, matching GetAllMail's reverse order
                // when the record appends rows.
                letterList.Insert(0, letter);
                manifest.scrollView.Add(0);
                // The opened letter moves down one row.
                if (m_curCell != null)
                {
                    m_selectIndex++;
                }
                if (manifest.hint.gameObject.activeSelf)
                {
                    SetActive(manifest.hint.gameObject, false);
                }
            }
                break;
            case NetObjectRecordChangeTypes.SetValue:
            {
                // Column 7 is the attachment flag that AcceptMessage checks. Its change marks the
                // opened cell's state as 1.
                if (column == 7)    // apdix
                {
                    if (m_curCell != null)
                    {
                        m_curCell.SetState(1);     // 0 no 1 already
                    }
                }
                else if (column == 10)  // readflag
                {
                    // Column 10 is the read flag. ReadMessage has already set m_selectIndex to the
                    // clicked row.
                    InitMailInfo(letterList[m_selectIndex]);
                }
            }
            break;
            case NetObjectRecordChangeTypes.RemoveRow:
            {
                    // The old row values arrive as a list of variants, and entry 0 (column 0)
                    // holds the letter id used to find the entry.
                    List<Variant> oldvalues = oldValue as List<Variant>;
                    long mail_id = oldvalues[0].GetLong();
                    int index = letterList.FindIndex(s => { return s.letter_id == mail_id; });
                    letterList.RemoveAt(index);
                    manifest.scrollView.Remove(index);
                    // A row above the opened letter moves it up one row; the opened letter itself
                    // going leaves none opened.
                    if (index < m_selectIndex)
                    {
                        // For example, if the opened letter is at 3 and row 1 goes, the opened
                        // letter is now at 2.
                        m_selectIndex--;
                    }
                    else if (index == m_selectIndex)
                    {
                        m_selectIndex = 0;
                        m_curCell = null;
                    }
                    if (manifest.hint.gameObject.activeSelf == false && manifest.scrollView.totalCount == 0)
                    {
                        SetActive(manifest.hint.gameObject, true);
                    }
            }
                break;


        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void CloseClick(EventTriggerType type,GameObject go)
    {
        PanelManager.ClosePanel("MessagePanel", true);
    }
}

/// <summary>
/// A snapshot of one record row, read at construction. Later value changes in that row do not
/// update it.
/// </summary>
public class E_Letter
{
    public long letter_id;
    public string letter_sender;
    public string letter_title;
    public string letter_content;
    public int letter_apdix;
    public string letter_appendix;
    public string letter_date;
    public int read_flag;
         

    public E_Letter(NetObject m_player, int index)
    {
        // Columns used are 0 id, 1 sender, 5 title, 6 content, 7 apdix, 8 appendix XML, 9 date and
        // 10 read flag. Columns 2 to 4 are not read.
        letter_id = m_player.GetRecordValue("RecvLetterRec", index, 0).GetInt64();
        letter_sender = m_player.GetRecordValue("RecvLetterRec", index,1).GetString();
        letter_title = m_player.GetRecordValue("RecvLetterRec", index,5).GetString();
        letter_content = m_player.GetRecordValue("RecvLetterRec", index,6).GetString();
        letter_apdix = m_player.GetRecordValue("RecvLetterRec", index,7).GetInt32();
        letter_appendix = m_player.GetRecordValue("RecvLetterRec", index,8).GetString();

        double time = m_player.GetRecordValue("RecvLetterRec", index,9).GetDouble();
        // Column 9 is an OLE Automation date stored as a double. It is formatted as year-month-day
        // text with a 24-hour clock.
        letter_date = System.DateTime.FromOADate(time).ToString("yyyy-MM-dd HH:mm:ss");
        read_flag = m_player.GetRecordValue("RecvLetterRec", index,10).GetInt32();
    }
}
