/*
 * Sends an exchange ticket id and a num and, on success, reads five lists from the reply in a
 * fixed order. The constructor stores both values, SendContent sends them, and
 * CallbackNetworkContent fills the public lists.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Exchanges tickets for an item; the answer holds the tickets left, what was received and the
	/// user's items, footballers and teams after it.
	/// </summary>
	public class MessageExchangeTicketItem : MessageBase
	{
		private int m_exchangeTicketId;
		private int m_num;

		public List<UserExchangeTickets> mUserExchangeTickets;
		public List<ExchangeResult> mExchangeResults;
		public List<UserItemStack> mUserItemStacks;
		public List<OwnedFootballerData> mUserFootballers;
		public List<TeamData> mUserTeams;

		public MessageExchangeTicketItem(CallbackDelegate callback, int exchangeTicketId, int num)
			: base(Api.exchange_ticket_item, callback)
		{
			m_exchangeTicketId = exchangeTicketId;
			m_num = num;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// Unlike the other requests here, the address comes from UriSSL and the starting
			// dictionary from CreateSendDataDictionary, rather than from GetURL and GetHeaderData.
			url = UriSSL;
			data = CreateSendDataDictionary();
			data.Add("exchange_ticket_id", m_exchangeTicketId);
			data.Add("num", m_num);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// Each read runs only if the one before it returned true, so a failure on
			// user_item_stacks leaves the footballer and team lists unread.
			return JsonList.Read(data, "user_exchange_tickets", out mUserExchangeTickets)
				&& JsonList.Read(data, "exchange_results", out mExchangeResults)
				&& JsonList.Read(data, "user_item_stacks", out mUserItemStacks)
				&& JsonList.Read(data, "user_footballers", out mUserFootballers)
				&& JsonList.Read(data, "user_teams", out mUserTeams);
		}
	}
}
