// Stand-in for UnityEngine.SceneManagement and UnityEngine.Rendering (Unity engine): src imports both namespaces but calls
// nothing in them (scenes are not written here); one enum each keeps the namespaces in being.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
