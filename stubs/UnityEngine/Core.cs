// Engine stand-in (not Unity): Time driven by the player's frames, Application, Screen, Input, Debug to standard output, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }

    public partial class Time
    {
        static float s_time, s_unscaledTime, s_deltaTime, s_unscaledDeltaTime, s_levelLoad;
        static int s_frameCount;
        public static float time { get { return s_time; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoad; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledTime { get { return s_unscaledTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        /// <summary>
        /// Gives the plain frame delta with no smoothing, unlike Unity, which smooths deltaTime
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_deltaTime; } }
        public static float fixedTime { get { return s_time; } }
        public static float fixedUnscaledTime { get { return s_unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return s_frameCount; } }
        public static int renderedFrameCount { get { return s_frameCount; } }
        /// <summary>
        /// Counts only the frame time passed to Advance, not the wall clock, unlike Unity, which
        /// reads real elapsed time; WaitForSecondsRealtime therefore measures the same frame time.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_unscaledTime; } }
        public static int captureFramerate { get; set; }
        internal static void Advance(float dt)
        {
            s_frameCount++;
            s_unscaledDeltaTime = dt; s_unscaledTime += dt;
            // The frame time is not clamped to maximumDeltaTime here, unlike Unity, which caps
            // deltaTime at that value; a 1-second frame at timeScale 1 adds a full 1 to time.
            s_deltaTime = dt * timeScale; s_time += s_deltaTime;
        }
        internal static void LevelLoaded() { s_levelLoad = s_time; }
        internal static void ResetAll() { s_time = s_unscaledTime = s_deltaTime = s_unscaledDeltaTime = s_levelLoad = 0; s_frameCount = 0; timeScale = 1f; }
    }

    public partial class Application
    {
        static string s_persistentDataPath;
        /// <summary>The player's data folder; the Player's --data sets it (default: a folder under the system temp folder).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            // Unity has no setter for this path; here setting it also reloads PlayerPrefs, so
            // saved keys come from the new folder.
            set { s_persistentDataPath = value; PlayerPrefs.Reload(); }
        }
        public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string consoleLogPath { get { return ""; } }
        /// <summary>
        /// Always Android and a mobile platform, whatever machine runs the player, unlike Unity,
        /// which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isConsolePlatform { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static string version { get; set; } = "1.0.0";
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static string identifier { get; set; } = "com.example.game";
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "";
        public static string cloudProjectId { get { return ""; } }
        public static string absoluteURL { get { return ""; } }
        public static string installerName { get { return "com.android.vending"; } }
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isShowingSplashScreen { get { return false; } }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action<bool> focusChanged;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action lowMemory;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logMessageReceivedThreaded += handler; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        /// <summary>Set when the game calls Quit; the player stops at the end of the frame.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit() { Quit(0); }
        /// <summary>
        /// The wantsToQuit handlers are never asked here, so nothing can cancel the quit, unlike
        /// Unity, where a handler returning false stops it; quitting only sets quitRequested and
        /// does not end the process at once.
        /// </summary>
        public static void Quit(int exitCode)
        {
            Debug.Log("[Application] Quit(" + exitCode + ")");
            quitting?.Invoke();
            Engine.BroadcastAll("OnApplicationQuit");
            quitRequested = true;
        }
        /// <summary>
        /// Only logs the link, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
        public static void CancelQuit() { }
        public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.FindType(levelName + "Scene") != null || Engine.FindType(levelName) != null; }
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name, SceneManagement.LoadSceneMode.Additive); }
        public static void LoadLevelAdditive(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback cb) { return false; }
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static void ExternalCall(string functionName, params object[] args) { }
    }

    public partial class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }
        /// <summary>Where the log goes (the player's standard output by default).</summary>
        public static TextWriter output = Console.Out;
        static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            lock (typeof(Debug)) output.WriteLine(prefix + text);
            // Log handlers always get an empty stack trace here, unlike Unity, which passes one; a
            // handler that throws is ignored so logging never fails.
            try { Application.RaiseLog(text, "", type); } catch { }
        }
        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args), context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args), context); }
        static readonly Dictionary<string, int> s_seen = new Dictionary<string, int>();
        /// <summary>The exception with its first frames; the same exception from the same place is printed three times at most.</summary>
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            string where = string.Join("\n", (exception.StackTrace ?? "").Split('\n').Take(4).Select(l => "  " + l.Trim()));
            string key = exception.GetType().FullName + exception.Message + where;
            int n;
            lock (s_seen) { s_seen.TryGetValue(key, out n); s_seen[key] = ++n; }
            // From the fourth identical exception on, nothing is printed or passed to log
            // handlers, unlike Unity, which logs every one.
            if (n > 3) return;
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + (context != null ? " (" + context.name + ")" : "") + "\n" + where + (n == 3 ? "\n  (repeats not shown)" : ""), context);
        }
        public static void LogAssertion(object message) { Write(LogType.Assert, message, null); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, null); }
        public static void Break() { Write(LogType.Log, "Debug.Break", null); }
        public static void ClearDeveloperConsole() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public partial struct Resolution { public int width { get; set; } public int height { get; set; } public int refreshRate { get; set; } }
    public sealed partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public partial class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get { return 420f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; }
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        /// <summary>
        /// Screen.width and height change at once and are settable, unlike Unity, where they are
        /// read-only and a new resolution applies at the end of the frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
        public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate) { SetResolution(w, h, fullscreen); }
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    public partial class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
        public static string deviceModel { get { return "StandIn Device"; } }
        public static string deviceName { get { return "StandIn"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 10 / API-29"; } }
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Other; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return "ARM64"; } }
        public static int processorFrequency { get { return 2000; } }
        public static string graphicsDeviceName { get { return "StandIn GPU"; } }
        public static string graphicsDeviceVendor { get { return "StandIn"; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0"; } }
        public static int graphicsShaderLevel { get { return 35; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.OpenGLES3; } }
        public static bool supportsShadows { get { return true; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsVibration { get { return true; } }
        public static bool supportsLocationService { get { return false; } }
        public static int maxTextureSize { get { return 4096; } }
        public static float batteryLevel { get { return 1f; } }
        public static BatteryStatus batteryStatus { get { return BatteryStatus.Full; } }
        /// <summary>
        /// Every format is reported as supported, unlike Unity, which asks the graphics device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
        public static bool SupportsTextureFormat(TextureFormat format) { return true; }
    }
    public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }

    public partial class Handheld
    {
        public static void Vibrate() { }
        public static void PlayFullScreenMovie(string path) { }
        public static void SetActivityIndicatorStyle(int style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
    public sealed partial class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static float shadowDistance { get; set; }
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; }
        /// <summary>
        /// The level is always 0 and setting it is ignored, unlike Unity, which switches quality
        /// levels.
        /// </summary>
        public static int GetQualityLevel() { return 0; }
        public static void SetQualityLevel(int index) { }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
        public static string[] names { get { return new[] { "Default" }; } }
    }
    public enum ShadowQuality { Disable, HardOnly, All }
    public sealed partial class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static Material skybox { get; set; }
    }
}
