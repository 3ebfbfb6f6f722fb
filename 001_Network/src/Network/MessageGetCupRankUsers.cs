/*
 * Fetches one page of a cup's ranking. It stores the cup result, the rankings on that page, the
 * total page count, the page returned and an own-rank flag. Optional schedule and phase filters
 * are sent only when set, while page and own_rank are always sent. Reply fields are read in order,
 * and the callback returns false at the first failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupRankUsers : Message
	{
		private int m_cupType;

		private int? m_targetScheduleValue;

		private int? m_targetPhaseId;

		private int m_page;

		private int m_ownRank;

		public CupResult mCupResult;

		public List<CupRanking> mCupRankings;

		public int mRankingTotalPage;

		public int mPage;

		public int mIsOwnRank;

		/// <summary>
		/// page defaults to 1 and ownRank to false. ownRank is stored as 1 or 0, so ownRank true
		/// sends own_rank = 1.
		/// </summary>
		public MessageGetCupRankUsers(MessageCallback callback, int cup_type, int? target_schedule_value, int? target_phase_id, int page = 1, bool ownRank = false)
			: base(ApiType.GetCupRankUsers, callback, null)
		{
			m_cupType = cup_type;
			m_targetScheduleValue = target_schedule_value;
			m_targetPhaseId = target_phase_id;
			m_page = page;
			m_ownRank = (ownRank ? 1 : 0);
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("cup_type", m_cupType);
				if (m_targetScheduleValue.HasValue)
				{
					data.Add("target_schedule_value", m_targetScheduleValue.Value);
				}
				if (m_targetPhaseId.HasValue)
				{
					data.Add("target_phase_id", m_targetPhaseId.Value);
				}
				data.Add("page", m_page);
				data.Add("own_rank", m_ownRank);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mCupResult, "cup_result"))
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "cup_rankings", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mCupRankings = new List<CupRanking>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					CupRanking result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mCupRankings.Add(result);
				}
			}
			if (!readBasicData(data, "ranking_total_page", out mRankingTotalPage))
			{
				return false;
			}
			// mPage comes from the reply and is kept apart from the requested m_page.
			if (!readBasicData(data, "page", out mPage))
			{
				return false;
			}
			if (!readBasicData(data, "is_own_rank", out mIsOwnRank))
			{
				return false;
			}
			return true;
		}
	}
}
