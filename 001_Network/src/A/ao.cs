namespace A
{
	/// <summary>
	/// The endpoints by number: each value is the Network.Api member at that position, named by
	/// its number or by its endpoint.
	/// </summary>
	public enum ao
	{
		_6 = 6,
		_7 = 7,
		_20 = 20,
		_69 = 69,
		_70 = 70,
		_77 = 77,
		_78 = 78,
		_168 = 168,
		_194 = 194,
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
