/*
 * An IconObject that loads a Texture asynchronously from the bundle IconManager maps its name to.
 * A name with no bundle destroys the object instead of loading. isLoaded and texture report false
 * and null until the load finishes.
 */
using UnityEngine;

public class TextureObject : IconObject
{
    public TextureObject()
    {
    }

    public bool isLoaded
    {
        get
        {
            if (asyncLoadOp == null)
            {
                return false;
            }

            return asyncLoadOp.IsDone();
        }
    }

    public override void LoadAsset()
    {
        base.LoadAsset();

        this.assetBundlePath = IconManager.GetBundlePath(assetName);
        // Covers the null that GetBundlePath returns for unmapped names.
        if (string.IsNullOrEmpty(assetBundlePath))
        {
            Destroy();
            return;
        }

        asyncLoadOp = AssetLoadManager.LoadAssetAsync(assetBundlePath, assetName, typeof(Texture));
    }

    public Texture texture
    {
        get
        {
            if (asyncLoadOp != null && asyncLoadOp.IsDone())
            {
                return asyncLoadOp.GetAsset<Texture>();
            }

            return null;
        }
    }
}
