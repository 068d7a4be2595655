/*
 * Turns pointer events on a full-screen Image into InputManager signals: a touch-screen button
 * that is held while any tracked pointer is down, a click when the last pointer lifts, a drag
 * offset sent to the main player's FixedCamThirdPersonController, and a pinch zoom axis. Up to two
 * pointer-down events are kept, and Update compares the two tracked fingers' distance every frame
 * to drive the zoom axis. Drag offsets are measured from where each pointer's drag began, scaled
 * by the shorter screen side, clamped, and projected onto the camera's horizontal plane.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITouchInput : MonoBehaviour,
IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public int MaxTouchCount = 2;
    private List<PointerEventData> m_pointerDownEventDatas = new List<PointerEventData>();

    Rect m_Rect = new Rect();
    float m_PreviousTouchDis = 0.0f;
    bool m_isjoystick = false;
    private FixedCamThirdPersonController controller;
    private Dictionary<int, Vector2> startDragPoints = new Dictionary<int, Vector2>();
    void Start()
    {
        // The rect is read once at Start and later used to normalise pinch distances; the object
        // must carry an Image.
        m_Rect = gameObject.GetComponent<Image>().rectTransform.rect;
        // The main player must already exist when Start runs.
        controller = EntityManager.MainPlayer.GetComponent<FixedCamThirdPersonController>();

    }

    void Update()
    {
        MouseWheelEntry();
    }

    public void OnPointerDown(PointerEventData eventdata)
    {
        InputManager.Pressed(InputManager.touchScreenName);
        InputManager.lastScreenTouchPosition = eventdata.position;
        // Keeps only the two most recent presses: a third press drops the oldest.
        if (m_pointerDownEventDatas.Count >= 2)
        {
            m_pointerDownEventDatas.RemoveAt(0);
        }
        m_pointerDownEventDatas.Add(eventdata);
    }

    public void OnPointerUp(PointerEventData eventdata)
    {
        if (m_pointerDownEventDatas.FindIndex(p => p.pointerId == eventdata.pointerId) != -1 )
        {
            m_pointerDownEventDatas.Remove(eventdata);
        }

        // When no tracked pointer is left, the touch button is released and, unless the joystick
        // flag is set, the click button is pressed; OnPointerClick, which the event system sends
        // after the pointer-up, releases it again.
        if (m_pointerDownEventDatas.Count == 0)
        {
            InputManager.Released(InputManager.touchScreenName);
            if (!m_isjoystick)
            {
                InputManager.Pressed(InputManager.clickButtonName);
            }
            m_isjoystick = false;
        }
    }

    public void OnDrag(PointerEventData eventdata)
    {
        // The offset is measured from where this pointer's drag began, not from the last frame.
        Vector2 pointDelta = eventdata.position - startDragPoints[eventdata.pointerId];
        // Example: on 1920 x 1080 the divisor is 1080, so dragging 270 pixels right gives 0.25,
        // while 810 pixels gives 0.75 and is clamped to 0.5.
        float normalValue = Mathf.Min(Screen.width, Screen.height);
        float xscaleValue = pointDelta.x / normalValue;
        xscaleValue = Mathf.Clamp(xscaleValue, -0.5f, 0.5f);

        float yscaleValue = pointDelta.y / normalValue;
        yscaleValue = Mathf.Clamp(yscaleValue, -0.5f, 0.5f);
        if (controller == null)
             return;

        controller.SetSoulPos(GetPosOffect(xscaleValue, yscaleValue));
    }

    /// <summary>
    /// Combines the camera's forward and right by the two values, then drops the vertical part; the
    /// result is not renormalised, so a camera pitched down yields a shorter vector.
    /// </summary>
    private Vector3 GetPosOffect(float x, float y)
    {     
        Vector3 forDir = Vector3.zero;    
        forDir = SceneManager.mainCamera.transform.forward * y + SceneManager.mainCamera.transform.right * x;
        forDir.y = 0;
        return forDir;
    }

    private void KeyboardEntry()
    {
        // Keyboard movement is ignored while any of the three chat or friend panels is open.
        if(PanelManager.IsOpen("ChatPanel") || PanelManager.IsOpen("FriendChatPanel") || PanelManager.IsOpen("FriendIncreasePanel"))
        {
            return;
        }
        // Each key sets the axis to full while held and to 0 on the frame it is released; if W and
        // S are both held, S is applied last and wins, and likewise D over A.
        if (Input.GetKey(KeyCode.W))
        {
            InputManager.UpdateAxis(InputManager.verticalAxisName, 1f);
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);
        }
        if (Input.GetKey(KeyCode.S))
        {
            InputManager.UpdateAxis(InputManager.verticalAxisName, -1f);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            InputManager.UpdateAxis(InputManager.verticalAxisName, 0f);
        }
        if (Input.GetKey(KeyCode.A))
        {
            InputManager.UpdateAxis(InputManager.horizontalAxisName, -1f);
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 0f);
        }
        if (Input.GetKey(KeyCode.D))
        {
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 1f);
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            InputManager.UpdateAxis(InputManager.horizontalAxisName, 0f);
        }
    }

    private void MouseWheelEntry()
    {
        // Zoom needs exactly two tracked pointers; any other count resets the axis and the stored
        // distance.
        if (m_pointerDownEventDatas.Count == 2)
        {
            Vector2 touch0Pos = GetTouchPositionById(m_pointerDownEventDatas[0].pointerId);
            Vector2 touch1Pos = GetTouchPositionById(m_pointerDownEventDatas[1].pointerId);

            // Compare the touchs diagonal distance
            float touchDis = Mathf.Sqrt((touch1Pos.x - touch0Pos.x) * (touch1Pos.x - touch0Pos.x) + (touch1Pos.y - touch0Pos.y) * (touch1Pos.y - touch0Pos.y));
            // The first frame of a pinch seeds the previous distance, so it produces a zero step.
            if (m_PreviousTouchDis == 0.0f)
            {
                m_PreviousTouchDis = touchDis;
            }

            // The proportion that the two touch zoom in or out
            var naiveDirectionScalar = (touchDis - m_PreviousTouchDis) / Mathf.Min(m_Rect.width, m_Rect.height);
            InputManager.UpdateAxis(InputManager.zoomAxisName, naiveDirectionScalar);
            m_PreviousTouchDis = touchDis;
        }
        else
        {
            InputManager.UpdateAxis(InputManager.zoomAxisName, 0.0f);
            m_PreviousTouchDis = 0.0f;
        }
    }

    private Vector2 GetTouchDeltaPositionById(int id)
    {
        // Returns zero when no current touch has this finger id.
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; ++i)
        {
            if (touches[i].fingerId == id)
            {
                return touches[i].deltaPosition;
            }
        }
        return Vector2.zero;
    }

    private Vector2 GetTouchPositionById(int id)
    {
        // Returns zero when no current touch has this finger id, for instance when the pointer is
        // a mouse.
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; ++i)
        {
            if (touches[i].fingerId == id)
            {
                return touches[i].position;
            }
        }
        return Vector2.zero;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        InputManager.Released(InputManager.clickButtonName);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // OnDrag measures its offset from this stored position, keyed by pointer id.
        startDragPoints[eventData.pointerId] = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
