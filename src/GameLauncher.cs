public class GameLauncher : UnityEngine.MonoBehaviour { }
