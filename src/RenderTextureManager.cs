using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders players' models into textures for the UI: a client copy of the player in a client model,
/// whose backdrop camera draws into the texture once loaded. One render per player object until
/// the scene is left.
/// </summary>
public class RenderTextureManager : ManagerTemplate<RenderTextureManager>
{
    const string Backdrop = "zhanshi_003";
    static readonly Dictionary<long, RenderObject> s_renders = new Dictionary<long, RenderObject>();
    static readonly Dictionary<RenderObject, ClientModel> s_loading = new Dictionary<RenderObject, ClientModel>();

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    public static RenderObject RenderPlayerEntity(NetObject player)
    {
        CreateInstance();
        RenderObject render;
        if (s_renders.TryGetValue(player.ID, out render))
        {
            return render;
        }
        NetObject copy = NetObjectManager.CreateClientObject(player.ConfigID);
        NetObject.CopyProperties(copy, player);
        NetObject.CopyRecords(copy, player);
        // The model follows its target's activity; each render has its own target.
        GameObject target = new GameObject("render_" + player.ID);
        target.transform.SetParent(Instance.transform, false);
        ClientModelAssetBundleInfo backdrop = new ClientModelAssetBundleInfo();
        backdrop.bundlePath = "ui/prefab/" + Backdrop + ".bundle";
        backdrop.assetName = Backdrop;
        render = new RenderObject(new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32));
        render.texture.name = target.name;
        s_renders[player.ID] = render;
        s_loading[render] = ClientModelManager.GetClientModel(target.transform, backdrop, copy);
        return render;
    }

    void Update()
    {
        foreach (var pair in s_loading)
        {
            if (pair.Value.isDone)
            {
                pair.Value.observerGameObject.GetComponentInChildren<Camera>().targetTexture = pair.Key.texture;
                pair.Key.model = pair.Value.entity.AvatarRoot;
                s_loading.Remove(pair.Key);
                break;
            }
        }
    }

    static void OnExitScene(GameEventTypes eventType, QuickVarList args)
    {
        // ClientModelManager destroys the models; the targets go with them.
        foreach (Transform target in Instance.transform)
        {
            Destroy(target.gameObject);
        }
        s_renders.Clear();
        s_loading.Clear();
    }
}
