/*
 * Tags a collider with a GridType for the grid scan, and at start shrinks its BoxCollider by the
 * per-axis offsets.
 */
using UnityEngine;


public class Flag : MonoBehaviour {
    public GridType type = GridType.cliff;

    BoxCollider boxCollider;
    [Range(0, 1)]
    public float xoffect = 0;
    [Range(0, 1)]
    public float zoffect = 0;
    [Range(0, 1)]
    public float yoffect = 0;

    void Start () {
        boxCollider = transform.GetComponent<BoxCollider>();
        if (boxCollider == null)
            return;

        Vector3 v = boxCollider.size;
        // For example, size (1,1,1) with xoffect 0.2 becomes (0.8,1,1).
        v -= new Vector3(xoffect, yoffect, zoffect);

        boxCollider.size = v;
	}
}
