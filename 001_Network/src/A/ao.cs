/*
 * Endpoint numbers handed to the ap base constructor, as MessageSaveGuildCupMatchServer does with
 * SaveGuildCupMatchServer. Changing a value makes that request use a different endpoint.
 */
namespace A
{
	/// <summary>
	/// The endpoints by number: each value is the Network.Api member at that position, named by
	/// its endpoint.
	/// </summary>
	public enum ao
	{
		SaveUser = 6,
		SaveUseAgreement = 7,
		SaveUserFootballer = 20,
		SaveUserCupHelperSetting = 69,
		SaveUserCupHelperFootballer = 70,
		SaveGuildCupMatch = 77,
		/// <summary>
		/// Sits right after SaveGuildCupMatch, 77 and 78, and is the endpoint
		/// MessageSaveGuildCupMatchServer sends to.
		/// </summary>
		SaveGuildCupMatchServer = 78,
		SaveUserActiveDivision = 168,
		SaveUserContentStatus = 194,
		/// <summary>
		/// From here the values are taken from Network.Api members rather than written as numbers,
		/// so they follow that type.
		/// </summary>
		TeacherDiscipleSpreadResult = Network.Api.teacher_disciple_spread_result,
		UseAbroadTicket = Network.Api.aJSON_UAS,
		UseCoach = Network.Api.aJSON_UCS,
		UseExpTicket = Network.Api.aJSON_UEK,
		UseItem = Network.Api.use_item,
		UseItemFootballerDelSkill = Network.Api.use_item_footballer_del_skill,
		UseItemFootballerGiveSkill = Network.Api.use_item_footballer_give_skill,
		UseItemFootballerStatusReset = Network.Api.use_item_footballer_status_reset,
		UseItemLimitBreak = Network.Api.use_item_limit_break,
		UseRematchCareerMatch = Network.Api.aJSON_URM,
		UseRematchGuildCup = Network.Api.aJSON_URC,
		UseRematchRaidMatch = Network.Api.aJSON_RRM,
		WithdrawFriendshipProposals = Network.Api.aJSON_WFP,
		WithdrawGuildJoinProposals = Network.Api.withdraw_guild_join_proposals,
		WithdrawGuildScoutConditionSetting = Network.Api.withdraw_guild_scout_condition_setting,
	}
}
