/// <summary>
/// Buffered player behaviours of BehaviorBufferManager.
/// </summary>
public enum BehaviorBufferType
{
    Horse = 0,
}
