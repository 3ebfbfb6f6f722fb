/*
 * Builds the SET_DISP_SOCIAL_FRIENDS request. The constructor keeps the caller's social type and
 * token, the target user's social type and id, and a disable flag, and SendContent adds them to
 * the header data. The reply is judged only by its success flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSetDispSocialFriends : MessageBase
    {
        private int m_snsId;
        private string m_accsesstoken;
        /// <summary>
        /// Holds the target user's social type, taken from the constructor's user_snstype and sent
        /// as target_sns_type; it is not the caller's own type.
        /// </summary>
        private int m_user_snsId;
        private string m_user_id;
        private int m_is_disable;

        public List<Friend> m_SnsFriends { get; private set; }


        public MessageSetDispSocialFriends(
            Callback callback,
            int snsId,
            string accsesstoken,
            int user_snstype,
            string user_id,
            int is_disable
            )
            : base(MessageType.SET_DISP_SOCIAL_FRIENDS, callback)
        {
            m_snsId = snsId;
            m_accsesstoken = accsesstoken;
            m_user_snsId = user_snstype;
            m_is_disable = is_disable;
            m_user_id = user_id;
        }

        /// <summary>
        /// Fields are added only when GetHeaderData returns a dictionary. With null, data stays
        /// null and true is still returned.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("sns_type", m_snsId);
                data.Add("access_token", m_accsesstoken);
                data.Add("target_sns_type", m_user_snsId);
                data.Add("target_identification_num", m_user_id);
                data.Add("is_disable", m_is_disable);
            }
            return true;
        }

        /// <summary>
        /// A failed call is the only way to get false; on success nothing is read from the reply.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success) //success = false
            {
                return false;
            }

            return true;
        }
    }

}
