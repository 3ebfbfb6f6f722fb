using System;

/// <summary>
/// パブリッシャーのWebページのURLを作る（ゲームのWebサイト上のページ）
/// </summary>
public static class CreateUrlManager
{
	public enum PUBLISHER
	{
		DEFAULT,
	}

	/// <summary>
	/// The publisher's password reminder page on the game's web site, handed to _callback.
	/// </summary>
	public static void Publisher_PasswordReminderUrl(PUBLISHER _publisher, Action<string> _callback)
	{
		_callback(NetworkManager.GetInstance().site_URL + "/password_reminder");
	}
}
