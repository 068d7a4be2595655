using UnityEngine;

/// <summary>
/// A role's entrance on the role screen: the camera turns to the shown role. StopLast ends the
/// entrance playing, before another role is shown.
/// </summary>
public class LoginDebutController : MonoBehaviour
{
    static LoginDebutController s_last;

    public static void StopLast()
    {
        if (s_last != null)
        {
            s_last.StopAllCoroutines();
        }
        s_last = null;
    }

    public void Play(Camera camera, BaseEntity entity)
    {
        StopLast();
        s_last = this;
        camera.transform.LookAt(entity.AvatarRoot);
    }
}
