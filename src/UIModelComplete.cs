/// <summary>
/// Called when a UIModel's texture is shown.
/// </summary>
public delegate void UIModelComplete();
