/*
 * Sends the SaveUserCupHelperSetting request: a manual mode flag and five helper user ids, all
 * copied from the constructor into the header dictionary. The reply is only checked for success.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageSaveUserCupHelperSetting : A.ap
	{
		int m_manualMode;
		/// <summary>
		/// Five fixed slots rather than a list. All five keys, cup_helper_user_id_1 to
		/// cup_helper_user_id_5, are always sent, even when a slot holds 0.
		/// </summary>
		int m_cupHelperUserId1;
		int m_cupHelperUserId2;
		int m_cupHelperUserId3;
		int m_cupHelperUserId4;
		int m_cupHelperUserId5;
		
		public MessageSaveUserCupHelperSetting(A.ap.Callback callback,
			int manualMode, int helperUserId1, int helperUserId2, int helperUserId3, int helperUserId4, int helperUserId5) : base(A.ao.SaveUserCupHelperSetting, callback)
		{
			m_manualMode = manualMode;
			m_cupHelperUserId1 = helperUserId1;
			m_cupHelperUserId2 = helperUserId2;
			m_cupHelperUserId3 = helperUserId3;
			m_cupHelperUserId4 = helperUserId4;
			m_cupHelperUserId5 = helperUserId5;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL(HOST_NAME);
			data = GetHeaderData();
			if (null != data)
			{
				data.Add("manual_mode", m_manualMode);
				data.Add("cup_helper_user_id_1", m_cupHelperUserId1);
				data.Add("cup_helper_user_id_2", m_cupHelperUserId2);
				data.Add("cup_helper_user_id_3", m_cupHelperUserId3);
				data.Add("cup_helper_user_id_4", m_cupHelperUserId4);
				data.Add("cup_helper_user_id_5", m_cupHelperUserId5);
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
