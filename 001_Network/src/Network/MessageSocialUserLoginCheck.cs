/*
 * Asks which of the user's social logins are still active. The constructor reduces each UserSpData
 * to a one-key dictionary holding its sns_type, and SendContent sends that list as
 * user_social_data. The reply's user_social_logins entries are read into m_social_logins as pairs
 * of sns_type and is_alive.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSocialUserLoginCheck : MessageBase
    {
        public List<Dictionary<string, int>> m_user_social_data;
        public List<UserSocials> m_social_logins;

        public MessageSocialUserLoginCheck(Callback callback, List<UserSpData> user_social_data)
            : base(MessageType.SOCIAL_USER_LOGIN_CHECK, callback)
        {
            m_user_social_data = new List<Dictionary<string, int>>();

            // user_social_data must not be null, and an empty list sends an empty array. For
            // example, two entries with sns_type 1 and 2 become [{sns_type: 1}, {sns_type: 2}].
            for (int i = 0; i < user_social_data.Count; i++)
            {
                Dictionary<string, int> dict = new Dictionary<string, int>();
                dict.Add("sns_type", user_social_data[i].sns_type);
                m_user_social_data.Add(dict);
            }
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("user_social_data", m_user_social_data);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success) //success = false
            {
                return false;
            }

            List<object> teamTacticsJson = null;
            if (!GetJsonList(data, "user_social_logins", out teamTacticsJson))
            {
                return false;
            }
            // The result list is replaced before parsing, so a failure partway through leaves a
            // partial list behind.
            m_social_logins = new List<UserSocials>();
            UserSocials m_social = new UserSocials();
            // Exceptions inside the loop, such as reading Count when the list came back null,
            // become a false result instead of escaping to the caller.
            try
            {

                for (int i = 0; i < teamTacticsJson.Count; i++)
                {
                    IDictionary json = teamTacticsJson[i] as IDictionary;
                    int outSns_type;
                    // Both keys are required in every entry; a missing sns_type or is_alive ends
                    // parsing with false.
                    if (!GetJsonValue(json, "sns_type", out outSns_type))
                        return false;
                    int outIs_alive;
                    if (!GetJsonValue(json, "is_alive", out outIs_alive))
                        return false;

                    m_social.sns_type = outSns_type;
                    m_social.alive = outIs_alive;
                    m_social_logins.Add(m_social);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }
}
