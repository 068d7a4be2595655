using System.Collections.Generic;

/// <summary>
/// The remote Patches.xml: the newest pack version and the patch zips that can be downloaded.
/// </summary>
public class RequestInfo
{
    public int packversion;
    public List<RequestFileInfo> filelist = new List<RequestFileInfo>();
}
