/*
 * Declines the friendship proposal of one user_id and, when the call succeeds, reloads the
 * friends, inviting and invited lists from the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// フレンド申請を断るメッセージ（フレンド・申請中・申請を受けた一覧が返る）
	/// </summary>
	public class MessageDeclineFriendshipProposals : MessageBase
	{
		private int m_userId;

		public List<Friend> mFriends;
		public List<Friend> mInviting;
		public List<Friend> mInvited;

		public MessageDeclineFriendshipProposals(ResponseCallback callback, int user_id)
			: base(Api.decline_friendship_proposals, callback)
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
			// Reads stop at the first failure, so the later lists keep whatever they held before
			// and false is returned.
			return success
				&& JsonList.Read(data, "friends", out mFriends)
				&& JsonList.Read(data, "inviting", out mInviting)
				&& JsonList.Read(data, "invited", out mInvited);
		}
	}
}
