/*
 * Runs the shared lifecycle of a scene entity that mirrors a networked object, covering its
 * avatar, Animator, buffer effects, colors, visibility, movement, target and trigger callbacks.
 * InitEntity stores the net data and starts a coroutine that runs the abstract setup hooks in a
 * fixed order, then marks the entity Ready and raises EntityCreated. Update does nothing until
 * Ready. Animator calls made while the animator cannot be used are queued as delegates and
 * replayed by UpdateAnimation. Net property and buffer-record listeners feed speed, death and
 * effect changes, and Release or Remove undoes setup; Remove can also destroy the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Subclasses supply layer, avatar, controller and movement-mode setup through the abstract hooks.
/// The lifecycle order, the Animator wrapper and the per-entity bookkeeping live in this class.
/// </summary>
public abstract class BaseEntity : MonoBehaviour {
    #region Skill Action
    /// <summary>
    /// Animator layer indices. Layer 0 holds the Dead, Stand, hit, die, idle and similar states.
    /// Layer 1 holds the skill states (Skill_n.Action_m, Hit, HitOut, Stun, FlyBegin, FlyEnd,
    /// Idle). Layer 2 holds the additive Hit.
    /// </summary>
    const int ANIMATION_LAYER_BASE = 0;
    const int ANIMATION_LAYER_SKILL = 1;
    const int ANIMATION_LAYER_ADDITIVE = 2;

    /// <summary>
    /// Skill action slots form a flat table of MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL = 8 * 5 =
    /// 40 entries, indexed as skillIndex * 5 + actionIndex. For example, skill 3, action 2 is slot
    /// 17.
    /// </summary>
    const int MAX_SKILL_NUM = 8;
    const int MAX_NORMAL_SKILL_NUM = 5;
    const int MAX_ACTION_NUM_PER_SKILL = 5;

    /// <summary>
    /// Clip names per slot, as the active copy and the copy being edited. Both are 40 long and use
    /// the same slot formula.
    /// </summary>
    string[] skillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
    string[] editingSkillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
    /// <summary>
    /// Pending asset loads per slot; UnsetupSkillActions unloads every non-null entry.
    /// </summary>
    AssetBundleLoadAssetOperation[] loadingClips = new AssetBundleLoadAssetOperation[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
    /// <summary>
    /// These are static, so every entity shares one table of animator state names, their hashes and
    /// dummy clip names. They stay null until InitSkillActionStateNames runs, and until then
    /// PlaySkillAction returns an empty string.
    /// </summary>
    static string[] s_skillActionStateNames;
    static int[] s_skillActionStateNameHashes;
    static string[] s_skillDummyClipNames;

    bool skillActionLoaded;
    /// <summary>
    /// While true, IsAnimatorValid reports false, so animator calls are queued instead of applied.
    /// </summary>
    bool editingSkillActions;
    bool skillActionRecordChanged;

    #endregion
    /// <summary>
    /// Holds seven slots, so SetSkillIndex accepts indices 0 to 6; normalSkillIndex holds five.
    /// Both arrays start filled with 0.
    /// </summary>
    int[] skillIndex = new int[7];
    int[] normalSkillIndex = new int[MAX_NORMAL_SKILL_NUM];
    Dictionary<int, int> skillStartIndex = new Dictionary<int, int>();
    public bool SkillActionLoaded
    {
        get
        {
            return skillActionLoaded;
        }
    }

    public bool SkillActionChange
    {
        get
        {
            return skillActionRecordChanged;
        }
    }

    /// <summary>
    /// Direct animator access needs all four conditions: the entity is Ready, the animator exists
    /// and is initialized, and no skill-action edit is open. Callers that fail this check queue
    /// their call in delayedAnimatorOps instead.
    /// </summary>
    bool IsAnimatorValid()
    {
        return Ready && animator != null && animator.isInitialized && !editingSkillActions;
    }

    /// <summary>
    /// Stores skillId in the slot unless the id already sits in any normal or skill slot, so one id
    /// occupies at most one slot. Slots start at 0, so an id of 0 matches while any slot still
    /// holds 0 and is then not stored. An out-of-range index logs an error and changes nothing.
    /// </summary>
    protected void SetSkillIndex(int index, int skillId)
    {
        if (index < 0 || index >= MAX_SKILL_NUM - 1)    // 7
        {
            Debug.LogErrorFormat("SetSkillIndex error: {0}", this);
            return;
        }

        if (HasSkill(skillId))
        {
            return;
        }

        skillIndex[index] = skillId;

    }

    /// <summary>
    /// Same rule as SetSkillIndex, applied to the five normal slots. Duplicates across both arrays
    /// are skipped, and the index must be 0 to 4.
    /// </summary>
    protected void SetNormalSkillIndex(int index, int skillId)
    {
        if (index < 0 || index >= MAX_NORMAL_SKILL_NUM)  // 5
        {
            Debug.LogErrorFormat("SetNormalSkillIndex error: {0}", this);
            return;
        }

        if (HasSkill(skillId))
        {
            return;
        }

        normalSkillIndex[index] = skillId;
    }

    /// <summary>
    /// Linear scan of the normal slots, then the skill slots; returns true on the first equal
    /// entry.
    /// </summary>
    bool HasSkill(int skillID)
    {
        if (normalSkillIndex != null)
        {
            for (int i = 0; i < normalSkillIndex.Length; ++i)
            {
                if (normalSkillIndex[i] == skillID)
                {
                    return true;
                }
            }
        }

        if (skillIndex != null)
        {
            for (int i = 0; i < skillIndex.Length; ++i)
            {
                if (skillIndex[i] == skillID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Always returns 0 and leaves actionIndex unchanged.
    /// </summary>
    public int SearchSkillIndex(int skillId, ref int actionIndex)
    {
        return 0;
    }

    protected virtual void InitSkillIndex()
    {
        
    }

    /// <summary>
    /// The flag is exposed read-only through SkillActionChange.
    /// </summary>
    protected void SetSkillActionRecordChange(bool value)
    {
        skillActionRecordChanged = value;
    }

    /// <summary>
    /// The speed RefreshAnimationSpeed writes to the animator when not paused.
    /// </summary>
    float animationSpeed = 1f;

    /// <summary>
    /// Queued animator calls, oldest first. Each entry calls again the public method that queued
    /// it, so a replay repeats that method's checks. The initial capacity of 10 is not a limit.
    /// </summary>
    Queue<Action> delayedAnimatorOps = new Queue<Action>(10);
    /// <summary>
    /// This nested non-generic Action returns the state name its call targets, or an empty string,
    /// and hides System.Action inside the class. The generic Action&lt;BaseEntity, bool&gt; used
    /// for the auto-move callback still resolves to System.Action&lt;T1, T2&gt;.
    /// </summary>
    delegate string Action();

    #region Skill buffer
    /// <summary>
    /// 技能特效
    /// </summary>
    Dictionary<int, List<EffectObject>> bufferEffect = new Dictionary<int, List<EffectObject>>();

    /// <summary>
    /// Colors a buffer applied to the weapon and to the entity, keyed by buffer index, so
    /// RemoveBuffer can take the same color back off.
    /// </summary>
    Dictionary<int, Color> bufferWeaponColorDic = new Dictionary<int, Color>();
    Dictionary<int, Color> bufferEntityColorDic = new Dictionary<int, Color>();

    #endregion

    #region Attribute

    /// <summary>
    /// Default used until RefreshMoveSpeed runs in OnReady and on speed property changes.
    /// </summary>
    float moveSpeed = 4f;

    /// <summary>
    /// Net ID of this entity. Value is negative if not set.
    /// </summary>
    public long ID { get; protected set; }

    /// <summary>
    /// If the entity is ready after creation.
    /// </summary>
    public bool Ready { get; set; }
    public bool AvatarReady { get; set; }

    /// <summary>
    /// Position of the transform component.
    /// </summary>
    public Vector3 Position
    {
        // Returns Vector3.zero until InitEntity assigns transCache.
        get {
            if (transCache == null)
                return Vector3.zero;
            return transCache.position; 
        }
    }

    public Vector3 AvatarSize
    {
        get
        {
            // Size of the world-space bounds of the first MeshRenderer under the model, or zero
            // with no model or no MeshRenderer. A SkinnedMeshRenderer is not a MeshRenderer, so
            // this lookup does not find one.
            if (AvatarModel == null)
                return Vector3.zero;
            MeshRenderer mshrenderer = AvatarModel.GetComponentInChildren<MeshRenderer>();
            if (mshrenderer == null)
                return Vector3.zero;
            return mshrenderer.bounds.size;
        }
    }

    public virtual Vector3 CameraAimPosition
    {
        get
        {
            // Reads avatarRoot, which exists only after InitEntityInternal has created it.
            return avatarRoot.position;
        }
    }

    public Quaternion Rotation
    {
        get
        {
            if (transCache == null)
                return Quaternion.identity;
            else
                return transCache.rotation;
        }
    }

    public float Orient
    {
        get
        {
            // Heading in radians in the horizontal plane, measured from +x toward +z; it is the
            // inverse of SetOrient(float). Forward (0,0,1) gives π/2, and forward (-1,0,0) gives
            // π.
            Vector3 foward = Forward;
            return Mathf.Atan2(foward.z, foward.x);
        }
    }

    public float Radius
    {
        get
        {
            return 0.4f;
        }
    }

    public float Height
    {
        get
        {
            return 2f;
        }
    }

    public virtual float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }
    }

    public Vector3 Forward
    {
        get
        {
            // Unlike Position and Rotation, there is no guard here, so transCache must already be
            // set.
            return transCache.forward;
        }
    }

    public NetObject NetObject
    {
        get
        {
            return netObject;
        }
    }

    public Transform AvatarRoot
    {
        get
        {
            return avatarRoot;
        }
    }

    public bool IsVisible
    {
        get
        {
            return isVisible;
        }
    }

    public Transform AvatarModel { get { return avatarModel; } }

    public Transform TransCache { get { return transCache; } }

    public int ConfigID { get; set; }

    public string Script { get; protected set; }

    #endregion

    /// <summary>
    /// Whether UpdateAnimation copies the binding target's position and rotation onto avatarRoot.
    /// </summary>
    bool avatarBindingPosition = true, avatarBindingRotation = true;
    /// <summary>
    /// Bind-point cache keyed by name; null values are cached too.
    /// </summary>
    Dictionary<string, Transform> bpoints = new Dictionary<string, Transform>();
    /// <summary>
    /// Every renderer under AvatarRoot, filled by OnRendererChange. The layer, visibility, color
    /// and lighting code all iterate this array.
    /// </summary>
    public Renderer[] Renderers = null;

    /// <summary>
    /// The controller given to SetAnimatorController, and the override controller wrapping it that
    /// the animator actually runs. The override is destroyed in OnRemove.
    /// </summary>
    RuntimeAnimatorController baseController;
    AnimatorOverrideController overrideController;

    /// <summary>
    /// Caching of other object to autimatically unload when the object is released. Most asset bundle objects require unloading.
    /// </summary>
    List<AssetBundleLoadAssetOperation> loadOps = new List<AssetBundleLoadAssetOperation>(5);

    /// <summary>
    /// Net data of the entity. Held by the manager.
    /// </summary>
    protected NetObject netObject = null;

    /// <summary>
    /// Runtime transform of the entity.
    /// </summary>
    Transform transCache = null;

    /// <summary>
    /// Avatar root of the entity
    /// </summary>
    Transform avatarRoot = null;

    /// <summary>
    /// The model object
    /// </summary>
    Transform avatarModel = null;

    /// <summary>
    /// Animator of the model
    /// </summary>
    Animator animator = null;

    /// <summary>
    /// Entity with a Avatar Binder will follow the target transform every frame.
    /// </summary>
    Transform avatarBindingTarget = null;

    #region Animator Interface
    /// <summary>
    /// Get an animation bool parameter
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool GetAnimationBool(string name)
    {
        // Returns false rather than reading an animator that is not ready.
        if (!IsAnimatorValid())
        {
            return false;
        }
        return animator.GetBool(name);
    }

    /// <summary>
    /// Set an animation bool parameter
    /// </summary>
    /// <param name="name"></param>
    /// <param name="val"></param>
    public string SetAnimationBool(string name, bool val)
    {
        // Unlike the float and trigger setters, this one first checks that the controller declares
        // the parameter, and ignores an unknown name without error. It still needs
        // CanPlayAnimation, so a call made while paused or with no animator is dropped, not
        // queued.
        bool found = false;
        if (!CanPlayAnimation())
        {
            return "";
        }
        foreach (AnimatorControllerParameter p in animator.parameters)
        {
            if (p.name == name)
            {
                found = true;
                break;
            }
        }
        if (!found)
            return "";
        if (IsAnimatorValid())
        {
            animator.SetBool(name, val);
        }
        else
        {
            // The captured name and val are replayed later by UpdateAnimation once the animator
            // becomes valid.
            delayedAnimatorOps.Enqueue(delegate { return SetAnimationBool(name, val); });
        }
        return "";
    }

    /// <summary>
    /// Set an animation float parameter
    /// </summary>
    /// <param name="name"></param>
    /// <param name="val"></param>
    public string SetAnimationFloat(string name, float val)
    {
        // There is no parameter check here; an unknown name is passed to Animator.SetFloat
        // unchanged.
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
        {
            animator.SetFloat(name, val);
        }
        else
        {
            delayedAnimatorOps.Enqueue(delegate { return SetAnimationFloat(name, val); });
        }

        return "";
    }

    /// <summary>
    /// Set an animation trigger parameter
    /// </summary>
    /// <param name="name"></param>
    public string SetAnimationTrigger(string name)
    {
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
        {
            animator.SetTrigger(name);
        }
        else
        {
            delayedAnimatorOps.Enqueue(delegate { return SetAnimationTrigger(name); });
        }
        return "";
    }
    /// <summary>
    /// 播放死亡动画
    /// </summary>
    public string PlayDeadAnimation()
    {
        // Only a null animator drops this call. Pausing does not, unlike the methods guarded by
        // CanPlayAnimation.
        if (animator == null)
        {
            return "";
        }
        if (IsAnimatorValid())
        {
            animator.CrossFade("Dead", 0.2f);
        }
        else
        {
            delayedAnimatorOps.Enqueue(delegate { return PlayDeadAnimation(); });
        }
        // Returns the state name even when the call is queued. UpdateAnimation uses a non-empty
        // result to decide whether a queued call has taken effect.
        return "Dead";
    }

    /// <summary>
    /// These helpers act on the animator at once: cross-fades on the base layer, or bool and
    /// trigger parameters. They have no Ready or pause check and no queueing, only a null-animator
    /// guard.
    /// </summary>
    public void PlayHitAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.CrossFade("hit", 0.1f, ANIMATION_LAYER_BASE);
    }
    public void PlayDeadAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.CrossFade("die", 0.1f, ANIMATION_LAYER_BASE);
    }
    public void PlayIdelAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.CrossFade("idle", 0.1f, ANIMATION_LAYER_BASE);
    }
    /// <summary>
    /// Sets the bool isenter directly, with no check that the controller declares it.
    /// </summary>
    public void PlayTrigger(bool isenter)
    {
        if (animator == null)
        {
            return;
        }
        animator.SetBool("isenter", isenter);
    }

    public void PlayAddPowerAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.CrossFade("xuli", 0.1f, ANIMATION_LAYER_BASE);
    }

    public void PlayJumpAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.CrossFade("jump", 0.1f, ANIMATION_LAYER_BASE);
    }

    /// <summary>
    /// Fires the trigger immediately, with only the null-animator guard.
    /// </summary>
    public void TriggerDiCiAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.SetTrigger("isdc");
    }

    public void TriggerStabAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.SetTrigger("isstab");
    }

    public void PlaySkatingAnim()
    {
        if (animator == null)
        {
            return;
        }
        animator.CrossFade("skating", 0.1f, ANIMATION_LAYER_BASE);
    }
    /// <summary>
    /// Play the dead animation
    /// </summary>
    public string PlayDeadStateAnimation()
    {
        // Play with normalized time 1 jumps to the last frame of Dead. An entity found dead at
        // setup therefore appears already lying down instead of replaying the fall.
        if (animator == null)
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.Play("Dead", ANIMATION_LAYER_BASE, 1);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlayDeadStateAnimation(); });
        return "";
    }

    /// <summary>
    /// Stop the dead animation
    /// </summary>
    public string StopDeadAnimation()
    {
        // Jumps the base layer straight to Stand with no blend; ReInitEntity uses this to clear a
        // death pose.
        if (animator == null)
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.Play("Stand", ANIMATION_LAYER_BASE);
        else
            delayedAnimatorOps.Enqueue(delegate { return StopDeadAnimation(); });
        return "";
    }

    /// <summary>
    /// Play the additive hurt animation
    /// </summary>
    public string PlayAdditveHit()
    {
        // Restarts Hit from normalized time 0 on the additive layer, so each call replays the hit
        // from the start.
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.Play("Hit", ANIMATION_LAYER_ADDITIVE, 0);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlayAdditveHit(); });
        return "";
    }

    /// <summary>
    /// Play skill action additive hit animation
    /// </summary>
    public string PlaySkillActionHit()
    {
        // Same restart from time 0, but on the skill layer.
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.Play("Hit", ANIMATION_LAYER_SKILL, 0);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillActionHit(); });
        return "";
    }

    /// <summary>
    /// Play skill action additive hit out loop animation.
    /// </summary>
    public string PlaySkillActionHitOutLoop()
    {
        // The returned name HitOut lets the queue wait until the skill layer reaches that state.
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.CrossFade("HitOut", 0.1f, ANIMATION_LAYER_SKILL);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillActionHitOutLoop(); });
        return "HitOut";
    }

    /// <summary>
    /// Play skill action additive hit out finish animation.
    /// </summary>
    public string PlaySkillActionHitOutFinish()
    {
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.CrossFade("HitOutFinish", 0.05f, ANIMATION_LAYER_SKILL);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillActionHitOutFinish(); });
        return "HitOutFinish";
    }

    /// <summary>
    /// Play skill action additive stun animation
    /// </summary>
    public string PlaySkillActionStun()
    {
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.Play("Stun", ANIMATION_LAYER_SKILL);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillActionStun(); });
        return "";
    }

    /// <summary>
    /// Set when a skill action starts and cleared when StopSkillAction is applied. While false,
    /// UpdateAnimation keeps the main player's movement bool switched on.
    /// </summary>
    bool IsUsingSkillAction;

    /// <summary>
    /// Play a skill action
    /// </summary>
    public string PlaySkillAction(int skillIndex, int actionIndex)
    {
        // Needs the shared state tables; before InitSkillActionStateNames has run, the call is
        // dropped with an empty result.
        if (!CanPlayAnimation() || s_skillActionStateNames == null)
        {
            return "";
        }
        // Only the combined slot is range-checked. Skill 2, action 3 gives 13 (Skill_2.Action_3).
        // An action index of 5 or more spills into the next skill's slots: (1, 7) gives 12, the
        // slot of skill 2, action 2. Negative or over-39 results skip the animator and return an
        // empty string.
        int skillActionIndex = skillIndex * MAX_ACTION_NUM_PER_SKILL + actionIndex;
        if (IsAnimatorValid())
        {
            // Stops movement before the cross-fade; movementController must exist here, or this
            // throws.
            movementController.StopMove();

            if (s_skillActionStateNameHashes != null && skillActionIndex >= 0 && skillActionIndex < s_skillActionStateNameHashes.Length)
            {
                try
                {
                    int stateHash = s_skillActionStateNameHashes[skillActionIndex];
                    // Cross-fades by cached hash on the skill layer, starting at normalized time 0
                    // with a 0.02 blend.
                    animator.CrossFade(stateHash, 0.02f, ANIMATION_LAYER_SKILL, 0);
                    IsUsingSkillAction = true;
                    // If the base layer shows Dead, it is snapped to Stand so the skill action is
                    // not layered over a death pose.
                    if (animator.GetCurrentAnimatorStateInfo(ANIMATION_LAYER_BASE).IsName("Dead"))
                    {
                        animator.Play("Stand", ANIMATION_LAYER_BASE);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("PlaySkillAction error : {0},skillActionIndex : {1}, len : {2}", e.Message, skillActionIndex, s_skillActionStateNameHashes.Length);
                }
            }
        }
        else
        {
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillAction(skillIndex, actionIndex); });
        }
        // The name is returned even when the call was queued, for UpdateAnimation's state check.
        if (skillActionIndex >= 0 && skillActionIndex < s_skillActionStateNames.Length)
            return s_skillActionStateNames[skillActionIndex];
        return string.Empty;
    }

    /// <summary>
    /// Stop skill action layer.
    /// </summary>
    public string StopSkillAction()
    {
        // Cross-fading the skill layer to Idle ends the action. IsUsingSkillAction is cleared only
        // when the call is applied, not when it is queued.
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
        {
            animator.CrossFade("Idle", 0.1f, ANIMATION_LAYER_SKILL);
            IsUsingSkillAction = false;
        }
        else
        {
            delayedAnimatorOps.Enqueue(delegate { return StopSkillAction(); });
        }
        return "Idle";
    }

    /// <summary>
    /// Start flying.
    /// </summary>
    public string PlaySkillActionFlyBegin()
    {
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.Play("FlyBegin", ANIMATION_LAYER_SKILL);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillActionFlyBegin(); });
        return "";
    }

    /// <summary>
    /// Stop flying.
    /// </summary>
    public string PlaySkillActionFlyEnd()
    {
        if (!CanPlayAnimation())
        {
            return "";
        }
        if (IsAnimatorValid())
            animator.CrossFade("FlyEnd", 0.2f, ANIMATION_LAYER_SKILL);
        else
            delayedAnimatorOps.Enqueue(delegate { return PlaySkillActionFlyEnd(); });
        return "FlyEnd";
    }
    #endregion

    #region Bind Avatar to Any Transform

    /// <summary>
    /// Binding takes effect in UpdateAnimation, which copies the target's world position, rotation
    /// or both to avatarRoot each time it runs.
    /// </summary>
    public virtual void BindAvatarTo(Transform targetTrans, bool bindPosition = true, bool bindRotation = true)
    {
        avatarBindingTarget = targetTrans;
        avatarBindingPosition = bindPosition;
        avatarBindingRotation = bindRotation;
    }

    /// <summary>
    /// Clears the target, then snaps avatarRoot back to zero local offset and identity local
    /// rotation.
    /// </summary>
    public void UnbindAvatar()
    {
        avatarBindingTarget = null;
        ResetAvatarLocalTransform();
    }

    public void SetAvatarLocalTransform(Vector3 localPosition, Quaternion localRotation)
    {
        avatarRoot.localPosition = localPosition;
        avatarRoot.localRotation = localRotation;
    }

    public void ResetAvatarLocalTransform()
    {
        avatarRoot.localPosition = Vector3.zero;
        avatarRoot.localRotation = Quaternion.identity;
    }
    #endregion

    #region Animation Control
    /// <summary>
    /// While true, the animator speed is 0 and CanPlayAnimation fails, so guarded animation calls
    /// are discarded rather than queued. Resuming does not replay them.
    /// </summary>
    bool pauseAnimation = false;

    /// <summary>
    /// Pause animation
    /// </summary>
    public void PauseAnimation()
    {
        pauseAnimation = true;
        RefreshAnimationSpeed();
    }

    /// <summary>
    /// Resume animation
    /// </summary>
    public void ResumeAnimation()
    {
        pauseAnimation = false;
        RefreshAnimationSpeed();
    }

    /// <summary>
    /// A pause takes precedence over animationSpeed. With no animator nothing changes, and the next
    /// Pause or Resume call applies the flag.
    /// </summary>
    void RefreshAnimationSpeed()
    {
        if (animator == null)
        {
            return;
        }
        if (pauseAnimation)
        {
            animator.speed = 0;
        }
        else
        {
            animator.speed = animationSpeed;
        }
    }
    /// <summary>
    /// Scale the speed of skill actions.
    /// </summary>
    /// <param name="speedScale"></param>
    public void SetSkillSpeed(float speedScale = 1f)
    {
        // Goes through SetAnimationFloat, so it is dropped while paused and queued while the
        // animator is not valid.
        SetAnimationFloat("skill_speed", speedScale);
    }

    /// <summary>
    /// CullUpdateTransforms stops updating bone transforms while off screen, and AlwaysAnimate
    /// keeps them updated. Setup starts every entity with culling on.
    /// </summary>
    public void EnableAnimationCulling()
    {
        if (animator != null)
            animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
    }

    public void DisableAnimationCulling()
    {
        if (animator != null)
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }
    #endregion

    #region Animator Auxiliary Methods

    /// <summary>
    /// Only checks that the animator exists and is not paused; readiness is checked separately by
    /// IsAnimatorValid.
    /// </summary>
    bool CanPlayAnimation()
    {
        if (animator == null || pauseAnimation)
        {
            return false;
        }

        return true;
    }

    void SaveAnimatorState()
    {
    }

    System.Action SaveParameter(AnimatorControllerParameter parameter)
    {
        return null;
    }

    void RestoreAnimatorState()
    {
    }

    public BoxCollider Entitycollider
	{
        get
		{
            // Requires AvatarModel. Returns the BoxCollider on the first Renderer found under the
            // model, or null.
            var renderer = AvatarModel.GetComponentInChildren<Renderer>();
            if (renderer != null)
			{
                var collider = renderer.GetComponent<BoxCollider>();
                if (collider != null)
                    return collider;
            }
            return null;
		}
	}

    /// <summary>
    /// Looks for a BoxCollider on each entity, then in its children. Returns true only when at
    /// least one of the first box's eight world corners lies strictly inside the second box. If the
    /// second box sits wholly within the first, no corner of the first enters it and the result is
    /// false. Swapping the arguments can therefore change the answer.
    /// </summary>
    public bool IsCollision(BaseEntity entity1, BaseEntity entity2)
	{
        var collider1 = entity1.GetComponent<BoxCollider>();
        if (collider1 == null)
            collider1 = entity1.GetComponentInChildren<BoxCollider>();
        var collider2 = entity2.GetComponent<BoxCollider>();
        if (collider2 == null)
            collider2 = entity2.GetComponentInChildren<BoxCollider>();
        if (collider1 == null || collider2 == null)
            return false;
        var arr1 = GetPoints(collider1);
        for(var i = 0; i < arr1.Length; ++i)
        {
            if (ContainPoint(collider2, arr1[i]))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same corner-in-box test on two given colliders; a null on either side gives false.
    /// </summary>
    public bool IsCollision(BoxCollider col, BoxCollider co2)
    {
        if (col == null || co2 == null)
            return false;
        var arr1 = GetPoints(col);
        for(var i = 0; i < arr1.Length; ++i)
        {
            if (ContainPoint(co2, arr1[i]))
                return true;
        }

        return false;
    }
    /// <summary>
    /// Componentwise order: 0 when every component of v1 is &lt;= v2's, 1 when every component is
    /// &gt;=. When both hold, as with equal vectors, 1 wins. Example: (1,2,3) vs (2,2,4) gives 0,
    /// and (1,5,0) vs (2,2,2) gives -1.
    /// </summary>
    int CompareVector3(Vector3 v1, Vector3 v2)
    {
        int ret = -1;
        if (v1.x <= v2.x && v1.y <= v2.y && v1.z <= v2.z)
        {
            ret = 0;
        }

        if (v1.x >= v2.x && v1.y >= v2.y && v1.z >= v2.z)
        {
            ret = 1;
        }

        return ret;
    }

    /// <summary>
    /// Example: size (2,2,2), center 0 and local point (0.5,0,0.9) give offsets within the half
    /// size of 1, so the result is true. A point exactly on a face, such as x = 1, gives false
    /// because the comparison is strict. worldToLocalMatrix folds the transform's scale into the
    /// local coordinates.
    /// </summary>
    bool ContainPoint(BoxCollider col, Vector3 point)
    {
        Matrix4x4 worldToLocalMatrix = col.transform.worldToLocalMatrix;
        // Containment is tested in the collider's local frame, from the collider center, against
        // half its size.
        Vector3 halfSize = col.size / 2;
        Vector4 localPoint = worldToLocalMatrix * new Vector4(point.x, point.y, point.z, 1);
        float localPointX = Mathf.Abs(localPoint.x - col.center.x);
        float localPointY = Mathf.Abs(localPoint.y - col.center.y);
        float localPointZ = Mathf.Abs(localPoint.z - col.center.z);
        if (localPointX < halfSize.x && localPointY < halfSize.y && localPointZ < halfSize.z)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取共弹八个点（根据boxcollider坐标）
    /// </summary>
    /// <param name="collider"></param>
    /// <returns></returns>
    Vector3[] GetPoints(BoxCollider collider)
    {
        // Corners are built in collider local space: 0 = min, 1 = min+z, 2 = min+x, 3 = min+x+z, 4
        // = max, 5 = max-x, 6 = max-z, 7 = min+y. Each is then moved to world space with w = 1 so
        // translation applies.
        Vector3[] points = new Vector3[8];

        Vector3 center = collider.center;
        Vector3 size = collider.size;
        Matrix4x4 local2World = collider.transform.localToWorldMatrix;

        Vector3 minPos = center - size / 2;
        Vector3 maxPos = center + size / 2;

        //bottom
        points[0] = minPos;
        points[1] = minPos + new Vector3(0, 0, size.z);
        points[2] = minPos + new Vector3(size.x, 0, 0);

        //top
        points[4] = maxPos;
        points[3] = new Vector3(maxPos.x, minPos.y, maxPos.z);
        points[5] = maxPos - new Vector3(size.x, 0, 0);
        points[6] = maxPos - new Vector3(0, 0, size.z);

        points[7] = new Vector3(minPos.x, maxPos.y, minPos.z);

        for (int i = 0; i < 8; i++)
        {
            points[i] = local2World * new Vector4(points[i].x, points[i].y, points[i].z, 1);
        }

        return points;
    }

    /// <summary>
    /// Moves the local min corner of the box to world space; with rotation or negative scale it
    /// need not hold the smallest world coordinates. GetMaxPos does the same with the max corner.
    /// </summary>
    Vector3 GetMinPos(BoxCollider colider)
    {
        Vector3 center = colider.center;
        Vector3 size = colider.size;
        Vector3 minPos = center - size / 2;

        Matrix4x4 local2World = colider.transform.localToWorldMatrix;
        return GetWorldPos(local2World, minPos);
    }

    Vector3 GetMaxPos(BoxCollider colider)
    {
        Vector3 center = colider.center;
        Vector3 size = colider.size;
        Vector3 maxPos = center + size / 2;

        Matrix4x4 local2World = colider.transform.localToWorldMatrix;
        return GetWorldPos(local2World, maxPos);
    }

    /// <summary>
    /// w = 1 makes the matrix apply translation, and the Vector4 result converts back to Vector3 by
    /// dropping w.
    /// </summary>
    Vector3 GetWorldPos(Matrix4x4 matrix, Vector3 localpos)
    {
        return matrix * new Vector4(localpos.x, localpos.y, localpos.z, 1);
    }


    /// <summary>
    /// 获取角色脚底点的坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetBottomPoint()
    {
        var pt = transform.position;
        BoxCollider col = GetComponentInChildren<BoxCollider>();
        if(col == null)
        {
            return pt;
        }

        // The middle of the collider's bottom face, moved to world space with the collider
        // transform.
        float height = col.size.y;
        pt = GetWorldPos(col.transform.localToWorldMatrix, col.center - new Vector3(0, height / 2, 0));
        return pt;
    }


    int bufferStunReferencedCount;
    /// <summary>
    /// Handles changes to the buffer_rec record. An added row is read back by row index from this
    /// entity's netObject to get the buffer index and id. A removed row comes from oldValue, which
    /// must be that row's values as a List&lt;Variant&gt;; a null list ends the handler. A Clear
    /// stops all buffer effects, and other change types are ignored.
    /// </summary>
    void OnBufferRecordChange(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, object oldValue)
    {
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.AddRow:
                List<Variant> values = new List<Variant>();
                if (netObject.GetRecordRow("buffer_rec", row, ref values) == false)
                {
                    break;
                }
                int bufferIndex = values[(int)RoleBufferRecordRow.BufferIndex].GetInt32();
                int bufferID = values[(int)RoleBufferRecordRow.BufferID].GetInt32();

                AddBuffer(bufferIndex, bufferID);
                break;
            case NetObjectRecordChangeTypes.RemoveRow:
                List<Variant> oldValues = (List<Variant>)oldValue;
                if (oldValues == null)
                {
                    return;
                }
                int oldBufferIndex = oldValues[(int)RoleBufferRecordRow.BufferIndex].GetInt32();
                int oldBufferID = oldValues[(int)RoleBufferRecordRow.BufferID].GetInt32();

                RemoveBuffer(oldBufferIndex, oldBufferID);
                break;
            case NetObjectRecordChangeTypes.Clear:
                ClearBufferEffect();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replays every existing buffer_rec row as an add, so buffers present before the listener was
    /// registered are applied. Rows that fail to read are skipped.
    /// </summary>
    void InitBufferRecord()
    {
        if (netObject == null)
            return;

        int rows = netObject.GetRecordRowNum("buffer_rec");
        for (int i = 0; i < rows; ++i)
        {
            List<Variant> values = new List<Variant>();
            if (netObject.GetRecordRow("buffer_rec", i, ref values))
            {
                int bufferIndex = values[(int)RoleBufferRecordRow.BufferIndex].GetInt32();
                int bufferID = values[(int)RoleBufferRecordRow.BufferID].GetInt32();

                AddBuffer(bufferIndex, bufferID);
            }
        }
    }

    private void AddBuffer(int bufferIndex, int bufferID)
    {
    }

    /// <summary>
    /// 删除buffer
    /// </summary>
    /// <param name="bufferIndex"></param>
    /// <param name="bufferID"></param>
    void RemoveBuffer(int bufferIndex, int bufferID)
    {
        // Undoes one buffer by index. It stops the buffer's looping effects, removes its entity
        // color from the color stack and, for a PlayerEntity, removes its weapon color. Each
        // dictionary entry is removed, so a repeat call finds nothing to undo.
        RemoveBufferEffect(bufferIndex);

        if (bufferEntityColorDic.ContainsKey(bufferIndex))
        {
            UnsetColor(bufferEntityColorDic[bufferIndex]);
            bufferEntityColorDic.Remove(bufferIndex);
        }

        if (bufferWeaponColorDic.ContainsKey(bufferIndex))
        {
            PlayerEntity playerEntity = this as PlayerEntity;
            if (playerEntity != null)
            {
                playerEntity.UnsetWeaponColor(bufferWeaponColorDic[bufferIndex]);
            }
            bufferWeaponColorDic.Remove(bufferIndex);
        }
    }

    private void AddBufferEffect(int bufferIndex, string effects)
    {
        // effects is a ';'-separated list of effect ids. int.Parse throws on an empty or
        // non-numeric piece, such as the empty piece a trailing ';' produces.
        var strs = effects.Split(';');
        foreach (var str in strs)
        {
            EffectObject eff = EffectManager.Play(int.Parse(str), this, transCache);
            AppendBufferList(eff, bufferIndex);
        }
    }

    void AppendBufferList(EffectObject effectObject, int bufferIndex)
    {
        // Only looping effects are tracked; one-shot effects finish on their own and are never
        // stopped here.
        if (effectObject == null || !effectObject.IsLoop)
            return;
        List<EffectObject> list;
        if (!bufferEffect.ContainsKey(bufferIndex))
        {
            list = new List<EffectObject>();
            bufferEffect.Add(bufferIndex, list);
        }
        else
        {
            list = bufferEffect[bufferIndex];
        }
        list.Add(effectObject);
    }

    /// <summary>
    /// 清除buffer 特效
    /// </summary>
    /// <param name="bufferIndex"></param>
    private void RemoveBufferEffect(int bufferIndex)
    {
        // An unknown index has nothing to stop.
        if (!bufferEffect.ContainsKey(bufferIndex))
            return;
        // destroy prev buffer effect
        List<EffectObject> effList = bufferEffect[bufferIndex];
        for (int i = 0; i < effList.Count; ++i)
        {
            effList[i].Stop();
        }
        bufferEffect.Remove(bufferIndex);
    }

    /// <summary>
    /// Stops every tracked buffer effect and empties the map; the color dictionaries are not
    /// touched.
    /// </summary>
    private void ClearBufferEffect()
    {
        foreach (var effList in bufferEffect.Values)
        {
            for (int i = 0; i < effList.Count; i++)
                effList[i].Stop();
        }
        bufferEffect.Clear();
    }

    #endregion

    #region Controller Entity Lifecycle
    /// <summary>
    /// InitEntityInternal invokes these hooks in order. OnSetupAvatar is a coroutine and must
    /// create the model through SetAvatar or LoadAvatar. OnSetupLayer runs next, then
    /// OnSetupController (only when the model has an Animator), then OnSetupMovementMode.
    /// </summary>
    protected abstract void OnSetupLayer();

    protected abstract IEnumerator OnSetupAvatar();

    protected abstract IEnumerator OnSetupController();

    protected abstract void OnSetupMovementMode();
    #endregion

    #region Entity Lifecycle Callbacks

    /// <summary>
    ///  Init the entity with net data.
    /// </summary>
    /// <param name="netObject"></param>
    public void InitEntity(NetObject netObject)
    {
        // transCache must be set before the setup coroutine runs, because Position, Rotation,
        // Forward and effect playback all read it.
        this.netObject = netObject;

        ID = netObject.ID;
        ConfigID = netObject.ConfigID;
        Script = netObject.GetPropString("Script", "");

        transCache = transform;
        gameObject.name = string.Format("{0} - {1}", netObject.ConfigID, netObject.ID);

        // Setup spans several frames. Ready stays false, so Update does nothing, until the
        // coroutine finishes.
        StartCoroutine(InitEntityInternal());

    }
    /// <summary>
    /// Rebinds an entity that was released but kept to new net data. The avatar, animator and
    /// controller from the first setup are reused, so no setup hook runs. It clears a death pose,
    /// registers listeners again, restarts entity effects and replays buffer rows. It then shows
    /// the entity regardless of hide count and raises EntityCreated synchronously.
    /// </summary>
    public void ReInitEntity(NetObject netObject)
    {
        this.netObject = netObject;

        ID = netObject.ID;
        ConfigID = netObject.ConfigID;
        Script = netObject.GetPropString("Script", "");

        gameObject.name = string.Format("{0} - {1}", netObject.ConfigID, netObject.ID);

        StopDeadAnimation();
        OnSetupShadowQuality();

        RegisterNetPropListener();
        StartCoroutine(InitEntityEffect());

        InitBufferRecord();

        ShowInternal();
        Ready = true;

        using (QuickVarList varList = QuickVarList.Get())
        {
            varList.AddObject(this);
            GameEventManager.RaiseEvent(GameEventTypes.EntityCreated, varList);
        }
    }

    public Animator GetCurAnimator
    {
        get { return animator; }
    }
    /// <summary>
    /// Release net data and any net data dependents.
    /// Entity object will NOT be destroyed.
    /// </summary>
    public virtual void Release()
    {
        // EntityDestroy is raised first, while ID and the net data are still valid for listeners.
        using (QuickVarList varList = QuickVarList.Get())
        {
            varList.AddObject(this);
            GameEventManager.RaiseEvent(GameEventTypes.EntityDestroy, varList);
        }

        AvatarReady = false;
        Ready = false;

        // netObject must not be null here; it is read, and its listeners are removed, before it
        // is cleared.
        gameObject.name = string.Format("disabled {0}", netObject.ConfigID);
        UnregisterListener();
        netObject = null;
        ID = -1;

        // Resuming here means a paused animator is not left frozen if the entity is reused through
        // ReInitEntity.
        ResumeAnimation();
        ClearBufferEffect();

        UnInitEntityEffect();

        UnShowBeSelect();

        RevertColor();

        UnTarget();


        // Hides by layer directly, ignoring the hide count and leaving it unchanged.
        HideInternal();
    }

    void RefreshMoveSpeed()
    {
        // Speed = MoveSpeed * (1 + MoveSpeedMul) + MoveSpeedAdd; for example, 4, 0.5 and 1 give 4
        // * 1.5 + 1 = 7. A missing MoveSpeed reads as 0, so with no add term the speed is 0.
        moveSpeed = netObject.GetPropFloat("MoveSpeed", 0) * (1 + netObject.GetPropFloat("MoveSpeedMul", 0f)) + netObject.GetPropFloat("MoveSpeedAdd", 0f);
    }
    IEnumerator InitEntityInternal()
    {
        // The avatar root is an empty child that holds the model. Binding and the death sink move
        // it rather than the entity transform.
        GameObject avatarRootObj = new GameObject("avatar");
        avatarRoot = avatarRootObj.transform;
        avatarRoot.SetParent(transform);

        yield return StartCoroutine(OnSetupAvatar());
        // Renderers stay disabled while the remaining setup runs, and are re-enabled before Ready
        // is set.
        if (Renderers != null)
        {
            foreach (Renderer renderer in Renderers)
            {
                renderer.enabled = false;
            }
        }
        AvatarReady = true;

        OnSetupLayer();

        if (avatarModel != null)
        {
            // The Animator must sit on the model's root object. A model without one skips
            // OnSetupController, and every animator call then becomes a no-op.
            animator = avatarModel.GetComponent<Animator>();
        }
        if (animator != null)
        {
            animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            // With root motion off, animation clips do not move the transform; position comes from
            // the movement code.
            animator.applyRootMotion = false;
            yield return StartCoroutine(OnSetupController());
        }

        OnSetupMovementMode();

        OnSetupShadowQuality();

        RegisterNetPropListener();
        StartCoroutine(InitEntityEffect());
        InitBufferRecord();

        if (Renderers != null)
        {
            foreach (Renderer renderer in Renderers)
            {
                renderer.enabled = true;
            }
        }

        // Ready is set before OnReady so the animator calls it makes run at once instead of being
        // queued.
        Ready = true;

        OnReady();

        // Applies any Hide calls made during setup, which SetVisible ignored while no model
        // existed.
        RefreshVisibility();

        // EntityCreated is raised one frame after Ready.
        yield return null;

        using (QuickVarList varList = QuickVarList.Get())
        {
            varList.AddObject(this);
            GameEventManager.RaiseEvent(GameEventTypes.EntityCreated, varList);
        }
    }

    protected virtual void OnSetupShadowQuality()
    {
    }

    /// <summary>
    /// Called after the entity is ready.
    /// </summary>
    protected virtual void OnReady()
    {
        // Checks net flags once the entity is ready. An entity already dead jumps to the end of
        // its Dead state, and a positive PauseAction freezes the animator.
        RefreshMoveSpeed();
        if (IsDead())
        {
            PlayDeadStateAnimation();
        }

        if (netObject.GetPropInt("PauseAction", 0) > 0)
        {
            PauseAnimation();
        }
    }

    /// <summary>
    /// Remove the entity after interpoltaion.
    /// </summary>
    public void Remove(bool force = true)
    {
        // Coroutines cannot start on an inactive GameObject, so an inactive entity is destroyed or
        // released at once, with no death sink.
        if (gameObject.activeSelf)
        {
            StartCoroutine(RemoveInternal(force));
        }
        else
        {
            if (force)
            {
                OnRemove();
                Destroy(gameObject);
            }
            else
            {
                Release();
            }
        }
    }

    IEnumerator RemoveInternal(bool force)
    {
        // Waits for setup to finish, so removal never runs alongside the setup coroutine.
        while (!Ready)
        {
            yield return null;
        }

        // A dead entity lingers for 1 s and loses its shadow, then sinks. avatarRoot moves down 1
        // unit per second of frame time for 2 s, about 2 units in all.
        if (netObject != null && IsDead())
        {
            yield return new WaitForSeconds(1f);
            ShadowMode = EntityShadowMode.None;

            float t = 0;
            while (t < 2)
            {
                AvatarRoot.position += Vector3.down * Time.deltaTime;
                t += Time.deltaTime;
                yield return null;
            }
        }

        if (force)
        {
            OnRemove();
            Destroy(gameObject);
        }
        else
        {
            Release();
        }
    }

    /// <summary>
    /// Called before the entity is removed from scene.
    /// </summary>
    protected virtual void OnRemove()
    {
        // Full teardown before Destroy: events, movement mode, selection, effects, listeners and
        // the override controller. It also covers skill clip loads, colors, cached material
        // copies, auto-unloaded assets and the target.
        using (QuickVarList varList = QuickVarList.Get())
        {
            varList.AddObject(this);
            GameEventManager.RaiseEvent(GameEventTypes.EntityDestroy, varList);
        }

        SetMovementMode(MovementMode.Invalid);

        UnShowBeSelect();

        ClearBufferEffect();

        UnInitEntityEffect();

        UnregisterListener();

        DestroyAnimatorController();

        UnsetupSkillActions();

        RevertColor();

        DestroyCachedMaterials();

        UnloadAssets();

        UnTarget();
    }

    protected virtual void OnUpdate()
    {
    }

    /// <summary>
    /// Runs each frame once Ready: movement and rotation first, then the subclass hook.
    /// </summary>
    void Update()
    {
        if (!Ready)
        {
            return;
        }
        UpdateMovement();
        OnUpdate();
    }

    void LateUpdate()
    {
    }
    #endregion

    #region Textures and Shaders
    void DestroyAnimatorController()
    {
        DestroyImmediate(overrideController);
    }

    /// <summary>
    /// The first call creates the override controller wrapping the given controller, and later
    /// calls reuse it. If the animator is still null it is fetched from AvatarModel, which must
    /// exist. The animator always ends up running the override controller, never the base one.
    /// </summary>
    protected void SetAnimatorController(RuntimeAnimatorController controller)
    {
        baseController = controller;
        if (overrideController == null)
        {
            overrideController = new AnimatorOverrideController();
            overrideController.runtimeAnimatorController = baseController;
        }

        if (animator == null)
        {
            if (overrideController != null)
            {
                animator = AvatarModel.GetComponent<Animator>();
                overrideController.runtimeAnimatorController = baseController;
            }
        }

        animator.runtimeAnimatorController = overrideController;
    }

    /// <summary>
    /// Called when unset skill actions
    /// </summary>
    protected virtual void UnsetupSkillActions()
    {
        // Unloads pending clip loads; the entries themselves are left in place.
        for (int i = 0; i < loadingClips.Length; ++i)
        {
            var load = loadingClips[i];
            if (load == null)
            {
                continue;
            }
            load.Unload();
        }
    }

    protected virtual void SetupSkillActions()
    {

    }


    /// <summary>
    /// Begin a skill action editing session
    /// </summary>
    /// <returns></returns>
    bool BeginEditingSkillActions()
    {
        // Returns false if a session is already open, so sessions do not nest. An open session
        // makes IsAnimatorValid false, so animator calls queue until it ends.
        if (editingSkillActions)
        {
            return false;
        }

        editingSkillActions = true;
        if (editingSkillActionClipNames == null)
        {
            editingSkillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        }

        return true;
    }

    /// <summary>
    /// End a skill action editing session
    /// </summary>
    void EndEditingSkillActions()
    {
        if (!editingSkillActions)
        {
            return;
        }

        // Builds the shared state-name tables (the first time only), then starts loading the
        // edited clips.
        InitSkillActionStateNames();
        if (skillActionClipNames == null)
        {
            skillActionClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
        }
        StartCoroutine(LoadSkillActions());
    }

    void UpdateSkillActions()
    {

    }

    /// <summary>
    /// Update skill action state
    /// </summary>
    void SetSkillAction(int skillIndex, int actionIndex, string clipName, float timeScale = 1f)
    {
        // Only allowed inside an editing session. Skill must be 0 to 7 and action 0 to 4, stored
        // at skillIndex * 5 + actionIndex; (7, 4) is slot 39, the last.
        if (!editingSkillActions)
        {
            Debug.LogWarning("Can not update skill action outside BeginEditSkillActions()/EndEditSkillActions()");
            return;
        }

        if (skillIndex < 0 || skillIndex >= MAX_SKILL_NUM || actionIndex < 0 || actionIndex >= MAX_ACTION_NUM_PER_SKILL)
        {
            Debug.LogError("Inavlid skill action index");
            return;
        }
        editingSkillActionClipNames[skillIndex * MAX_ACTION_NUM_PER_SKILL + actionIndex] = clipName;
    }

    IEnumerator LoadSkillActions()
    {
        yield break;
    }

    /// <summary>
    /// Build cached skill action state names once total.
    /// </summary>
    static void InitSkillActionStateNames()
    {
        // Runs once per process, and every entity then shares the tables. Names take the form
        // Skill_{skill}.Action_{action} and are hashed with Animator.StringToHash, so
        // PlaySkillAction can cross-fade by hash.
        if (s_skillActionStateNames == null)
        {
            // Init skill action state names
            s_skillActionStateNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
            s_skillActionStateNameHashes = new int[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
            s_skillDummyClipNames = new string[MAX_SKILL_NUM * MAX_ACTION_NUM_PER_SKILL];
            for (int skillIndex = 0; skillIndex < MAX_SKILL_NUM; ++skillIndex)
            {
                for (int actionIndex = 0; actionIndex < MAX_ACTION_NUM_PER_SKILL; ++actionIndex)
                {
                    int skillActionIndex = skillIndex * MAX_ACTION_NUM_PER_SKILL + actionIndex;
                    string stateName = string.Format("Skill_{0}.Action_{1}", skillIndex, actionIndex);
                    s_skillActionStateNames[skillActionIndex] = stateName;
                    s_skillActionStateNameHashes[skillActionIndex] = Animator.StringToHash(stateName);
                    s_skillDummyClipNames[skillActionIndex] = string.Format("dummy_skill{0}_action{1}", skillIndex, actionIndex);
                }
            }
        }
    }

    void UpdateAnimation()
    {
        // Drains the queue only while the animator is valid. Every entry except the last runs and
        // is dropped without further checks. The last entry is handled the same way for entities
        // other than the main player.
        if (IsAnimatorValid())
        {
            while (delayedAnimatorOps.Count > 0)
            {
                if (delayedAnimatorOps.Count > 1)
                {
                    delayedAnimatorOps.Dequeue()();
                }
                else
                {
                    if (!EntityManager.IsMainPlayer(this))
                    {
                        delayedAnimatorOps.Dequeue()();
                        continue;
                    }
                    // For the main player, the last op is invoked through Peek, so it stays
                    // queued. A non-empty returned name is then compared with the skill layer's
                    // current state.
                    string skillAnimationName = delayedAnimatorOps.Peek()();
                    if ((!string.IsNullOrEmpty(skillAnimationName)))
                    {
                        // While the skill layer is not yet in the returned state, the op stays
                        // queued and runs again next frame, once the animator has updated.
                        if (!animator.GetCurrentAnimatorStateInfo(ANIMATION_LAYER_SKILL).IsName(skillAnimationName))
                        {
                            break;
                        }
                    }
                    delayedAnimatorOps.Dequeue();
                }
            }

        }
        // When no skill action is playing, the main player's movement component names an animator
        // bool, which is forced on each time this runs.
        if (!IsUsingSkillAction)
        {
            if (EntityManager.IsMainPlayer(this))
            {
                string name = movementController.entityMovement.SetAnimationBoolName;
                if (!string.IsNullOrEmpty(name))
                {
                    if (!GetAnimationBool(name))
                        SetAnimationBool(name, true);
                }
            }
        }

        // Bind the avatar transform rotation and position 
        if (avatarBindingTarget != null)
        {
            if (avatarBindingPosition)
            {
                if ((avatarRoot.position - avatarBindingTarget.position).sqrMagnitude > 4)
                {
                    avatarRoot.position = avatarBindingTarget.position;
                }
                else
                {
                    avatarRoot.position = avatarBindingTarget.position;
                }
            }
            if (avatarBindingRotation)
            {
                avatarRoot.rotation = avatarBindingTarget.rotation;
            }
        }
    }


    #endregion

    #region Misc Explicit GameObject Modifications
    /// <summary>
    /// Parents the model under avatarRoot, which must already exist. It then rebuilds Renderers and
    /// drops cached material copies through OnRendererChange.
    /// </summary>
    protected void SetAvatar(GameObject model)
    {
        avatarModel = model.transform;
        model.transform.SetParent(avatarRoot.transform);
        TransformUtil.ResetPRS(model.transform);
        OnRendererChange();
    }

    /// <summary>
    /// Only records the model: no parenting and no renderer refresh.
    /// </summary>
    protected void TestSetAvatar(GameObject model)
    {
        avatarModel = model.transform;
    }

    /// <summary>
    /// Stores the visible layer and captures the hide layer from EntityManager; SetVisible switches
    /// between these two. Both are 0 until this runs.
    /// </summary>
    public void SetLayer(int layer)
    {
        entityLayer = layer;
        hideLayer = EntityManager.HideLayer;
        SetLayerInternal(entityLayer);
    }

    private void SetLayerInternal(int layer)
    {
        // Only the root object and each renderer's object change layer; other children keep
        // theirs.
        gameObject.layer = layer;
        if (Renderers == null || Renderers.Length == 0)
        {
            return;
        }

        for (int i = 0; i < Renderers.Length; ++i)
        {
            var renderer = Renderers[i];
            if (renderer == null)
            {
                continue;
            }
            renderer.gameObject.layer = layer;
        }
    }
    #endregion

    #region Asset Management
    /// <summary>
    /// Auto unload the asset when the entity is released
    /// </summary>
    /// <param name="loadOp"></param>
    protected void AutoUnloadAsset(AssetBundleLoadAssetOperation loadOp)
    {
        // UnloadAssets unloads and clears the registered ops during OnRemove.
        loadOps.Add(loadOp);
    }

    /// <summary>
    /// Loads bundle models/mdl_&lt;modelName&gt; as the avatar (a blank object when the art is missing).
    /// </summary>
    protected IEnumerator LoadAvatar(string modelName)
    {
        // For example, modelName hero loads asset mdl_hero from bundle models/mdl_hero.bundle. The
        // op is registered for unloading before the wait, so it is released on removal even when
        // the asset is missing.
        string bundleName = string.Format("models/mdl_{0}.bundle", modelName);
        AssetBundleLoadAssetOperation request = AssetLoadManager.LoadAssetAsync(bundleName, "mdl_" + modelName, typeof(GameObject));
        AutoUnloadAsset(request);
        yield return request;
        GameObject model = request.GetAsset<GameObject>();
        // A missing asset yields an empty GameObject named modelName, so setup still completes,
        // just with no renderers.
        SetAvatar(model != null ? Instantiate(model) : new GameObject(modelName));
    }

    void UnloadAssets()
    {
        for (int i = 0; i < loadOps.Count; ++i)
        {
            loadOps[i].Unload();
        }
        loadOps.Clear();
    }
    #endregion

    #region Bind Points
    public virtual Transform FindBindPoint(string bpoint)
    {
        Transform t;
        // After setup the model is searched once, by name at any depth; a missing point caches
        // null, so a later lookup returns the cached null without looking again.
        if (!bpoints.TryGetValue(bpoint, out t) && Ready && avatarModel != null)
        {
            // Passing true to GetComponentsInChildren includes inactive children and the model
            // itself. When names repeat, the first match wins.
            t = Array.Find(avatarModel.GetComponentsInChildren<Transform>(true), c => c.name == bpoint);
            bpoints[bpoint] = t;
        }
        // An unresolved point falls back to avatarRoot; FindBindPointTransform below returns null
        // instead.
        if (t == null)
        {
            return avatarRoot;
        }
        return t;
    }

    public virtual Transform FindBindPointTransform(string bpoint)
    {
        Transform t;
        if (!bpoints.TryGetValue(bpoint, out t) && Ready && avatarModel != null)
        {
            t = Array.Find(avatarModel.GetComponentsInChildren<Transform>(true), c => c.name == bpoint);
            bpoints[bpoint] = t;
        }
        return t;
    }
    #endregion

    #region Visibility, Color and Opacity
    /// <summary>
    /// Net count of Hide minus Show calls; the entity is hidden while it is above 0. Hide, Hide,
    /// Show leaves 1, still hidden. A stray Show makes it -1, after which one Hide brings it to 0
    /// and the entity stays visible.
    /// </summary>
    int hideCount = 0;

    bool isVisible = true;

    int entityLayer;
    int hideLayer;

    public bool isRender;

    /// <summary>
    /// Set visibility of the entity by account.
    /// </summary>
    public void Show()
    {
        hideCount--;
        if (hideCount <= 0)
        {
            SetVisible(true);
        }
    }

    /// <summary>
    /// Hide the entity by account.
    /// </summary>
    public void Hide()
    {
        hideCount++;
        if (hideCount > 0)
        {
            SetVisible(false);
        }
    }

    /// <summary>
    /// Ensures distance culling adds at most one to hideCount, and later removes only what it
    /// added.
    /// </summary>
    bool hideByDistance = false;
    public void ShowByDistance()
    {
        if (hideByDistance)
        {
            Show();
            hideByDistance = false;
        }
    }

    public void HideByDistance()
    {
        if (!hideByDistance)
        {
            Hide();
            hideByDistance = true;
        }
    }

    /// <summary>
    /// Show the entity ignore the hide count.
    /// </summary>
    public void ShowInternal()
    {
        // ShowInternal and HideInternal change visibility without touching hideCount, so a later
        // Show, Hide or RefreshVisibility can reverse them.
        SetVisible(true);
    }

    /// <summary>
    /// Hide the entity ignore the hide count.
    /// </summary>
    public void HideInternal()
    {
        SetVisible(false);
    }

    private void RefreshVisibility()
    {
        SetVisible(hideCount <= 0);
    }

    /// <summary>
    /// Does nothing if the state already matches or there is no model yet; in the second case
    /// isVisible is not updated either. Hiding moves renderers to the hide layer and turns shadows
    /// off. Showing restores the entity layer and asks the subclass to set shadows up again.
    /// </summary>
    private void SetVisible(bool visible)
    {
        if (isVisible == visible)
        {
            return;
        }
        if (avatarModel == null)
        {
            return;
        }
        if (visible)
        {
            SetLayerInternal(entityLayer);
        }
        else
        {
            SetLayerInternal(hideLayer);
        }

        if (visible)
        {
            RefreshShadowSettings();
        }
        else
        {
            ShadowMode = EntityShadowMode.None;
        }
        isVisible = visible;
    }

    /// <summary>
    /// Apply function on all renderers.
    /// </summary>
    /// <param name="applyFunc"></param>
    protected virtual void ApplyOnRenderers(Func<Renderer, bool> applyFunc)
    {
        // Skips null renderers; a callback that returns false stops the walk early.
        if (Renderers == null || Renderers.Length == 0)
        {
            return;
        }

        for (int i = 0; i < Renderers.Length; ++i)
        {
            var renderer = Renderers[i];
            if (renderer == null)
            {
                continue;
            }
            if (!applyFunc(renderer))
            {
                break;
            }
        }

    }

    protected void OnRendererChange()
    {
        // Includes inactive renderers. The material copies cached for color and flash belong to
        // the old renderer set, so they are destroyed and rebuilt on next use.
        Renderers = null;
        Renderers = AvatarRoot.GetComponentsInChildren<Renderer>(true);

        DestroyCachedMaterials();
    }

    #region Per Object Lighting
    protected bool perObjectLightingEnabled;
    protected Vector3 lightDir;
    protected Color lightColor;
    #endregion
    #endregion

    #region Per Object Lighting APIs
    /// <summary>
    /// renderer.material gives each renderer its own material instance, so the keyword change does
    /// not reach shared materials.
    /// </summary>
    public void DisablePerObjectLighting()
    {
        perObjectLightingEnabled = false;
        ApplyOnRenderers(delegate (Renderer renderer)
        {
            var material = renderer.material;
            material.DisableKeyword("PER_OBJECT_LIGHTING");
            return true;
        });
    }

    /// <summary>
    /// Stores the direction and color in fields, then sets them with the keyword on every
    /// renderer's material.
    /// </summary>
    public void EnablePerObjectLighting(Vector3 dir, Color color)
    {
        lightDir = dir;
        lightColor = color;
        perObjectLightingEnabled = true;
        ApplyOnRenderers(delegate (Renderer renderer)
        {
            var material = renderer.material;
            material.SetVector("_CharacterLightDir2", lightDir);
            material.SetColor("_CharacterLightColor2", lightColor);
            material.EnableKeyword("PER_OBJECT_LIGHTING");
            return true;
        });
    }
    #endregion

    #region Net Info
    /// <summary>
    /// If the entity is dead.
    /// </summary>
    public bool IsDead()
    {
        // netObject must be set; after Release it is null and this throws.
        return netObject.GetPropByte("Dead", 0) != 0;
    }

    /// <summary>
    /// If the entity reach end point.
    /// </summary>
    /// <returns></returns>
    public bool IsReachEndPoint()
    {
        // A missing IsReach property counts as not reached.
        if (!netObject.HasProperty("IsReach"))
        {
            return false;
        }
        return netObject.GetPropBool("IsReach", false);
    }
    #endregion

    #region Entity effects
    protected List<EffectObject> entityEffects = new List<EffectObject>();

    /// <summary>
    /// 初始化entity effect
    /// </summary>
    /// <returns></returns>
    IEnumerator InitEntityEffect()
    {
        // Waits one frame before reading the Effect property, then stops any previous entity
        // effects, so a reinit does not stack them.
        yield return null;

        UnInitEntityEffect();

        var strEffect = netObject.GetPropString("Effect", "");
        if (!string.IsNullOrEmpty(strEffect))
        {
            // Same ';'-separated id format and int.Parse rule as buffer effects. Only looping
            // effects are kept, for UnInitEntityEffect to stop later.
            var strs = strEffect.Split(';');
            foreach (var str in strs)
            {
                EffectObject eff = EffectManager.Play(int.Parse(str), this, transCache);
                if (eff != null && eff.IsLoop)
                    entityEffects.Add(eff);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Uninit all used entity effects
    /// </summary>
    private void UnInitEntityEffect()
    {
        for (int i = 0; i < entityEffects.Count; ++i)
        {
            entityEffects[i].Stop();
        }
        entityEffects.Clear();
    }
    #endregion

    #region Dead effect
    /// <summary>
    /// 播放死亡特效
    /// </summary>
    protected void PlayDeadEffect(int effectID)
    {
        // A non-positive id means no effect. The effect is placed at the entity's position with no
        // rotation and is not attached to the entity.
        if (effectID <= 0)
        {
            return;
        }
        EffectManager.Play(effectID, this, transform.position, Quaternion.Euler(Vector3.zero));
    }
    #endregion

    #region Color scale
    /// <summary>
    /// The color stack.
    /// </summary>
    List<Color> entityColorStack = new List<Color>(3);

    /// <summary>
    /// Set the color of the entity.
    /// </summary>
    public void SetColor(Color color)
    {
        // Colors multiply componentwise starting from white, so their order does not matter: red
        // (1,0,0) with grey (0.5,0.5,0.5) gives (0.5,0,0). Pushing the same color twice needs two
        // UnsetColor calls to undo.
        entityColorStack.Add(color);
        RefreshColor();
    }

    /// <summary>
    /// Unset the color of the entity.
    /// </summary>
    public void UnsetColor(Color color)
    {
        // Removes the first matching entry. A color not in the stack leaves the result unchanged,
        // but the result is still reapplied.
        entityColorStack.Remove(color);
        RefreshColor();
    }

    /// <summary>
    /// Refresh the overall color of the entity.
    /// </summary>
    private void RefreshColor()
    {
        Color color = Color.white;
        for (int i = 0; i < entityColorStack.Count; ++i)
        {
            color *= entityColorStack[i];
        }
        SetColorInternal(color);
    }

    /// <summary>
    /// Writes white, which restores each material's saved _Color, but only if material copies
    /// already exist; the color stack itself is kept.
    /// </summary>
    private void RevertColor()
    {
        if (materialsCache == null)
        {
            return;
        }
        SetColorInternal(Color.white);
    }
    #endregion

    #region Ashing
    /// <summary>
    /// A flashRemain below 0 means no flash is running; FLASH_TIME is the fade length in seconds.
    /// </summary>
    float flashRemain = -1;
    float FLASH_TIME = 0.5f;

    /// <summary>
    /// Caches the material instances of every renderer once, since Renderer.materials returns
    /// per-renderer copies, along with each one's _Color at that moment. Later tints multiply that
    /// saved color, so repeated tints do not compound. Returns false only when Renderers is null.
    /// </summary>
    private bool SearchMaterials()
    {
        if (Renderers == null)
        {
            return false;
        }

        if (materialsCache == null)
        {
            materialsCache = new List<Material>();
            for (int i = 0; i < Renderers.Length; ++i)
            {
                var mtls = Renderers[i].materials;
                materialsCache.AddRange(mtls);
            }

            savedMaterialColors = new List<Color>(materialsCache.Count);
            for (int i = 0; i < materialsCache.Count; ++i)
            {
                Color savedColor = materialsCache[i].GetColor("_Color");
                savedMaterialColors.Add(savedColor);
            }
        }
        return true;
    }

    /// <summary>
    /// For example, a saved _Color of (0.8,0.8,0.8,1) tinted with (1,0.5,0.5,1) becomes
    /// (0.8,0.4,0.4,1).
    /// </summary>
    private void SetColorInternal(Color color)
    {
        if (!SearchMaterials())
        {
            return;
        }

        for (int i = 0; i < materialsCache.Count; ++i)
        {
            var mtrl = materialsCache[i];
            mtrl.SetColor("_Color", color * savedMaterialColors[i]);
        }
    }

    List<Material> materialsCache = null;
    List<Color> savedMaterialColors = null;

    /// <summary>
    /// Destroys the material copies made by SearchMaterials. The next color or flash call caches
    /// fresh copies and reads _Color again.
    /// </summary>
    private void DestroyCachedMaterials()
    {
        if (materialsCache != null)
        {
            for (int i = 0; i < materialsCache.Count; ++i)
            {
                DestroyImmediate(materialsCache[i]);
            }
        }
        materialsCache = null;
    }

    /// <summary>
    /// 伤害时调用
    /// </summary>
    public void Flash()
    {
        Flash(new Color(1, 1, 1));
    }

    /// <summary>
    /// 伤害时调用
    /// </summary>
    public void Flash(Color color)
    {
        // Starts a flash at full intensity with the given color on every cached material.
        if (!SearchMaterials())
        {
            return;
        }

        for (int i = 0; i < materialsCache.Count; ++i)
        {
            var mtrl = materialsCache[i];
            mtrl.SetColor("_FlashColor", color);
            mtrl.SetFloat("_FlashIntensity", 1);
        }

        flashRemain = FLASH_TIME;
    }

    private void UpdateFlashColor()
    {
        if (flashRemain < 0)
            return;

        if (!SearchMaterials())
        {
            return;
        }

        // Intensity fades quadratically: scale = (remaining / 0.5)^2. After 0.25 s it is (0.25 /
        // 0.5)^2 = 0.25, and after 0.5 s it is 0. Clamp01 keeps the remaining time between 0 and
        // 1.
        flashRemain -= Time.deltaTime;
        flashRemain = Mathf.Clamp01(flashRemain);
        float scale = flashRemain / FLASH_TIME;
        scale *= scale;
        for (int i = 0; i < materialsCache.Count; ++i)
        {
            var mtrl = materialsCache[i];
            mtrl.SetFloat("_FlashIntensity", scale);
        }
    }
    #endregion

    #region Footstep Sounds

    MoveFootStep footstep = null;

    /// <summary>
    /// Adds the footstep component to the model once; avatarModel must exist.
    /// </summary>
    public void SetupFootStep()
    {
        if (footstep == null)
        {
            footstep = avatarModel.gameObject.AddComponent<MoveFootStep>();
        }
    }
    #endregion

    #region Physics and Movement

    /// <summary>
    /// The rotation UpdateMovement turns toward every frame; SetOrient sets it.
    /// </summary>
    private Quaternion targetRotation;

    /// <summary>
    /// Entity movement logic.
    /// </summary>
    private EntityMovementController movementController = null;

    public MovementMode CurMovementMode
    {
        get
        {

            // Returns Invalid until a movement controller has been created.
            if (movementController != null)
            {
                return movementController.CurrentMode;
            }
            else
            {
                return MovementMode.Invalid;
            }
        }
    }

    /// <summary>
    /// Enable and Disable create the movement controller on first use. SetMovementMode and the
    /// other forwarding methods do nothing without one.
    /// </summary>
    protected void EnableMovementMode(MovementMode mode)
    {
        if (movementController == null)
        {
            movementController = new EntityMovementController(this);
        }
        movementController.EnableMode(mode);
    }

    protected void DisableMovementMode(MovementMode mode)
    {
        if (movementController == null)
        {
            movementController = new EntityMovementController(this);
        }
        movementController.DisableMode(mode);
    }

    public void SetMovementMode(MovementMode mode)
    {
        if (movementController == null)
        {
            return;
        }
        movementController.SetMode(mode);
    }


    #endregion

    #region Movement

    /// <summary>
    /// Force set the position of the entity.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        // Without a controller the transform moves directly; with one, Teleport handles the jump.
        if (movementController == null)
        {
            transCache.position = position;
        }
        else
        {
            movementController.Teleport(position);
        }
    }

    /// <summary>
    /// Force set the orientation of the entity.
    /// </summary>
    public void SetOrient(Vector3 dir, bool immediate = false)
    {
        // A zero direction is ignored, since LookRotation has no facing for it. Otherwise the
        // entity turns toward the direction over the next frames, or at once when immediate is
        // true.
        if (dir == Vector3.zero)
        {
            return;
        }
        targetRotation = Quaternion.LookRotation(dir, Vector3.up);
        if (immediate)
        {
            transform.rotation = targetRotation;
        }
    }

    /// <summary>
    /// Force set the orientation of the entity.
    /// </summary>
    public void SetOrient(float orient, bool immediate = false)
    {
        // orient is in radians from +x toward +z: 0 gives (1,0,0) and π/2 gives (0,0,1), matching
        // the Orient getter.
        Vector3 dir = new Vector3(Mathf.Cos(orient), 0, Mathf.Sin(orient));
        SetOrient(dir, immediate);
    }


    public virtual bool CanInputMove()
    {
        // Movement input is blocked by any of: CantMove set, dead, at the end point, or a positive
        // PauseAction. netObject must be set.
        if (netObject.GetPropByte("CantMove", 0) > 0)
        {
            return false;
        }
        if (IsDead())
        {
            return false;
        }
        if (IsReachEndPoint())
        {
            return false;
        }
        if (netObject.GetPropInt("PauseAction", 0) > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Move to position
    /// </summary>
    /// <param name="position"></param>
    public void MoveTo(Vector3 position)
    {
        // A direct move cancels pathfinding first, which reports false to its callback.
        // UpdatePathfindingMove calls MoveToInternal instead, so its own steps do not cancel it.
        StopAutoMove();
        MoveToInternal(position);
    }

    private void MoveToInternal(Vector3 position)
    {
        if (!CanInputMove())
        {
            return;
        }
        if (movementController != null)
        {
            movementController.MoveTo(position);
        }
    }

    /// <summary>
    /// Stop moving
    /// </summary>
    public void StopMove()
    {
        StopAutoMove();
        StopMoveInternal();
    }

    private void StopMoveInternal()
    {
        if (movementController != null)
        {
            movementController.StopMove();
        }
    }

    public bool IsMoving()
    {
        // Reads the animator bool run, which is false whenever the animator is not valid.
        return GetAnimationBool("run");
    }

    public void EnableNavmeshSnapping()
    {
        if (movementController != null)
        {
            movementController.EnableNavmeshAgent();
        }
    }

    void UpdateMovement()
    {
        if (movementController != null)
        {
            movementController.Update();
        }

        // The Slerp factor is deltaTime * rotateLerpSpeed. At 60 fps and a speed of 10, each frame
        // covers about a sixth of the remaining angle, so turning eases out. A factor over 1
        // reaches the target in one step.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateLerpSpeed);
    }

    public float rotateLerpSpeed = 10f;


    #endregion//movement

    #region Serialize Movement Data
    /// <summary>
    /// Returns false when there is no movement controller, and no movement data is written.
    /// </summary>
    public bool SerializeMovement(ref QuickVarList data)
    {
        if (movementController != null)
        {
            return movementController.OnSerialize(ref data);
        }
        return false;
    }

    public void ResetToDefaultMode()
    {
        if (movementController != null)
        {
            movementController.ResetToDefaultMode();
        }
    }

    public void DeserializeMovement(ref QuickVarList data)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeMove(ref data);
        }
    }

    public void DeserializeMovement(ref QuickVarList data, System.Action action)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeMove(ref data, action);
        }
    }

    public void DeserializeRelocate(ref QuickVarList data)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeRelocate(ref data);
        }
    }

    public void DeserializeRotate(ref QuickVarList data)
    {
        if (movementController != null)
        {
            movementController.OnDeserializeRotate(ref data);
        }
    }

    #endregion

    #region Event Listeners
    /// <summary>
    /// Registers for all property changes and for buffer_rec, and UnregisterListener removes the
    /// same two. Setup and ReInitEntity register; Release and OnRemove unregister.
    /// </summary>
    protected void RegisterNetPropListener()
    {
        if (netObject == null)
        {
            Debug.LogErrorFormat("base entity listener net event error, netObject not find.");
            return;
        }
        netObject.RegisterPropertyChange(OnPropertyChange);
        netObject.RegisterRecordChange("buffer_rec", OnBufferRecordChange);
    }

    protected void UnregisterListener()
    {
        if (netObject == null)
        {
            return;
        }
        netObject.UnregisterPropertyChange(OnPropertyChange);
        netObject.UnregisterRecordChange("buffer_rec", OnBufferRecordChange);
    }

    protected virtual void OnPropertyChange(NetObject netObj, string propName, Variant oldVal, Variant newVal)
    {
        // Any of the three speed inputs triggers a full recompute.
        if (propName == "MoveSpeed" || propName == "MoveSpeedMul" || propName == "MoveSpeedAdd")
        {
            RefreshMoveSpeed();
        }
        else if (propName == "Dead")
        {
            // Dead is a byte. Non-zero plays the base-layer die cross-fade; zero plays idle and
            // resets the movement controller to its default mode.
            byte dead = newVal.GetByte();

            if (dead>0)
                PlayDeadAnim();
            else
            {
                PlayIdelAnim();
                ResetToDefaultMode();
            }
                
            {
                // Player entities also get sound. On death, the audio is chosen by the role's sex
                // through the RoleKey and audio configs, and skipped if either config is missing.
                // On revival, a fixed audio id plays at the UI camera's transform and a fixed
                // effect id plays on the entity.
                if (this is PlayerEntity)
                {
                    if (dead > 0)
                    {
                        int roleKey = netObj.GetPropInt("RoleKey", 0);
                        RoleKeyCfg roleKeyCfg = ConfigManager.Get<RoleKeyCfgLoader>().GetConfig(roleKey);
                        if (roleKeyCfg != null)
                        {
                            RoleAudioCfgLoader roleAudioCfgLoader = ConfigManager.Get<RoleAudioCfgLoader>();
                            int sex = roleKeyCfg.Sex;
                            RoleAudioCfg audioCfg = roleAudioCfgLoader.GetCfg(sex);
                            if (audioCfg != null)
                            {
                                AudioManager.PlayAudio(audioCfg.Dead, transform);
                            }
                        }
                    }else
                    {
                        AudioManager.PlayAudio(25, PanelManager.uiCamera.transform);
                        EffectManager.Play(5000004, this, transform);
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// Uses the Dead and Stand states through the queued methods, whereas OnPropertyChange uses the
    /// direct die and idle cross-fades.
    /// </summary>
    protected virtual void RefreshDeadState(int dead)
    {
        if (dead > 0)
        {
            PlayDeadAnimation();
        }
        else
        {
            StopDeadAnimation();
        }
    }

    #endregion

    #region Directional Pathfinding Data
    public List<Vector3> AutoMovePath
    {
        get
        {
            return path;
        }
    }

    public bool IsAutoMoving
    {
        get
        {
            return isAutoMoving;
        }
    }

    /// <summary>
    /// Pathfinding state: the path, the index of the point being approached, the position at the
    /// last step, and the callback told the outcome.
    /// </summary>
    bool isAutoMoving = false;
    Action<BaseEntity, bool> callback = null;
    List<Vector3> path = new List<Vector3>();
    Vector3 lastPos;
    int pathIndex;


    /// <summary>
    /// Start moving to specific position using pathfinding not directional locomotion.
    /// </summary>
    public void StartAutoMove(Vector3 destination, Action<BaseEntity, bool> callback = null, bool isNeedDistance = false)
    {

    }

    /// <summary>
    /// Stop a moving session started by <see cref="StartAutoMove"/>
    /// </summary>
    public void StopAutoMove()
    {
        // Only an active session is stopped. Its callback hears false (not arrived) once and is
        // then cleared.
        if (!isAutoMoving)
        {
            return;
        }
        isAutoMoving = false;
        InputManager.IsMoveByClickScreen = false;

        if (callback != null)
        {
            callback(this, false);
            callback = null;
        }

        StopMoveInternal();
    }

    /// <summary>
    /// When true, arrival also counts once the entity is within 5 units of the last path point.
    /// </summary>
    bool IsNeedDistance;


    /// <summary>
    /// Update pathfinding moving.
    /// </summary>
    private void UpdatePathfindingMove()
    {
        if (!isAutoMoving)
        {
            return;
        }

        var virtualPos = Position;
        int count = path.Count;

        // path[count - 1] is read before the end check, so a session needs at least one point in
        // path.
        float len = Vector3.Distance(virtualPos, path[count - 1]);
        // Finishes when every point has been passed or, with IsNeedDistance, when within 5 units
        // of the last point. The callback then hears true.
        if (pathIndex >= count || (len < 5f && IsNeedDistance))
        {
            isAutoMoving = false;

            if (callback != null)
            {
                callback(this, true);
                callback = null;
            }
            StopMoveInternal();

            return;
        }
        // After a jump of more than 2 units since the last step, the nearest point is searched
        // forward from pathIndex. The search stops at the first point farther than the best so
        // far, and ties move to the later point.
        if ((virtualPos - lastPos).sqrMagnitude > 4)
        {
            float minLen = float.MaxValue;
            int idx = pathIndex;
            for (int i = pathIndex; i < path.Count; ++i)
            {
                float curLen = (virtualPos - path[i]).sqrMagnitude;
                if (curLen <= minLen)
                {
                    minLen = curLen;
                    idx = i;
                }
                else if (curLen > minLen)
                {
                    break;
                }
            }

            pathIndex = idx;
        }


        lastPos = virtualPos;
        var dest = path[pathIndex];
        MoveToInternal(dest);

        var delta = (virtualPos - dest);
        delta.y = 0;
        // Within 0.2 units horizontally (0.04 squared), the point counts as reached and the next
        // call targets the following one.
        if (delta.sqrMagnitude < 0.04f)
        {
            pathIndex++;
        }
    }
    #endregion

    #region Drop To Floor

    private const float Graity = 9.8f; // m/s^2
    void FreeFallMove(float time)
    {
    }
    #endregion

    #region Shadow
    EntityShadowMode shadowMode = EntityShadowMode.Default;
    GameObject fakeShadowPlane;
    public EntityShadowMode ShadowMode
    {
        get { return shadowMode; }
        // Setting the same value again does not trigger RefreshShadow.
        set
        {
            bool dirty = false;
            if (shadowMode != value)
            {
                dirty = true;
            }
            shadowMode = value;
            if (dirty)
            {
                RefreshShadow();
            }
        }
    }

    /// <summary>
    /// Notify model info has changed. Note that some modules listen to this message.
    /// </summary>
    public void RefreshShadowSettings()
    {
        // Forwards to the subclass shadow hook; SetVisible calls this when showing the entity.
        OnSetupShadowQuality();
    }

    private void RefreshShadow()
    {

    }

    /// <summary>
    /// Instantiates a new copy of the System/fake_shadow prefab from Resources on each call.
    /// </summary>
    private static GameObject CreateFakeShadowPlane()
    {
        return Instantiate(Resources.Load("System/fake_shadow", typeof(GameObject))
            as GameObject);
    }
    #endregion

    #region Select and Target Interface

    BaseEntity currentTarget;
    EffectObject selectEffectObject;
    bool isLockTarget;

    /// <summary>
    /// The current target
    /// </summary>
    public BaseEntity Target
    {
        get
        {
            return currentTarget;
        }
    }


    /// <summary>
    /// Cancel the current target selecting.
    /// </summary>
    protected void UnTarget()
    {
        // Removes the selection marker from the old target and clears the lock.
        if (currentTarget != null)
        {
            currentTarget.UnShowBeSelect();
        }
        currentTarget = null;
        isLockTarget = false;
    }


    /// <summary>
    /// Init target from net prop.
    /// </summary>
    protected void InitTarget()
    {
        // Only the main player restores its target from the Target property.
        if (EntityManager.IsMainPlayer(this))
        {
            long target = netObject.GetPropLong("Target", 0);
            SelectTarget(target);
        }
    }

    /// <summary>
    /// Select a target.
    /// </summary>
    /// <param name="targetID"></param>
    /// <returns>If the id is illegal(destroyed) in client side, return false.</returns>
    public bool SelectTarget(long targetID)
    {
        // Ignored for other entities. An unknown id gives a null entity, which clears the target
        // and still returns true.
        if (!EntityManager.IsMainPlayer(this))
        {
            return false;
        }
        var entity = EntityManager.GetEntity<BaseEntity>(targetID);
        return SelectTarget(entity);
    }

    /// <summary>
    /// Selecting the current target again does nothing and returns true. The lock flag is cleared
    /// only when there was no previous target. The old target loses its marker before the new one
    /// gets one.
    /// </summary>
    protected bool SelectTarget(BaseEntity entity)
    {
        if (currentTarget == entity)
        {
            return true;
        }
        if (currentTarget == null)
        {
            isLockTarget = false;
        }
        //cancel prev id
        if (currentTarget != null)
        {
            currentTarget.UnShowBeSelect();
            currentTarget = null;
        }

        currentTarget = entity;
        //select new id
        if (currentTarget != null)
        {
            currentTarget.ShowBeSelect(this);
        }
        return true;
    }

    private void ShowBeSelect(BaseEntity beTarget)
    {

    }

    /// <summary>
    /// Stops and forgets this entity's selection effect.
    /// </summary>
    private void UnShowBeSelect()
    {
        if (selectEffectObject != null)
        {
            selectEffectObject.Stop();
        }
        selectEffectObject = null;
    }



    public float selectTargetDistance = 20;
    /// <summary>
    /// Update auto selecting algorithm.
    /// </summary>
    public long UpdateAttackTarget(bool IgnoreCurTarget = false)
    {

        return 0;
    }

    #endregion

    #region Send Select Target request
    public void RequestSelectTarget(long id, bool isLock = false)
    {
        // Sends the request in every case. The lock flag is raised only for a positive id with
        // isLock, and is never lowered here.
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SELECT_TARGET, id);
        if (id > 0 && isLock)
        {
            isLockTarget = isLock;
        }
    }

    #endregion

    #region Trigger
    GameObject m_trigger;
    public void SetTriggerRadius(float radius)
 	{
		 // The trigger child, a trigger sphere on the entity, is created once; each call sets its
		 // radius.
		 if (m_trigger == null)
		 {
            m_trigger = new GameObject("trigger");
            m_trigger.transform.SetParent(transform, false);
            m_trigger.AddComponent<SphereCollider>().isTrigger = true;
            if (m_trigger.GetComponent<EntityTriggerListener>() == null)
            {
                // The listener forwards Enter, Stay and Exit to the three private dispatchers
                // below, which call the callbacks registered for each type.
                EntityTriggerListener triggerListener = m_trigger.AddComponent<EntityTriggerListener>();
                triggerListener.RegisterTrigger(EntityTriggerType.Enter, OnTriggerIn);
                triggerListener.RegisterTrigger(EntityTriggerType.Stay, OnTriggerAt);
                triggerListener.RegisterTrigger(EntityTriggerType.Exit, OnTriggerOut);
            }
        }
        // Later calls only change the radius.
        m_trigger.GetComponent<SphereCollider>().radius = radius;
    }

    private Dictionary<EntityTriggerType, List<OnTriggerDelegate>> m_callbacksDic = new Dictionary<EntityTriggerType, List<OnTriggerDelegate>>();
    /// <summary>
    /// flag is a bit set, so Enter|Exit adds the callback to both lists. Registering the same
    /// callback twice adds it twice.
    /// </summary>
    public void RegisterTrigger(EntityTriggerType flag, OnTriggerDelegate callback)
    {
        if ((flag & EntityTriggerType.Enter) > 0)
        {
            AddTrigger(EntityTriggerType.Enter, callback);
        }
        if ((flag & EntityTriggerType.Stay) > 0)
        {
            AddTrigger(EntityTriggerType.Stay, callback);
        }
        if ((flag & EntityTriggerType.Exit) > 0)
        {
            AddTrigger(EntityTriggerType.Exit, callback);
        }
    }

    /// <summary>
    /// Looks up the list by the exact flag value, so a combined flag finds no list and returns
    /// false; remove each type separately. Removes one occurrence of the callback.
    /// </summary>
    public bool UnregisterTrigger(EntityTriggerType flag, OnTriggerDelegate callback)
    {
        List<OnTriggerDelegate> callbacks;
        if (!m_callbacksDic.TryGetValue(flag, out callbacks))
        {
            return false;
        }
        return callbacks.Remove(callback);
    }

    /// <summary>
    /// Callbacks run in registration order. A callback that registers or unregisters for the same
    /// type during dispatch changes the list inside the foreach, which throws.
    /// </summary>
    private void OnTriggerIn(EntityTriggerType type, Collider collider)
    {
        List<OnTriggerDelegate> callbacks;
        if (!m_callbacksDic.TryGetValue(EntityTriggerType.Enter, out callbacks))
        {
            return;
        }
        foreach (OnTriggerDelegate dele in callbacks)
        {
            dele(type, collider);
        }
    }

    void AddTrigger(EntityTriggerType flag, OnTriggerDelegate callback)
    {
        List<OnTriggerDelegate> callbacks;
        if (!m_callbacksDic.TryGetValue(flag, out callbacks))
        {
            callbacks = new List<OnTriggerDelegate>();
            m_callbacksDic.Add(flag, callbacks);
        }
        callbacks.Add(callback);
    }
    void OnTriggerOut(EntityTriggerType type, Collider collider)
    {
        List<OnTriggerDelegate> callbacks;
        if (!m_callbacksDic.TryGetValue(EntityTriggerType.Exit, out callbacks))
        {
            return;
        }
        foreach (OnTriggerDelegate dele in callbacks)
        {
            dele(type, collider);
        }
    }
    void OnTriggerAt(EntityTriggerType type, Collider collider)
    {
        List<OnTriggerDelegate> callbacks;
        if (!m_callbacksDic.TryGetValue(EntityTriggerType.Stay, out callbacks))
        {
            return;
        }
        foreach (OnTriggerDelegate dele in callbacks)
        {
            dele(type, collider);
        }
    }
    #endregion







    #region Logic Settings

    /// <summary>
    /// If the entity is a neutrality.
    /// </summary>
    public virtual bool IsNeutrality()
    {
        // Base entities are never neutral; subclasses may override this.
        return false;
    }

    #endregion
}
