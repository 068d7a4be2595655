/// <summary>
/// A position (x, y, z) and orientation o as the server packs them; parts not sent stay 0.
/// </summary>
public class DranenorPoint
{
    public float x;
    public float y;
    public float z;
    public float o;
}
