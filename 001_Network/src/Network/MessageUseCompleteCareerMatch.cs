/*
 * Completes a career match from the result screen. The constructor keeps the transaction key,
 * league, opponent type and both scores. SendContent posts them to the host given by HOST_NAME,
 * and CallbackNetworkContent fills the public fields from the reply. Each public field is named
 * for what the result screen reads, not for its reply key, so the trailing comments give the key
 * each one holds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 結果画面の「次へ」でキャリアの試合を完了する. スコアを送り、
	/// 応答でリーグの成績と順位、次の対戦相手、報酬、ドロップ、新しい選手とチームを受け取る.
	/// 応答の値は結果画面(ResultWindowManager)の読む名前で持つ.
	/// </summary>
	public class MessageUseCompleteCareerMatch : A.ap
	{
		private string m_transactionKey;
		private int m_leagueId;
		private int m_opponentType;
		private int m_userScore;
		private int m_opponentScore;

		// レスポンス
		public int mLeagueResultId;
		public UserCareerLeagueResult mVictoryFlag;			// user_career_league_result
		public List<LeagueRanking> mLeagueProgress;			// league_rankings
		public OtherUser mRewardPending;					// next_match_user
		public List<ResultCareerAward> mMatchType;			// result_league_awards
		public List<ResultCareerAward> mRouteId;			// result_area_awards
		public UserCareerRaidResult mUriLogo;				// appear_raid
		public GetItem mResultDropItems;
		public List<OwnedFootballerData> new_owned_footballers;
		public List<TeamData> mLeagueTeamId;				// user_teams

		/// <summary>
		/// The endpoint comes from MessageType.MESSAGE_COMPLETE_CAREER_MATCH rather than directly
		/// from Api.
		/// </summary>
		public MessageUseCompleteCareerMatch(A.ap.Callback callback, string transaction_key, int league_id, int opponent_type, int user_score, int opponent_score)
			: base(MessageType.MESSAGE_COMPLETE_CAREER_MATCH, callback)
		{
			m_transactionKey = transaction_key;
			m_leagueId = league_id;
			m_opponentType = opponent_type;
			m_userScore = user_score;
			m_opponentScore = opponent_score;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			// The five keys are only added when header data exists.
			if (data != null)
			{
				data.Add("transaction_key", m_transactionKey);
				data.Add("league_id", m_leagueId);
				data.Add("opponent_type", m_opponentType);
				data.Add("user_score", m_userScore);
				data.Add("opponent_score", m_opponentScore);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// The reads run in order and stop at the first failure. A missing key such as
			// next_match_user leaves every later field, down to mLeagueTeamId, at its default, and
			// the whole reply counts as failed.
			return GetData(data, "league_result_id", out mLeagueResultId)
				&& MatchResultMessage.ReadObject(data, "user_career_league_result", out mVictoryFlag)
				&& MatchResultMessage.ReadList(data, "league_rankings", out mLeagueProgress)
				&& MatchResultMessage.ReadObject(data, "next_match_user", out mRewardPending)
				&& MatchResultMessage.ReadList(data, "result_league_awards", out mMatchType)
				&& MatchResultMessage.ReadList(data, "result_area_awards", out mRouteId)
				&& MatchResultMessage.ReadObject(data, "appear_raid", out mUriLogo)
				&& MatchResultMessage.ReadObject(data, "result_drop_items", out mResultDropItems)
				&& MatchResultMessage.ReadList(data, "new_owned_footballers", out new_owned_footballers)
				&& MatchResultMessage.ReadList(data, "user_teams", out mLeagueTeamId);
		}
	}
}
