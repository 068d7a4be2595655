/*
 * Replaces a Text component's string with the entry found under the `language` key for one of
 * three languages, filling {n} placeholders with the numbers taken from the Text's current
 * contents. The language index is read from PlayerPrefs under "LangUage" each time the object is
 * enabled, and the ChangeLanguage game event both saves a new index and applies it. If Awake finds
 * no Text, Parse does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//实现简单的不同语言显示，
//支持任意嵌套entity名字 name{0}name1{1}  其中{j}为第j个参数
//数字也支持，数字为整体提取
public class UITextParse : MonoBehaviour
{
    /// <summary>
    /// Also shown as the text itself when the lookup for the chosen language returns an empty
    /// string.
    /// </summary>
    public string language;//语言表中的键
    private Text text;
    private string textValue;
    private object[] args;
    private LanguageChangeCfgLoader loader;
    private NetObject netobject;
    /// <summary>
    /// OnEnable leaves this at 0 when no preference is stored, whereas SetLangText uses
    /// LanguageType.Chinese in that case.
    /// </summary>
    private int languageType;
    public const string languageKey = "LangUage";
    private string format = string.Empty;

    void Awake()
    {
        text = transform.GetComponent<Text>();
        if (text == null)
        {
            return;
        }
        loader = ConfigManager.Get<LanguageChangeCfgLoader>();
        netobject = NetObjectManager.MainPlayer;
    }

    void Parse(int type)
    {
        if (text == null)
        {
            return;
        }
        // Captured before replacement; it is the fallback text and the source of the numbers. On a
        // later Parse it already holds the previous translation.
        textValue = text.text;
        //提取数字
        GetNumbers();
        SetText(type);
    }

    void SetText(int type)
    {
        //根据语言，进行转换
        string editorText = string.Empty;
        string conversionText = string.Empty;
        // An index outside the three cases leaves conversionText empty, so the original text is
        // restored.
        switch (type)
        {
            case (int)LanguageType.Chinese:
                editorText = loader.GetChinese(language);
                if (editorText == string.Empty)
                {
                    conversionText = language;
                }
                else
                {
                    if (args.Length > 0)//含参数
                    {
                        // Every {n} in the entry must be below the count of numbers found, or
                        // string.Format throws. For "Lv 12/30", args is [12, 30], so the entry may
                        // use {0} and {1}.
                        conversionText = string.Format(editorText, args);
                    }
                    else
                    {
                        conversionText = editorText;
                    }
                }
                break;
            case (int)LanguageType.English:
                editorText = loader.GetEnglish(language);
                if (editorText == string.Empty)
                {
                    conversionText = language;
                }
                else
                {
                    if (args.Length > 0)//含参数
                    {
                        conversionText = string.Format(editorText, args);
                    }
                    else
                    {
                        conversionText = editorText;
                    }
                }
                break;
            case (int)LanguageType.Japanese:
                editorText = loader.GetJapanese(language);
                if (editorText == string.Empty)
                {
                    conversionText = language;
                }
                else
                {
                    if (args.Length > 0)//含参数
                    {
                        conversionText = string.Format(editorText, args);
                    }
                    else
                    {
                        conversionText = editorText;
                    }
                }
                break;
        }
        if (conversionText != string.Empty)
        {
            text.text = conversionText;
        }
        else
        {
            text.text = textValue;//失败默认
        }
    }

    void GetNumbers()
    {
        // Collects each run of consecutive digits as one integer: "a12b3" gives [12, 3]. Signs and
        // decimal points split runs, so "-1.5" gives [1, 5], and a run too large for int makes
        // int.Parse throw.
        List<int> list = new List<int>();
        string num = string.Empty;
        for (int i = 0; i < textValue.Length; i++)
        {
            char c = textValue[i];
            if (c >= '0' && c <= '9')
            {
                num += c.ToString();
            }
            else
            {
                if (num != string.Empty)
                {
                    list.Add(int.Parse(num));
                    num = string.Empty;
                }
            }
        }
        // A run that reaches the end of the string is flushed here.
        if (num != string.Empty)
        {
            list.Add(int.Parse(num));
        }
        args = new object[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            args[i] = list[i];
        }
    }

    // 本地数据存储SetPlayerPrefab()改变语言
    // 修改语言备选项时，通过事件通知修改语言
    void OnEnable()
    {
        // Registered on every enable and removed in OnDisable, so each active instance holds
        // exactly one subscription.
        GameEventManager.RegisterEvent(GameEventTypes.ChangeLanguage, ChangeLanguage);
        if (PlayerPrefs.HasKey(languageKey))
        {
            languageType = PlayerPrefs.GetInt(languageKey);
        }
        Parse(languageType);
    }

    private void ChangeLanguage(GameEventTypes eventType, QuickVarList args)
    {
        int type = 0;
        // An event without arguments selects index 0.
        if (args.Length > 0)
        {
            type = args.GetInt(0);
        }
        PlayerPrefs.SetInt(languageKey, type);
        Parse(type);
    }

    void OnDisable()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ChangeLanguage, ChangeLanguage);
    }

    public void SetLangText(string msg)
    {
        language = msg;
        // With no stored preference the text is parsed as Chinese without saving anything.
        if (!PlayerPrefs.HasKey(languageKey))
        {
            Parse((int)LanguageType.Chinese);
            return;
        }
        Parse(PlayerPrefs.GetInt(languageKey));
    }
}
