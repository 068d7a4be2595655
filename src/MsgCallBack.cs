/// <summary>
/// A button callback of the updater's message and error boxes.
/// </summary>
public delegate void MsgCallBack();
