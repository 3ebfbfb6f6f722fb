/*
 * Fetches opponent candidates: a list of division users, the division IDs and the active division
 * ID. The request adds the device UUID from NetworkManager to the base payload. The parser fills
 * each public member in turn and returns false at the first unreadable field.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// 対戦相手取得
	// POST "/user/get_user_list"
	public class MessageGetUserList : MessageBase
	{
		public List<DivisionUser> mUserList
		{
			get;
			private set;
		}

		public List<int> mDivisionIdList
		{
			get;
			private set;
		}

		/// <summary>
		/// Stays 0 until a response containing active_division_id has been parsed.
		/// </summary>
		public int mActiveDivisionId = 0;

		public MessageGetUserList(
			MessageCallback.Callback callback,
			List<string> version_list = null
			)
			: base(
			ProtocolDef.URL_GET_UESR_LIST,
			callback,
			null,
			version_list
			)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				data.Add("uuid", NetworkManager.mUUID);
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			List<object> users = null;
			if ( false == GetData(data, "user_list", out users) )
			{
				return false;
			}
			if ( users != null )
			{
				// Created only when user_list is non-null, so a null array leaves mUserList null
				// rather than empty.
				mUserList = new List<DivisionUser>();
				for ( int i = 0; i < users.Count; i++ )
				{
					IDictionary childData = users[i] as IDictionary;
					DivisionUser user;
					if( !JsonHelper.FromJson(childData, out user) )
					{
						return false;
					}

					mUserList.Add(user);
				}
			}

			users = null;
			if ( false == GetData(data, "division_list", out users) )
			{
				return false;
			}
			if ( users != null )
			{
				mDivisionIdList = new List<int>();
				for ( int i = 0; i < users.Count; i++ )
				{
					// Convert.ToInt32 turns each boxed element into an int whatever numeric type
					// the parser produced. A non-numeric element throws instead of returning
					// false.
					int division_id = System.Convert.ToInt32(users[i]);
					mDivisionIdList.Add(division_id);
				}
			}

			if( !GetData(
					data,
					"active_division_id",
					out mActiveDivisionId) )
			{
				return false;
			}

			return true;
		}
	};
} // namespace Network
