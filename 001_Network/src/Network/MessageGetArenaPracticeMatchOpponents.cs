/*
 * Requests practice opponents for one ranking schedule, limited by a maximum single rarity, a
 * maximum total rarity and a maximum total weight. Only the cached opponent data is read back. The
 * constructor stores the four values, and they are sent unchanged as integers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// アリーナ練習モード対戦相手取得メッセージ（レアリティ・重さの上限で絞る）
	/// </summary>
	public class MessageGetArenaPracticeMatchOpponents : MessageBase
	{
		private int m_arenaRankingSchedulesId;
		private int m_maxRarity;
		private int m_maxTotalRarity;
		private int m_maxTotalWeight;

		public Arena.Messenger.ResponseArenaPracticeMatchOpponents m_ArenaMatchOpponents;

		public MessageGetArenaPracticeMatchOpponents(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog, int arena_ranking_schedules_id, int max_rarity, int max_total_rarity, int max_total_weight)
			: base(Api.get_arena_practice_match_opponents, callback, callbackErrorDialog)
		{
			m_arenaRankingSchedulesId = arena_ranking_schedules_id;
			m_maxRarity = max_rarity;
			m_maxTotalRarity = max_total_rarity;
			m_maxTotalWeight = max_total_weight;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// All four keys are always added. The limits are not checked or clamped here, so zero
			// or negative values go to the server as given.
			data.Add("arena_ranking_schedules_id", m_arenaRankingSchedulesId);
			data.Add("max_rarity", m_maxRarity);
			data.Add("max_total_rarity", m_maxTotalRarity);
			data.Add("max_total_weight", m_maxTotalWeight);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			var opponents = new Arena.Messenger.ResponseArenaPracticeMatchOpponents();
			if (!Arena.ArenaUtility.SetCachedOpponentDataFromJson(data, out opponents.m_cachedOpponentData, "cached_opponent_data")) return false;
			// Set only after the opponent data has parsed, so a failed reply leaves the previous
			// result in place.
			m_ArenaMatchOpponents = opponents;
			return true;
		}
	}
}
