/*
 * Plays a rectangular version of the guide overlay. PlayGuide puts _Center at the target's
 * midpoint in canvas space, records the target's rect size and sets _OutVector straight to the
 * canvas pixel size. Update then eases _OutVector toward the target size over about 0.2 s. Input
 * on the overlay is raycast and forwarded only when the target is under the pointer, to the target
 * itself or, for a target named "polygon", to its parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Rectangle spotlight overlay: _Center places the opening and _OutVector holds its size, easing
/// from the canvas pixel size to the target's size.
/// </summary>
public class UIGuideRect : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    Vector3[] corners = new Vector3[4];

    private RectTransform m_target;
    private Vector4 center;
    private Vector2 targetRect;
    /// <summary>
    /// This stays zero until PlayGuide runs, so Awake sends a zero-size opening to the shader.
    /// </summary>
    private Vector3 current = Vector3.zero;

    private Canvas m_canvas;
    private Camera m_camera;
    private RectTransform m_cacheRectTransform;
    private Material m_material;
    private Vector3 v2Velocity = Vector3.zero;


    // Use this for initialization
    void Awake()
    {
        m_canvas = GameObject.FindWithTag("GuiCanvas").GetComponent<Canvas>();
        m_camera = m_canvas.GetComponent<Camera>();
        m_cacheRectTransform = m_canvas.transform as RectTransform;
        m_material = transform.GetComponent<Image>().material;
        m_material.SetVector("_OutVector", new Vector4(current.x, current.y, 0, 0));
    }

    /// <summary>
    /// 播放引导
    /// </summary>
    /// <param name="target">引导目标ui或3D对象节点</param>
    public void PlayGuide(RectTransform target)
    {
        m_target = target;
        // The size is in the target's own local units, not scaled by its transform or by any
        // parent scale.
        targetRect = target.rect.size;

        m_target.GetWorldCorners(corners);

        //计算中心点位置
        float centerX = corners[0].x + (corners[3].x - corners[0].x) / 2;
        float centerY = corners[0].y + (corners[1].y - corners[0].y) / 2;

        Vector3 screenPos = new Vector3(centerX, centerY, 0);

        Vector2 screenOverPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_cacheRectTransform, screenPos, m_camera, out screenOverPos);

        screenPos = (new Vector4(screenOverPos.x, screenOverPos.y, 0, 0));

        m_material.SetVector("_Center", screenPos);

        // Starting from the canvas pixel size makes the opening cover the screen first and then
        // shrink to the target.
        current = new Vector3(m_canvas.pixelRect.width, m_canvas.pixelRect.height, 0);
        m_material.SetVector("_OutVector", new Vector4(current.x, current.y, 0, 0));
    }

    void Update()
    {
        if (m_target == null)
            return;

        // The Vector2 target size widens to a Vector3 with z 0, so only x and y ease and the z of
        // current stays 0.
        var next = Vector3.SmoothDamp(current, targetRect, ref v2Velocity, 0.2f);
        // A squared step of 0.0001 is a movement of 0.01 units; below that the material is left
        // alone.
        if ((next - current).sqrMagnitude > 0.0001f)
        {
            current = next;
            m_material.SetVector("_OutVector", new Vector4(current.x, current.y, 0, 0));
        }
    }

    private Vector2 WordToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 screenOverPos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_cacheRectTransform, world, m_camera, out screenOverPos);
        return screenOverPos;
    }
    #region 传递事件
    public void OnPointerDown(PointerEventData eventData)
    {
        this.PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click is forwarded as a click, and as a submit only to a target that takes no click.
        if (!this.PassEvent(eventData, ExecuteEvents.pointerClickHandler))
            this.PassEvent(eventData, ExecuteEvents.submitHandler);
    }

    /// <summary>
    /// True when the target was under the pointer and handled the event.
    /// </summary>
    public bool PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
    {
        if (m_target == null)
            return false;

        // A new list is made on each call, and every hit under the pointer is searched for the
        // target's exact GameObject.
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        for (int i = 0; i < results.Count; i++)
        {
            if (m_target.gameObject == results[i].gameObject)
            {
                // For a target named polygon, the raycast still has to hit the target itself, but
                // the handler runs on its parent and the parent's result is returned.
                if (m_target.name == "polygon")
                {
                    return ExecuteEvents.Execute(results[i].gameObject.transform.parent.gameObject, data, function);
                }
                else
                {
                    return ExecuteEvents.Execute(results[i].gameObject, data, function);
                }
            }
        }
        return false;
    }
    #endregion
}
