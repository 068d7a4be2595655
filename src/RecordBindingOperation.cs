/// <summary>
/// Binds one record of a net object: each change of the record is kept in info and applied by
/// Execution.
/// </summary>
public abstract class RecordBindingOperation
{
    protected NetObject netobj;
    protected BindingRecordInfo info;

    protected RecordBindingOperation(NetObject netObj, string recordName)
    {
        netobj = netObj;
        info = new BindingRecordInfo(netObj, recordName, 0, 0, NetObjectRecordChangeTypes.ClientRefresh);
        netObj.RegisterRecordChange(recordName, OnRecordChange);
    }

    void OnRecordChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int col, object oldValue)
    {
        if (info.SetRecordValue(recordName, row, col, changeType))
        {
            Execution();
        }
    }

    public abstract void Execution();
}
