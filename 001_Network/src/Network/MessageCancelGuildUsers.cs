/*
 * Leaves the current guild with a request that carries only the header data, and reports only the
 * success flag without reading the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドを抜けるメッセージ
	/// </summary>
	public class MessageCancelGuildUsers : MessageBase
	{
		public MessageCancelGuildUsers(ResponseCallback callback)
			: base(Api.cancel_guild_users, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
