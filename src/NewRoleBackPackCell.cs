/// <summary>
/// A worn item in one of BagPanel's equipment slots; its first child is the icon.
/// </summary>
public class NewRoleBackPackCell : LoopViewPoolCell
{
    NetObject m_item;

    public void SetNetobj(NetObject item)
    {
        m_item = item;
    }

    public void SetIcon(string photo)
    {
        cacheTransform.GetChild(0).GetComponent<SImage>().SetSpriteName(photo);
    }
}
