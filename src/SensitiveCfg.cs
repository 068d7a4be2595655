/// <summary>
/// One word that chat hides.
/// </summary>
public class SensitiveCfg
{
    public string Word;
}
