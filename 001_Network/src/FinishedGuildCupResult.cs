/*
 * A finished guild cup result: the schedule id, guild and in-guild rankings, and separate guild,
 * individual and join award lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class FinishedGuildCupResult
{
	public int guild_cup_schedule_id;
	public int ranking_guild_id;
	public int guild_ranking;
	public int in_guild_ranking;
	public List<AwardGuildItem> guild_award_items;
	public List<AwardItem> individual_award_items;
	public List<AwardItem> join_award_items;
}
