/*
 * Shows a horizontal row of received items. OnStart reads Data as a flat int list of id and count
 * pairs, as packed by FightGamePanel's GetItemCallBack. The scroll view then calls ItemShow for
 * each visible cell, which looks the id up as an item first and as equipment second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class GetItemPanelManifest
{
    [UIManifestComment("horizontal")]
    public LoopHorizontalScrollView scrollView;
}
public class GetItemPanel : UIBase {
    [UIComponentManifest(typeof(GetItemPanelManifest))]
    public string paneldata;
    GetItemPanelManifest manifest;
    class Item
    {
        public int id;
        public int num;
        public Item(int id,int num)
        {
            this.id = id;
            this.num = num;
        }
    }
    List<Item> itemlist = new List<Item>();
    ItemMainCfgLoader itemLoader;
    EquipMainCfgLoader equipLoader;
    protected override void Init()
    {
        manifest = ReadManifest<GetItemPanelManifest>(paneldata);
        manifest.scrollView.totalCount = 0;
        manifest.scrollView.ItemShowHandler = ItemShow;

        itemLoader = ConfigManager.Get<ItemMainCfgLoader>();
        equipLoader = ConfigManager.Get<EquipMainCfgLoader>();
    }
    protected override void OnStart()
    {
        itemlist.Clear();
        if(Data!=null&&Data.Length>=2)
        {
            // Reads two values per entry: Data of 1001, 2, 1002, 5 gives two entries. Fewer than
            // two values leaves the list empty.
            for(int i=0;i<Data.Length;i+=2)
            {
                int id = Data.GetInt(i);
                int num = Data.GetInt(i + 1);
                Item item = new Item(id, num);
                itemlist.Add(item);
            }
        }
        // Resized also with no pairs, so no cells of an earlier showing stay.
        manifest.scrollView.Resume(itemlist.Count,0);
    }
    void ItemShow(LoopViewPoolCell cell, int index)
    {
        GetItemPanelCell item = cell as GetItemPanelCell;
        item.Reset();
        if (index > itemlist.Count-1)
            return;

        Item entry = itemlist[index];
        int ID = entry.id;
        int num = entry.num;
        // Both tables are queried by the same id, and the item config wins when both match.
        var cfg = itemLoader.GetValue(ID);
        var equipcfg = equipLoader.GetValue(ID);
        if (cfg!=null)
        {
            // Cells for these two item ids play sound 54 every time they are drawn.
            if(cfg.ID==21901001)//绿色钻石
                AudioManager.PlayAudio(54, PanelManager.uiCamera.transform.position);
            else if(cfg.ID==21902001)//紫色钻石
                AudioManager.PlayAudio(54, PanelManager.uiCamera.transform.position);

            item.SetItemInfo(cfg.Photo,num.ToString());
        }
        else if(equipcfg!=null)
        {
            item.SetItemInfo(equipcfg.Photo, num.ToString());
            // Only "Ruby" equipment also gets a name, using its Desc as a language key; other
            // cells keep the blank name left by Reset.
            if (equipcfg.EquipType.Equals("Ruby"))
                SetLangUageText(item.Manifest.name, equipcfg.Desc);
        }
    }

    public void SureClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("GetItemPanel", true);
    }
    public void SureClick2(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("GetADSPanel", true);
    }
}
