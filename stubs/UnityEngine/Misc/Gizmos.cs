// Stand-in for UnityEngine.Gizmos, GUI, GUISkin, GUIStyle, GUILayout and GUILayoutOption (Unity engine): editor drawing and
// immediate-mode GUI with no screen behind them: settings are kept, nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
    }

    public sealed class GUILayoutOption
    {
        internal readonly float value;
        internal GUILayoutOption(float value) { this.value = value; }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
    }
}
