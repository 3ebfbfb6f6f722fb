/*
 * Fetches the player's nickname records and converts each element of the "nicknames" array into a
 * Nickname. The whole parse fails if any element is not a dictionary or does not convert.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// プレイヤーのニックネームデータ取得
	// POST "/user/get_user_nicknames"
	public class MessageGetUserNicknames : MessageBase
	{
		public List<Nickname> mNicknames
		{
			get;
			private set;
		}
		public MessageGetUserNicknames(MessageCallback.Callback callback)
		: base(ProtocolDef.URL_GET_USER_NICKNAMES, callback)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			List<object> nicknames;
			if (!GetData(data, "nicknames", out nicknames))
				return false;

			// Assigned to mNicknames only after every element succeeds. A null array yields an
			// empty list rather than null, and a failure leaves the previous list in place.
			List<Nickname> nicknameList = new List<Nickname>();
			if ( nicknames != null )
			{
				foreach( object nickname in nicknames )
				{
					IDictionary nicknameData = nickname as IDictionary;
					if ( nicknameData == null )
						return false;

					Nickname n;
					if( !JsonHelper.FromJson(nicknameData, out n) )
					{
						return false;
					}
					nicknameList.Add(n);
				}
			}
			mNicknames = nicknameList;

			return true;
		}
	};
} // namespace Network
