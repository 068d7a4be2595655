/// <summary>
/// Who spoke a chat line; the value is also the index of the line's layout in ChatContentCell.
/// Other players' lines keep the default, OTHER.
/// </summary>
public enum CHAT_SPEAKER
{
    OTHER = 0,
    ROLE = 1,
    SYSTEM = 2,
}
