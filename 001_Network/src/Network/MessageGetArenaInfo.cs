/*
 * Fetches the user's arena state, sending only the header data, and maps it into
 * ResponseArenaInfo. The result covers past ranking and entry awards, ranking ids, class, rank,
 * points, entry flags, tickets, match results and cached opponents. Keys are read in order into a
 * local object, and the first read that fails returns false. m_ArenaInfo is set only after the
 * last read succeeds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナ情報取得メッセージ（ランキング、クラス、チケット、対戦相手）
	/// </summary>
	public class MessageGetArenaInfo : MessageBase
	{
		public Arena.Messenger.ResponseArenaInfo m_ArenaInfo;

		public MessageGetArenaInfo(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog, List<string> version_list)
			: base(Api.get_arena_info, callback, callbackErrorDialog, version_list)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			var info = new Arena.Messenger.ResponseArenaInfo();
			// Nested objects go through JsonHelper.TryJsonToObject and plain values through
			// GetData. Both follow the same stop-on-first-failure rule.
			if (!JsonHelper.TryJsonToObject(out info.m_LastRankingAwards, data, "last_ranking_awards")) return false;
			if (!GetData(data, "last_entry_award_ranking_id", out info.m_LastEntryAwardRankingId)) return false;
			if (!JsonHelper.TryJsonToObject(out info.m_LastEntryAwards, data, "last_entry_awards")) return false;
			if (!GetData(data, "current_ranking_id", out info.m_CurrentRankingId)) return false;
			if (!GetData(data, "next_ranking_id", out info.m_NextRankingId)) return false;
			if (!GetData(data, "after_next_ranking_id", out info.m_AfterNextRankingId)) return false;
			if (!GetData(data, "next_ranking_entry_period_flag", out info.m_NextRankingEntryPeriodFlag)) return false;
			if (!GetData(data, "arena_gacha_schedule_id", out info.m_ArenaGachaSheduleId)) return false;
			if (!GetData(data, "class", out info.m_Class)) return false;
			if (!GetData(data, "current_rank", out info.m_CurrentRank)) return false;
			if (!GetData(data, "league_point", out info.m_LeaguePoint)) return false;
			if (!GetData(data, "can_entry_ranking", out info.m_CanEntryRanking)) return false;
			if (!GetData(data, "can_entry_promotion", out info.m_CanEntryPromotion)) return false;
			if (!GetData(data, "arena_ticket", out info.m_ArenaTicket)) return false;
			if (!JsonHelper.TryJsonToObject(out info.m_TodayMatchResult, data, "today_match_result")) return false;
			if (!JsonHelper.TryJsonToObject(out info.m_CurrentClassMatchResult, data, "current_class_match_result")) return false;
			List<object> today_results;
			if (!GetData(data, "current_ranking_today_match_results", out today_results)) return false;
			// A null array leaves m_CurrentRankingTodayMatchResults at whatever ResponseArenaInfo
			// gives it by default.
			if (today_results != null)
			{
				// Each element goes through Convert.ToInt32 whatever numeric type the parser
				// produced, so [2, 0, 1] becomes a List<int> of 2, 0, 1. A value outside int range
				// throws instead of returning false.
				info.m_CurrentRankingTodayMatchResults = today_results.ConvertAll(x => System.Convert.ToInt32(x));
			}
			if (!JsonHelper.TryJsonToObject(out info.m_CurrentRankingMatchResult, data, "current_ranking_match_result")) return false;
			// Opponent data is parsed by ArenaUtility.SetCachedOpponentDataFromJson, which writes
			// straight into the local object's field.
			if (!Arena.ArenaUtility.SetCachedOpponentDataFromJson(data, out info.m_CachedOpponentData, "cached_opponent_data")) return false;
			if (!GetData(data, "scout_badge_count", out info.m_ScoutBadgeCount)) return false;
			m_ArenaInfo = info;
			return true;
		}
	}
}
