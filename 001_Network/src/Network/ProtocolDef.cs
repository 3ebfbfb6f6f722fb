namespace Network
{
	/// <summary>
	/// The endpoints under the names the login-era messages use (URL_ and the endpoint). Each is the Api member with
	/// that endpoint.
	/// </summary>
	public static class ProtocolDef
	{
		public const Api URL_ARENA_GACHA_PLAY = Api.play_arena_gacha;
		public const Api URL_GET_ITEM_STACKS = Api.get_user_item_stacks;
		public const Api URL_GET_UESR_LIST = Api.aJSON_GUL;
		public const Api URL_GET_USER_GUILD_CUP_HELPER_SETTING = Api.get_user_guild_cup_helper_setting;
		public const Api URL_GET_USER_NICKNAMES = Api.get_user_nicknames;
		public const Api URL_GET_USER_NOTICES = Api.aJSON_GUN;
		public const Api URL_GET_USER_SHOPS = Api.get_user_shops;
		public const Api URL_GET_USER_SNS_FRIEND_AWARDS = Api.get_user_sns_friend_awards;
		public const Api URL_GET_USER_TEAM = Api.aJSON_GUT;
		public const Api URL_GIVE_UP_CUP_MATCH = Api.aJSON_GCG;
		public const Api URL_GUILD_SCOUT_CONDITION_SETTING = Api.guild_scout_condition_setting;
		public const Api URL_GUILD_SIGNUP = Api.guild_sign_up;
		public const Api URL_LOGIN = Api.aJSON_LOI;
	}
}
