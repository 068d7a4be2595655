/*
 * Merges the bounds of all colliders on this object, draws them as a wire-cube gizmo, and places a
 * sphere primitive at the merged minimum corner.
 */
using UnityEngine;


public class MapTest : MonoBehaviour {
    Bounds bounds;
    // Use this for initialization
    void Start () {
        Collider[] c = transform.GetComponents<Collider>();

        if(c.Length!=0)
        bounds= c[0].bounds ;


        for (int i = 0; i < c.Length; i++)
        {
            bounds.Encapsulate(c[i].bounds);
        }

        Vector3 v = bounds.max - bounds.min;

        GameObject g= GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // The centre minus half the size equals bounds.min.
        g.transform.position = bounds.center-v / 2;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(bounds.center, bounds.size);
    }

}
