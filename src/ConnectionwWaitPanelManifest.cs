/// <summary>
/// Declares no members, so it carries no state or UI references.
/// </summary>
public class ConnectionwWaitPanelManifest
{
}
