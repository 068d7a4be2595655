using UnityEngine.UI;

/// <summary>
/// A Text for rich-text content (colour tags, links), set through text like any Text.
/// </summary>
public class UGUIRichText : Text
{
}
