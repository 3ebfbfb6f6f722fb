/*
 * Sends only the partner's user id to end that link. The reply body is ignored, and the result is
 * just the request's success flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// フレンド紹介制度の師弟関係を解除するメッセージ
	/// </summary>
	public class MessageCancelDisciples : MessageBase
	{
		private int m_userId;	// 解除する相手のユーザID

		public MessageCancelDisciples(ResponseCallback callback, int user_id)
			: base(Api.cancel_disciples, callback)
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
