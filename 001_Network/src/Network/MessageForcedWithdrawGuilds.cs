/*
 * Sends one request to remove a guild member, chosen by the given user id, and reads nothing from
 * the reply beyond success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドから部員を外すメッセージ
	/// </summary>
	public class MessageForcedWithdrawGuilds : MessageBase
	{
		private int m_userId;

		public MessageForcedWithdrawGuilds(ResponseCallback callback, int user_id)
			: base(Api.forced_withdraw_guilds, callback)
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
			// No response fields are parsed, so the result is just the request's success flag.
			return success;
		}
	}
}
