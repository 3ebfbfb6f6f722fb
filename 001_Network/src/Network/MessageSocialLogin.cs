/*
 * Logs in with a social account. The constructor keeps the social type, the access token and an
 * optional overwrite flag, SendContent adds them to the header data, and the reply is judged only
 * by its success flag.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSocialLogin : MessageBase
    {
        private int m_snsId;
        private string m_accsesstoken;
        /// <summary>
        /// Null means no is_override key is sent. A value is sent as a plain int, so 1 goes out as
        /// is_override = 1.
        /// </summary>
        private int? m_isRewriting;


        public MessageSocialLogin(Callback callback, int snsId, string accsesstoken, int? isRewriting = null)
            : base(MessageType.SOCIAL_LOGIN, callback)
        {
            m_snsId = snsId;
            m_accsesstoken = accsesstoken;
            m_isRewriting = isRewriting;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("sns_type", m_snsId);
                data.Add("access_token", m_accsesstoken);
                if (m_isRewriting != null)
                {
                    data.Add("is_override", (int)m_isRewriting);
                }
            }
            return true;
        }

        /// <summary>
        /// Nothing is read from the reply, so a successful login leaves no state on this object.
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
