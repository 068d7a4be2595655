/*
 * Shows the main player's name, level, id and rendered model, the items equipped in seven slots,
 * and a 20-row bag grid, and keeps them in step with two server views. Init binds the manifest,
 * the equip and tool views and the slot order. OnStart fills everything from the current view
 * contents. Register subscribes to both views, so later adds and removes move equip cells in and
 * out of slots and refresh bag rows and the item count. Equip cells are shared through the
 * manifest's pool: they are fetched when placed and returned when taken off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class BagPanelManifest
{
    [UIManifestComment("name")]
    public Text name;
    [UIManifestComment("level")]
    public Text level;
    [UIManifestComment("shoe")]
    public Transform shoe;
    [UIManifestComment("hat")]
    public Transform hat;
    [UIManifestComment("cloth")]
    public Transform cloth;
    [UIManifestComment("neck")]
    public Transform necklace;
    [UIManifestComment("trou")]
    public Transform trousers;
    [UIManifestComment("golve")]
    public Transform golve;
    [UIManifestComment("Ruby")]
    public Transform ruby;

    [UIManifestComment("renderrotation")]
    public RenderRotation renderRotation;
    [UIManifestComment("pool")]
    public LoopViewPool pool;
    [UIManifestComment("scrollView")]
    public LoopVerticalScrollView scrollView;
    [UIManifestComment("itemnum")]
    public Text itemnum;
    [UIManifestComment("gameid")]
    public Text gameid;
}

public class BagPanel : UIBase
{
    /// <summary>
    /// Slot transforms in config order: config Pos 1 maps to index 0 (hat) and Pos 7 to index 6
    /// (ruby), so this add order must match the Pos values in the equip box config.
    /// </summary>
    List<Transform> EquipList = new List<Transform>();

    [UIComponentManifest(typeof(BagPanelManifest))]
    public string paneldata;
    private BagPanelManifest manifest;
    private NetObject m_player;
    private NetView equipView;

    const int maxEquipNum = 6;

    private int equipnum = 0;
    private EquipBoxLoader boxLoader;
    private NetView bagView;

    /// <summary>
    /// Number of occupied bag slots; counted once in OnStart, then adjusted by one for each view
    /// add or remove.
    /// </summary>
    int itemCount = 0;

    /// <summary>
    /// Number of rows shown, and the denominator of the "count/20" label.
    /// </summary>
    const int BagNum = 20;

    protected override void Init()
    {
        this.manifest = this.ReadManifest<BagPanelManifest>(this.paneldata);
        this.m_player = NetObjectManager.MainPlayer;
        this.equipView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP);

        this.boxLoader = ConfigManager.Get<EquipBoxLoader>();
        EquipList.Add(this.manifest.hat);
        EquipList.Add(this.manifest.golve);
        EquipList.Add(this.manifest.cloth);
        EquipList.Add(this.manifest.trousers);
        EquipList.Add(this.manifest.shoe);
        EquipList.Add(this.manifest.necklace);
        EquipList.Add(this.manifest.ruby);

        this.manifest.scrollView.totalCount = 0;
        this.manifest.scrollView.ItemShowHandler = ItemShow;
        this.bagView = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL);
    }

    protected override void OnStart()
    {
        InitPlayerInfo();
        InitEquipInfo();

        SetEquipNum();
        // Resume sets the row count to 20, which draws each row through ItemShow.
        this.manifest.scrollView.Resume(BagNum);
        // Reset before counting, because CaculateItemCount only increments.
        itemCount = 0;
        CaculateItemCount();
        SetText(this.manifest.itemnum, itemCount + "/" + BagNum);
    }

    private void BagViewChanged(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {

            case NetViewChangeTypes.Add:
                itemCount++;
                SetText(this.manifest.itemnum, itemCount + "/" + BagNum);
                // View slots start at 1 while rows start at 0, so a change in view slot 5 redraws
                // row 4.
                this.manifest.scrollView.Change(index0 - 1);
                break;
            case NetViewChangeTypes.Remove:
                itemCount--;
                SetText(this.manifest.itemnum, itemCount + "/" + BagNum);
                this.manifest.scrollView.Change(index0 - 1);
                break;
        }
    }

    private void CaculateItemCount()
    {
        // Slot 0 is skipped; only slots 1 to Capacity - 1 that hold an object are counted.
        for (int i = 1; i < this.bagView.Capacity; i++)
        {
            if (this.bagView.GetViewObject(i) != null)
            {
                itemCount++;
            }
        }
    }

    private void ItemShow(LoopViewPoolCell cell, int index)
    {
        var cCell = cell as NewBackPackPanelCell;
        cCell.Reset();
        // Row index 0 reads view slot 1, matching the offset used in BagViewChanged.
        var obj = bagView.GetViewObject(index + 1);

        if (obj == null)
        {
            // Empty slots keep their cell but hide its content.
            cCell.HideOrShowAll(false);
            return;
        }
        cCell.SetIcon(obj);
    }

    private void SetEquipNum()
    {
    }

    protected override void Register()
    {
        if (this.equipView != null)
        {
            // Either view may be absent; each is subscribed only if Init found it.
            this.equipView.RegisterViewChange(EquipViewChanged);
        }
        if (this.bagView != null)
        {
            this.bagView.RegisterViewChange(BagViewChanged);
        }
    }

    protected override void UnRegister()
    {
        if (this.equipView != null)
        {
            this.equipView.UnregisterViewChange(EquipViewChanged);
        }

        if (this.bagView != null)
        {
            this.bagView.UnregisterViewChange(BagViewChanged);
        }
    }

    private void EquipViewChanged(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value)
    {
        switch (changeType)
        {
            case NetViewChangeTypes.Add:
                // For an add, the object is read back from the view at index0; for a remove, the
                // handler uses the object passed in as value.
                var obj = view.GetViewObject(index0);
                this.AddEquip(obj);
                break;
            case NetViewChangeTypes.Remove:
                GetOffEquip(value);
                break;
        }
    }

    private void InitPlayerInfo()
    {
        SetText(this.manifest.name, this.m_player.GetPropString("Name", ""));
        var lvStr = "LV." + this.m_player.GetPropInt("Level", 0);
        SetText(this.manifest.level, lvStr);

        var render = RenderTextureManager.RenderPlayerEntity(this.m_player);
        this.manifest.renderRotation.SetRenderObject(render);

        // RGuid is read as a long and passed to SetText as it is.
        var id=m_player.GetPropLong("RGuid", 0); 
        SetText(this.manifest.gameid, id);
    }

    private void InitEquipInfo()
    {
        this.equipnum = 0;
        // Cells left in slots from an earlier showing go back to the pool before the slots are
        // refilled, so repeated OnStart calls do not stack duplicate cells.
        foreach (var item in this.EquipList)
        {
            var cells = item.GetComponentsInChildren<NewRoleBackPackCell>();
            for (var i = 0; i < cells.Length; i++)
            {
                this.manifest.pool.PutItem<LoopViewPoolCell>(cells[i].gameObject);
            }
        }
        // Equip view slots also start at 1.
        for (int i = 1; i < this.equipView.Capacity; i++)
        {
            var obj = this.equipView.GetViewObject(i);

            if (obj != null)
            {
                this.AddEquip(obj);
            }
        }
    }

    private void AddEquip(NetObject netobject)
    {
        // The cell is fetched and bound before the config check; if the type has no config or its
        // slot is null, the cell is not placed.
        var cell = this.manifest.pool.FetchItem<NewRoleBackPackCell>();

        cell.SetNetobj(netobject);
        var type = netobject.GetPropString("EquipType", "");
        var config = boxLoader.GetConfigInfo(type);

        if (config == null) return;
        var pos = config.Pos;
        // Pos is 1-based: Pos 3 gives index 2, the cloth slot.
        var slot = EquipList[pos - 1];

        if (slot == null)
        {
            return;
        }
        cell.transform.SetParent(slot);
        // Position, child position and scale are set after re-parenting, so a pooled cell coming
        // from another parent lands consistently in the slot.
        cell.transform.localPosition = Vector3.one;
        cell.transform.GetChild(0).localPosition = Vector3.one;
        cell.transform.localScale = Vector3.one;
        SetActive(cell.gameObject, true);
        cell.SetIcon(netobject.GetPropString("Photo", ""));
        this.equipnum++;
        this.SetEquipNum();
        // Sound 2 is played for equipping; GetOffEquip plays sound 1.
        AudioManager.PlayAudio(2, PanelManager.uiCamera.transform);
    }

    private void GetOffEquip(NetObject netobj)
    {
        var type = netobj.GetPropString("EquipType", "");
        var config = this.boxLoader.GetConfigInfo(type);
        if (config == null) return;
        var pos = config.Pos;
        var slot = this.EquipList[pos - 1];
        if (slot == null)
        {
            return;
        }
        // The slot is found from the removed item's EquipType config, and the first cell under
        // that slot is returned to the pool.
        var cell = slot.GetComponentInChildren<NewRoleBackPackCell>();
        this.manifest.pool.PutItem<LoopViewPoolCell>(cell.gameObject);
        this.equipnum--;
        this.SetEquipNum();

        AudioManager.PlayAudio(1, PanelManager.uiCamera.transform);
    }

    public void CloseClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("BagPanel");
    }
}
