/// <summary>
/// One day's sign-in record; day counts from 0, not 1.
/// </summary>
public class SignInInfo
{
    public int day; //index 0,1,2,3,...
    public int state;//0:unfinish 1:finished
}
