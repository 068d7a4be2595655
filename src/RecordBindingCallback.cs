using System.Collections.Generic;

/// <summary>
/// Fills a shown cell with its record row; (null, -1, null) tells that the record is empty.
/// </summary>
public delegate void RecordBindingCallback(LoopViewPoolCell item, int index, List<Variant> rowData);
