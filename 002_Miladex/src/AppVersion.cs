/*
 * Reads the installed app's version name or version code from the Android package manager through
 * Unity's Java bridge. Both methods take the same path: the current activity, then its
 * PackageManager, then the PackageInfo for the activity's own package. Neither method lets an
 * exception escape; on failure they log it and return a fallback value.
 */
using UnityEngine;

/// <summary>
/// 端末に設定されているアプリのバージョンを取得するクラス
/// </summary>
public class AppVersion {
	/// <summary>
	/// アプリのバージョン名を取得する。
	/// </summary>
	/// <returns>
	/// アプリのバージョン名。<br />
	/// 取得失敗時は、<see cref="string.Empty"/>を返す。
	/// </returns>
	public static string GetAppVersionName() {
		try{
			using (var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				var activity = up.GetStatic<AndroidJavaObject>("currentActivity");
			    var pm = activity.Call<AndroidJavaObject>("getPackageManager");
				var packageName = activity.Call<string>("getPackageName");
				// Flags value 0 asks getPackageInfo for the basic PackageInfo only, which already
				// holds versionName and versionCode.
				var packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
				return packageInfo.Get<string>("versionName");
			}
		} catch(System.Exception e) {
			// Any exception raised in the chain above lands here, for example from a missing
			// activity or an unknown package.
			Debug.Log(e.Message);
		}
		// Only reached when the try block threw, because a successful lookup returns inside the
		// using block.
		return string.Empty;
	}
	
	/// <summary>
	/// アプリのバージョンコードを取得する。
	/// </summary>
	/// <returns>
	/// アプリのバージョンコード。<br />
	/// 取得失敗時は、<c>0</c>を返す。
	/// </returns>
	public static int GetAppVersionCode()
	{
		try {
			using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity");
			    AndroidJavaObject pm = activity.Call<AndroidJavaObject>("getPackageManager");
				string packageName = activity.Call<string>("getPackageName");
				AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
				return packageInfo.Get<int>("versionCode");
			}
		} catch(System.Exception e) {
			Debug.Log(e.Message);
		}
		// Callers cannot tell a failed lookup from a real version code of 0.
		return 0;
	}
}
