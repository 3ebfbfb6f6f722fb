/*
 * Loads the user's friendship lists: current friends, users being invited and users who sent
 * invitations. filter_type and filter_value narrow the request, and each is sent only when
 * supplied. CallbackNetworkContent parses friends, inviting and invited in that order. It returns
 * false at the first array or entry that fails, so lists already parsed stay set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetFriendships : Message
	{
		private int? m_filterType;

		private string m_filterValue;

		public List<Friend> mFriends { get; private set; }

		public List<Friend> mInviting { get; private set; }

		public List<Friend> mInvited { get; private set; }

		/// <summary>
		/// Both filters default to null, so the plain form sends neither filter key.
		/// </summary>
		public MessageGetFriendships(MessageCallback _callback, int? filterType = null, string filterValue = null)
			: base(ApiType.GetFriendships, _callback, null)
		{
			m_filterType = filterType;
			m_filterValue = filterValue;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				if (m_filterType.HasValue)
				{
					data.Add("filter_type", m_filterType);
				}
				if (m_filterValue != null)
				{
					data.Add("filter_value", m_filterValue);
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
			List<object> outArray = null;
			if (!readBasicData(data, "friends", out outArray))
			{
				return false;
			}
			// Each of the three lists is replaced only when its array is non-null; otherwise it
			// keeps its previous value, which is null on a fresh message.
			if (outArray != null)
			{
				mFriends = new List<Friend>();
				for (int i = 0; i < outArray.Count; i++)
				{
					IDictionary dictionary = outArray[i] as IDictionary;
					Friend result;
					// One malformed entry fails the whole callback, and entries already added stay
					// in mFriends.
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mFriends.Add(result);
				}
			}
			outArray = null;
			if (!readBasicData(data, "inviting", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mInviting = new List<Friend>();
				for (int j = 0; j < outArray.Count; j++)
				{
					IDictionary dictionary = outArray[j] as IDictionary;
					Friend result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mInviting.Add(result);
				}
			}
			outArray = null;
			if (!readBasicData(data, "invited", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				mInvited = new List<Friend>();
				for (int k = 0; k < outArray.Count; k++)
				{
					IDictionary dictionary = outArray[k] as IDictionary;
					Friend result;
					if (!JsonHelper.FromJson(dictionary, out result))
					{
						return false;
					}
					mInvited.Add(result);
				}
			}
			return true;
		}
	}
}
