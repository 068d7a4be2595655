/// <summary>
/// What SimpleNavmeshExporter's corner rays found under a cell: whether a Detector was hit, and its
/// grid type.
/// </summary>
public class Result
{
    public bool isresult;
    public GridType flag;
}
