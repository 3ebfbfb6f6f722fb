/*
 * Withdraws a guild scout offer made to one user by posting that user's ID. The reply is read back
 * as the updated list of invited members.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// ギルドのスカウトを取り下げるメッセージ
	/// </summary>
	public class MessageWithdrawGuildScoutProposals : MessageBase
	{
		private int m_userId;

		public List<GuildMember> mGuildInvited;

		public MessageWithdrawGuildScoutProposals(ResponseCallback callback, int user_id)
			: base(Api.withdraw_guild_scout_proposals, callback)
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
			// The list is read only when the request succeeded, and a failed read also fails the
			// message.
			return success && JsonList.Read(data, "guild_invited", out mGuildInvited);
		}
	}
}
