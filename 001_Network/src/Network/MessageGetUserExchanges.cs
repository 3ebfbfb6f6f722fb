/*
 * Requests the user's medal exchange entries and item stacks, then parses both lists from the
 * reply, medals first.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ユーザー交換所（メダル）取得
	public class MessageGetUserExchanges : EntryMessageBase
	{
		public List<UserExchangeMedal>				mUserExchangeMedals;
		public List<UserItemStack>					mUserItemStacks;

		public MessageGetUserExchanges(CallbackDelegate callback) :
			base(CommandDefine.GET_USER_EXCHANGES, callback)
		{
		}

		protected override bool		SendContent(ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<object> objs = null;
			if (GetList(data, "user_exchange_medals", out objs) == false) return false;
			if (objs != null)
			{
				// The medal list is replaced only when the reply carries one. Otherwise the field
				// keeps what it held, which is null before the first reply.
				mUserExchangeMedals = new List<UserExchangeMedal>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					UserExchangeMedal userExchangeMedal;
					if (JsonHelper.FromJson<UserExchangeMedal>(dataIn, out userExchangeMedal) == false) return false;
					mUserExchangeMedals.Add(userExchangeMedal);
				}
			}
			// Item stacks are read only after every medal entry has parsed. An earlier failure
			// returns false and leaves mUserItemStacks as it was.
			objs = null;
			if (GetList(data, "user_item_stacks", out objs) == false) return false;
			if (objs != null)
			{
				mUserItemStacks = new List<UserItemStack>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					UserItemStack userItemStack;
					// Any failed entry stops parsing, so this list can be left partly filled.
					if (JsonHelper.FromJson<UserItemStack>(dataIn, out userItemStack) == false) return false;
					mUserItemStacks.Add(userItemStack);
				}
			}
			return true;
		}
	}
}
