/*
 * Moves this UI element each LateUpdate to where a followed transform appears on screen. The world
 * position is projected through the main camera, converted into range's local space with the UI
 * camera, and offsetPosition is added. FollowTransform starts following and UnFollowTransform
 * stops the updates. A null or destroyed target marks the follower expired.
 */
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Vector2 offsetPosition = Vector2.zero;

    public RectTransform range;

    private RectTransform m_rt;

    private Transform m_target;

    private FollowState m_state;


    public Transform Target
    {
        get { return m_target; }
    }

    public bool Expired
    {
        get { return m_state != FollowState.Active; }
    }

    public bool Active
    {
        get { return m_state == FollowState.Active; }
    }

    void Awake()
    {
        m_rt = gameObject.GetComponent<RectTransform>();
    }

    public void FollowTransform(Transform target)
    {
        if(target == null)
        {
            m_state = FollowState.Expired;
            return;
        }
        m_target = target;
        m_state = FollowState.Active;
    }

    public void UnFollowTransform()
    {
        m_state = FollowState.None;
    }


    void LateUpdate()
    {
        if(m_state == FollowState.None)
        {
            return;
        }
        if(m_target == null)
        {
            m_state = FollowState.Expired;
            return;
        }
        Vector3 screenpos = SceneManager.mainCamera.WorldToScreenPoint(m_target.position);
        // Depth is dropped before the point is converted to the local position.
        screenpos.z = 0f;
        Vector2 temppos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(range, screenpos, PanelManager.uiCamera, out temppos);
        m_rt.anchoredPosition = temppos + offsetPosition;
    }




}
