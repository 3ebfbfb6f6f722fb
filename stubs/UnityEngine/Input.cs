// Engine stand-in (not Unity): Input - no device here; the player's typed commands stand in for keys and touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public partial class Gyroscope { public bool enabled { get; set; } public Quaternion attitude { get { return Quaternion.identity; } } }

    public partial class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_pressed = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_nextDown = new HashSet<KeyCode>();
        /// <summary>Presses and releases a key during the next frame (the player's "back" presses Escape, Android's back key).</summary>
        public static void QueueKeyPress(KeyCode key) { s_nextDown.Add(key); }
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        /// <summary>Presses a key (a finger on the screen is Mouse0) from the next frame and keeps it down until it is let go; a touch drags by moving mousePosition meanwhile.</summary>
        public static void HoldKey(KeyCode key, bool held) { if (held) { s_nextDown.Add(key); s_held.Add(key); } else s_held.Remove(key); }
        internal static void BeginFrame()
        {
            s_up.Clear(); s_up.UnionWith(s_pressed); s_up.ExceptWith(s_held); s_pressed.IntersectWith(s_held); s_down.Clear();
            s_down.UnionWith(s_nextDown); s_pressed.UnionWith(s_nextDown); s_nextDown.Clear();
        }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        /// <summary>
        /// Key names are never looked up here, so these three always give false. Unity maps a name
        /// such as "space" to its key and throws on an unknown name.
        /// </summary>
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        /// <summary>
        /// Buttons and axes always read false or zero here, and no input settings are consulted.
        /// Unity reads the virtual axis configured under that name.
        /// </summary>
        public static bool GetButton(string name) { return false; }
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static float GetAxisRaw(string name) { return 0f; }
        /// <summary>
        /// Always false here, even while Mouse0 is down through HoldKey. In Unity,
        /// GetMouseButton(0) follows the same button as GetKey(KeyCode.Mouse0).
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool anyKey { get { return s_pressed.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool mousePresent { get { return false; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static bool backButtonLeavesApp { get; set; }
        public static string inputString { get { return ""; } }
        public static Compass compass { get; } = new Compass();
        public static LocationService location { get; } = new LocationService();
        public static void ResetInputAxes() { }
    }
    public partial class Compass { public bool enabled { get; set; } public float trueHeading { get { return 0; } } }
    public partial class LocationService { public bool isEnabledByUser { get { return false; } } public void Start() { } public void Stop() { } }

    public partial class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text }; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "") { return new TouchScreenKeyboard { text = text }; }
        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get { return true; } }
        public static bool hideInput { get; set; }
        public static bool visible { get { return false; } }
        public static bool isSupported { get { return false; } }
    }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, NintendoNetworkAccount, Social, Search }
}
