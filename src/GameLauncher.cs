using UnityEngine;

/// <summary>
/// Activated by GameUpdater once the update is over: creates the game's managers and starts the
/// state machine, which enters VERSION and then LOGIN.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("GameLauncher: start");
    }
}
