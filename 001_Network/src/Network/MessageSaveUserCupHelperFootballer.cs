/*
 * Sends the SaveUserCupHelperFootballer request with one footballer id, and treats a successful
 * reply as complete without reading any data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveUserCupHelperFootballer : A.ap
	{
		int m_cupHelperUserFootballerId;
		
		/// <summary>
		/// The callback comes last here, after the id, unlike the constructors that take it first.
		/// </summary>
		public MessageSaveUserCupHelperFootballer(int cup_helper_user_footballer_id, A.ap.Callback callback) : base(A.ao.SaveUserCupHelperFootballer, callback)
		{
			m_cupHelperUserFootballerId = cup_helper_user_footballer_id;
		}
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			if (null != data)
			{
				data.Add("cup_helper_user_footballer_id", m_cupHelperUserFootballerId);
			}
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			return true;
		}
	}
}
