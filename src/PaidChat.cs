/// <summary>
/// A paid chat line: the speaker and the text, shown in the scrolling banner.
/// </summary>
public struct PaidChat
{
    public string player_name;
    public string content;
}
