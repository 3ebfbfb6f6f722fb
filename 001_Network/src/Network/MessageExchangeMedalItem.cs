using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Exchanges medals for an item of the medal trade; the answer holds the exchanges left, what
	/// was received and the user's items, footballers and teams after it.
	/// </summary>
	public class MessageExchangeMedalItem : MessageBase
	{
		private int m_exchangeMedalId;
		private int m_num;

		public List<UserExchangeMedal> mUserExchangeMedals;
		public List<ExchangeResult> mExchangeResults;
		public List<UserItemStack> mUserItemStacks;
		public List<OwnedFootballerData> mUserFootballers;
		public List<TeamData> mUserTeams;

		public MessageExchangeMedalItem(CallbackDelegate callback, int exchangeMedalId, int num)
			: base(Api.exchange_medal_item, callback)
		{
			m_exchangeMedalId = exchangeMedalId;
			m_num = num;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("exchange_medal_id", m_exchangeMedalId);
			data.Add("num", m_num);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return JsonList.Read(data, "user_exchange_medals", out mUserExchangeMedals)
				&& JsonList.Read(data, "exchange_results", out mExchangeResults)
				&& JsonList.Read(data, "user_item_stacks", out mUserItemStacks)
				&& JsonList.Read(data, "user_footballers", out mUserFootballers)
				&& JsonList.Read(data, "user_teams", out mUserTeams);
		}
	}
}
