/*
 * Searches for users the player might add as friends, sending a search type and value plus an
 * optional count and own nationality. The reply's friend_candidates array is parsed into a new
 * list. That list replaces mFriendCandidates only after every entry has turned out to be a
 * dictionary and has parsed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetFriendCandidates : Message
	{
		private int? m_cnt;

		private int m_type;

		private string m_value;

		private int? m_ownNationality;

		public List<OtherUser> mFriendCandidates { get; private set; }

		public MessageGetFriendCandidates(MessageCallback _callback, int? _cnt, int _type, string _value, int? _own_nationality = null)
			: base(ApiType.GetFriendCandidates, _callback, null)
		{
			m_cnt = _cnt;
			m_type = _type;
			m_value = _value;
			m_ownNationality = _own_nationality;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				// cnt and own_nationality are left out of the request when null, while type and
				// value are always added.
				if (m_cnt.HasValue)
				{
					data.Add("cnt", m_cnt);
				}
				data.Add("type", m_type);
				data.Add("value", m_value);
				if (m_ownNationality.HasValue)
				{
					data.Add("own_nationality", m_ownNationality.Value);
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
			if (!readBasicData(data, "friend_candidates", out List<object> outArray))
			{
				return false;
			}
			// After success mFriendCandidates is never null, because a null array gives an empty
			// list.
			List<OtherUser> list = new List<OtherUser>();
			if (outArray != null)
			{
				foreach (object item in outArray)
				{
					IDictionary dictionary = item as IDictionary;
					if (dictionary == null)
					{
						return false;
					}
					OtherUser result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					list.Add(result);
				}
			}
			mFriendCandidates = list;
			return true;
		}
	}
}
