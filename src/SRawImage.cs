/*
 * Lets a UI RawImage show a texture chosen by name. SetSpriteName gets a TextureObject from
 * IconManager and starts its load. Update assigns the texture once loading finishes, then stops
 * polling. An empty name restores the texture the RawImage had at Awake. The held texture object
 * is destroyed on each new name and in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/SRawImage")]
[RequireComponent(typeof(RawImage))]
public class SRawImage : MonoBehaviour
{
    private RawImage      image;
    private TextureObject textureObject;
    private string        assetName;
    /// <summary>
    /// Reset on every SetSpriteName call so Update polls the new object.
    /// </summary>
    private bool          isAssigned   = false;
    private Texture       baseTexture;

    private void Awake()
    {
        image       = transform.GetComponent<RawImage>();
        baseTexture = image.texture;

        if (baseTexture == null)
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

        // Before the load completes, the RawImage keeps showing whatever it had, or stays hidden.
        if (textureObject != null && textureObject.isLoaded)
        {
            image.enabled = true;
            image.texture = textureObject.texture;
            isAssigned = true;
        }
    }

    public string textureName
    {
        get
        {
            return assetName;
        }
    }

    public void SetSpriteName(string assetName)
    {
        // No same-name check here, unlike SImage: every call destroys the current texture object
        // and starts a fresh load.
        this.assetName = assetName;
        isAssigned = false;
        Initial();
    }
    
    private void Initial()
    {
        if (string.IsNullOrEmpty(assetName))
        {
            // image is null until Awake has run, so an early call has nothing to restore.
            if (image == null)
            {
                return;
            }

            image.texture = baseTexture;

            if (baseTexture == null)
            {
                image.enabled = false;
            }

            if (textureObject != null)
            {
                textureObject.Destroy();
                textureObject = null;
            }
            return;
        }

        // The texture object of the previous name is released before the new one is taken.
        if (textureObject != null)
        {
            textureObject.Destroy();
        }
        textureObject = IconManager.GetSprite<TextureObject>(assetName);
        textureObject.LoadAsset();
    }

    private void OnDestroy()
    {
        if (textureObject != null)
        {
            textureObject.Destroy();
            textureObject = null;
        }
    }
}
