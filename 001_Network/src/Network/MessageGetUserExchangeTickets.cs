/*
 * Requests the user's exchange tickets and item stacks with no parameters. It parses two
 * independent lists from the reply, tickets first.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserExchangeTickets : EntryMessageBase
	{
		public List<UserExchangeTickets>		mUserExchangeTickets;
		public List<UserItemStack>				mUserItemStacks;

		public MessageGetUserExchangeTickets(CallbackDelegate callback) : base(CommandDefine.GET_USER_EXCHANGE_TICKETS, callback)
		{
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<object> objs = null;
			// Each list is rebuilt only when the reply carries it, so an absent list keeps its
			// previous contents.
			if (GetList(data, "user_exchange_tickets", out objs) == false) return false;
			if (objs != null)
			{
				mUserExchangeTickets = new List<UserExchangeTickets>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					UserExchangeTickets userExchangeTickets;
					if (JsonHelper.FromJson<UserExchangeTickets>(dataIn, out userExchangeTickets) == false) return false;
					mUserExchangeTickets.Add(userExchangeTickets);
				}
			}
			// Item stacks are read only after every ticket entry has parsed. A bad ticket entry
			// returns before this point, leaving mUserItemStacks unchanged.
			objs = null;
			if (GetList(data, "user_item_stacks", out objs) == false) return false;
			if (objs != null)
			{
				mUserItemStacks = new List<UserItemStack>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					UserItemStack userItemStack;
					// A single entry that fails to parse rejects the reply and leaves this list
					// partly filled.
					if (JsonHelper.FromJson<UserItemStack>(dataIn, out userItemStack) == false) return false;
					mUserItemStacks.Add(userItemStack);
				}
			}
			return true;
		}
	}
}
