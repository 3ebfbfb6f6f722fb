/*
 * Asks for arena opponents for one league type and ranking schedule, and reads back the remaining
 * arena tickets and the cached opponent data. The result is filled locally and stored in
 * m_ArenaMatchOpponents only when both reads succeed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナ対戦相手取得メッセージ
	/// </summary>
	public class MessageGetArenaMatchOpponents : MessageBase
	{
		private int m_leagueType;
		private int m_arenaRankingSchedulesId;

		public Arena.Messenger.ResponseArenaMatchOpponents m_ArenaMatchOpponents;

		public MessageGetArenaMatchOpponents(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog, int league_type, int arena_ranking_schedules_id)
			: base(Api.get_arena_match_opponents, callback, callbackErrorDialog)
		{
			m_leagueType = league_type;
			m_arenaRankingSchedulesId = arena_ranking_schedules_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// Both ids are always sent; this request has no optional key.
			data.Add("league_type", m_leagueType);
			data.Add("arena_ranking_schedules_id", m_arenaRankingSchedulesId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			var opponents = new Arena.Messenger.ResponseArenaMatchOpponents();
			// The ticket count is read first, so a missing arena_ticket stops parsing before the
			// opponent data is touched.
			if (!GetData(data, "arena_ticket", out opponents.m_ArenaTicket)) return false;
			if (!Arena.ArenaUtility.SetCachedOpponentDataFromJson(data, out opponents.m_CachedOpponentData, "cached_opponent_data")) return false;
			m_ArenaMatchOpponents = opponents;
			return true;
		}
	}
}
