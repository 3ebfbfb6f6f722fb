/*
 * Requests a cup match opponent and stores the opponent, the other result and a transaction key
 * from the reply. cup_type is always sent, and target_schedule_value and target_phase_id only when
 * set. The reply is read in the order opponent, other_result, transaction_key, and the first
 * failed read makes the callback return false.
 */
using System.Collections;

namespace Network
{
	public class MessageGetCupMatchOpponent : Message
	{
		private int m_cupType;

		private int? m_targetScheduleValue;

		private int? m_targetPhaseId;

		public Opponent mOpponent;

		public OtherResult mOtherResult;

		/// <summary>
		/// Filled only after both opponent and other_result have parsed.
		/// </summary>
		public string mTransactionKey;

		public MessageGetCupMatchOpponent(MessageCallback callback, int cup_type, int? target_schedule_value, int? target_phase_id)
			: base(ApiType.GetCupMatchOpponent, callback, null)
		{
			m_cupType = cup_type;
			m_targetScheduleValue = target_schedule_value;
			m_targetPhaseId = target_phase_id;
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
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mOpponent, "opponent"))
			{
				return false;
			}
			if (!JsonHelper.FromJson(data, out mOtherResult, "other_result"))
			{
				return false;
			}
			if (!readBasicData(data, "transaction_key", out mTransactionKey))
			{
				return false;
			}
			return true;
		}
	}
}
