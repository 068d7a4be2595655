using UnityEngine;

/// <summary>
/// Renders entities off screen for the UI; each render has a texture of its own.
/// </summary>
public static class RenderTextureManager
{
    public static RenderObject RenderPlayerEntity(NetObject player)
    {
        RenderTexture texture = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
        texture.name = "render_" + player.ID;
        return new RenderObject(texture);
    }
}
