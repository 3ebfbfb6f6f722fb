using UnityEngine;

/**
 * プッシュ通知クラス
 **/
public static class PushNotification
{
	/// <summary>
	/// 開始
	/// </summary>
	public static void Start()
	{
	}

	/// <summary>
	/// プッシュ通知バッジカウントのリセット
	/// </summary>
	public static void ResetPushBadge()
	{
	}

	/// <summary>
	/// Always reports notifications as allowed; the other methods here do nothing.
	/// </summary>
	public static bool EnablePushNotification()
	{
		//	常に許可
		return true;
	}

	/// <summary>
	/// プッシュ通知への登録・削除入力を一括管理する。
	/// </summary>
	private static void ResetPushNotification( bool _clear )
	{
	}

} // PushNotification
