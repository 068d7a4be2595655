using UnityEngine;

/// <summary>
/// A model rendered off screen: the texture it is drawn into.
/// </summary>
public class RenderObject
{
    public readonly RenderTexture texture;

    public RenderObject(RenderTexture texture)
    {
        this.texture = texture;
    }
}
