/// <summary>
/// The rich-text colour of a name colour index.
/// </summary>
public class ShopColorCfg
{
    /// <summary>
    /// The NameColor index, as text.
    /// </summary>
    public string Color;
    /// <summary>
    /// A rich-text colour value such as "#ff4040".
    /// </summary>
    public string ColorValue;
}
