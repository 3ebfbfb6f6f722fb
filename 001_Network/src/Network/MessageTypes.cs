namespace Network
{
	/// <summary>
	/// The endpoints under the names the BaseMessage messages use. Each is the Api member with
	/// that endpoint.
	/// </summary>
	public static class MessageTypes
	{
		public const Api SaveUserGuildCupHelperSetting = Api.aJSON_SCU;
		public const Api SaveUserNicknames = Api.save_user_nicknames;
		public const Api SaveUserNotices = Api.aJSON_SUN;
		public const Api SaveUserPassword = Api.save_user_password;
		public const Api SaveUserTeam = Api.aJSON_SUT;
		public const Api SelectArenaMatchOpponent = Api.select_arena_match_opponent;
		public const Api SellItem = Api.sell_item;
		public const Api SellUserBoxItem = Api.aJSON_RUC;
		public const Api SendGift = Api.send_gift;
		public const Api SendGuildBoxes = Api.send_guild_boxes;
		public const Api SendUserFootballerStocks = Api.aJSON_SUS;
	}
}
