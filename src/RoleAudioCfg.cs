/// <summary>
/// The voice sounds (audio_cfg IDs) of one sex.
/// </summary>
public class RoleAudioCfg
{
    public int Sex;
    public int Dead;
    public int Jump;
}
