using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scene services (not Unity's UnityEngine.SceneManagement.SceneManager): the scene
/// camera, picking ground points by ray, and the role preview entities of the role screen.
/// </summary>
public static class SceneManager
{
    static Camera s_mainCamera;
    static Dictionary<int, BaseEntity> s_preLoadEntities = new Dictionary<int, BaseEntity>();

    static SceneManager()
    {
        // The previews belong to the role screen; entering a world scene drops them.
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }

    /// <summary>
    /// The scene's main camera; a scene without one (none is loaded here) gets one.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            if (s_mainCamera == null)
            {
                s_mainCamera = Camera.main;
            }
            if (s_mainCamera == null)
            {
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                s_mainCamera = go.AddComponent<Camera>();
            }
            return s_mainCamera;
        }
    }

    /// <summary>
    /// Where the ray meets the ground, or else the level of from; snapped to walkable ground.
    /// </summary>
    public static bool SamplePositionByRay(Vector3 from, Ray ray, out Vector3 position)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000f, LayerMask.GetMask("Default")))
        {
            position = hit.point;
        }
        else
        {
            float t = Mathf.Abs(ray.direction.y) > 1e-5f ? (from.y - ray.origin.y) / ray.direction.y : -1f;
            if (t < 0)
            {
                position = from;
                return false;
            }
            position = ray.origin + ray.direction * t;
        }
        Vector3 snapped;
        if (PathFindingManager.SamplePosition(position, out snapped, 2f))
        {
            position = snapped;
        }
        return true;
    }

    /// <summary>
    /// The preview entity of a role model (a client player object with that RoleKey), made on
    /// first ask and kept.
    /// </summary>
    public static BaseEntity GetPreLoadEntity(int roleKey)
    {
        BaseEntity entity;
        if (!s_preLoadEntities.TryGetValue(roleKey, out entity) || entity == null)
        {
            NetObject obj = NetObjectManager.CreateClientObject(0);
            obj.SetPropInt("RoleKey", roleKey);
            entity = EntityManager.CreateClientEntityFromNetObject(obj);
            s_preLoadEntities[roleKey] = entity;
        }
        return entity;
    }

    static void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        foreach (BaseEntity entity in s_preLoadEntities.Values)
        {
            if (entity != null)
            {
                entity.Remove(true);
            }
        }
        s_preLoadEntities.Clear();
    }
}
