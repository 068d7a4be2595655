/*
 * Tip popup for one config id: ShowTips fills name, icon and description from the equipment table
 * first and the item table second, and optionally shows one action button whose click runs the
 * first stored callback and closes the panel. Callbacks stay in tiplist until the panel is
 * disabled, when the list is cleared.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TipsPanel : UIBase
{
    [UIComponentManifest(typeof(TipsPanelManifest))]
    public string paneldata;

    private TipsPanelManifest manifest;
    private List<TipsCallBack> tiplist = new List<TipsCallBack>();
    private EquipMainCfgLoader equiploader;
    private ItemMainCfgLoader itemloader;
    private const string languageKey = "LangUage";

    protected override void Init()
    {
        manifest = ReadManifest<TipsPanelManifest>(paneldata);
        equiploader = ConfigManager.Get<EquipMainCfgLoader>();
        itemloader = ConfigManager.Get<ItemMainCfgLoader>();
    }

    protected override void OnStart() { }

    public void ShowTips(int id, List<string> name, List<TipsCallBack> callbacklist)
    {
        // Only name[0] is used; an empty name list hides the button's parent object.
        if (name.Count == 0)
        {
            SetActive(manifest.btnName.transform.parent.gameObject, false);
        }
        else
        {
            SetActive(manifest.btnName.transform.parent.gameObject, true);

            SetText(manifest.btnName, name[0]);
        }
        // Stores the caller's list itself, so OnDisable's Clear empties that same list object for
        // the caller too.
        tiplist = callbacklist;
        //判断显示的是装备还是道具
        var equipcfg = equiploader.GetValue(id);
        if (equipcfg == null)
        {
            var itemcfg = itemloader.GetValue(id);
            // An id found in neither table returns with the button and callbacks already set but
            // name, icon and description unchanged.
            if (itemcfg == null)
                return ;
            SetText(manifest.name, itemcfg.Name);
            manifest.icon.SetSpriteName(itemcfg.Photo);
            //显示描述
            SetDesc(manifest.des, itemcfg.Desc);
            return ;
        }
        SetText(manifest.name, equipcfg.Name);
        manifest.icon.SetSpriteName(equipcfg.Photo);
        //显示描述
        SetDesc(manifest.des, equipcfg.Desc);


    }

    //显示描述
    private void SetDesc(Text desc, string msg)
    {
        UITextParse component = desc.GetComponent<UITextParse>();
        // Without a UITextParse on the Text, the description is left as it was.
        if (component == null)
        {
            return;
        }
        component.SetLangText(msg);
        
    }

    public void BtnClick(EventTriggerType type, GameObject go )
    {
        if (tiplist.Count == 0)
            return;
        tiplist[0]();
        PanelManager.ClosePanel(this.transform.name, true);

    }

    private void OnDisable()
    {
        tiplist.Clear();
    }
    public void CloseClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("TipsPanel", true);
    }

}
