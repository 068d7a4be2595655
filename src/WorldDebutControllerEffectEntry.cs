/// <summary>
/// A sound cue of the world debut; Play clears its triggered flag.
/// </summary>
[System.Serializable]
public class WorldDebutControllerEffectEntry
{
    public bool triggered;
}
