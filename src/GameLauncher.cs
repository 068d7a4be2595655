using UnityEngine;

/// <summary>
/// Activated by GameUpdater once the update is over: creates the game's managers, the state
/// machine last, which enters VERSION and then LOGIN.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    void Awake()
    {
        GameEventManager.CreateInstance();
        NetworkManager.CreateInstance();
        ServerTimeManager.CreateInstance();
        DisconnectedManager.CreateInstance();
        ChatModuleManager.CreateInstance();
        IconManager.CreateInstance();
        HTTPDownloadManager.CreateInstance();
        EntityDefaultPropManager.CreateInstance();
        EntityManager.CreateInstance();
        InputManager.CreateInstance();
        BehaviorBufferManager.CreateInstance();
        ADManager.CreateInstance();
        CutsceneManager.CreateInstance();
        StateControllerManager.CreateInstance();
    }
}
