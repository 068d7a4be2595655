using UnityEngine;

/// <summary>
/// Third-person control of the main player (on its object): the camera keeps a fixed offset
/// from the controlled entity, and the joystick axes, or the drag offset UITouchInput gives,
/// run the main player relative to the camera. While dead the drag moves the camera instead.
/// </summary>
public class FixedCamThirdPersonController : MonoBehaviour
{
    /// <summary>
    /// Set when the match HUD hands the camera to another controller.
    /// </summary>
    public static bool IsChangeController;

    public Vector3 cameraOffset = new Vector3(0f, 10f, -8f);
    public float dieCameraSpeed = 8f;

    /// <summary>
    /// How far ahead of the player each frame's run destination lies.
    /// </summary>
    const float STEP = 1f;

    BaseEntity owner;
    BaseEntity target;
    Camera cam;
    Vector3 soulPos;
    bool cameraStop;
    bool dieCameraMove;
    bool moving;

    void Awake()
    {
        owner = GetComponent<BaseEntity>();
    }

    /// <summary>
    /// The entity the camera follows (the main player, or a team mate while watching).
    /// </summary>
    public void SetControlTarget(BaseEntity entity, Camera camera)
    {
        target = entity;
        cam = camera;
    }

    /// <summary>
    /// A camera-relative ground offset (each axis up to 0.5); zero lets the joystick axes drive.
    /// </summary>
    public void SetSoulPos(Vector3 offset)
    {
        soulPos = offset;
    }

    public void SetCameraStop(bool stop)
    {
        cameraStop = stop;
    }

    public void SetDieCameraMove()
    {
        dieCameraMove = true;
    }

    public void CancelDieCameraMove()
    {
        dieCameraMove = false;
    }

    Vector3 InputDirection()
    {
        if (soulPos != Vector3.zero || cam == null)
        {
            return soulPos;
        }
        Transform camTrans = cam.transform;
        Vector3 dir = camTrans.forward * InputManager.GetAxis(InputManager.verticalAxisName)
            + camTrans.right * InputManager.GetAxis(InputManager.horizontalAxisName);
        dir.y = 0;
        return dir;
    }

    void Update()
    {
        Vector3 dir = InputDirection();
        if (dieCameraMove)
        {
            if (cam != null)
            {
                cam.transform.position += dir * dieCameraSpeed * Time.deltaTime;
            }
            return;
        }
        if (owner == null || !owner.Ready || !EntityManager.IsMainPlayer(owner)
            || (owner.CurMovementMode != MovementMode.Run && owner.CurMovementMode != MovementMode.Mount))
        {
            return;
        }
        if (dir.sqrMagnitude > 0.0001f && owner.CanInputMove())
        {
            owner.MoveTo(owner.Position + dir.normalized * STEP);
            moving = true;
        }
        else if (moving)
        {
            owner.StopMove();
            moving = false;
        }
    }

    void LateUpdate()
    {
        if (cam == null || target == null || cameraStop || dieCameraMove)
        {
            return;
        }
        cam.transform.position = target.Position + cameraOffset;
        cam.transform.rotation = Quaternion.LookRotation(-cameraOffset);
    }
}
