/*
 * Accepts a scout offer from the given guild. The request carries only guild_id, and the reply
 * body is never read, so the outcome is just the request's success flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドのスカウトを受けるメッセージ
	/// </summary>
	public class MessageAcceptGuildScoutProposals : MessageBase
	{
		private int m_guildId;

		public MessageAcceptGuildScoutProposals(ResponseCallback callback, int guild_id)
			: base(Api.accept_guild_scout_proposals, callback)
		{
			m_guildId = guild_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("guild_id", m_guildId);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
