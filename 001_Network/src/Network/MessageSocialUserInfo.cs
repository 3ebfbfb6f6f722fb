/*
 * Fetches the users linked to a social account. It sends the social type and access token with the
 * header data and, on success, parses the reply's user_list into DivisionUser records in
 * mUserList. A failed call, a failed list lookup or any entry that does not parse returns false.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSocialUserInfo : MessageBase
    {
        private int m_snsId;
        private string m_accsesstoken;

        /// <summary>
        /// Null until a reply with a non-null user_list is parsed.
        /// </summary>
        public List<DivisionUser> mUserList;

        public MessageSocialUserInfo(Callback callback, int snsId, string accsesstoken)
            : base(MessageType.SOCIAL_USER_INFO, callback)
        {
            m_snsId = snsId;
            m_accsesstoken = accsesstoken;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("sns_type", m_snsId);
                data.Add("access_token", m_accsesstoken);
            }

            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            //ユーザー情報
            List<object> jsonList = null;
            if (!GetJsonList(data, "user_list", out jsonList))
            {
                return false;
            }
            // A null list leaves mUserList unassigned, so callers must allow for null even after a
            // true result.
            if (jsonList != null)
            {
                mUserList = new List<DivisionUser>();
                for (int i = 0; i < jsonList.Count; i++)
                {
                    IDictionary json = jsonList[i] as IDictionary;
                    DivisionUser user;
                    // One unparsable entry stops the loop and returns false; entries added before
                    // it stay in mUserList.
                    if (!JsonHelper.FromJson<DivisionUser>(json, out user))
                    {
                        return false;
                    }
                    mUserList.Add(user);
                }
            }

            return true;
        }
    }
}
