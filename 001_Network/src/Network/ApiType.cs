/*
 * Gives readable aliases for Api members, so message classes can name endpoints by what they
 * fetch. Each constant is the same Api value under a second name, so comparing or switching on
 * either one gives the same result.
 */
namespace Network
{
	/// <summary>
	/// The endpoints under the names the Message-based messages use. Each is the Api member with
	/// that endpoint.
	/// </summary>
	public static class ApiType
	{
		/// <summary>
		/// Because each alias is const, it can be used as a case label or a default argument
		/// wherever an Api value is expected.
		/// </summary>
		public const Api GetCareerMatchOpponent = Api.aJSON_GCO;
		public const Api GetCareerRaidMatchOpponent = Api.aJSON_GRO;
		public const Api GetCareerStats = Api.aJSON_GCS;
		public const Api GetChatMember = Api.get_chat_member;
		public const Api GetCheeringHistories = Api.get_cheering_histories;
		public const Api GetCupHelpers = Api.aJSON_GCH;
		public const Api GetCupInfo = Api.aJSON_GCI;
		public const Api GetCupMatchOpponent = Api.aJSON_GCM;
		public const Api GetCupRankUsers = Api.aJSON_GCR;
		public const Api GetDailyTraining = Api.aJSON_GDT;
		public const Api GetExchangeHistories = Api.get_exchange_histories;
		public const Api GetFriendCandidates = Api.aJSON_GFC;
		public const Api GetFriendChatRooms = Api.get_friend_chat_rooms;
		public const Api GetFriendMatchOpponent = Api.aJSON_GFM;
		public const Api GetFriendships = Api.aJSON_GFR;
		public const Api GetGachaHistories = Api.get_gacha_histories;
		public const Api GetGuild = Api.get_guild;
	}
}
