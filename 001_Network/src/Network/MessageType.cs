/*
 * Gives Api endpoints a second set of constant names, so callers can pick an endpoint by message
 * type. Every entry is a compile-time const copied from an Api member. Code using these names is
 * therefore bound to the member's value at build time. Renaming or removing an Api member breaks
 * the matching line here. The class holds no logic and no state.
 */
namespace Network
{
	/// <summary>
	/// The endpoints under the message-type names some messages and screens use. Each is the Api member with
	/// that endpoint.
	/// </summary>
	public static class MessageType
	{
		public const Api ACHIEVEMENT_RECEIVE_ACHIEVEMENT_AWARD = Api.receive_achievement_award;
		public const Api CHANGE_USER_TERMINAL = Api.change_user_terminal;
		public const Api DEVELOPMENT_PROPOSE_DISCIPLES = Api.propose_disciples;
		public const Api DEVELOPMENT_PROPOSE_FRIENDSHIPS = Api.aJSON_PFR;
		public const Api DEVELOPMENT_PROPOSE_SOCIAL_FRIENDSHIPS = Api.propose_social_friendships;
		public const Api GACHA_PLAY = Api.play_gacha;
		public const Api GUILD_PROPOSE_GUILD_JOINS = Api.propose_guild_joins;
		public const Api GUILD_PROPOSE_GUILD_SCOUTS = Api.propose_guild_scouts;
		public const Api GUILD_RECEIVE_GUILD_BOX_ITEM = Api.receive_guild_box_item;
		public const Api MONEY_PURCHASE_MONEY_APPSTORE = Api.purchase_money_appstore;
		public const Api MONEY_PURCHASE_MONEY_GOOGLEPLAY = Api.purchase_money_googleplay;
		public const Api SAVE_ENTRY_LEAGUE = Api.aJSON_SEL;
		public const Api SAVE_FRIEND_CHAT = Api.save_friend_chat;
		public const Api SAVE_GUILD = Api.save_guild;
		public const Api SAVE_USERFOOTBALLER = Api.aJSON_SUF;
		public const Api SET_DISP_SOCIAL_FRIENDS = Api.set_disp_social_friend;
		public const Api SHOP_PURCHASE_SHOP_ITEM = Api.purchase_shop_item;
		public const Api SIGN_UP = Api.aJSON_SUP;
		public const Api SOCIAL_CHANGE_USER_TERMINAL = Api.social_change_user_terminal;
		public const Api SOCIAL_LOGIN = Api.social_login;
		public const Api SOCIAL_USER_INFO = Api.social_user_info;
		public const Api SOCIAL_USER_LOGIN_CHECK = Api.social_user_login_check;
		public const Api START_ARENA_MATCH = Api.start_arena_match;
		public const Api TRADE_PROPOSE_TRADE = Api.propose_trade;
		public const Api USER_RECEIVE_USER_BOX_FOOTBALLER = Api.aJSON_RUB;
		public const Api MESSAGE_GET_TEACHER_CANDIDATES = Api.get_teacher_candidates;
		public const Api GET_USER_ITEM_STACKS = Api.get_user_item_stacks;
		public const Api GET_USER_SHOPS = Api.get_user_shops;
		/// <summary>
		/// Points at the same endpoint as SHOP_PURCHASE_SHOP_ITEM, so the two names are
		/// interchangeable.
		/// </summary>
		public const Api PURCHASE_SHOP_ITEM = Api.purchase_shop_item;
		public const Api MESSAGE_USE_REMATCH_RAID_MATCH = Api.aJSON_RRM;
		public const Api MESSAGE_USE_REMATCH_CAREER_MATCH = Api.aJSON_URM;
		/// <summary>
		/// MessageUseCompleteCareerMatch passes this to its base constructor, so changing it
		/// changes where career completions are posted.
		/// </summary>
		public const Api MESSAGE_COMPLETE_CAREER_MATCH = Api.aJSON_SCM;
		/// <summary>
		/// Used the same way by MessageUseCompleteRaidMatch.
		/// </summary>
		public const Api MESSAGE_COMPLETE_RAID_MATCH = Api.aJSON_RRA;
	}
}
