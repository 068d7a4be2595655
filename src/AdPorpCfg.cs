/// <summary>
/// One ad setting; row 2's Prop is N for a 1-in-N chance of an interstitial after a match.
/// </summary>
public class AdPorpCfg
{
    public int ID;
    public string Prop;
}
