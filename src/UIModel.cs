/*
 * Shows a 3D model inside a UI RawImage by rendering a camera from a loaded scene object into this
 * component's own RenderTexture, and lets the user spin the model by dragging. A caller supplies a
 * NetObject through ChangeNetObjModel or ChangeNetObjShowSkillModel, or an asset through
 * ChangeObjectModel; these build a client-side copy of the object and request a ClientModel from
 * ClientModelManager. Update polls that model until its isDone flag is set, and then
 * RenderToTexture attaches the camera and light and reveals the image. LoadedAsset takes the
 * entity and plain GameObject from the model, applies the stored layout and lighting, and starts
 * the animation sequence configured for that model. The property setters store a value and apply
 * it at once only if the target already exists, so they work before or after loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIModel : MonoBehaviour, IDragHandler
{
    public bool IsSwitch = false;
    public string bundleName = "zhanshi_003";
    public string assetName = "zhanshi_003";
    public float rotationspeed = 0.5f;
    public float speed = 0.01f;
    /// <summary>
    /// Replaced in RenderToTexture by the reverse of the scene light's forward vector when the
    /// loaded scene object contains a Light.
    /// </summary>
    Vector3 dir = Vector3.down;                          //光照方向
    Color color = Color.red;     //光颜色
    public Vector3 farVector3 = new Vector3(0, 0, 0);
    public Vector3 orientVector3 = Vector3.back;
    /// <summary>
    /// Kept here so it can be set before the camera exists; RenderToTexture copies it onto the
    /// camera once one is found.
    /// </summary>
    private float orthographicSize = 1.3f;
    private Vector3 m_cameraPos = Vector3.zero;
    private Vector3 m_cameraRotation = Vector3.zero;
    private Vector3 m_objPos = Vector3.zero;
    private Vector3 m_objScale = Vector3.one;
    public bool rotateEntity = true;
    /// <summary>
    /// Invoked from RenderToTexture after the texture is attached to the RawImage, and only when a
    /// RawImage was found.
    /// </summary>
    public UIModelComplete onFinish;
    public bool rotateObj = true;
    /// <summary>
    /// Each entry is a sequence picked by StartPlayAnim: by configID, or by the "Prof" property
    /// when the displayed object's ConfigID is 0.
    /// </summary>
    public UIModelAnimInfo[] m_animInfo = new UIModelAnimInfo[0];
    public bool isLoop = true;

    private GameObject back;
    private GameObject obj;
    private BaseEntity entity;
    /// <summary>
    /// The client-side clone that the model displays and that SetProperty writes to.
    /// </summary>
    private NetObject netobject;
    /// <summary>
    /// The real object passed in by the caller, whose property-change events are forwarded into the
    /// clone.
    /// </summary>
    private NetObject oldnetobject;
    private Camera m_camera;
    private RenderTexture renderTexture;
    private RawImage rawImage;
    private Transform cacheTransform;

    private const float SpinSpeed = 500.0f;
    private Vector2 sizedelta;
    private ClientModel m_clientModel;
    /// <summary>
    /// Set once the ClientModel reports it is done, which stops the polling in Update.
    /// </summary>
    public bool isDone;

    /// <summary>
    /// Static and shared by every instance, so DestroyAllRenderTextures can free the texture each
    /// instance creates in Awake.
    /// </summary>
    private static List<RenderTexture> m_renderTextures = new List<RenderTexture>();

    public Vector3 entityposition;
    private ClientModelAssetBundleInfo observerAssetBundleinfo;
    private ClientModelAssetBundleInfo normalAssetBundleinfo;
    private EffectObject skillEffectObject;

    public GameObject GetObj()
    {
        return obj;
    }

    public static void DestroyAllRenderTextures()
    {
        foreach (RenderTexture texture in m_renderTextures)
        {
            Destroy(texture);
        }
        m_renderTextures.Clear();
    }

    public BaseEntity modelEntity
    {
        get
        {
            return entity;
        }
    }

    void Awake()
    {
        cacheTransform = transform;
        rawImage = GetComponent<RawImage>();
        // The RenderTexture size is taken from the RawImage rect once, truncated to whole pixels:
        // a sizeDelta of 400.7 x 600 gives a 400 x 600 texture, and later rect changes do not
        // resize it.
        sizedelta = rawImage.rectTransform.sizeDelta;
        // Kept hidden until RenderToTexture has a texture to show.
        rawImage.enabled = false;

        // With the default bundleName this yields "ui/prefab/zhanshi_003.bundle"; the asset name
        // is not lower-cased.
        string bundlePath = string.Format("ui/prefab/{0}.bundle", bundleName.ToLower());
        observerAssetBundleinfo = new ClientModelAssetBundleInfo();
        observerAssetBundleinfo.bundlePath = bundlePath;
        observerAssetBundleinfo.assetName = assetName;
        renderTexture = new RenderTexture((int)sizedelta.x, (int)sizedelta.y, 24, RenderTextureFormat.ARGB32);
        renderTexture.useMipMap = false;
        renderTexture.anisoLevel = 0;
        renderTexture.antiAliasing = 2;
        // This overrides the 24-bit depth passed to the constructor, so the texture ends with a
        // 16-bit depth buffer.
        renderTexture.depth = 16;
        m_renderTextures.Add(renderTexture);
    }

    void Update()
    {
        if (isDone)
        {
            return;
        }
        // Calling OnEnable every frame reuses its readiness check, so loading is detected whether
        // the model finishes while enabled or before enabling.
        OnEnable();
    }

    void OnEnable()
    {
        if (m_clientModel != null && m_clientModel.isDone)
        {
            // Set before the coroutine starts, so the next Update returns early and
            // RenderToTexture runs only once per completed model.
            isDone = true;
            StartCoroutine(RenderToTexture());
        }
    }

    void LateUpdate()
    {
        // Automatic spin runs only when IsSwitch is on. With speed 0.01 and SpinSpeed 500 the
        // entity's orient grows by 5 per second; with rotationspeed 0.5 the object turns 250
        // degrees per second about Y.
        if (IsSwitch == false) return;
        if (entity != null && rotateEntity)
        {
            float orient = entity.Orient;
            orient += Time.deltaTime * speed * SpinSpeed;
            entity.SetOrient(orient);
        }
        if (obj != null && rotateObj)
        {
            obj.transform.Rotate(0, Time.deltaTime * rotationspeed * SpinSpeed, 0);
        }
    }

    public void LoadedAsset()
    {
        // entityposition is captured here, and Reset later moves the entity back to it.
        back = m_clientModel.observerGameObject;
        entity = m_clientModel.entity;
        if (entity != null)
        {
            entity.EnablePerObjectLighting(dir, color);
            entityposition = entity.Position;
            entity.SetOrient(orientVector3, true);
            StartPlayAnim();
        }
        obj = m_clientModel.normalGameObject;
        if (obj != null)
        {
            obj.transform.localPosition = m_objPos;
            // Multiplies onto the object's existing local rotation instead of replacing it; the
            // cameraRotation setter composes the same way, so every assignment adds another turn.
            obj.transform.localRotation = Quaternion.Euler(m_cameraRotation) * obj.transform.localRotation;
            obj.transform.localScale = m_objScale;
        }
    }

    public void SetProperty(string key, Variant val)
    {
        if (netobject != null)
        {
            // "Dead" is dropped, so the clone keeps the 0 that CloneRealNetObject gave it; nothing
            // is forwarded while the entity's GameObject is inactive.
            if (key == "Dead") return;
            if (entity != null && !entity.gameObject.activeInHierarchy) return;
            netobject.SetProperty(key, val);
        }
    }

    public void Reset()
    {
        if (entity != null)
        {
            entity.SetPosition(entityposition);
            entity.SetOrient(orientVector3, true);
        }
        if (obj != null)
        {
            obj.transform.localPosition = m_objPos;
        }
    }
    public float cameraOrthographicSize
    {
        get
        {
            return orthographicSize;
        }
        set
        {
            orthographicSize = value;
            if (m_camera != null)
            {
                m_camera.orthographicSize = orthographicSize;
            }
        }
    }
    public Vector3 cameraPos
    {
        get
        {
            return m_cameraPos;
        }
        set
        {
            m_cameraPos = value;
            if (m_camera != null)
            {
                // Moves the camera's parent rather than the camera, so the camera must sit under a
                // parent transform.
                m_camera.transform.parent.localPosition = m_cameraPos;
            }
        }
    }
    public Vector3 objScale
    {
        get
        {
            return m_objScale;
        }
        set
        {
            m_objScale = value;
            if (obj != null)
            {
                obj.transform.localScale = m_objScale;
            }
        }
    }
    public Vector3 objPos
    {
        get
        {
            return m_objPos;
        }
        set
        {
            m_objPos = value;
            if (obj != null)
            {
                obj.transform.localPosition = objPos;
            }
        }
    }

    public Vector3 OrientVector3
    {
        get
        {
            return orientVector3;
        }
        set
        {
            orientVector3 = value;
            if (entity != null)
            {
                entity.SetOrient(orientVector3, true);
            }
        }
    }

    public Vector3 cameraRotation
    {
        get
        {
            return m_cameraRotation;
        }
        set
        {
            m_cameraRotation = value;
            if (obj != null)
            {
                obj.transform.localRotation = Quaternion.Euler(m_cameraRotation) * obj.transform.localRotation;
            }
        }
    }

    public Vector3 lightDir
    {
        get { return dir; }
        set
        {
            dir = value;
            if (entity != null)
            {
                entity.EnablePerObjectLighting(dir, color);
            }
        }
    }

    public Color lightColor
    {
        get { return color; }
        set
        {
            color = value;
            if (entity != null)
            {
                entity.EnablePerObjectLighting(dir, color);
            }
        }
    }

    IEnumerator RenderToTexture()
    {
        if (back != null)
        {
            m_camera = back.GetComponentInChildren<Camera>();
            m_camera.useOcclusionCulling = false;
            Light l = back.GetComponentInChildren<Light>();
            if (l != null)
            {
                // Goes through the lightColor and lightDir setters, so an already loaded entity's
                // per-object lighting is refreshed at once.
                lightColor = l.color;
                // dir holds the direction toward the light, which is the reverse of the direction
                // the light shines.
                lightDir = -(l.transform.forward);
            }
            if (m_camera != null)
            {
                m_camera.targetTexture = renderTexture;
                m_camera.orthographicSize = orthographicSize;
                m_camera.transform.parent.localPosition = m_cameraPos;
            }
            // Waits one frame after the camera targets the texture before showing the image.
            yield return null;
            if (rawImage != null)
            {
                rawImage.texture = renderTexture;
                rawImage.enabled = true;
                if (onFinish != null)
                {
                    onFinish();
                }
            }
        }
    }

    /// <summary>
    /// Moves the property-change subscription from the previous real object to the new one; a null
    /// argument unsubscribes the previous one but leaves it stored.
    /// </summary>
    void ValidateNetObj(NetObject newnetobject)
    {
        if (oldnetobject != null)
        {
            oldnetobject.UnregisterPropertyChange(OnNetObjectPropChangeCallback);
        }
        if (newnetobject != null)
        {
            // reset
            oldnetobject = newnetobject;

            oldnetobject.RegisterPropertyChange(OnNetObjectPropChangeCallback);
        }
    }

    private void OnNetObjectPropChangeCallback(NetObject netObj, string propName, Variant oldVal, Variant newVal)
    {
        // Every change from the real object is copied into the clone, but the two properties below
        // are immediately forced back to 0 and false, so the clone follows everything else while
        // keeping them at their reset values.
        SetProperty(propName, newVal);
        if (propName == "MountFacadeState")
        {
            SetProperty(propName, Variant.MakeForInt(0));
        }
        if (propName == "PetMovement")
        {
            SetProperty(propName, Variant.MakeForBool(false));
        }
    }

    private void CloneRealNetObject(NetObject realnetobj, List<Variant> skilllist = null)
    {
        ValidateNetObj(realnetobj);
        // A fresh client object with the same ConfigID is created, then filled with the real
        // object's properties and records, so later edits touch only the copy.
        netobject = NetObjectManager.CreateClientObject(realnetobj.ConfigID);
        NetObject.CopyProperties(netobject, realnetobj);
        NetObject.CopyRecords(netobject, realnetobj);
        // "buffer_rec" is always emptied; "ShortcutRec" is replaced by a single row 0 only when a
        // skill list is given.
        netobject.ClearRecord("buffer_rec");
        if (skilllist != null)
        {
            netobject.ClearRecord("ShortcutRec");
            netobject.AddRecordRow("ShortcutRec", 0, skilllist);
        }
        // These four properties are reset after copying, overriding whatever the real object held.
        netobject.SetPropInt("MountFacadeState", 0);
        netobject.SetPropBool("PetMovement", false);
        netobject.SetPropByte("Dead", 0);
        netobject.SetPropInt("CutePet", 0);
    }

    public void ChangeNetObjModel(NetObject netobj, bool reload = false)
    {
        // ID is same,they have lived
        if (netobject != null && oldnetobject != null && netobj.ConfigID == oldnetobject.ConfigID && !reload)
        {
            if (entity != null)
            {
                StopPlayAnim();
                StartPlayAnim();
            }
            return;
        }

        StopPlayAnim();
        CloneRealNetObject(netobj);
        // Any other case stops the running animation, rebuilds the clone and requests a new model;
        // reload is also passed on to ClientModelManager.
        m_clientModel = ClientModelManager.GetClientModel(cacheTransform, observerAssetBundleinfo, netobject, normalAssetBundleinfo, reload);
    }

    public void ChangeNetObjShowSkillModel(NetObject netobj, List<Variant> skillList, bool reload = false)
    {
        // ID is same,they have lived
        if (netobject != null && oldnetobject != null && netobj.ConfigID == oldnetobject.ConfigID && !reload)
        {
            if (skillList != null)
            {
                netobject.ClearRecord("ShortcutRec");
                netobject.AddRecordRow("ShortcutRec", 0, skillList);
            }
            return;
        }

        StopPlayAnim();
        CloneRealNetObject(netobj, skillList);
        m_clientModel = ClientModelManager.GetClientModel(cacheTransform, observerAssetBundleinfo, netobject, normalAssetBundleinfo, reload);
    }

    public void ChangeObjectModel(string _assetName, string _bundlePath)
    {
        normalAssetBundleinfo = new ClientModelAssetBundleInfo();
        normalAssetBundleinfo.bundlePath = _bundlePath;
        normalAssetBundleinfo.assetName = _assetName;
        // Uses whatever clone is current, which is null if neither NetObject method has run yet.
        m_clientModel = ClientModelManager.GetClientModel(cacheTransform, observerAssetBundleinfo, netobject, normalAssetBundleinfo, false);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (entity != null && rotateEntity)
        {
            float orient = entity.Orient;
            // Drag turns by horizontal pixels, without deltaTime: a 100-pixel drag with speed 0.01
            // adds 1 to the orient, and with rotationspeed 0.5 turns the object 50 degrees.
            orient += eventData.delta.x * speed;
            entity.SetOrient(orient);
        }
        if (obj != null && rotateObj)
        {
            obj.transform.Rotate(0, eventData.delta.x * rotationspeed, 0);
        }
    }

    private void StartPlayAnim()
    {
        for (int i = 0; i < m_animInfo.Length; i++)
        {
            // Only the first matching entry starts. Objects with ConfigID 0 are matched on the
            // "Prof" property instead of the config ID.
            if (netobject.ConfigID == 0)
            {
                if (netobject.GetPropInt("Prof") == m_animInfo[i].prof)
                {
                    // Unity cannot start a coroutine on an inactive GameObject, so the search ends
                    // without playing anything.
                    if (!gameObject.activeInHierarchy)
                    {
                        break;
                    }
                    // Started by name so that StopPlayAnim's StopCoroutine("PlayAnim") can stop
                    // it; Unity's string overload stops only coroutines started by name.
                    StartCoroutine("PlayAnim", i);
                    return;
                }
            }
            else
            {
                if (netobject.ConfigID == m_animInfo[i].configID)
                {
                    if (!gameObject.activeInHierarchy)
                    {
                        break;
                    }
                    StartCoroutine("PlayAnim", i);
                    return;
                }
            }
        }
    }

    private void StopPlayAnim()
    {
        StopCoroutine("PlayAnim");
        if (skillEffectObject != null)
        {
            skillEffectObject.StopImmediate();
        }
    }

    IEnumerator PlayAnim(int index)
    {
        // Realtime waits keep the sequence running independently of Time.timeScale.
        yield return new WaitForSecondsRealtime(0.1f);
        Animator animator = null;
        // Polls once per frame until the avatar has an Animator; if the entity is null or becomes
        // null first, animator stays null and the coroutine ends.
        while (entity != null)
        {
            if (entity.AvatarModel != null)
            {
                animator = entity.AvatarModel.GetComponent<Animator>();
                if (animator != null)
                {
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        while (animator != null)
        {
            if (animator.isInitialized == true)
            {
                // Plays each member of the selected entry in order; the previous member's effect
                // is stopped before the next one starts.
                for (int i = 0; i < m_animInfo[index].member.Length; i++)
                {
                    if (skillEffectObject != null)
                    {
                        skillEffectObject.StopImmediate();
                    }
                    var member = m_animInfo[index].member[i];
                    string name = member.stateName;
                    if (name == "Attack")
                    {
                        // "Attack" plays a fixed state on layer 1; any other name returns layer 1
                        // to Idle and cross-fades the base layer to the named state.
                        animator.CrossFade("Skill_0.Action_0", 0.1f, 1);
                    }
                    else
                    {
                        animator.CrossFade("Idle", 0.1f, 1);
                        animator.CrossFade(member.stateName, 0.1f);
                    }
                    //播放特效
                    if (member.effectID > 0)
                    {
                        skillEffectObject = EffectManager.Play(member.effectID, null, entity.transform, 0, EffectRuntimeQuality.High);
                    }
                    // A zero duration waits for the playing state instead: after 0.2 s it waits
                    // length minus normalizedTime minus 0.2 on the base layer if layer 1 is Idle,
                    // otherwise on layer 1. For length 2 and normalizedTime 0.1 that is 1.7 s
                    // more.
                    if (member.timeofDuration == 0.0f)
                    {
                        yield return new WaitForSecondsRealtime(0.2f);
                        if (animator.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                        {
                            yield return new WaitForSecondsRealtime(animator.GetCurrentAnimatorStateInfo(0).length - animator.GetCurrentAnimatorStateInfo(0).normalizedTime - 0.2f);
                        }
                        else
                        {
                            yield return new WaitForSecondsRealtime(animator.GetCurrentAnimatorStateInfo(1).length - animator.GetCurrentAnimatorStateInfo(1).normalizedTime - 0.2f);
                        }
                    }
                    else
                    {
                        yield return new WaitForSecondsRealtime(member.timeofDuration);
                    }
                }
                // With isLoop off the sequence plays once; otherwise it restarts after the end of
                // the frame.
                if (!isLoop)
                {
                    yield break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}

/// <summary>
/// One animation sequence, chosen either by configID or, for objects whose ConfigID is 0, by
/// profession.
/// </summary>
[System.Serializable]
public class UIModelAnimInfo
{
    public int configID;
    public int prof;
    public UIModelAnimListMember[] member = new UIModelAnimListMember[0];
}

/// <summary>
/// One step of a sequence; timeofDuration is a wait in realtime seconds, and 0 means wait on the
/// animator state as described in PlayAnim.
/// </summary>
[System.Serializable]
public class UIModelAnimListMember
{
    public string stateName;
    [Header("chixu shijian,0 wei donghua zishen shijian")]
    public float timeofDuration;
    /// <summary>
    /// An effect is played on the entity's transform only when this is greater than 0.
    /// </summary>
    public int effectID;
}
