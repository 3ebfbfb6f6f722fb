/*
 * Requests one league's career standings by league_id. On success it reads the user's league
 * result, the ranking list and the next opponent. Through MatchResultMessage's Read helpers, a
 * missing or null key leaves that field null without failing the parse.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// キャリアのリーグの成績と順位、次の対戦相手.
	/// POST "get_league_stats"
	/// </summary>
	public class MessageCareerLeagueResult : ResponseMessage
	{
		private int m_leagueId;

		// レスポンス
		public UserCareerLeagueResult carrer_league_result;
		public List<LeagueRanking> league_ranking;
		public OtherUser mNextMatchUser;

		public MessageCareerLeagueResult(Handler callback, int league_id)
			: base(Api.aJSON_GLS, callback)
		{
			mMessageKind = MessageKind.CareerLeagueResult;
			m_leagueId = league_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			// A null header ends the send before league_id is added.
			if (data == null)
			{
				return false;
			}
			data.Add("league_id", m_leagueId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return MatchResultMessage.ReadObject(data, "user_career_league_result", out carrer_league_result)
				&& MatchResultMessage.ReadList(data, "league_rankings", out league_ranking)
				&& MatchResultMessage.ReadObject(data, "next_match_user", out mNextMatchUser);
		}
	}
}
