using UnityEngine;
public class UICameraScale : MonoBehaviour
{
    private Camera uicamera;
    //初始的摄像机值
    private float beginScale;

    public float designWidth = 1920f;
    public float designHeight = 1080f;

    void Awake()
    {
        uicamera = transform.GetComponent<Camera>();
        // The size set on the camera is kept so Start scales from it, not from an already scaled
        // value.
        beginScale = uicamera.orthographicSize;

    }
    void Start()
    {
        // 设计ugui的宽高比
        float desiignAspectRatio = designWidth / designHeight;
        // 当前设备的宽高比
        float deviceAspectRatio = (float)Screen.width / (float)Screen.height;
        // Screens narrower than the design grow the view in proportion, so the design width stays
        // in sight; e.g. 4:3 (1.333) against 16:9 (1.778) gives the starting size / 0.75. Wider
        // screens keep it.
        if (deviceAspectRatio < desiignAspectRatio)
        {
            float adaptationScale = deviceAspectRatio / desiignAspectRatio;
            uicamera.orthographicSize = beginScale / adaptationScale;
        }
        else
        {
            uicamera.orthographicSize = beginScale;
        }
    }

    void Update()
    {

    }
}
