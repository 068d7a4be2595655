/*
 * Drags the RectTransform move with the pointer, then clamps its anchoredPosition so it stays
 * within limits derived from range. It clamps both axes or locks one, depending on m_moveType.
 * OnBeginDrag records the pointer's world point and move's starting positions, and calls
 * OnMoveMapHander when it is set. OnDrag applies the pointer's movement since then and clamps.
 * Start computes the limits, so it has to run before any drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveMap : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler
{
    //起始坐标
    private Vector3 startPosition;
    //移动坐标
    private Vector3 pos;
    //移动UI的起始坐标
    private Vector3 movePosition;
    //移动UI的起始锚点坐标
    private Vector2 moveAnchoredPosition;

    //绑定的移动UI
    public RectTransform range;
    public RectTransform move;

    public MoveType m_moveType;
    //半径
    private float m_moveWidth;

    private float m_moveHeight;

    

    //半径
    private float m_rangewidth;

    private float m_rangeheight;
    //移动的边界值
    private float m_clampX;

    private float m_clampY;

    public EndDragDelegate OnMoveMapHander;
    void Start()
    {
        m_moveWidth = move.sizeDelta.x * 0.5f;
        m_moveHeight = move.sizeDelta.y * 0.5f;

       
        m_rangewidth = range.sizeDelta.x * 0.5f;
        m_rangeheight = range.sizeDelta.y * 0.5f;

        // Each limit is range's half-size minus move's half-size, e.g. range 1000 wide and move
        // 600 wide give ±200 on x.
        m_clampX = m_rangewidth-m_moveWidth;
        m_clampY = m_rangeheight-m_moveHeight;
        
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector3 worldPos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(move, eventData.position, eventData.enterEventCamera, out worldPos); //将UI空间坐标转换成世界空间坐标
        startPosition = worldPos;
        movePosition = move.position;
        moveAnchoredPosition = move.anchoredPosition;

        if (OnMoveMapHander != null)
        {
            OnMoveMapHander(eventData.pointerDrag, eventData.pointerEnter);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 worldPos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(move, eventData.position, eventData.enterEventCamera, out worldPos); //将UI空间坐标转换成世界空间坐标
        pos = worldPos;
        // Adding the pointer's world offset since the drag began keeps the grabbed point under the
        // pointer; clamping then happens in anchored space.
        move.position = movePosition + pos - startPosition; //移动坐标

        float xclamp, yclamp;
        if (m_moveType==MoveType.Both)
        {
             xclamp = Mathf.Clamp(move.anchoredPosition.x, -m_clampX, m_clampX); //获取范围内的x坐标
             yclamp = Mathf.Clamp(move.anchoredPosition.y, -m_clampY, m_clampY); //获取范围内的y坐标
        }
        else if (m_moveType == MoveType.OnlyHorizontal)
        {
            xclamp = Mathf.Clamp(move.anchoredPosition.x, -m_clampX, m_clampX); //获取范围内的x坐标
            // The locked axis is restored to its anchored value from the drag start, so it cannot
            // drift.
            yclamp = moveAnchoredPosition.y; //保持起始的y坐标
        }
        else
        {
            // Vertical-only mode holds x at its drag-start anchored value.
            xclamp = moveAnchoredPosition.x; 
            yclamp = Mathf.Clamp(move.anchoredPosition.y, -m_clampY, m_clampY);;
        }

        // Written back after the unclamped move, so the clamped value is the one that remains.
        move.anchoredPosition = new Vector2(xclamp, yclamp);

    }
    public enum MoveType
    {
        Both, //上下左右
        OnlyHorizontal, //水平
        OnlyVertical,//垂直
    }
}
