/// <summary>
/// The steps of the launcher update; GameUpdater.Update shows each one.
/// </summary>
public enum UpdaterState
{
    None,
    LocalChecking,
    RemoteChecking,
    LoadServerList,
    LoadPatches,
    ResReady,
    DownLoading,
    DownLoadPause,
    DownEnded,
    UnPacking,
    UnPackEnded,
    Complete,
    Error,
}
