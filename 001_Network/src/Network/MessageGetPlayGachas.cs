/*
 * Fetches the player's gacha state and fills three results from the response: the user's gachas,
 * the user's tickets and a retry gacha status object. Parsing stops at the first key or element
 * that fails.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetPlayGachas : MessageBase
	{
		public	List<UserGacha> mUserGachas;
		public	List<UserTicket>	mUserTickets;
		public	RetryGachaStatus mRetryGachaStatus;

		public
		MessageGetPlayGachas(Callback callback, List<string> version_list = null, ErrorCallback callbackErrorDialog = null)
		: base (Command.get_play_gachas, callback, callbackErrorDialog, version_list, false) { }


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = CreateUrl(HOST_NAME);
			data = CreateGetDictionary();

			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)	return false;
			
			List<object> list = null;

			// A missing key fails the response. A null list leaves mUserGachas untouched rather
			// than empty.
			if(!getDictValueCollection(data, "user_gachas", out list))	return false;
			if(list != null)
			{
		        mUserGachas = new List<UserGacha>();
		        for (int i = 0; i < list.Count; ++i)
		        {
					IDictionary idic = list[i] as IDictionary;

					UserGacha result = null;
					// Any element that fails to convert aborts the whole callback. Entries added
					// before it stay in the list.
					if(!JsonHelper.FromJson<UserGacha>(idic, out result))	return false;
					mUserGachas.Add(result);
				}
			}

			// The same list variable is reused; the out parameter overwrites it.
			if(!getDictValueCollection(data, "user_tickets", out list))	return false;
			if(list != null)
			{
		        mUserTickets = new List<UserTicket>();
		        for (int i = 0; i < list.Count; ++i)
		        {
					IDictionary idic = list[i] as IDictionary;

					UserTicket result = null;
					if(!JsonHelper.FromJson<UserTicket>(idic, out result))	return false;
					mUserTickets.Add(result);
				}
			}
			if (!JsonHelper.FromJson<RetryGachaStatus>(data, out mRetryGachaStatus, "retry_gacha_status"))
			{
				// On failure the status is reset to null on purpose, while the gacha and ticket
				// lists filled above are kept.
				mRetryGachaStatus = null;
				return false;
			}

			return true;
		}
	}
}
