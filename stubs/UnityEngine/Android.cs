// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject (not Unity's code): the device's activity,
// package manager and launch intents, answered from EngineHost.InstalledApps.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }

        // No Java reference is held here, so there is nothing to release.
        public void Dispose() { }

        public T GetStatic<T>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                ? (T)(object)new AndroidJavaObject("android.app.Activity")
                : throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);

        // getPackageManager on the activity; getLaunchIntentForPackage(id) gives an intent for an installed app, else null.
        public T Call<T>(string methodName, params object[] args)
        {
            if (className == "android.app.Activity" && methodName == "getPackageManager")
                return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
            if (className == "android.content.pm.PackageManager" && methodName == "getLaunchIntentForPackage")
                return EngineHost.InstalledApps.Contains((string)args[0]) ? (T)(object)new AndroidJavaObject("android.content.Intent") : default;
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
