/// <summary>记录变化类型</summary>
public enum NetObjectRecordChangeTypes
{
    AddRow,
    RemoveRow,
    SetValue,
    Clear,
    /// <summary>
    /// Raised by client code to redraw bound views; the server never sends it.
    /// </summary>
    ClientRefresh,
    /// <summary>
    /// Never raised: new rows come as AddRow.
    /// </summary>
    Add,
}

/// <summary>容器变化类型</summary>
public enum NetViewChangeTypes
{
    Add,
    Remove,
    Change,
}

/// <summary>
/// A property change; oldVal is Variant.None for a new property.
/// </summary>
public delegate void NetObjectPropertyChange(NetObject netObj, string propName, Variant oldVal, Variant newVal);

/// <summary>
/// A record change. oldValue is the removed row (List&lt;Variant&gt;) for RemoveRow, the old cell
/// (Variant) for SetValue, and null otherwise.
/// </summary>
public delegate void NetObjectRecordChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue);

/// <summary>
/// A view change: Add and Remove give the slot in index0 (value is the removed object on
/// Remove); Change moves the object in value from slot index0 to index1.
/// </summary>
public delegate void NetViewChange(NetView view, NetViewChangeTypes changeType, int index0, int index1, NetObject value);

/// <summary>
/// A server custom message; args holds the message type at 0, then its values.
/// </summary>
public delegate void ServerCustomHandler(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList args);
