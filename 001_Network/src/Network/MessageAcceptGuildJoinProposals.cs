/*
 * Sends the applicant's user id to accept their request to join the guild, then reads the
 * guild_inviting list from the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルド入団申請を受けるメッセージ
	/// </summary>
	public class MessageAcceptGuildJoinProposals : MessageBase
	{
		private int m_userId;

		public List<GuildMember> mGuildInviting;

		public MessageAcceptGuildJoinProposals(ResponseCallback callback, int user_id)
			: base(Api.accept_guild_join_proposals, callback)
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
			// When the request fails the list is not read and keeps its earlier value; a null
			// array in the reply gives success with a null list.
			return success && JsonList.Read(data, "guild_inviting", out mGuildInviting);
		}
	}
}
