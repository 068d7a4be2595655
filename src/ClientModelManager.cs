/*
 * Builds preview models for UI targets by loading up to three parts asynchronously under one root
 * GameObject: an observer prefab, an extra prefab, and an entity created from a network object.
 * ClientModelManager keeps one ClientModel per target Transform and calls Update on each model
 * every frame. Update polls the pending loads, parents each finished part under the root, and
 * tells the target's UIModel once every part is in. After that, Update only keeps the root's
 * active state in step with the target. Exiting a scene destroys every model and the shared render
 * textures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ClientModelAssetBundleInfo
{
    public string assetName;
    public string bundlePath;

    /// <summary>
    /// Two infos match when asset name and bundle path are both equal; LoadNormalAsset uses this to
    /// skip reloading the same prefab.
    /// </summary>
    public bool Equals(ClientModelAssetBundleInfo info)
    {
        if (info == null)
        {
            return false;
        }

        if (info.assetName.Equals(assetName) && info.bundlePath.Equals(bundlePath))
        {
            return true;
        }
        return false;
    }
}

public class ClientModel
{
    private GameObject cacheObserver;
    private GameObject cacheNormalObject;
    private BaseEntity cacheEntity;
    private NetObject disNetObject;
    private AssetBundleLoadAssetOperation observerOperation;
    private AssetBundleLoadAssetOperation normalOperation;
    private ClientModelAssetBundleInfo observerAssetBundleinfo;
    private ClientModelAssetBundleInfo normalAssetBundleinfo;
    /// <summary>
    /// Each done flag starts true and turns false only when its load begins, so a part that was
    /// never requested does not hold back isDone.
    /// </summary>
    private bool observerisDone = true;
    private bool entityisDone = true;
    private bool normalobjisDone = true;
    private GameObject modelRoot;
    public Transform targetTransform;
    private List<Variant> skillList = new List<Variant>();
    private string clientmodelname = "";
    /// <summary>
    /// Placement applied to the extra prefab when it is instantiated; the rotation is combined with
    /// the prefab's own rotation.
    /// </summary>
    private Vector3 m_cameraRotation = Vector3.zero;
    private Vector3 m_objPos = Vector3.zero;
    private Vector3 m_objScale = Vector3.one;
    /// <summary>
    /// The entity is turned to face this direction once it is parented.
    /// </summary>
    private Vector3 orientVector3 = Vector3.back;

	/// <summary>
	/// Each new model raises the shared modelPostion by 10 before using it, so the first model sits
	/// at y 110 and the next at 120, keeping previews apart. The position is set before parenting
	/// with worldPositionStays false, so it becomes the root's local position under the manager.
	/// </summary>
	public ClientModel(ClientModelAssetBundleInfo observer_Info, NetObject dis_netobj = null, ClientModelAssetBundleInfo normal_Info = null)
    {
        observerAssetBundleinfo = observer_Info;
        modelRoot = new GameObject();
        ClientModelManager.modelPostion.y += 10f;
        modelRoot.transform.position = ClientModelManager.modelPostion;
        
        modelRoot.transform.SetParent(MonoBehaviourSingleton<ClientModelManager>.Instance.transform, false);        
        LoadObserverAsset();
        LoadNormalAsset(normal_Info);
        LoadEntity(dis_netobj);
    }

 

    public string clientModelName
    {
        get
        {
            return clientmodelname;
        }
        set
        {
            clientmodelname = value;
            modelRoot.name = clientmodelname;
        }
    }


    public bool isDone
    {
        get
        {
            return observerisDone && entityisDone && normalobjisDone;
        }
    }

    public GameObject observerGameObject
    {
        get
        {
            return cacheObserver;
        }
    }

    public GameObject normalGameObject
    {
        get
        {
            return cacheNormalObject;
        }
    }

    public BaseEntity entity
    {
        get
        {
            return cacheEntity;
        }
    }


    void LoadObserverAsset()
    {
        if (observerAssetBundleinfo == null)
        {
            return;
        }
        observerisDone = false;
        observerOperation = AssetLoadManager.LoadAssetAsync(observerAssetBundleinfo.bundlePath, observerAssetBundleinfo.assetName, typeof(GameObject));
    }

    public void LoadNormalAsset(ClientModelAssetBundleInfo normal_Info)
    {
        // Null or identical info keeps the current object; new info unloads and destroys the old
        // object before starting its own load.
        if (normal_Info == null || normal_Info.Equals(normalAssetBundleinfo))
        {
            return;
        }
        normalAssetBundleinfo = normal_Info;
        normalobjisDone = false;
        DestroyNormal();
        normalOperation = AssetLoadManager.LoadAssetAsync(normalAssetBundleinfo.bundlePath, normalAssetBundleinfo.assetName, typeof(GameObject));
    }

    public void LoadEntity(NetObject dis_netobj, bool reload = false)
    {
        if (dis_netobj == null)
        {
            return;
        }
        // A matching ConfigID is treated as the same entity unless reload is true.
        if (disNetObject != null && disNetObject.ConfigID == dis_netobj.ConfigID && !reload)
        {
            return;
        }
        disNetObject = dis_netobj;
        entityisDone = false;
        DestroyEntity();
        // The current shortcut row is read into skillList so SetEntity can wait for skill actions
        // when any skills exist.
        int curShortcut = disNetObject.GetPropInt("CurShortcut");
        disNetObject.GetRecordRow("ShortcutRec", curShortcut, ref skillList);
        cacheEntity = EntityManager.CreateClientEntityFromNetObject(disNetObject);
    }

    public void Update()
    {
        // Once every part is in, the root follows the target's activeInHierarchy, so the preview
        // hides along with its UI.
        if (isDone)
        {
            bool activeValue = targetTransform.gameObject.activeInHierarchy;
            bool curValue = modelRoot.activeSelf;
            if (activeValue != curValue)
            {
                modelRoot.SetActive(activeValue);
            }
            return;
        }
        // LoadedAsset runs in the same frame the last part finishes, so UIModel is told once per
        // load; a model with nothing to load never notifies it.
        SetEntity();
        SetNormalObject();
        SetObserverObject();
		LoadedAsset ();
    }

	private void LoadedAsset()
	{
        // Once every part is in, the preview that asked for this model takes them.
        if (isDone)
        {
            UIModel uiModel = targetTransform.GetComponent<UIModel>();
            if (uiModel != null)
            {
                uiModel.LoadedAsset();
            }
        }
	}

    private void SetObserverObject()
    {
        // The observer counts as done only when its asset is non-null; otherwise it keeps polling.
        if (!observerisDone && observerOperation.IsDone())
        {
            GameObject objTemp = observerOperation.GetAsset<GameObject>();
            if (objTemp != null)
            {
                cacheObserver = GameObject.Instantiate(objTemp);
                cacheObserver.transform.SetParent(modelRoot.transform, false);
                observerisDone = true;
            }
        }
    }

    private void SetNormalObject()
    {
        if (!normalobjisDone && normalOperation != null && normalOperation.IsDone())
        {
            GameObject objTemp = normalOperation.GetAsset<GameObject>();
            if (objTemp != null)
            {
                cacheNormalObject = GameObject.Instantiate(objTemp);
                cacheNormalObject.transform.SetParent(modelRoot.transform, false);
                cacheNormalObject.transform.localPosition = m_objPos;
                cacheNormalObject.transform.localRotation = Quaternion.Euler(m_cameraRotation) * cacheNormalObject.transform.localRotation;
                cacheNormalObject.transform.localScale = m_objScale;
            }
            // Unlike the observer, a null asset still marks this part done.
            normalobjisDone = true;
        }
    }

    private void SetEntity()
    {
        // When there are skills, the entity must also have its skill actions loaded before it is
        // parented.
        if (!entityisDone && cacheEntity.Ready)
        {
            if (skillList.Count > 0)
            {
                if (!cacheEntity.SkillActionLoaded)
                {
                    return;
                }
            }

            cacheEntity.transform.SetParent(modelRoot.transform, false);
            cacheEntity.SetOrient(orientVector3, true);
            entityisDone = true;
        }
    }


    /// <summary>
    /// Unloads both asset operations, destroys the created objects and removes the entity, then
    /// destroys the root.
    /// </summary>
    public void Destroy()
    {
        if (observerOperation != null)
        {
            observerOperation.Unload();
        }
        if (cacheObserver != null)
        {
            UnityEngine.Object.Destroy(cacheObserver);
        }
        DestroyNormal();
        DestroyEntity();
        UnityEngine.Object.Destroy(modelRoot);
    }

    private void DestroyNormal()
    {

        if (normalOperation != null)
        {
            normalOperation.Unload();
        }
        if (cacheNormalObject != null)
        {
            // Destroy takes effect after the current frame, so the object is deactivated first to
            // hide it at once.
            cacheNormalObject.SetActive(false);
            UnityEngine.Object.Destroy(cacheNormalObject);
        }
    }

    private void DestroyEntity()
    {
        if (cacheEntity != null)
        {
            // The root is activated before Remove, so the entity is removed while its hierarchy is
            // active.
            modelRoot.SetActive(true);
            cacheEntity.Remove(true);
            cacheEntity = null;
        }
    }
}


public class ClientModelManager : ManagerTemplate<ClientModelManager>
{
    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    /// <summary>
    /// Destroys every model, including any still waiting for removal, then releases the UIModel
    /// render textures.
    /// </summary>
    void OnExitScene(GameEventTypes eventType, QuickVarList args)
    {
        foreach (var clientModel in clientModelList)
        {
            clientModel.Destroy();
        }
        clientModelList.Clear();
        foreach (var clientModel in waitRemoveList)
        {
            clientModel.Destroy();
        }
        waitRemoveList.Clear();
        UIModel.DestroyAllRenderTextures();
    }

    void Update()
    {
        for (int i = 0; i < clientModelList.Count; i++)
        {
            var clientModel = clientModelList[i];
            clientModel.Update();
        }

        // Queued removals are destroyed after all updates in the frame and dropped from the main
        // list.
        for (int i = 0; i < waitRemoveList.Count; i++)
        {
            var removeClientModel = waitRemoveList[i];
            removeClientModel.Destroy();
            clientModelList.Remove(removeClientModel);
        }
        waitRemoveList.Clear();
    }
    /// <summary>
    /// Only ever increased, by ClientModel's constructor, never reset.
    /// </summary>
    public static Vector3 modelPostion = new Vector3(0f, 100f, 0f);

    static List<ClientModel> clientModelList = new List<ClientModel>();
    static List<ClientModel> waitRemoveList = new List<ClientModel>();

    static StringBuilder cacheStringBuilder = new StringBuilder();

    /// <summary>
    /// One model per target: asking again for the same target loads the changed parts into it.
    /// </summary>
    public static ClientModel GetClientModel(Transform target, ClientModelAssetBundleInfo observer_Info, NetObject dis_netobj = null, ClientModelAssetBundleInfo normal_Info = null, bool reload = false)
    {
        // Ensures the manager exists before a new model parents its root under the manager's
        // transform. For an existing target, observer_Info is not used.
        CreateInstance();
        foreach (var clientModel in clientModelList)
        {
            if (clientModel.targetTransform == target)
            {
                clientModel.LoadNormalAsset(normal_Info);
                clientModel.LoadEntity(dis_netobj, reload);
                return clientModel;
            }
        }
        ClientModel model = new ClientModel(observer_Info, dis_netobj, normal_Info);
        model.targetTransform = target;
        // The shared builder is cleared before it builds the name "ClientModel <target name>".
        cacheStringBuilder.Length = 0;
        model.clientModelName = cacheStringBuilder.Append("ClientModel ").Append(target.name).ToString();
        clientModelList.Add(model);
        return model;
    }
}
