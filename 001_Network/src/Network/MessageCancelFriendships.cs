/*
 * Sends the friend's user id to remove the friendship. Nothing is read from the reply, so callers
 * learn only whether the request succeeded.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// フレンドを解除するメッセージ
	/// </summary>
	public class MessageCancelFriendships : MessageBase
	{
		private int m_userId;

		public MessageCancelFriendships(ResponseCallback callback, int user_id)
			: base(Api.aJSON_CFS, callback)
		{
			m_userId = user_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("user_id", m_userId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
