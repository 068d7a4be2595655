/*
 * Renders the attached camera by hand rather than letting Unity draw it: Start disables the
 * component, and each Update calls Render while allowUpdate is on. With updateDelta off only every
 * third call renders, since countTime skips two calls and resets on the third. Init and SetCamera
 * have empty bodies.
 */
using UnityEngine;

public class UIModelCamera : MonoBehaviour
{
    public bool allowUpdate = true;
    public bool updateDelta = true;
    public Vector3 defaultPosition { get; private set; }
    Camera cam;
    Shader playerShader;
    int mask;
    CameraClearFlags clearFlags;
    int petLayer;

    const int deltaTime = 3;
    int countTime = 0;

    void Start()
    {
        cam = GetComponent<Camera>();
        cam.enabled = false;
    }

    void Update()
    {
        if (allowUpdate == false) return;
        OnUpdate();
    }

    public void OnUpdate()
    {
        if (updateDelta == false)
        {
            ++countTime;
            if (countTime < deltaTime)
            {
                return;
            }
            else
            {
                countTime = 0;
            }
        }
        if (cam == null) return;
        cam.Render();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
    }

    public void SetCamera(int NPCID)
    {
    }
}
