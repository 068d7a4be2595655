/// <summary>
/// An icon asset known by name. LoadAsset starts its load (again when IconManager reuses it from
/// the pool); Destroy lets it go, and IconManager then pools the expired object.
/// </summary>
public class IconObject
{
    public string assetName { get; set; }
    public bool Expired { get; private set; }
    protected string assetBundlePath;
    protected AssetBundleLoadAssetOperation asyncLoadOp;

    public virtual void LoadAsset()
    {
        Expired = false;
    }

    public void Destroy()
    {
        Expired = true;
        asyncLoadOp = null;
    }

    /// <summary>
    /// Called each frame while active; loads finish at once here, so there is nothing to advance.
    /// </summary>
    public void Update()
    {
    }
}
