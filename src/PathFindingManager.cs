using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Ground queries for movement: the navigation mesh where there is one, otherwise the colliders
/// of the scene's ground (Default layer) found by a downward ray.
/// </summary>
public static class PathFindingManager
{
    const float RAY_HEIGHT = 50f;

    static bool RaycastGround(Vector3 position, float up, float length, out RaycastHit hit)
    {
        Ray ray = new Ray(position + Vector3.up * up, Vector3.down);
        return Physics.Raycast(ray, out hit, length, LayerMask.GetMask("Default"));
    }

    /// <summary>
    /// The point on the ground under (or over) position; position itself where there is no ground.
    /// </summary>
    public static Vector3 GetTerrianHeight(Vector3 position)
    {
        RaycastHit hit;
        if (RaycastGround(position, RAY_HEIGHT, RAY_HEIGHT * 2, out hit))
        {
            position.y = hit.point.y;
        }
        return position;
    }

    public static bool IsOnGround(Vector3 position)
    {
        RaycastHit hit;
        return RaycastGround(position, 0.1f, 0.2f, out hit);
    }

    /// <summary>
    /// The nearest walkable point within maxDistance of input.
    /// </summary>
    public static bool SamplePosition(Vector3 input, out Vector3 output, float maxDistance)
    {
        NavMeshHit navHit;
        if (NavMesh.SamplePosition(input, out navHit, maxDistance, NavMesh.AllAreas))
        {
            output = navHit.position;
            return true;
        }
        RaycastHit hit;
        if (RaycastGround(input, maxDistance, maxDistance * 2, out hit))
        {
            output = hit.point;
            return true;
        }
        output = input;
        return false;
    }
}
