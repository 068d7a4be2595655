/*
 * Widens the camera's field of view at start by the share the screen falls short of the design
 * aspect, based on the FOV read in Awake.
 */
using UnityEngine;

public class CamerafieldOfView : MonoBehaviour
{
	public float designWidth = 1920;
	public float designHeight = 1080;

    Camera uicamera;
    float beginScale;

    // Use this for initialization
    void Awake()
    {
        uicamera = transform.GetComponent<Camera>();
        beginScale = uicamera.fieldOfView;
    }
    void Start()
    {
        float designScale = designWidth/designHeight;
        float windowAspect = ((float)Screen.width) / ((float)Screen.height);
		//目标分辨率为16;9时 如果当前屏幕的比例小于16:9则增加视野fov值
		if(windowAspect<designScale)
		{
            // E.g. a 1920x1080 design on a 4:3 screen gives diff = 1 − 1.333/1.778 = 0.25, so FOV
            // 60 becomes 75.
            float diff = 1.0f - windowAspect / designScale;
            uicamera.fieldOfView += beginScale*diff;
		}
		else
		{
            uicamera.fieldOfView = beginScale;
		}

    }
    void Update()
	{
	}
}
