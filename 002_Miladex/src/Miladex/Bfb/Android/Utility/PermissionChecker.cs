/*
 * Wraps Android permission calls through Unity's Java bridge. Each method fetches the current
 * activity from UnityPlayer, calls a static method of the support library's ContextCompat or
 * ActivityCompat with it, and disposes the Java references in using blocks. CheckSelfPermission
 * reduces the package manager's int result to a bool. RequestPermissions only starts the system
 * dialog, and the user's answer arrives later, outside this class, tagged with REQUEST_CODE.
 */
using UnityEngine;

namespace Miladex.Bfb.Android.Utility
{
    /// <summary>
    /// Android runtime permissions through the activity (ContextCompat / ActivityCompat calls).
    /// The result of RequestPermissions comes back through the activity's
    /// onRequestPermissionsResult.
    /// </summary>
    public static class PermissionChecker
    {
        public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
        public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

        // android.content.pm.PackageManager
        public const int PERMISSION_GRANTED = 0;
        public const int PERMISSION_DENIED = -1;

        /// <summary>
        /// Sent with every request, so the activity's result callback receives 1 for all of them
        /// and cannot tell one request from another by this code.
        /// </summary>
        private const int REQUEST_CODE = 1;

        /// <summary>
        /// Reads Build.VERSION.SDK_INT, the device's API level; runtime permission requests only
        /// apply from API 23 on, so callers can compare against that.
        /// </summary>
        public static int GetApiLevel()
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                return version.GetStatic<int>("SDK_INT");
            }
        }

        public static bool CheckSelfPermission(string permission)
        {
            using (var activity = GetActivity())
            using (var compat = new AndroidJavaClass("android.support.v4.content.ContextCompat"))
            {
                // Anything other than 0, which includes PERMISSION_DENIED (-1), counts as not
                // granted.
                return compat.CallStatic<int>("checkSelfPermission", activity, permission) == PERMISSION_GRANTED;
            }
        }

        public static bool ShouldShowRequestPermissionRationale(string permission)
        {
            using (var activity = GetActivity())
            using (var compat = new AndroidJavaClass("android.support.v4.app.ActivityCompat"))
            {
                // Android returns true when the user has denied the permission before without
                // choosing never to be asked again.
                return compat.CallStatic<bool>("shouldShowRequestPermissionRationale", activity, permission);
            }
        }

        public static void RequestPermissions(string[] permissions)
        {
            using (var activity = GetActivity())
            using (var compat = new AndroidJavaClass("android.support.v4.app.ActivityCompat"))
            {
                compat.CallStatic("requestPermissions", activity, permissions, REQUEST_CODE);
            }
        }

        /// <summary>
        /// Opens this application's page in the device settings.
        /// </summary>
        public static void ActionApplicationDetailSettings()
        {
            using (var activity = GetActivity())
            using (var uriClass = new AndroidJavaClass("android.net.Uri"))
            using (var uri = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", activity.Call<string>("getPackageName"), null))
            using (var intent = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uri))
            {
                activity.Call("startActivity", intent);
            }
        }

        /// <summary>
        /// The caller owns the returned activity reference and must dispose it, as every method
        /// here does with using; only the UnityPlayer class reference is disposed here.
        /// </summary>
        private static AndroidJavaObject GetActivity()
        {
            using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                return player.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
}
