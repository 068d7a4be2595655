using UnityEngine;

/// <summary>
/// A model rendered into a texture for the UI: the texture, and once the model has loaded, the
/// model that a drag turns.
/// </summary>
public class RenderObject
{
    public readonly RenderTexture texture;
    public Transform model;

    public RenderObject(RenderTexture texture)
    {
        this.texture = texture;
    }

    public void Rotate(float angle)
    {
        if (model != null)
        {
            model.Rotate(0f, angle, 0f);
        }
    }
}
