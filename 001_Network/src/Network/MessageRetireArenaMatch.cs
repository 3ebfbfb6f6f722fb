/*
 * Tells the server to retire the current arena match; the request carries only the base post data,
 * and only the success flag of the reply is checked.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// リタイアアリーナマッチング結果送信API
	public class MessageRetireArenaMatch : MessageBase
	{
		public MessageRetireArenaMatch(Callback callback) : base(API.RETIRE_ARENA_MATCH, callback)
		{
		}
			
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrl(m_domain);
			data = GetPostData();

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return false;

			return true;
		}
	}
}
