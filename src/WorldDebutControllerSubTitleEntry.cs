/// <summary>
/// A subtitle cue of the world debut: it fires once, time seconds after Play.
/// </summary>
[System.Serializable]
public class WorldDebutControllerSubTitleEntry
{
    public float time;
    public bool triggered;
}
