/// <summary>
/// The task table; input handling keeps a field of it, but nothing reads a row, so no table is read.
/// </summary>
public class TaskMainCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
    }

    protected override void OnUnload()
    {
    }
}
