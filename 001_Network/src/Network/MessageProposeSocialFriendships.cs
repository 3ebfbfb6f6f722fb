/*
 * Sends an SNS type, an access token and a user id for a social friendship request, and accepts
 * any successful reply without reading its body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
    public class MessageProposeSocialFriendships : MessageBase
    {
        // 利用するSNSの種別（snsId）
        public enum SOSIAL_LOGIN
        {
            /// <summary>
            /// The constructor takes snsId as a plain int, so this entry is sent as sns_type 1.
            /// </summary>
            Facebook = 1,
        }

        // 引数で渡されたデータ
        private int    m_snsId;
        private string m_accsesstoken;
        private int    m_user_id;        
	
        public MessageProposeSocialFriendships(ResponseCallback callback, int snsId, string accsesstoken,int user_id)
            : base(MessageType.DEVELOPMENT_PROPOSE_SOCIAL_FRIENDSHIPS, callback)
        {
            m_snsId = snsId;
            m_accsesstoken = accsesstoken;
            m_user_id = user_id;
        }

        // 返ってきたデータを入れるリスト
        public List<Friend> m_SnsFriends { get; private set; }

        /// <summary>
        /// 送信データセット.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = CreateEventUrl(HostAddress);
            data = CreateData();
            // NULL GUARD
            do
            {
                if (data == null)
                {
                    break;
                }

                // The snsId field is sent under the key sns_type. The token has no null check, so
                // a null token becomes a key with a null value.
                data.Add("sns_type", m_snsId);
                data.Add("access_token", m_accsesstoken);
                data.Add("user_id", m_user_id);

            } while (false);
            return true;
        }

        /// <summary>
        /// 返信データ検査.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            do
            {
                // Success depends only on the transport flag; no response field is parsed.
                if (!success)
                {
                    break;
                }
                return true;
            } while (false);
            return false;
        }
    }
}
