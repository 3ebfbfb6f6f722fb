/*
 * Fetches the player's friends from a social network. The network id, access token, filter, sort
 * and paging values are passed in through the constructor, stored, and all sent every time. The
 * response fills the total count, the registered friend count, the friend list and the friend
 * awards, read in that order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
//	Facebookフレンド取得
public class MessageGetSocialFriendShips : MessageBase
{
	////////////////////////////////

	private int m_snsId;
	private string m_accsesstoken;
	private int m_filter_type;
	private int m_filter_value;
	private int m_sort_type;
	private int m_sort_value;
	private int m_offset;
	private int m_limit;

	/// <summary>
	/// Filled from the server's total_count key.
	/// </summary>
	public int m_SnsFriendsMax;
	/// <summary>
	/// Filled from the server's is_sns_friend_count key.
	/// </summary>
	public int m_SnsFriendsRegister;
	public List<SnsFriend> m_SnsFriends { get; private set; }
	public List<SnsFriendAward>	m_SnsAwards { get; private set; }

	////////////////////////////////
	public
	MessageGetSocialFriendShips(Callback callback, int snsId, string accsesstoken, int filter_type, int filter_value, int sort_type, int sort_value, int offset, int limit)
			: base (Command.get_social_friend_ships, callback) {
		m_snsId = snsId;
		m_accsesstoken = accsesstoken;
		m_filter_type = filter_type;
		m_filter_value = filter_value;
		m_sort_type = sort_type;
		m_sort_value = sort_value;
		m_offset = offset;
		m_limit = limit;
	}


	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateUrl(HOST_NAME);
		data = CreateGetDictionary();
		if (data != null) {

			// The network id is sent under the key sns_type.
			data.Add("sns_type", this.m_snsId);
			data.Add("access_token", this.m_accsesstoken);
			data.Add("filter_type", this.m_filter_type);
			data.Add("filter_value", this.m_filter_value);
			data.Add("sort_type", this.m_sort_type);
			data.Add("sort_value", this.m_sort_value);
			data.Add("offset", this.m_offset);
			// offset and limit are passed through without checks, so paging is entirely up to the
			// caller's values.
			data.Add("limit", this.m_limit);
		}
		return true;
	}
	
	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		if(!success)	return false;

		// Both counts must be present before the friend list is parsed.
		if(!getDictValue(data, "total_count", out this.m_SnsFriendsMax))	return false;
		if(!getDictValue(data, "is_sns_friend_count", out this.m_SnsFriendsRegister))	return false;
		
		List<object> list = null;

		if(!getDictValueCollection(data, "sns_friends", out list))	return false;
		if(list != null)
		{
			this.m_SnsFriends = new List<SnsFriend>();
			for (int i = 0; i < list.Count; ++i)
			{
				IDictionary idic = list[i] as IDictionary;
				
				SnsFriend result = null;
				// One friend entry that fails to convert aborts the callback. Friends already
				// added stay in the list.
				if(!JsonHelper.FromJson<SnsFriend>(idic, out result))	return false;
				this.m_SnsFriends.Add(result);
			}
		}
		// The out parameter overwrites the earlier list. A null award list leaves m_SnsAwards
		// unchanged.
		if(!getDictValueCollection(data, "sns_friend_award", out list))	return false;

		if(list != null)
		{
			this.m_SnsAwards = new List<SnsFriendAward>();
			for (int i = 0; i < list.Count; ++i)
			{
				IDictionary idic = list[i] as IDictionary;
				
				SnsFriendAward result = null;
				if(!JsonHelper.FromJson<SnsFriendAward>(idic, out result))	return false;
				this.m_SnsAwards.Add(result);
			}
		}
		return true;
	}
}
}
