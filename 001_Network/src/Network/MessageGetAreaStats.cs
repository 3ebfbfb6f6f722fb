/*
 * Requests one area's career state by sending area_id, then fills the nullable current league id
 * and a list of per-league states from the reply. Reading stops at the first missing or
 * unconvertible entry and returns false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Loads one career area's state: the league the user is entered in (null for none) and the
	/// state of each league of the area.
	/// </summary>
	public class MessageGetAreaStats : Message
	{
		private int m_areaId;

		public int? m_CurrentLeagueID;

		public List<UserCareerLeague> m_LeaguesStatus;

		public MessageGetAreaStats(MessageCallback callback, int area_id, List<string> version_list = null)
			: base(Api.aJSON_GAS, callback, null, version_list)
		{
			m_areaId = area_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			data.Add("area_id", m_areaId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// The out argument writes m_CurrentLeagueID directly, so the field changes even when
			// this read fails.
			if (!readBasicData(data, "current_league_id", out m_CurrentLeagueID))
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "leagues_status", out outArray))
			{
				return false;
			}
			// A null array leaves m_LeaguesStatus unassigned. Otherwise the list is assigned
			// before parsing, so a failing element leaves it holding the items read so far.
			if (outArray != null)
			{
				m_LeaguesStatus = new List<UserCareerLeague>();
				for (int i = 0; i < outArray.Count; i++)
				{
					UserCareerLeague result;
					if (!JsonHelper.FromJson(outArray[i] as IDictionary, out result))
					{
						return false;
					}
					m_LeaguesStatus.Add(result);
				}
			}
			return true;
		}
	}
}
