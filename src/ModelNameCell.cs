/*
 * A pooled label that floats over an entity, showing a name line, a row of heart icons and a dodge
 * marker, and holding the entity it was given. SetMaxHp clones hearts from a template and Reset
 * destroys them. A reused cell therefore needs Reset before SetMaxHp, or the hearts pile up. SetHp
 * then toggles each heart's first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelNameCellManifest
{
    [UIManifestCommentAttribute("name")]
    public Text name;
    [UIManifestCommentAttribute("heart")]
    public Transform heart;
    [UIManifestCommentAttribute("heartclone")]
    public Transform heartclone;
    [UIManifestCommentAttribute("dodge")]
    public Transform dodgeTra;
}

public class ModelNameCell : LoopViewPoolCell
{
    [UIComponentManifestAttribute(typeof(ModelNameCellManifest))]
    public string paneldata;
    private ModelNameCellManifest manifest = null;

    private UIFollowTarget target;

    private BaseEntity m_entity;

    private int m_maxhp;

    public override void Init()
    {
        manifest = ReadManifest<ModelNameCellManifest>(paneldata);
        target = transform.GetComponent<UIFollowTarget>();
    }

    public void SetName(string name)
    {
        manifest.name.text = name;
    }

    /// <summary>
    /// Wraps the name in a rich-text color tag and replaces whatever SetName set. The format
    /// argument is the color value, for example #ff0000.
    /// </summary>
    public void SetColor(string name,string format)
    {
        manifest.name.text = string.Format("<color={0}>{1}</color>", format, name);
    }

    public UIFollowTarget Target
    {
        get { return target; }
    }

    public BaseEntity Entity
    {
        get { return m_entity; }
    }

    public override void Reset()
    {
        m_entity = null;
        manifest.name.text = string.Empty;
        manifest.dodgeTra.gameObject.SetActive(false);
        for(int i = manifest.heart.childCount - 1;i>=0;--i)
        {
            // DestroyImmediate removes the hearts at once, so childCount is already 0 if SetMaxHp
            // runs in the same frame.
            GameObject.DestroyImmediate(manifest.heart.GetChild(i).gameObject);
        }

        m_maxhp = 0;
    }

    public void SetDoDge()
    {
        manifest.dodgeTra.gameObject.SetActive(true);
    }

    /// <summary>
    /// Negative hp counts as 0. Hearts below hp hide their first child and the rest up to m_maxhp
    /// show it. For example, with max 5 and hp 3, children 0 to 2 are hidden and 3 to 4 are shown.
    /// </summary>
    public void SetHp(int hp)
    {
        if(hp<0)
        {
            hp = 0;
        }
        for(int i=0;i<hp;++i)
        {
            manifest.heart.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }
        for(int i=hp;i<m_maxhp;++i)
        {
            manifest.heart.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    public void SetMaxHp(int maxhp)
    {
        m_maxhp = maxhp;
        for(int i = 0;i<maxhp;++i)
        {
            GameObject instance = GameObject.Instantiate(manifest.heartclone.gameObject);
            instance.SetActive(true);
            instance.transform.GetChild(0).gameObject.SetActive(false);
            instance.transform.SetParent(manifest.heart, false);
            instance.transform.localScale = Vector3.one;
        }
    }

    public void SetEntity(BaseEntity entity)
    {
        m_entity = entity;
    }



}
