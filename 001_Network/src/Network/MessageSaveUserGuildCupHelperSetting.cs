/*
 * Builds a request that saves a manual-mode value and five cup helper user IDs, sending all six as
 * integer parameters on the shared JSON API URL. The response body is never read, so the caller's
 * callback learns only whether the call succeeded.
 */
using UnityEngine;
using System.Collections;
using Network;

namespace Network
{
    /// <summary>
	/// ギルドカップヘルパー設定保存メッセージ
    /// </summary>
	public class MessageSaveUserGuildCupHelperSetting : global::SnsFramework.BaseMessage
    {
        private int m_manualMode;
		
        private int m_cupHelperUserId1;
		
        private int m_cupHelperUserId2;
		
        private int m_cupHelperUserId3;
		
        private int m_cupHelperUserId4;
		
        private int m_cupHelperUserId5;


        /// <summary>
        /// All six values are stored exactly as passed, with no range or duplicate check, so zero
        /// or repeated IDs reach the server unchanged.
        /// </summary>
        public MessageSaveUserGuildCupHelperSetting(CallbackDelegate callback, int manualMode, int cupHelperUserId1, int cupHelperUserId2, int cupHelperUserId3, int cupHelperUserId4, int cupHelperUserId5)
            : base(MessageTypes.SaveUserGuildCupHelperSetting, callback)
        {
			m_manualMode = manualMode;
			m_cupHelperUserId1 = cupHelperUserId1;
			m_cupHelperUserId2 = cupHelperUserId2;
			m_cupHelperUserId3 = cupHelperUserId3;
			m_cupHelperUserId4 = cupHelperUserId4;
			m_cupHelperUserId5 = cupHelperUserId5;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
			url = JSON_GET_PARAM_API_URL;

			data = GetApiParam();
			// Parameters are added only to a non-null dictionary, but true is returned either way,
			// so the send goes ahead with whatever GetApiParam produced.
			if(data != null)
			{
				// Every key is added on every send, and the int casts leave the values unchanged.
				data.Add("manual_mode", (int)m_manualMode);//m_manualMode                
				data.Add("cup_helper_user_id_1", (int)m_cupHelperUserId1);//m_cupHelperUserId1                
				data.Add("cup_helper_user_id_2", (int)m_cupHelperUserId2);//m_cupHelperUserId2                
				data.Add("cup_helper_user_id_3", (int)m_cupHelperUserId3);//m_cupHelperUserId3                
				data.Add("cup_helper_user_id_4", (int)m_cupHelperUserId4);//m_cupHelperUserId4                
				data.Add("cup_helper_user_id_5", (int)m_cupHelperUserId5);//m_cupHelperUserId5
			}

            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Only the success flag decides the result; data and statusCode are ignored.
            if (!success)
                return false;

            return true;
        }
    }
}
