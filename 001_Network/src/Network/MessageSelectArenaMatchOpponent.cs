/*
 * Requests the data for a chosen arena opponent, identified by league type, ranking schedule ID,
 * opponent type and opponent ID, and reads the cached opponent data from the reply into a new
 * ResponseArenaMatchOpponent. Two specific failure statuses are still parsed as a normal reply.
 * The constructor also hands an error-dialog callback to the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// 選択済みアリーナ対戦相手データ取得メッセージ
    /// </summary>
    public class MessageSelectArenaMatchOpponent : global::SnsFramework.BaseMessage
    {
		/// <summary>
		/// These four request values are public fields and are sent exactly as set.
		/// </summary>
		public int m_LeagueType;
        public int m_ArenaRankingSchedulesId;
        public int m_OpponentType;
        public int m_OpponentId;

		/// <summary>
		/// Replaced by a fresh object on each parse that gets past the status check.
		/// </summary>
		public Arena.Messenger.ResponseArenaMatchOpponent m_ArenaMatchOpponent;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MessageSelectArenaMatchOpponent(CallbackDelegate callback, CallbackErrorDialog callbackErrorDialog, int league_type, int arena_ranking_schedules_id, int opponent_type, int opponent_id)
            : base(MessageTypes.SelectArenaMatchOpponent, callback, callbackErrorDialog)
        {
            m_LeagueType = league_type;
            m_ArenaRankingSchedulesId = arena_ranking_schedules_id;
            m_OpponentType = opponent_type;
            m_OpponentId = opponent_id;
        }

        /// <summary>
        /// パラメーターのセットアップ
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
			url = JSON_GET_PARAM_API_URL;
            
			data = GetApiParam();
			if(data != null)
			{
				// All four keys are always added when the dictionary exists.
				data.Add("league_type", m_LeagueType);
				data.Add("arena_ranking_schedules_id", m_ArenaRankingSchedulesId);
				data.Add("opponent_type", m_OpponentType);
				data.Add("opponent_id", m_OpponentId);
            }

            return true;
        }

        /// <summary>
        /// 受信コンテンツのパース
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                // ARENA_UPDATED_USER_TEAM_SHADOW and ARENA_RANKING_MATCH_EXPIRED_SWITCH_LEAGUE
                // fall through to parsing; any other failure returns false with
                // m_ArenaMatchOpponent left as it was.
                if (statusCode != StatusCode.ARENA_UPDATED_USER_TEAM_SHADOW &&
                    statusCode != StatusCode.ARENA_RANKING_MATCH_EXPIRED_SWITCH_LEAGUE)
                {
                    return false;
                }
            }

			// Created before parsing, so it is non-null once parsing is attempted, even if reading
			// the cached data below fails.
			m_ArenaMatchOpponent = new Arena.Messenger.ResponseArenaMatchOpponent();

			// 対戦情報
			if(!Arena.ArenaUtility.SetCachedOpponentDataFromJson(data, out m_ArenaMatchOpponent.m_CachedOpponentData, "cached_opponent_data")) return false;
			// Reached only when cached_opponent_data was read into m_CachedOpponentData.
			return true;
        }
    }
}
