/*
 * Lets a UI Image show a sprite chosen by name at runtime. SetSpriteName gets a SpriteObject from
 * IconManager and starts its asynchronous load. Update copies the sprite into the Image once
 * loading finishes, then stops polling. An empty name restores the sprite the Image had at Awake,
 * or hides the Image if there was none. With maskScale set, the loaded image is stretched over its
 * parent and scaled to cover the screen at its own aspect ratio. The held sprite object is
 * destroyed when the name changes, when the name is cleared, and in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/SImage")]
[RequireComponent(typeof(Image))]
public class SImage : MonoBehaviour
{
    private Image image;
    private SpriteObject spriteObject;
    private string assetName;
    /// <summary>
    /// Becomes true once the loaded sprite is on the Image; each new name resets it so Update polls
    /// again.
    /// </summary>
    private bool isAssigned = false;
    private Sprite baseSprite;
    public bool maskScale = false;

    private void Awake()
    {
        image   = transform.GetComponent<Image>();
        baseSprite = image.sprite;

        if (baseSprite == null)
        {
            image.enabled = false;
        }
    }

    private void Update()
    {
        if (isAssigned)
        {
            return;
        }
        
        if (spriteObject != null && spriteObject.isLoaded)
        {
            image.enabled = true;
            image.sprite  = spriteObject.sprite;
            isAssigned = true;

            MaskScale();
        }
    }

    public string spriteName
    {
        get
        {
            return assetName;
        }
    }

    public void SetSpriteName(string assetName)
    {
        // The same name, including null twice, does nothing, so a repeated call keeps the load
        // already in progress.
        if (this.assetName == assetName)
        {
            return;
        }

        this.assetName = assetName;
        isAssigned = false;
        Initial();
    }
    
    private void Initial()
    {
        if (string.IsNullOrEmpty(assetName))
        {
            // image is set only in Awake; before that there is nothing to restore.
            if (image == null)
            {
                return;
            }

            image.sprite = baseSprite;

            if (baseSprite == null)
            {
                image.enabled = false;
            }

            if (spriteObject != null)
            {
                spriteObject.Destroy();
                spriteObject = null;
            }
            return;
        }

        // The sprite object of the previous name is released before the new one is taken.
        if (spriteObject != null)
        {
            spriteObject.Destroy();
        }
        spriteObject = IconManager.GetSprite<SpriteObject>(assetName);
        spriteObject.LoadAsset();
    }

    private void OnDestroy()
    {
        if (spriteObject != null)
        {
            spriteObject.Destroy();
            spriteObject = null;
        }
    }

    private void MaskScale()
    {
        if (!maskScale)
        {
            return;
        }

        image.preserveAspect = true;

        RectTransform trans = transform as RectTransform;
        trans.anchorMin = Vector2.zero;
        trans.anchorMax = Vector2.one;
        trans.offsetMin = Vector2.zero;
        trans.offsetMax = Vector2.zero;

        float viewW = Screen.width;
        float viewH = Screen.height;

        // These preferred sizes follow the sprite just assigned in Update, which is why MaskScale
        // runs after that assignment.
        float orignW = image.preferredWidth;
        float orignH = image.preferredHeight;

        float viewratio = viewW / viewH;
        float orginratio = orignW / orignH;

        // Example: on a 1920x1080 screen (ratio 1.78) with a square image (ratio 1), the scale is
        // 1920/(1×1080) ≈ 1.78. The aspect-preserved image fits the height and grows to fill the
        // width. On a 1080x1920 screen, the else branch gives 1920/(1080/1) ≈ 1.78 to fill the
        // height.
        if (viewratio > orginratio)
        {
            trans.localScale = Vector3.one * viewW / (orginratio * viewH);
        }
        else
        {
            trans.localScale = Vector3.one * (viewH / (viewW / orginratio));
        }
    }
}
