namespace Network
{
	/// <summary>
	/// The endpoints under the names the EntryMessageBase messages use. Each is the Api member with
	/// that endpoint.
	/// </summary>
	public static class CommandDefine
	{
		public const Api GET_USER = Api.aJSON_GUR;
		public const Api GET_USER_ACHIEVEMENTS = Api.get_user_achievements;
		public const Api GET_USER_BOX_HISTORIES = Api.aJSON_GUH;
		public const Api GET_USER_BOX_ITEMS = Api.aJSON_GUB;
		public const Api GET_USER_CAREER_RAID_RESULTS = Api.aJSON_GRC;
		public const Api GET_USER_CUP_HELPER_SETTING = Api.get_user_cup_helper_setting;
		public const Api GET_USER_CUP_RESULTS = Api.aJSON_GCU;
		public const Api GET_USER_CUP_STATS = Api.aJSON_GSU;
		public const Api GET_USER_EXCHANGES = Api.get_user_exchanges;
		public const Api GET_USER_EXCHANGE_TICKETS = Api.get_user_exchange_tickets;
		public const Api GET_USER_FOOTBALLER_STOCKS = Api.aJSON_GUS;
	}
}
