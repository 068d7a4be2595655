/*
 * Each time this component is enabled, it spawns a new GameObject carrying a WeaponTrail and
 * copies its own inspector settings onto it. The trail's Start runs after this copy, so it sees
 * these transforms when it validates them and builds its mesh.
 */
using UnityEngine;

public class WeaponTrailCreator : MonoBehaviour
{
    public bool emit = true;
    public float emitTime = 1.0f;
    public float lifeTime = 1.0f;
    public float destroyTime = 0.2f;
    public Color[] colors;
    public int uStep = 4;
    public int vStep = 4;
    public bool autoDestruct = true;
    public AnimationCurve uvCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public Transform weaponTransform = null;
    public Transform baseTransform = null;
    public Transform tipTransform = null;

    public Material material = null;

    void OnEnable()
    {
		// The new object is created unparented at the scene root, and each enable makes a separate
		// trail. weaponTransform is not passed on.
		WeaponTrail trail = new GameObject().AddComponent<WeaponTrail>();
        trail.emit = emit;
        trail.emitTime = emitTime;
        trail.lifeTime = lifeTime;
        trail.destroyTime = destroyTime;
        trail.uStep = uStep;
        trail.vStep = vStep;
        trail.colors = colors;
        trail.baseTransform = baseTransform;
        trail.tipTransform = tipTransform;
        trail.autoDestruct = autoDestruct;
        trail.uvCurve = uvCurve;
        trail.material = material;
    }
}
