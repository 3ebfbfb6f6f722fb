/*
 * Checks for listed apps. Only the Android check does any work: it asks the current activity's
 * PackageManager about each package name and returns true at the first one found. Any failure in
 * reaching the activity or the manager gives false. The other checks return false without looking.
 */
using System;
using UnityEngine;

/// <summary>
/// 不正アプリの確認。Android ではパッケージマネージャーに各パッケージを問い合わせる。iOS 用の確認はこの端末では行わない。
/// </summary>
public static class CheatAppUtility
{
	public static bool CheckInstalledAndroidPackage(string[] packages)
	{
		try
		{
			using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject manager = activity != null ? activity.Call<AndroidJavaObject>("getPackageManager") : null;
				if (manager == null)
				{
					return false;
				}
				foreach (string package in packages)
				{
					try
					{
						// The per-package try lets the loop go on past names that are not
						// installed.
						if (manager.Call<AndroidJavaObject>("getPackageInfo", package, 0) != null)
						{
							return true;
						}
					}
					catch (Exception)
					{
						// NameNotFoundException: インストールされていない
					}
				}
			}
		}
		catch (Exception)
		{
		}
		return false;
	}

	public static bool CheckUsableIOSURLScheme(string[] schemes) { return false; }
	public static bool CheckExistIOSAppProcess(string[] processes) { return false; }
	public static bool CheckInstalledAppDirectoryPath(string[] paths) { return false; }
	public static bool CheckInstallCheatAppFile(string[] files) { return false; }
}
