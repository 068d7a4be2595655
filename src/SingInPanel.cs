/*
 * Runs a seven-day sign-in panel from the main player's SignInRec record. OnStart copies the
 * record rows into signList, sizes the scroll view to seven cells and sets the get, doubleget and
 * geted buttons. ItemShow fills each shown cell from config and keeps the last CanSign row it
 * draws in m_curIndex. GetClick sends a sign-in message for that row's day. DoubleClick stores the
 * day and starts a video ad, and FixedUpdate marks the cell once doubleSing becomes true. Record
 * changes on the state column mark rows as signed and refresh the buttons.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SingInPanel : UIBase
{
    /// <summary>
    /// Init passes this string to ReadManifest to build manifest, so every member that touches
    /// manifest depends on Init having run.
    /// </summary>
    [UIComponentManifest(typeof(SingInPanelManifest))] public string paneldata;
    private SingInPanelManifest manifest;

    /// <summary>
    /// Used both as the scroll view's cell count and as an upper bound in ItemShow, so rows past
    /// index 6 are never drawn.
    /// </summary>
    private const int DayNum = 7; //固定签七天
    /// <summary>
    /// One entry per record row, in row order, so the row index, list index and cell index are the
    /// same number.
    /// </summary>
    private List<SignInInfo>    signList = new List<SignInInfo>();
    private SignCfgLoader       signLoader;
    private const string        signRec = "SignInRec";
    /// <summary>
    /// DoubleClick sets this to the current row's day before the ad starts; being public static, it
    /// can be read without a panel instance.
    /// </summary>
    public static int           day { get; private set; }

    private NetObject player;
    protected override void Init()
    {
        manifest = ReadManifest<SingInPanelManifest>(paneldata);

        // The scroll view starts empty and ItemShow is bound before OnStart calls Resume with
        // DayNum.
        manifest.scrollView.totalCount = 0;
        manifest.scrollView.ItemShowHandler = ItemShow;
        signLoader = ConfigManager.Get<SignCfgLoader>();
        player = NetObjectManager.MainPlayer;
    }

    /// <summary>
    /// Column 0 of each row holds the day number sent to the server, and column 1 holds the
    /// SignState as an int. Clearing first keeps rows from an earlier opening from piling up.
    /// </summary>
    private void InitSignRec()
    {
        signList.Clear();
        int recordRows = player.GetRecordRowNum(signRec);
        for (int i = 0; i < recordRows; i++)
        {
            SignInInfo signInfo = new SignInInfo();
            signInfo.day    = player.GetRecordValue(signRec, i, 0).GetInt();
            signInfo.state  = player.GetRecordValue(signRec, i, 1).GetInt();
            signList.Add(signInfo);
        }
    }

    /// <summary>
    /// True when any row is in CanSign; an empty list gives false, which hides the get button.
    /// </summary>
    private bool CanGet()
    {
        foreach (SignInInfo signinfo in signList)
        {
            if (signinfo.state == (int)SignState.CanSign)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks one row by list index; an index past the end gives false, e.g. with 3 rows index 3
    /// fails the 3 - 1 bound.
    /// </summary>
    private bool CanGet(int day)
    {
        if (day > signList.Count - 1)
        {
            return false;
        }
        if (signList[day].state == (int)SignState.CanSign)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// get shows only while some row can be signed, and geted shows only otherwise. doubleget is
    /// shown when get ended up active in the hierarchy and hidden in every other case.
    /// </summary>
    private void InitBtnState()
    {
        bool canGet = CanGet();
        SetActive(manifest.get.gameObject, canGet);
        if (manifest.get.gameObject.activeInHierarchy )
        {
            manifest.doubleget.transform.gameObject.SetActive(true);
            Debug.Log("显示双倍按钮");
        }
        else if (manifest.geted.gameObject.activeInHierarchy)
        {
            manifest.doubleget.transform.gameObject.SetActive(false);
        }
        else
        {
            manifest.doubleget.transform.gameObject.SetActive(false);
            Debug.Log("不显示双倍按钮");
        }
        SetActive(manifest.geted.transform.gameObject, !canGet);
    }

    protected override void OnStart()
    {
        // signList is filled before Resume, so ItemShow finds rows for the cells it draws;
        // InitBtnState reads the same list.
        InitSignRec();
        manifest.scrollView.Resume(DayNum);
        InitBtnState();
    }

    protected override void Register()
    {
        if (player != null)
        {
            // UnRegister removes the same record and callback pair.
            player.RegisterRecordChange(signRec, SignRecCallBack);
        }
    }

    protected override void UnRegister()
    {
        if (player != null)
        {
            player.UnregisterRecordChange(signRec, SignRecCallBack);
        }
    }

    /// <summary>
    /// Only a SetValue on column 1 within the known rows is handled, and that row is marked Sign
    /// whatever the new value is. The cell itself is not redrawn here because GetClick and
    /// DoubleSing have already set its look.
    /// </summary>
    private void SignRecCallBack(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, System.Object oldValue)
    {
        Debug.Log("签到状态改变");
        if (changeType == NetObjectRecordChangeTypes.SetValue && column == 1 && row < signList.Count)
        {
            signList[row].state = (int)SignState.Sign;
            InitBtnState();
            Debug.Log("刷新签到状态");
        }
    }

    /// <summary>
    /// Stays 0 until ItemShow draws a CanSign row; GetClick, DoubleClick and GetCurCell all act on
    /// this row.
    /// </summary>
    int m_curIndex = 0;
    /// <summary>
    /// The config id is index plus one: index 2 reads SignCfg 3. Indexes past DayNum or past
    /// signList, and missing config, leave the cell as it was.
    /// </summary>
    private void ItemShow(LoopViewPoolCell cell, int index)
    {
        SingInPanelCell signCell = cell as SingInPanelCell;
        if (index > DayNum - 1 || index > signList.Count - 1)
        {
            return;
        }
        SignCfg signCfg = signLoader.GetCfg(index + 1);
        if (signCfg == null)
        {
            return;
        }
        // The signday text is a format string filled with the config's Day, not with signList's
        // day.
        string day = string.Format(GetLanguageText("signday"), signCfg.Day);
        signCell.SetInfo(day, signCfg.Photo, signCfg.Num);
        SignInInfo info = signList[index];
        if (info.state != (int)SignState.Sign)
        {
            if (info.state == (int)SignState.CanSign)
            {
                m_curIndex = index;
                Debug.Log(m_curIndex + "!!!!!");
            }
        }
        signCell.SetSignState(info.state);
    }

    /// <summary>
    /// Needs a shown cell for m_curIndex and that row still in CanSign. The cell is marked signed
    /// at once; signList changes only when the record change comes back through SignRecCallBack.
    /// </summary>
    public void GetClick(EventTriggerType type, GameObject go)
    {
        SingInPanelCell signCell = GetCurCell();
        if (signCell == null)
        {
            return;
        }

        if (!CanGet(m_curIndex))
        {
            return;
        }
        signCell.SetSignState((int)(SignState.Sign));
        // Sends the day read from record column 0, not the list index.
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SIGN_IN, signList[m_curIndex].day);
    }

    /// <summary>
    /// FixedUpdate polls this flag, acts on it once and clears it.
    /// </summary>
    public static bool doubleSing { get; set; }

    public void DoubleClick(EventTriggerType type, GameObject go)
    {       
        if (!CanGet(m_curIndex))
        {
            return;
        }  
        
        Debug.Log("放广告");
        // Stored before VideoAD runs, so the day is already set when the ad starts.
        SingInPanel.day = signList[m_curIndex].day;
        ADManager.VideoAD(true);
        SingInPanelCell signCell = GetCurCell();
        if (signCell == null)
        {
            return;
        }
    }

    /// <summary>
    /// Runs on Unity's fixed step. signList is unchanged here, so InitBtnState keeps get visible
    /// until the record change marks the row.
    /// </summary>
    private void FixedUpdate()
    {
        if(doubleSing)
        {
            DoubleSing();
            InitBtnState();
            doubleSing = false;
        }
    }

    /// <summary>
    /// Only changes the cell's look; signList and the record are left as they are.
    /// </summary>
    public void DoubleSing()
    {
        SingInPanelCell signCell = GetCurCell();
        if (signCell == null)
        {
            return;
        }

        signCell.SetSignState((int)(SignState.Sign));
    }

    /// <summary>
    /// The cell of m_curIndex, or null while that row is not shown.
    /// </summary>
    private SingInPanelCell GetCurCell()
    {
        RectTransform cell = manifest.scrollView.GetRect(m_curIndex);
        return cell != null ? cell.GetComponent<SingInPanelCell>() : null;
    }

    public void CloseClick(EventTriggerType type, GameObject go)
    { 
        // Closes by name through PanelManager; the string must match the name this panel is opened
        // under.
        PanelManager.ClosePanel("SingInPanel");
    }
}
