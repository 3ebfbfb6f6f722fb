/*
 * Asks for the helpers available in a cup and stores them in mHelpers. The request always carries
 * cup_type and transaction_key, and adds target_schedule_value, target_phase_id and limit only
 * when they have a value. While parsing, any helper whose user language differs from the local
 * user's language has its footballer display names cleared before it is kept.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetCupHelpers : Message
	{
		private int m_cupType;

		private int? m_targetScheduleValue;

		private int? m_targetPhaseId;

		private int? m_limit;

		private string m_transactionkey;

		public List<CupHelper> mHelpers;

		public MessageGetCupHelpers(MessageCallback callback, int cup_type, int? target_schedule_value, int? target_phase_id, int? limit, string transaction_key)
			: base(ApiType.GetCupHelpers, callback, null)
		{
			m_cupType = cup_type;
			m_targetScheduleValue = target_schedule_value;
			m_targetPhaseId = target_phase_id;
			m_limit = limit;
			m_transactionkey = transaction_key;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("cup_type", m_cupType);
				// Unset nullable filters are left out of the request rather than sent as null.
				if (m_targetScheduleValue.HasValue)
				{
					data.Add("target_schedule_value", m_targetScheduleValue.Value);
				}
				if (m_targetPhaseId.HasValue)
				{
					data.Add("target_phase_id", m_targetPhaseId.Value);
				}
				if (m_limit.HasValue)
				{
					data.Add("limit", m_limit.Value);
				}
				data.Add("transaction_key", m_transactionkey);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			List<object> outArray = null;
			if (!readBasicData(data, "helpers", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mHelpers = new List<CupHelper>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					CupHelper result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					// Compares the helper's language_id with
					// GameStateManager.mUserData.mValue.language_id. For example, local 1 and
					// helper 2 clears both other_user_footballer_name fields, while equal ids keep
					// them. A helper with no other_user is kept unchanged.
					if (result != null && result.other_user != null && result.other_user.language_id != GameStateManager.mUserData.mValue.language_id)
					{
						if (result.other_user.helper_user_footballer != null)
						{
							result.other_user.helper_user_footballer.other_user_footballer_name = null;
						}
						if (result.user_footballer != null)
						{
							result.user_footballer.other_user_footballer_name = null;
						}
					}
					mHelpers.Add(result);
				}
			}
			return true;
		}
	}
}
