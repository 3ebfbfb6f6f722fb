using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Ends a scout draw without retrying it; the answer holds the draw's results as they stay and the
	/// user's gachas, tickets, teams and footballers after it.
	/// </summary>
	public class MessageCancelRetryGacha : MessageBase
	{
		private string m_transactionKey;
		private int m_gachaId;

		public List<GachaResult> mGachaResults;
		public List<UserGacha> mUserGachas;
		public List<UserTicket> mUserTickets;
		public List<TeamData> mUserTeams;
		public List<OwnedFootballerData> mUserFootballers;

		public MessageCancelRetryGacha(Callback callback, string transactionKey, int gachaId)
			: base(Api.cancel_retry_gacha, callback)
		{
			m_transactionKey = transactionKey;
			m_gachaId = gachaId;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("transaction_key", m_transactionKey);
			data.Add("gacha_id", m_gachaId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return JsonList.Read(data, "gacha_results", out mGachaResults)
				&& JsonList.Read(data, "user_gachas", out mUserGachas)
				&& JsonList.Read(data, "user_tickets", out mUserTickets)
				&& JsonList.Read(data, "user_teams", out mUserTeams)
				&& JsonList.Read(data, "user_footballers", out mUserFootballers);
		}
	}
}
