/// <summary>
/// The model of a mount skin; its public fields are the skin's default properties.
/// </summary>
public class MountSkinCfg
{
    public int ID;
    public string ModelName;
    public string ControllerName;
}
