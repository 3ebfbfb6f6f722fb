/*
 * Requests one other user's profile by id and keeps the parsed "other_user" object from the reply.
 * SendContent adds the id to the request, and CallbackNetworkContent reads the reply.
 */
using System.Collections;

namespace Network
{
	// ユーザー情報取得
	public class MessageGetUser : EntryMessageBase
	{
		private int		m_targetUserId;

		public OtherUser		mOtherUser									{ get; private set; }

		public MessageGetUser(CallbackDelegate callback, int targetUserId, CallbackDelegateOnErrorDialog callbackErrorDialog = null) :
			base(CommandDefine.GET_USER, callback, callbackErrorDialog)
		{
			m_targetUserId	= targetUserId;
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			if(data != null)
			{
				// This runs only when the base supplies a request dictionary; otherwise the id is
				// not sent.
				data.Add("user_id", m_targetUserId);
			}
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			//other user
			OtherUser otherUser;
			if (JsonHelper.FromJson<OtherUser>(data, out otherUser, "other_user") == false) return false;
			// Assigned only after a successful parse, so a failed reply leaves the previous value.
			mOtherUser = otherUser;
			return true;
		}
	}
}
