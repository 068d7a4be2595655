/// <summary>
/// Plain mutable data holder for two integers and a string, with no behavior.
/// </summary>
public class SignCfg
{
    public int Day;
    public string Photo;
    public int Num;
};
