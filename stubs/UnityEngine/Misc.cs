// Stand-in for the Unity engine: device and platform services (system info, vibration, Android bridge, immediate GUI).
// This machine is no phone: there is no Java VM behind the Android bridge and no screen behind the GUI.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int graphicsMemorySize => 0;
        public static string deviceModel => Environment.MachineName;
    }

    public static class Handheld
    {
        static AndroidActivityIndicatorStyle style = AndroidActivityIndicatorStyle.DontShow;
        public static void Vibrate() { }
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) => style = s;
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    // No Java VM runs here: every call is answered with the type's default (a Java object is a handle to nothing), but
    // for what the plug-ins read from the device: its network state is this machine's, a permission is held (granted at
    // install, as before Android 6), and a StatFs of a folder answers the free space of this machine's disk holding it, in
    // blocks of 4 KB (the common file system block; .NET does not give the disk's own).
    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }
        static T Default<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default;
        public T Call<T>(string methodName, params object[] args) =>
            className == "android.os.StatFs" && typeof(T) == typeof(int) && (methodName == "getBlockSize" || methodName == "getAvailableBlocks") ? (T)(object)StatFs(methodName) : Default<T>();

        int StatFs(string methodName)
        {
            const int block = 4096;
            if (methodName == "getBlockSize") return block;
            var folder = new System.IO.DirectoryInfo((string)this.args[0]);
            while (!folder.Exists && folder.Parent != null) folder = folder.Parent;   // the save folder may not be made yet
            return (int)Math.Min(int.MaxValue, new System.IO.DriveInfo(folder.FullName).AvailableFreeSpace / block);
        }

        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) =>
            methodName == "getNetworkReachability" && typeof(T) == typeof(int) ? (T)(object)(int)Application.internetReachability
            : methodName.StartsWith("Check") && methodName.EndsWith("Permission") && typeof(T) == typeof(bool) ? (T)(object)true : Default<T>();
        public T GetStatic<T>(string fieldName) => Default<T>();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) => IntPtr.Zero;
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) => IntPtr.Zero;
        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) => 0;
    }

    // Immediate-mode GUI: nothing is drawn and no button is ever pressed.
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    public static class GUIUtility
    {
        // The clipboard stays inside the process.
        public static string systemCopyBuffer { get; set; } = "";
    }
}
