/// <summary>
/// An object kept in an ObjectPool; Reset clears it before it is reused.
/// </summary>
public interface IPoolableObject
{
    void Reset();
}
