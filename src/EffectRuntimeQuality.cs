/// <summary>
/// Effect detail: High shows an effect's optional parts (EffectQualitySwitcher), Low hides them.
/// </summary>
public enum EffectRuntimeQuality
{
    Low = 0,
    High = 1,
}
