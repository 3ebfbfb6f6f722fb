/*
 * Fetches the user's friend chat rooms as a list of strings taken from friend_chat_rooms.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetFriendChatRooms : Message
	{
		public List<string> m_FriendChatRooms { get; private set; }

		public MessageGetFriendChatRooms(MessageCallback callback)
			: base(ApiType.GetFriendChatRooms, callback, null)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// The list is created before the read, so it is empty rather than null even when the
			// read fails or the array is null.
			m_FriendChatRooms = new List<string>();
			List<object> outArray = null;
			if (!readBasicData(data, "friend_chat_rooms", out outArray))
			{
				return false;
			}
			if (outArray != null)
			{
				for (int i = 0; i < outArray.Count; i++)
				{
					// Convert.ToString turns each entry into text, so a numeric 42 becomes "42".
					string item = System.Convert.ToString(outArray[i]);
					m_FriendChatRooms.Add(item);
				}
			}
			return true;
		}
	}
}
