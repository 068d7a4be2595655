/*
 * Shows server notices in two forms. Short messages take one of the child text slots under system,
 * are raised on top and hide after two seconds through the per-slot timer in m_sysTimerDic. Tips
 * go into a queue and scroll left through a single bar, one at a time, until each has crossed its
 * own width plus the bar's. ShowSysMessage reads the type and language key from the server list
 * and picks the path. UpdatePaidChat drives a separate paid-chat banner fed from ChatModuleManager
 * in phases.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SystemMessagePanel : UIBase
{
    [UIComponentManifest(typeof(SystemMessagePanelManifest))] public string paneldata;
    private SystemMessagePanelManifest manifest;

    /// <summary>
    /// OnStart seeds keys for system1 to system3, and the += in UpdateTime needs those keys to
    /// exist.
    /// </summary>
    private Dictionary<GameObject, float> m_sysTimerDic = new Dictionary<GameObject, float>();

    /// <summary>
    /// ShowSystemMessage adds to this queue only while it is already non-empty; ShowSystem drains
    /// it.
    /// </summary>
    private Queue<string> m_stringList = new Queue<string>();
    /// <summary>
    /// Dequeued only through StarScrolling, which UpdatePos and ShowSysMessage call once a tip is
    /// waiting.
    /// </summary>
    private Queue<string> m_stringTips = new Queue<string>();
    /// <summary>
    /// Local units per second; StarScrolling also divides by it to get each tip's run time.
    /// </summary>
    public int speed = 500;
    /// <summary>
    /// Total seconds the current tip runs; 0 or less means no tip is running.
    /// </summary>
    float m_tipsTime;
    /// <summary>
    /// Seconds the current tip has scrolled so far; reset to 0 when it ends.
    /// </summary>
    float m_tipsMoveTime;

    private Queue<PaidChat> waitQueue = new Queue<PaidChat>();
    bool first_fin = false;//大喇叭第一段移动完成 
    bool chat_start = false;//大喇叭开始
    bool is_finish = false;//大喇叭移动完成
    float move_time = 0f;//左边文本框移动时间s
    float wait_time = 0.5f;//弹窗 
    /// <summary>
    /// wait_time starts at 0.5 but is reset to this value after each chat, so later chats pause
    /// this long.
    /// </summary>
    public float trumpet_min_time = 0.5f;
    float right_time = 0f;//右边遮罩图片移动时间
    public float paidSpeed = 200f;//文本移动速度
    /// <summary>
    /// Acceleration factor for the left phase: x = -paidSpeed * t * (1 + t * left_Add). At 0 the
    /// motion is linear; with paidSpeed 200, t 1 and 0.5 it reaches -300.
    /// </summary>
    public float left_Add = 0f;
    public float right_Add = 0f;
    /// <summary>
    /// Shared scratch vector reused by every move step in UpdatePaidChat.
    /// </summary>
    Vector3 v3 = Vector3.zero;

    protected override void Init()
    {
        manifest = ReadManifest<SystemMessagePanelManifest>(paneldata);
    }

    protected override void OnStart()
    {
        // Clearing before Add keeps a reopened panel from throwing on duplicate keys and zeroes
        // all three timers.
        m_sysTimerDic.Clear();       
        m_sysTimerDic.Add(manifest.system1.gameObject, 0);
        m_sysTimerDic.Add(manifest.system2.gameObject, 0);
        m_sysTimerDic.Add(manifest.system3.gameObject, 0);
    }

    protected override void OnUpdate()
    {
        UpdateTime(manifest.system1.gameObject);
        UpdateTime(manifest.system2.gameObject);
        UpdateTime(manifest.system3.gameObject);

        UpdatePos();
    }

    protected override void Register()
    { 
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, ShowSysMessage);
    }

    protected override void UnRegister()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, ShowSysMessage);
    }

    private void EnqueuePaidChat(PaidChat chat)
    {
        waitQueue.Enqueue(chat);
    }

    /// <summary>
    /// Only active slots age. After 2 seconds the slot hides and its timer returns to 0.
    /// </summary>
    private void UpdateTime(GameObject go)
    {
        if (go.activeSelf)
        {
            m_sysTimerDic[go] += Time.deltaTime;
            if (m_sysTimerDic[go] >= 2)
            {
                go.SetActive(false);
                m_sysTimerDic[go] = 0;
            }
        }
    }

    /// <summary>
    /// With no tip running, it starts the next queued tip or hides the bar. While running, x =
    /// -elapsed * speed: at speed 500 after 0.4 s the text sits at -200. Once elapsed passes
    /// m_tipsTime the bar hides and the next tip starts on a later frame.
    /// </summary>
    private void UpdatePos()
    {
        if (m_tipsTime <= 0)
        {
            if (m_stringTips.Count <= 0)
            {
                if (manifest.m_tips.gameObject.activeSelf)
                {
                    manifest.m_tips.gameObject.SetActive(false);
                }
                return;
            }
            else
            {
                StarScrolling();
            }
        }
        else
        {
            m_tipsMoveTime += Time.deltaTime;
            if (m_tipsMoveTime <= m_tipsTime)
            {
                if (!manifest.m_tips.gameObject.activeSelf)
                {
                    manifest.m_tips.gameObject.SetActive(true);
                }

                Vector3 v = Vector3.zero;
                v.x = -m_tipsMoveTime * speed;
                v.y = manifest.m_tipsTextTransform.localPosition.y;
                manifest.m_tipsTextTransform.localPosition = v;
            }
            else
            {
                m_tipsTime = 0;
                m_tipsMoveTime = 0;
                if(manifest.m_tips.gameObject.activeSelf)
                {
                    manifest.m_tips.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Phases in order: take a chat and show it, slide leftBtn left until it reaches endPos, wait
    /// wait_time, slide the mask left three times faster while leftBtn is held at endPos, then
    /// reset everything and remove the finished chat.
    /// </summary>
    private void UpdatePaidChat()
    {
        if (!chat_start)
        {
            SetPaidChat();
        }
        if (!chat_start && waitQueue.Count <= 0)
        {
            return;
        }
        //取出newChat显示
        if (!chat_start && waitQueue.Count > 0)
        {
            PaidChat newChat = waitQueue.Dequeue();
            SetText(manifest.nameText, (newChat.player_name));
            manifest.maskImage_n.localPosition = Vector3.zero;
            manifest.leftBtn.localPosition = Vector3.zero;

            manifest.paidChatText.text = newChat.content;
            manifest.paidChatTrans.gameObject.SetActive(true);

            chat_start = true;
            return;

        }
        else if (chat_start && !first_fin)
        {
            move_time += Time.deltaTime;
            v3.x = -paidSpeed * move_time * (1f + move_time * left_Add);

            v3.y = manifest.leftBtn.localPosition.y;
            // The test uses world positions and comes before the move, so the last step can carry
            // leftBtn past endPos.
            if (manifest.leftBtn.position.x <= manifest.endPos.position.x)
            {
                first_fin = true;
                return;
            }
            manifest.leftBtn.localPosition = v3;

        }
        else
        {
            wait_time -= Time.deltaTime;
            if (wait_time < 0)
            {
                right_time += Time.deltaTime;
                if (is_finish)
                {
                    right_time = 0;
                    move_time = 0;

                    wait_time = trumpet_min_time;
                    manifest.maskImage_n.localPosition = Vector3.zero;
                    manifest.leftBtn.localPosition = Vector3.zero;

                    manifest.paidChatTrans.gameObject.SetActive(false);
                    chat_start = false;
                    first_fin = false;
                    is_finish = false;
                    // Removes index 0, the same slot SetPaidChat reads, so the call after it
                    // fetches the following chat.
                    ChatModuleManager.RemovePaidChat(0);
                    SetPaidChat();
                    return;
                }
                v3.x = -3 * paidSpeed * right_time * (1f + right_time * right_Add);
                v3.y = manifest.maskImage_n.localPosition.y;
                if (manifest.maskImage_n.position.x <= manifest.endPos.position.x)
                {
                    is_finish = true;
                    return;
                }
                manifest.maskImage_n.localPosition = v3;
                // Holds leftBtn at endPos's world x while the mask slides.
                v3.x = manifest.endPos.position.x;
                v3.y = manifest.leftBtn.position.y;
                manifest.leftBtn.position = v3;


            }
        }
    }

    private void SetPaidChat()
    {
        PaidChat paidChat;
        if (ChatModuleManager.TryGetPaidChat(0, out paidChat))
        {
            EnqueuePaidChat(paidChat);
        }
    }

    /// <summary>
    /// When messages are already waiting, the new one queues behind them to keep the order.
    /// Otherwise it takes a slot at once with its timer zeroed.
    /// </summary>
    public void ShowSystemMessage(string message)
    {
        if (m_stringList.Count > 0)
        {
            m_stringList.Enqueue(message);
        }
        else
        {
            GameObject go = GetMessageText();
            m_sysTimerDic[go] = 0;
            ShowSystem(go, message);
        }
    }

    /// <summary>
    /// SetAsLastSibling draws the newest message above the others. Waiting messages are then shown
    /// one by one through recursion, each in another slot.
    /// </summary>
    private void ShowSystem(GameObject go, string message)
    {
        go.gameObject.SetActive(true);
        SetText(go.transform, "Text", message);
        go.transform.SetAsLastSibling();
        if (m_stringList.Count > 0)
        {
            GameObject text = GetMessageText();
            m_sysTimerDic[go] = 0;
            string txt = m_stringList.Dequeue();
            ShowSystem(text, txt);
        }
    }

    /// <summary>
    /// Returns the last inactive child; e.g. with children 0 and 2 hidden, child 2 is returned.
    /// When every child is active it reuses child 0 and replaces what that slot shows.
    /// </summary>
    private GameObject GetMessageText()
    {
        GameObject messageText = null;
        for (int i = 0; i < manifest.system.childCount; i++)
        {
            GameObject tempText = manifest.system.GetChild(i).gameObject;
            if (!tempText.activeInHierarchy)
            {
                messageText = tempText;
            }
        }
        if (messageText == null)
        {
            messageText = manifest.system.GetChild(0).gameObject;
        }
        return messageText;
    }

    /// <summary>
    /// Index 1 holds the type and index 2 the language key, and any arguments start at index 3.
    /// Type 2 shows a short message, type 1 a scrolling tip, and other types are ignored. A missing
    /// translation falls back to the raw key.
    /// </summary>
    public void ShowSysMessage(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int type = varList.ReadInt32(1);
        
        if (type == 2)
        {
            string key = varList.ReadString(2);
            int len = varList.Length;
            if (len <= 2)
            {
                string txt = GameItemUtil.GetLanguage(key);
                if (string.IsNullOrEmpty(txt))
                {
                    ShowSystemMessage(key);
                    Debug.LogError("not found language:" + key);
                    return;
                }
                ShowSystemMessage(txt);
            }
            else
            {
                // Length 3 gives an empty argument array. Type 2 arguments are passed as sent,
                // without translation.
                string[] str = new string[len - 3];
                for (int i = 3; i < len; i++)
                {
                    string temp = varList.ReadString(i);
                    if (string.IsNullOrEmpty(temp))
                    {
                        str[i - 3] = varList.ReadString(i);
                    }
                    else
                    {
                        str[i - 3] = temp;
                    }
                }
                string txt = GameItemUtil.GetLanguageThenFormat(key, str);
                if (string.IsNullOrEmpty(txt))
                {
                    ShowSystemMessage(key);
                    Debug.LogError("not found language:" + key);
                    return;
                }
                ShowSystemMessage(txt);
            }
        }
        else if (type == 1)
        {
            Debug.Log("error-----show tips");
            string key = varList.ReadString(2);
            int len = varList.Length;
            string txt = null;
            if (len <= 2)
            {
                txt = GameItemUtil.GetLanguageThenFormat(key);
                if (string.IsNullOrEmpty(txt))
                {
                    txt = key;
                }
            }
            else
            {
                // Tip arguments are read from index 3, after the key. Each one is translated when a
                // translation exists, otherwise it is used raw. For example, length 5 gives two
                // arguments from indexes 3 to 4.
                string[] str = new string[len - 3];
                for (int i = 3; i < len; i++)
                {
                    string temp = GameItemUtil.GetLanguage(varList.ReadString(i));
                    if (string.IsNullOrEmpty(temp))
                    {
                        str[i - 3] = varList.ReadString(i);
                    }
                    else
                    {
                        str[i - 3] = temp;
                    }
                }
                txt = GameItemUtil.GetLanguageThenFormat(key, str);
            }
            if (string.IsNullOrEmpty(txt))
            {
                txt = key;
            }
            // A tip starts at once only while the bar is hidden; otherwise UpdatePos starts it
            // after the current one ends.
            m_stringTips.Enqueue(txt);
            if (!manifest.m_tips.gameObject.activeSelf)
            {
                StarScrolling();
            }
        }
    }

    /// <summary>
    /// Callers check the queue has a tip before calling. The text resets to x = 0, and the run time
    /// covers the text's preferred width plus the bar's width: a 300-wide text in a 700-wide bar at
    /// speed 500 runs 2 seconds.
    /// </summary>
    private void StarScrolling()
    {
        string txt = m_stringTips.Dequeue();
        manifest.m_tips.gameObject.SetActive(true);
        manifest.m_tipsTextTransform.localPosition = Vector3.zero;
        SetText(manifest.m_tipsText,txt);
        m_tipsTime = ((manifest.m_tipsText.preferredWidth + manifest.m_tips.sizeDelta.x) / speed);
    }
}
