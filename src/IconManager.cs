/*
 * Pools icon objects by asset name. GetSprite takes a pooled object with a matching name, or
 * creates one, and adds it to the active list. Each frame, Update calls Update on every active
 * object and moves expired ones into the pool. The pool keeps at most SPRITE_POOL_SIZE entries by
 * destroying its oldest. On the ExitScene event, every active and pooled object is destroyed and
 * both lists are emptied. Bundle paths come from the config loader fetched in Start, so
 * GetBundlePath needs Start to have run first, or it dereferences a null loader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IconManager : ManagerTemplate<IconManager>
{
    /// <summary>
    /// Limit on idle pooled objects; ProcessExpiredSprite destroys the oldest one to stay within
    /// it.
    /// </summary>
    public static int SPRITE_POOL_SIZE = 30;
    static LinkedList<IconObject> pool = new LinkedList<IconObject>();
    static LinkedList<IconObject> activeSprites = new LinkedList<IconObject>();

    static IconCfgLoader iconCfgLoader;

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, Clear);
    }

    void Start()
    {
        iconCfgLoader = ConfigManager.Get<IconCfgLoader>();
    }

    public static string GetBundlePath(string assetName)
    {
        string bundleName = iconCfgLoader.GetBundleName(assetName);
        // A null result means the config has no bundle for the name; SpriteObject and
        // TextureObject treat null or empty as a failed lookup and destroy themselves.
        if (bundleName == null)
        {
            return null;
        }

        // For example, a name mapped to bundle "icons" yields "ui/texture/icons.bundle".
        return string.Format("ui/texture/{0}.bundle", bundleName);
    }

    private static void Clear(GameEventTypes eventType, QuickVarList args)
    {
        // Objects are destroyed before their nodes are removed, and each list is drained from the
        // front until empty.
        while (activeSprites.Count > 0)
        {
            activeSprites.First.Value.Destroy();
            activeSprites.RemoveFirst();
        }

        while (pool.Count > 0)
        {
            pool.First.Value.Destroy();
            pool.RemoveFirst();
        }

        pool.Clear();
        activeSprites.Clear();
    }

    void Update()
    {
        if (activeSprites.Count == 0)
        {
            return;
        }

        LinkedListNode<IconObject> icon = activeSprites.First;
        // The count is fixed and the next node is read before any removal, so unlinking an expired
        // node does not break the walk.
        for (int i = 0, count = activeSprites.Count; i < count; ++i)
        {
            LinkedListNode<IconObject> next = icon.Next;

            icon.Value.Update();

            if (icon.Value.Expired)
            {
                ProcessExpiredSprite(icon.Value);
                activeSprites.Remove(icon);
            }

            icon = next;
        }
    }

    public static T GetSprite<T>(string assetName) where T : IconObject
    {
        T spriteObject = FetchSpriteObject<T>(assetName);

        if (spriteObject == null)
        {
            return null;
        }

        // Every object handed out is tracked here so Update can poll it for expiry.
        activeSprites.AddLast(spriteObject);

        return spriteObject;
    }

    private static T FetchSpriteObject<T>(string assetName) where T : IconObject
    {
        T spriteObject = FetchFromPool<T>(assetName);

        if (spriteObject == null)
        {
            spriteObject = CreateSpriteObject<T>(assetName);
        }

        return spriteObject;
    }

    private static T FetchFromPool<T>(string assetName) where T : IconObject
    {
        LinkedListNode<IconObject> iterator = pool.First;

        for (int i = 0, count = pool.Count; i < count; ++i)
        {
            LinkedListNode<IconObject> iteratorNext = iterator.Next;

            // The first pooled object with a matching name is reused; its node's Value stays
            // readable after Remove.
            if (iterator.Value.assetName == assetName)
            {
                pool.Remove(iterator);
                return iterator.Value as T;
            }

            iterator = iteratorNext;
        }

        return null;
    }

    private static T CreateSpriteObject<T>(string assetName) where T : IconObject
    {
        // Needs T to have a public parameterless constructor, as SpriteObject and TextureObject
        // do.
        T spriteObject = Activator.CreateInstance<T>();
        spriteObject.assetName = assetName;

        return spriteObject;
    }

    private static void ProcessExpiredSprite(IconObject spriteObj)
    {
        // Below the limit, the expired object is kept at the end, so the oldest entries sit at the
        // front.
        if (pool.Count < SPRITE_POOL_SIZE)
        {
            pool.AddLast(spriteObj);
            return;
        }

        // With the pool full, the oldest pooled entry is destroyed and the expired object takes
        // its place at the end.
        LinkedListNode<IconObject> iterator = pool.First;
        pool.RemoveFirst();
        iterator.Value.Destroy();
        pool.AddLast(spriteObj);
    }
}
