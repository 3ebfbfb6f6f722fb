/*
 * Requests the state of one league by league_id and reads the user's league result, the ranking
 * table and the next opponent, in that order. Parsing writes straight into the public fields. A
 * failure partway therefore leaves the earlier fields updated and the later ones untouched.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Loads the state of the league the user is entered in: the user's result, the league table
	/// and the next opponent.
	/// </summary>
	public class MessageGetLeagueStats : Message
	{
		public int m_LeagueId;

		public UserCareerLeagueResult mUserCareerLeagueResult;

		public List<LeagueRanking> mLeagueRankings;

		public OtherUser mNextMatchUser;

		public MessageGetLeagueStats(MessageCallback callback, int league_id, List<string> version_list = null)
			: base(Api.aJSON_GLS, callback, null, version_list)
		{
			m_LeagueId = league_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			data.Add("league_id", m_LeagueId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mUserCareerLeagueResult, "user_career_league_result"))
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "league_rankings", out outArray))
			{
				return false;
			}
			// A null rankings array leaves mLeagueRankings unassigned rather than empty.
			if (outArray != null)
			{
				mLeagueRankings = new List<LeagueRanking>();
				for (int i = 0; i < outArray.Count; i++)
				{
					LeagueRanking ranking;
					if (!JsonHelper.FromJson(outArray[i] as IDictionary, out ranking))
					{
						return false;
					}
					mLeagueRankings.Add(ranking);
				}
			}
			// The method's result is the success of this last read, since every earlier failure
			// has already returned.
			return JsonHelper.FromJson(data, out mNextMatchUser, "next_match_user");
		}
	}
}
