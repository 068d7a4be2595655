/// <summary>
/// Kinds of server notice; ChatUIPanel shows a gift banner for a chat message whose first value is
/// RECOG_MSG2CLIENT_AREA.
/// </summary>
public enum RECOG_MSG_ITEM
{
    RECOG_MSG2CLIENT_AREA,
}
