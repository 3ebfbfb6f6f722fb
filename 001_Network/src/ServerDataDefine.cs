/// <summary>
/// サーバ通信の定義を、SNSフレンドの画面が応答と比べる名前で持つ
/// （MESSAGE_ID は各メッセージのエンドポイント）
/// </summary>
public static class ServerDataDefine
{
	/// <summary>
	/// Each cast converts a Network.Api value to Network.Command by its underlying number, so these
	/// constants name the command whose number matches the API entry.
	/// </summary>
	public static class MESSAGE_ID
	{
		public const Network.Command SOCIAL_LOGIN = (Network.Command)Network.Api.social_user_info;
		public const Network.Command SOCIAL_FRIENDSHIPS_SHOW = (Network.Command)Network.Api.get_social_friendships;
		public const Network.Command SOCIAL_REWARDS = (Network.Command)Network.Api.get_user_sns_friend_awards;
		public const Network.Command SET_DISP_SOCIAL_FRIENDS = (Network.Command)Network.Api.set_disp_social_friend;
		public const Network.Command SOCIAL_FRIENDSHIPS_PROPOSE = (Network.Command)Network.Api.propose_social_friendships;
	}

	public static class STATUS_CODE
	{
		/// <summary>
		/// Alias of Network.StatusCode.SUCCESS, used for comparing response statuses.
		/// </summary>
		public const Network.StatusCode SUCCESS = Network.StatusCode.SUCCESS;
	}
}
