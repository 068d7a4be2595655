/*
 * Spans a trail between a base transform and a tip transform. Start validates both ends, then
 * builds an empty mesh on this object with a new MeshFilter and MeshRenderer using the assigned
 * material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponTrail : MonoBehaviour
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
    public Transform baseTransform = null;
    public Transform tipTransform = null;

    public Material material = null;
    [HideInInspector]
    public bool ignoreTimeScale = false;

    private Queue<Vector3> lastBasePosition = new Queue<Vector3>();
    private Queue<Vector3> lastTipPosition = new Queue<Vector3>();

    private List<Point> points = new List<Point>();
    private List<Point> removePoints = new List<Point>();
    private Mesh trailMesh;
    private float emitTimer;
    private float destroyTimer;

    private float DeltaTime
    {
        get
        {
            return Time.deltaTime;
        }
    }

    /// <summary>
    /// One trail sample: the base and tip positions with their own lifeTime.
    /// </summary>
    private class Point
    {
        public float lifeTime;
        public Vector3 basePosition;
        public Vector3 tipPosition;
    }

    void Start()
    {
        // Without both endpoints there is nothing to span, so setup stops and the whole GameObject
        // is destroyed.
        if (baseTransform == null || tipTransform == null)
        {
            Debug.LogWarning("Cant Find baseTransform and tipTransform while weapon trail start.");
            Destroy(gameObject);
            return;
        }
        // Both timers start full, at emitTime and destroyTime.
        emitTimer = emitTime;
        destroyTimer = destroyTime;
        // Clamps the subdivision counts to at least one, so a uStep of 0 becomes 1.
        uStep = Mathf.Max(1, uStep);
        vStep = Mathf.Max(1, vStep);
        trailMesh = new Mesh();
        trailMesh.name = "mesh";
        gameObject.AddComponent(typeof(MeshFilter));
        gameObject.GetComponent<MeshFilter>().mesh = trailMesh;
        gameObject.AddComponent(typeof(MeshRenderer));
        // Fetching through the base Renderer type finds the MeshRenderer that was just added.
        gameObject.GetComponent<Renderer>().material = material;
    }
    void LateUpdate()
    {
    }
}
