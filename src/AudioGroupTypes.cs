/// <summary>声音播放组类型</summary>
public enum AudioGroupTypes
{
    /// <summary>
    /// Enviorment, Music and Fight each match one of AudioManager's three play groups and sources.
    /// </summary>
    Enviorment = 0,
    Music = 1,
    Fight = 2,
}
