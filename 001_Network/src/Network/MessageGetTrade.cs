/*
 * Fetches trade state, optionally for a specific other user. The response is parsed in order:
 * trade, friends, trade notification, the user's footballers keyed by long id, then item stacks.
 * Parsing stops at the first failure, leaving later fields unchanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
//	トレードリスト取得
public class MessageGetTrade : MessageBase
{
	////////////////////////////////

	private int? m_targetUserId;
	public Trade mTrade;
	public List<Friend> mFriends;
	public TradeNotify mTradeNotify;
	public Dictionary<long, OwnedFootballerData>	mUserFootballers;
	public List<UserItemStack>	mUserItemStacks;

	////////////////////////////////
	public
	MessageGetTrade(Callback callback, int? targetUserId = null)
	: base (Command.get_trade, callback) {
		// Null means no target user is sent.
		m_targetUserId = targetUserId;
	}


	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();
		if (data != null) {
			// The id is added only when set, so a null target sends the request with no
			// target_user_id key.
			if (m_targetUserId != null) {
				data.Add ("target_user_id", m_targetUserId.Value);
			}
		}
		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		if(!success)	return false;

		// The trade object is required. If it is missing, none of the other fields are touched.
		if (!JsonHelper.FromJson<Trade>(data, out mTrade, "trade"))	return false;

		List<object> list = null;

		if (!getDictValueCollection(data, "friends", out list)) return false;
		if(list != null)
		{
			mFriends = new List<Friend>();
			for (int i = 0; i < list.Count; ++i)
			{
				IDictionary idic = list[i] as IDictionary;

				Friend result = null;
				if(!JsonHelper.FromJson<Friend>(idic, out result))	return false;
				mFriends.Add(result);
			}
		}

		if (!JsonHelper.FromJson<TradeNotify>(data, out mTradeNotify, "trade_notify")) return false;

		// Footballers go through a dedicated helper into a dictionary instead of the per-element
		// loop used for the other lists.
		if (!getFootballers(data, out mUserFootballers))	return false;

		list = null;

		if(!getDictValueCollection(data, "user_item_stacks", out list))	return false;
		if(list != null)
		{
            // Rebuilt on each callback; a null list from the server leaves the previous value.
            mUserItemStacks = new List<UserItemStack>();
            for (int i = 0; i < list.Count; ++i)
            {
				IDictionary idic = list[i] as IDictionary;

				UserItemStack result = null;
				if(!JsonHelper.FromJson<UserItemStack>(idic, out result))	return false;
				mUserItemStacks.Add(result);
			}
		}
		return true;
	}
}
}
