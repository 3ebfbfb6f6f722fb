/*
 * Fetches the user's result for one cup and schedule value, sending cup_type and
 * target_schedule_value, and stores the reply's current_cup_result in mCurrentCupResult.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupInfo : Message
	{
		private int m_cupType;

		private int m_targetScheduleValue;

		public CupResult mCurrentCupResult;

		/// <summary>
		/// Both arguments are required here, unlike the nullable filters of the other cup messages,
		/// and version_list is passed straight to the base constructor.
		/// </summary>
		public MessageGetCupInfo(MessageCallback callback, int cup_type, int target_schedule_value, List<string> version_list = null)
			: base(ApiType.GetCupInfo, callback, null, version_list)
		{
			m_cupType = cup_type;
			m_targetScheduleValue = target_schedule_value;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("cup_type", m_cupType);
				data.Add("target_schedule_value", m_targetScheduleValue);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mCurrentCupResult, "current_cup_result"))
			{
				return false;
			}
			return true;
		}
	}
}
