/// <summary>
/// State of a SignInRec row (column 1): 0 claimable, 1 claimed, 2 not reached yet.
/// </summary>
public enum SignState
{
    CanSign = 0,
    Sign = 1,
    NotSavailable = 2,
}
