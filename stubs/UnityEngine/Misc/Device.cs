// Stand-in for UnityEngine.QualitySettings, SystemInfo, AndroidJavaClass and AndroidJavaObject (Unity engine): the quality
// level is kept; the device is this machine, reported as a desktop PC. There is no Java VM here: GetStatic answers a
// stand-in object for an object field and Call<T> answers default(T) (the game asks Java only on the app-package update
// path, an Android matter).
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC (" + Environment.MachineName + ")"; } }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
