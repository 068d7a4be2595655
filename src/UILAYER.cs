/// <summary>
/// The layer a panel opens in; each layer is a child of the UI root, and HIGH is drawn over NORMAL.
/// </summary>
public enum UILAYER
{
    NORMAL,
    HIGH,
}
