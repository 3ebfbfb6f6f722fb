/*
 * Requests career raid results, filtered by optional user, area and league ids and paged by an
 * optional limit and offset. It then parses the result list and a total count. Any constructor
 * argument passed as null is omitted from the request rather than sent as null.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserCareerRaidResults : EntryMessageBase
	{
		/// <summary>
		/// All five values are nullable so callers can combine any subset. For example, user_id 12
		/// and limit 10 with everything else null sends only "user_id" and "limit".
		/// </summary>
		private int?												m_userId;
		private int?												m_careerAreaId;
		private int?												m_careerLeagueId;
		private int?												m_limit;
		private int?												m_offset;
		public List<UserCareerRaidResult>						mUserCareerRaidResults;
		public int													mTotalCount;

		public MessageGetUserCareerRaidResults(CallbackDelegate callback, int? user_id, int? career_area_id, int? career_league_id, int? limit, int? offset) : base(CommandDefine.GET_USER_CAREER_RAID_RESULTS, callback)
		{
			m_userId			= user_id;
			m_careerAreaId		= career_area_id;
			m_careerLeagueId	= career_league_id;
			m_limit				= limit;
			m_offset			= offset;
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			if(data != null)
			{
				if (m_userId.HasValue) data.Add("user_id", m_userId.Value);

				if (m_careerAreaId.HasValue) data.Add("career_area_id", m_careerAreaId.Value);

				if (m_careerLeagueId.HasValue) data.Add("career_league_id", m_careerLeagueId.Value);

				if (m_limit.HasValue) data.Add("limit", m_limit.Value);

				if (m_offset.HasValue) data.Add("offset", m_offset.Value);
			}
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<object> objs = null;
			if (GetList(data, "user_career_raid_results", out objs) == false) return false;
			if (objs != null)
			{
				// The list is created only when the reply carries one. Otherwise it keeps its
				// prior value, which is null before the first reply.
				mUserCareerRaidResults = new List<UserCareerRaidResult>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					UserCareerRaidResult userCareerRaidResult;
					if (JsonHelper.FromJson(dataIn, out userCareerRaidResult) == false) return false;
					mUserCareerRaidResults.Add(userCareerRaidResult);
				}
			}
			// total_count is required and is read after the list, so its absence fails the reply
			// even when the list parsed.
			if (GetData(data, "total_count", out mTotalCount) == false) return false;

			return true;
		}
	}
}
