/*
 * Fetches the player's SNS friend awards. The request is the base payload alone, and the
 * "social_awards" array is converted entry by entry into SnsAwardList objects.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserSnsFriendAwards : MessageBase
	{
		public List<SnsAwardList> m_SnsAwardList
		{
			get;
			private set;
		} 

		public MessageGetUserSnsFriendAwards(
			MessageCallback.Callback callback
		)
		: base
		(
			ProtocolDef.URL_GET_USER_SNS_FRIEND_AWARDS,
			callback
		)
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

			List<object> social_awards = null;
			if ( !GetData( data, "social_awards", out social_awards ) )
				return false;

			if ( social_awards != null )
			{
				// Created only when the array is non-null, so m_SnsAwardList otherwise stays null.
				// A single failed conversion returns false with the list partly filled.
				m_SnsAwardList = new List<SnsAwardList>();
				for ( int i = 0; i < social_awards.Count; i++ )
				{
					IDictionary childData = social_awards[i] as IDictionary;
					SnsAwardList snsAwardList;
					if(!JsonHelper.FromJson(childData, out snsAwardList))
					{
						return false;
					}

					m_SnsAwardList.Add(snsAwardList);
				}
			}

			return true;
		}
	};
}
