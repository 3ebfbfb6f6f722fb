/// <summary>
/// チャット（Konnect）でのユーザー ID
/// </summary>
public static class KonnectUser
{
	/// <summary>
	/// ゲームのユーザー ID は区分ごとに振られるので、区分 ID とつなげてチャットのユーザー ID にする
	/// </summary>
	public static string GetUserId(int user_id, int division_id)
	{
		return division_id.ToString() + "_" + user_id.ToString();
	}
}
