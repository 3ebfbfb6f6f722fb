// Engine stand-in (not Unity): the Android bridge - the device is not here; calls log and return default values.
using System;

namespace UnityEngine
{
    /// <summary>A Java object on the device: every call is logged and answers the type's default (another blank Java object for object results).</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        public static bool logCalls = true;
        protected readonly string m_className;
        public AndroidJavaObject(string className, params object[] args) { m_className = className; Log("new " + className); }
        internal AndroidJavaObject(string className, bool quiet) { m_className = className; }
        protected void Log(string what) { if (logCalls) Debug.Log("[AndroidJava] " + what); }
        internal static T Default<T>(string className)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className, true);
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(className, true);
            return default(T);
        }
        public void Call(string methodName, params object[] args) { Log(m_className + "." + methodName + "()"); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Log(m_className + "." + methodName + "()"); return Default<ReturnType>(m_className + "." + methodName); }
        public void CallStatic(string methodName, params object[] args) { Log(m_className + "." + methodName + "() static"); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log(m_className + "." + methodName + "() static"); return Default<ReturnType>(m_className + "." + methodName); }
        public FieldType Get<FieldType>(string fieldName) { return Default<FieldType>(m_className + "." + fieldName); }
        /// <summary>
        /// The value is dropped, so a later Get still gives the default; Unity writes the Java
        /// field. SetStatic drops its value the same way.
        /// </summary>
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return Default<FieldType>(m_className + "." + fieldName); }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { }
        /// <summary>
        /// Gives a zero pointer, where Unity returns the object's JNI reference; GetRawClass does
        /// the same.
        /// </summary>
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        /// <summary>
        /// Releases nothing; in Unity disposing frees the Java reference the object holds.
        /// </summary>
        public void Dispose() { }
    }
    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { Log("class " + className); }
        internal AndroidJavaClass(string className, bool quiet) : base(className, true) { }
    }
    /// <summary>A C# object Java would call back; nothing calls it here.</summary>
    public partial class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface, true); }
        public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args) { return null; }
        public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs) { return null; }
        public virtual bool equals(AndroidJavaObject obj) { return false; }
        public virtual int hashCode() { return GetHashCode(); }
        public virtual string toString() { return ToString(); }
    }
    public partial struct jvalue { public bool z; public byte b; public char c; public short s; public int i; public long j; public float f; public double d; public IntPtr l; }
    public static partial class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
        public static int PushLocalFrame(int capacity) { return 0; }
        public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
        /// <summary>
        /// Logs and gives a zero pointer, where Unity returns a reference to the named Java class.
        /// </summary>
        public static IntPtr FindClass(string name) { Debug.Log("[AndroidJNI] FindClass " + name); return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return false; }
        public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0; }
        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return null; }
        public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { }
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return false; }
        public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0; }
        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return null; }
        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { }
        public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
        public static string GetStringUTFChars(IntPtr str) { return null; }
        public static void DeleteLocalRef(IntPtr obj) { }
        public static void DeleteGlobalRef(IntPtr obj) { }
        public static IntPtr NewGlobalRef(IntPtr obj) { return IntPtr.Zero; }
        public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
        public static void ExceptionClear() { }
    }
    public static partial class AndroidJNIHelper
    {
        public static bool debug { get; set; }
        /// <summary>
        /// Each slot stays a zeroed jvalue, where Unity converts each argument into its slot; a
        /// null args gives an empty array.
        /// </summary>
        public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args?.Length ?? 0]; }
        public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs) { }
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature, bool isStatic) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr jclass, string methodName, object[] args, bool isStatic) { return IntPtr.Zero; }
        public static IntPtr GetMethodID<ReturnType>(IntPtr jclass, string methodName, object[] args, bool isStatic) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr javaClass, string fieldName) { return IntPtr.Zero; }
        public static string GetSignature(object obj) { return ""; }
        public static string GetSignature(object[] args) { return ""; }
        public static IntPtr CreateJavaRunnable(AndroidJavaRunnable runnable) { return IntPtr.Zero; }
    }
    public delegate void AndroidJavaRunnable();
}

namespace UnityEngine.Android
{
    /// <summary>Runtime permissions: no device asks a person here; every permission counts as granted.</summary>
    public partial struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        public const string Microphone = "android.permission.RECORD_AUDIO";
        public const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string CoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        /// <summary>
        /// Always true, whereas Unity asks the device whether the permission is granted;
        /// RequestUserPermission below shows no dialog.
        /// </summary>
        public static bool HasUserAuthorizedPermission(string permission) { return true; }
        public static void RequestUserPermission(string permission) { Debug.Log("[Permission] " + permission + " granted"); }
        public static void RequestUserPermissions(string[] permissions) { foreach (var p in permissions) RequestUserPermission(p); }
    }
}
