/*
 * Gives up a career league match by sending the transaction key, league id, give-up kind and both
 * scores. The reply supplies the opponent's footballer ids, user data, league result and rankings,
 * next opponent, league and area awards, and any raid that appeared. The constructor tags the
 * message with MessageKind.GiveUpCareerMatch so the response can be dispatched by kind. Response
 * values are written directly into the public fields as they are read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// キャリアの試合放棄. その時点のスコアで試合を記録する.
	/// 応答で対戦相手の選手、ユーザー、リーグの成績と順位、次の対戦相手、報酬を受け取る.
	/// POST "save_dummy_career_match"
	/// </summary>
	public class MessageGiveUpCareerMatch : ResponseMessage
	{
		private string m_transactionKey;
		private int m_leagueId;
		private int m_giveUpKind;
		private int m_userScore;
		private int m_opponentScore;

		// レスポンス
		public List<long> mOpponentOwnedFootballerIDs;
		public UserData mUserData;
		public UserCareerLeagueResult mUserCareerLeagueResult;
		public List<LeagueRanking> mLeagueRankings;
		public OtherUser mNextMatchUser;
		public List<ResultCareerAward> mResultLeagueAwards;
		public List<ResultCareerAward> mResultAreaAwards;
		public UserCareerRaidResult mAppearRaid;

		public MessageGiveUpCareerMatch(Handler callback, string transaction_key, int league_id, int give_up_kind, int user_score, int opponent_score)
			: base(Api.aJSON_SRD, callback)
		{
			mMessageKind = MessageKind.GiveUpCareerMatch;
			m_transactionKey = transaction_key;
			m_leagueId = league_id;
			m_giveUpKind = give_up_kind;
			m_userScore = user_score;
			m_opponentScore = opponent_score;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// A null header dictionary ends the send with false before any key is added.
			if (data == null)
			{
				return false;
			}
			data.Add("transaction_key", m_transactionKey);
			data.Add("league_id", m_leagueId);
			data.Add("give_up_kind", m_giveUpKind);
			data.Add("user_score", m_userScore);
			data.Add("opponent_score", m_opponentScore);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// The && chain stops at the first read that returns false. Fields before that key are
			// already updated, while the ones after it keep their previous values.
			return MatchResultMessage.ReadLongList(data, "opponent_owned_footballer_ids", out mOpponentOwnedFootballerIDs)
				&& MatchResultMessage.ReadObject(data, "user_data", out mUserData)
				&& MatchResultMessage.ReadObject(data, "user_career_league_result", out mUserCareerLeagueResult)
				&& MatchResultMessage.ReadList(data, "league_rankings", out mLeagueRankings)
				&& MatchResultMessage.ReadObject(data, "next_match_user", out mNextMatchUser)
				&& MatchResultMessage.ReadList(data, "result_league_awards", out mResultLeagueAwards)
				&& MatchResultMessage.ReadList(data, "result_area_awards", out mResultAreaAwards)
				&& MatchResultMessage.ReadObject(data, "appear_raid", out mAppearRaid);
		}
	}
}
