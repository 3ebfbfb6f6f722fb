/*
 * Guild cup result data: guild totals and rankings plus a member list, with two comparers for
 * ordering members. One orders by in_guild_ranking ascending with unranked members last. The other
 * orders by the member's played_at time, most recent first. Both comparers put null entries last.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

//共通データクラス
[JsonSerializable]
public class GuildCupMember
{
	public OtherUser user;
	public int? week_max_point;
	public int? week_max_get_day;
	public int? total_max_get_point;
	public int? in_guild_ranking;
}
//ギルド内集計対人戦参加者データ集計順ソート（in_guild_rankingで比較）
public class GuildCupMemberToSortAtInGuildRanking : IComparer<GuildCupMember>
{
	public GuildCupMemberToSortAtInGuildRanking(){}
	
	public int Compare(GuildCupMember a, GuildCupMember b)
	{
		//null判定
		if (a == null && b == null) return 0;
		if (a != null && b == null) return -1;
		if (a == null && b != null) return 1;

		//ランキング無し(nullまたは0)は後ろ
		if ((a.in_guild_ranking == null || a.in_guild_ranking == 0) && (b.in_guild_ranking == null || b.in_guild_ranking == 0)) return 0;
		// Null and 0 both count as unranked and tie with each other. Example: rankings 3, null, 1
		// and 0 sort as 1, 3, then the null and 0 entries in either order.
		if (a.in_guild_ranking != null && (b.in_guild_ranking == null || b.in_guild_ranking == 0)) return -1;
		if ((a.in_guild_ranking == null || a.in_guild_ranking == 0) && b.in_guild_ranking != null) return 1;

		//ランキング
		if (a.in_guild_ranking != null && b.in_guild_ranking != null && a.in_guild_ranking > b.in_guild_ranking)
			return 1;
		if (a.in_guild_ranking != null && b.in_guild_ranking != null && a.in_guild_ranking < b.in_guild_ranking) 
			return -1;

		return 0;
	}
}
//ギルド内集計対人戦参加者データ集計順ソート（played_atタイムスタンプで比較）
public class GuildCupMemberToSortAtPlayed : IComparer<GuildCupMember>
{
	public GuildCupMemberToSortAtPlayed(){}
	
	public int Compare(GuildCupMember a, GuildCupMember b)
	{
		//null判定
		if (a == null && b == null) return 0;
		if (a != null && b == null) return -1;
		if (a == null && b != null) return 1;

		if (a.user == null && b.user == null) return 0;
		if (a.user != null && b.user == null) return -1;
		if (a.user == null && b.user != null) return 1;
		
		//最近ログインしていた順
		DateTime dtA = DateTime.Parse(a.user.played_at);
		// DateTime.Parse throws on a null or unparseable played_at, so every member with a user
		// needs a valid played_at before sorting.
		DateTime dtB = DateTime.Parse(b.user.played_at);

		if (dtA < dtB) return 1;
		if (dtA > dtB) return -1;
		
		return 0;
	}
}

[JsonSerializable]
public class GuildCupResult
{
	public int master_user_id;
	public string master_club_name;
	public string master_short_club_name;
	public int master_nationality_id;
	public int? participants;
	public int? guild_ranking;
	public int? total_guild_get_point;
	public List<GuildCupMember> guild_cup_members;
}
