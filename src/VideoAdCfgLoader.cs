/// <summary>
/// The rewarded-video settings; the lobby holds it, but nothing reads a row, so no table is read.
/// </summary>
public class VideoAdCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
    }

    protected override void OnUnload()
    {
    }
}
