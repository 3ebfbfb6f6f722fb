/*
 * Supplies one shared 30000 ms timeout for network and loading waits, and reports whether the
 * device has any network route at all.
 */
using UnityEngine;

/// <summary>
/// 通信・読み込みの共通のタイムアウト
/// </summary>
public static class CommonLoadTimeout
{
	// タイムアウト（ミリ秒）
	private const int TIMEOUT_MILLISECONDS = 30000;

	public static int Get()
	{
		return TIMEOUT_MILLISECONDS;
	}

	// ネットワークにつながっているか
	public static bool IsNetworkReachable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
