/*
 * Draws a circular spotlight on the overlay image of the tagged GUI canvas and lets input through
 * only to the highlighted target. Awake must run first to find the canvas, camera and material.
 * PlayGuide then places the circle's centre on the target and starts its radius at the farthest
 * canvas corner. Update eases the shader's _Silder value down to the target's size over about 0.3
 * s. Pointer down, up and click on the overlay are raycast and sent on to the target alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class UIGuide : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    Vector3[] corners = new Vector3[4];

    public float guideDiameter
    {
        get
        {
            return diameter;
        }
    }

    private RectTransform m_target;
    private Vector4 center;
    private float diameter;
    private float current;

    private Canvas m_canvas;
    private Camera m_camera;
    private RectTransform m_cacheRectTransform;
    private Material m_material;

    private float yVelocity = 0.0f;


    // Use this for initialization
    void Awake()
    {
        m_canvas = GameObject.FindWithTag("GuiCanvas").GetComponent<Canvas>();
        m_camera = m_canvas.GetComponent<Camera>();
        m_cacheRectTransform = m_canvas.transform as RectTransform;
        m_material = transform.GetComponent<Image>().material;
        m_material.SetFloat("_Silder", 0);
    }

    /// <summary>
    /// 播放引导
    /// </summary>
    /// <param name="target">引导目标ui或3D对象节点</param>
    public void PlayGuide(RectTransform target, float d = 0)
    {
        m_target = target;
        Vector2 size = target.sizeDelta;

        // World corners come back as bottom-left, top-left, top-right, bottom-right, and the
        // midpoint sums below rely on that order.
        m_target.GetWorldCorners(corners);

        //计算直径、中心点位置
        if (d == 0)
            diameter = Vector2.Distance(WordToCanvasPos(m_canvas, corners[0]), WordToCanvasPos(m_canvas, corners[2])) / 2;
        else
            diameter = d;

        float centerX = corners[0].x + (corners[3].x - corners[0].x) / 2;
        float centerY = corners[0].y + (corners[1].y - corners[0].y) / 2;

        Vector3 screenPos = new Vector3(centerX, centerY, 0);

        Vector2 screenOverPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_cacheRectTransform, screenPos, m_camera, out screenOverPos);
        
        screenPos = (new Vector4(screenOverPos.x, screenOverPos.y, 0, 0));

        m_material.SetVector("_Center", screenPos);


        (m_canvas.transform as RectTransform).GetWorldCorners(corners);
        for (int i = 0; i < corners.Length; i++)
        {
            // The start value is the largest distance from the centre to a canvas corner, so the
            // opening first spans the whole canvas before it shrinks.
            current = Mathf.Max(Vector3.Distance(WordToCanvasPos(m_canvas, corners[i]), screenPos), current);
        }
        m_material.SetFloat("_Silder",current);
    }

    void Update()
    {
        if (m_target == null)
            return;
        float value = Mathf.SmoothDamp(current, diameter, ref yVelocity, 0.3f);
        // Once SmoothDamp settles, the material is no longer written every frame.
        if(!Mathf.Approximately(value, current))
        {
            current = value;
            m_material.SetFloat("_Silder", current);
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
        // Before PlayGuide has run, no event is forwarded.
        if (m_target == null)
            return false;

        // Only the target's own GameObject counts, not its children; the first matching hit
        // receives the event and its result is returned.
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        for (int i = 0; i < results.Count; i++)
        {
            if (m_target.gameObject == results[i].gameObject)
            {
                return ExecuteEvents.Execute(results[i].gameObject, data, function);
            }
        }
        return false;
    }
    #endregion
}
