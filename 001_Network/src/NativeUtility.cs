/*
 * Wraps Android calls made through Unity's Java bridge: it fetches the current activity, builds
 * and shows an AlertDialog on the Android UI thread, and forwards a string to a named GameObject
 * through UnitySendMessage. Two proxy classes let C# receive Java callbacks. Dialog button clicks
 * arrive through OnClickListener. Permission results come through a single
 * OnActivityCallbackListener, which registers itself with the activity the first time Instance is
 * read.
 */
using UnityEngine;

/// <summary>
/// Androidのネイティブ機能（Unityのアクティビティ、アラートダイアログ、アクティビティのコールバック）
/// </summary>
public static class NativeUtility
{
    /// <summary>
    /// Unityのアクティビティ
    /// </summary>
    public static AndroidJavaObject GetUnityActivity()
    {
        // The using block disposes only the UnityPlayer class handle; the activity object it
        // returns is left for the caller.
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return player.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// ネイティブのアラートダイアログを表示する（UIスレッドで作る）
    /// </summary>
    /// <param name="setup">AlertDialog.Builderにメッセージやボタンを設定する</param>
    /// <param name="cancelable">戻るボタンなどで閉じられるか</param>
    public static void ShowAlertDialog(System.Action<AndroidJavaObject> setup, bool cancelable)
    {
        AndroidJavaObject activity = GetUnityActivity();
        // The dialog is built on the Android UI thread, so this work is posted with runOnUiThread
        // and runs after this method has already returned; the activity is captured by the lambda.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            using (AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity))
            {
                // setup runs on the Android UI thread rather than Unity's main thread, and it runs
                // before cancelable is applied and the dialog is created.
                setup(builder);
                builder.Call<AndroidJavaObject>("setCancelable", cancelable);
                // create builds the dialog from the builder's settings and show displays it; the
                // builder is disposed when this block ends.
                builder.Call<AndroidJavaObject>("create").Call("show");
            }
        }));
    }

    /// <summary>
    /// メインスレッドのゲームオブジェクトにメッセージを送る
    /// </summary>
    public static void SendMessageToMainThread(string gameObjectName, string methodName, string message)
    {
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // UnitySendMessage delivers the string to the named GameObject's method on Unity's
            // main thread, which lets code running on Android threads reach Unity objects.
            player.CallStatic("UnitySendMessage", gameObjectName, methodName, message);
        }
    }

    /// <summary>
    /// ダイアログのボタンが押された時のリスナー
    /// </summary>
    public class OnClickListener : AndroidJavaProxy
    {
        public delegate void Handler(AndroidJavaObject dialog, int which);

        private Handler m_handler;

        /// <summary>
        /// Implements the Java DialogInterface.OnClickListener interface, so an instance can be
        /// handed to the builder's button setters.
        /// </summary>
        public OnClickListener(Handler handler) : base("android.content.DialogInterface$OnClickListener")
        {
            m_handler = handler;
        }

        /// <summary>
        /// Called from Java by this exact name; which is the button index that Android reports,
        /// passed on unchanged.
        /// </summary>
        public void onClick(AndroidJavaObject dialog, int which)
        {
            m_handler(dialog, which);
        }
    }

    /// <summary>
    /// アクティビティのコールバック（権限要求の結果など）を受けるリスナー
    /// </summary>
    public class OnActivityCallbackListener : AndroidJavaProxy
    {
        public delegate void OnRequestPermissionsResultHandler(int request_code, string[] permissions, int[] grant_results);

        /// <summary>
        /// Every subscriber receives each permission result; when nobody is subscribed, the Java
        /// call is dropped.
        /// </summary>
        public event OnRequestPermissionsResultHandler OnRequestPermissionsResult;

        private static OnActivityCallbackListener s_instance = null;

        /// <summary>
        /// 初回にアクティビティへ登録する
        /// </summary>
        public static OnActivityCallbackListener Instance
        {
            get
            {
                // The instance is created and registered with the activity only once, and later
                // reads reuse it, so event subscriptions carry over between uses.
                if (s_instance == null)
                {
                    s_instance = new OnActivityCallbackListener();
                    using (AndroidJavaObject activity = GetUnityActivity())
                    {
                        activity.Call("setOnActivityCallbackListener", s_instance);
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// The constructor is private, so the only instance is the one Instance creates and
        /// registers; the proxy implements the plugin's Java callback interface named here.
        /// </summary>
        private OnActivityCallbackListener() : base("jp.co.miladex.bellevo.pluginproject.OnActivityCallbackListener")
        {
        }

        public void onRequestPermissionsResult(int request_code, string[] permissions, int[] grant_results)
        {
            if (OnRequestPermissionsResult != null)
            {
                OnRequestPermissionsResult(request_code, permissions, grant_results);
            }
        }
    }
}
