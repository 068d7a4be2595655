/*
 * Keeps a LoopScrollView in step with one named record of a NetObject. BindingRecordInfo carries
 * the record name plus the row, column and kind of the latest change. ViewRecordBindingOperation
 * sizes the list from the record when it is built and fills each visible cell through its show
 * handler. On Execution it turns the stored change into an add, remove, change, refresh or full
 * rebuild of the list. The callback receives each cell's row data, and gets (null, -1, null) when
 * the list ends up empty or cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class BindingRecordInfo
{
    public NetObject netobj;   //绑定的对象
    public string recordName;
    public int row;                //行号
    public int col;                //列号
    public NetObjectRecordChangeTypes changeType;

    public BindingRecordInfo(NetObject netObj, string recordName, int row, int col, NetObjectRecordChangeTypes changeType)
    {
        this.netobj = netObj;
        this.recordName = recordName;
        // The name was assigned just above, so this call always succeeds and only fills in row,
        // column and change kind.
        SetRecordValue(recordName, row, col, changeType);
    }

    //设置消息
    public bool SetRecordValue(string recordName, int row, int col, NetObjectRecordChangeTypes changeType)
    {
        // A change for a different record is refused and leaves the stored values untouched, so
        // false means the change is not for this binding.
        if (this.recordName != recordName)
            return false;
        this.row = row;
        this.col = col;
        this.changeType = changeType;
        return true;
    }
}

public class ViewRecordBindingOperation : RecordBindingOperation
{
    UnityEngine.UI.LoopScrollView scrollView;
    RecordBindingCallback callback;
    /// <summary>
    /// Zero means the list follows the record's row count; any other value pins the list to that
    /// many cells.
    /// </summary>
    int MaxRow;

    public ViewRecordBindingOperation(NetObject netObj, string recordName, UnityEngine.UI.LoopScrollView scrollView, RecordBindingCallback callback, int maxRow = 0) : base(netObj, recordName)
    {
        this.scrollView = scrollView;
        this.callback = callback;
        MaxRow = maxRow;

        //初始化
        int rowNum = netobj.GetRecordRowNum(recordName);
        // E.g. a record with 3 rows and maxRow 10 still shows 10 cells.
        if (maxRow != 0)
        {
            rowNum = maxRow;
        }

        scrollView.totalCount = rowNum;
        scrollView.ItemShowHandler = OnItemShowHandler;

        scrollView.Resume(rowNum, 0);
    }

    private void OnItemShowHandler(LoopViewPoolCell item, int index)
    {
        if (scrollView == null)
            return;

        if (callback != null)
        {
            // A new list is made for each cell; when the row cannot be read the callback gets null
            // instead, so it must handle empty cells.
            List<Variant> rowData = new List<Variant>();
            if (netobj.GetRecordRow(info.recordName, index, ref rowData))
            {
                callback.Invoke(item, index, rowData);
            }
            else
            {
                callback.Invoke(item, index, null);
            }
        }
    }

    public override void Execution()
    {
        if (scrollView == null)
        {
            return;
        }
        if (callback != null)
        {
            // With a fixed length, AddRow and RemoveRow rebuild the whole list at MaxRow cells
            // instead of adding or removing one cell.
            if (MaxRow != 0)
            {
                if (info.changeType == NetObjectRecordChangeTypes.AddRow || info.changeType == NetObjectRecordChangeTypes.RemoveRow)
                {
                    scrollView.Resume(MaxRow, 0);
                    if (netobj.GetRecordRowNum(info.recordName) == 0)
                    {
                        callback.Invoke(null, -1, null);
                    }
                    return;
                }
            }

            switch (info.changeType)
            {
                case NetObjectRecordChangeTypes.AddRow:   //增加
                    scrollView.Add(info.row);
                    break;
                case NetObjectRecordChangeTypes.RemoveRow: //删除
                    scrollView.Remove(info.row);
                    if (scrollView.totalCount == 0)
                    {
                        callback.Invoke(null, -1, null);
                    }
                    break;
                case NetObjectRecordChangeTypes.SetValue:  //更新
                    scrollView.Change(info.row);
                    break;
                case NetObjectRecordChangeTypes.Clear:
                    // With MaxRow 0 this resumes the list at zero cells.
                    scrollView.Resume(MaxRow, 0);
                    callback?.Invoke(null, -1, null);
                    break;
                case NetObjectRecordChangeTypes.ClientRefresh:
                    scrollView.Refresh();
                    break;
            }
        }
    }

}
