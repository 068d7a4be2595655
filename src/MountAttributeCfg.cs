/// <summary>
/// The model of a mount; its public fields are the mount's default properties.
/// </summary>
public class MountAttributeCfg
{
    public int ID;
    public string ModelName;
    public string ControllerName;
}
