/*
 * Builds a terminal-change request from the admin id, the invitation id, the password and the
 * device details, and starts sending itself from Awake. Besides success, five named failure
 * statuses count as readable answers. For those and for success, the reply's two timestamps and
 * its user list are read into public fields for the caller. Any other failure returns false
 * without reading.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// 端末変更: moves the account named by its ID and password onto this device. Beside success,
    /// the server may answer with the statuses DeviceChangeView explains (already registered,
    /// banned...), whose details are read too.
    /// </summary>
    public class MessageChangeUserTerminal : MessageBase
    {
        private string m_adminId;
        /// <summary>
        /// m_id goes out under the key invitation_id, not id.
        /// </summary>
        private string m_id;
        private string m_password;
        private string m_deviceModel;
        private string m_uuid;
        private string m_os;
        /// <summary>
        /// 1 moves the account even though this device already has one; null leaves the key out.
        /// </summary>
        private int? m_isRewriting;

        public string mTerminalChangedAt;
        public string mPasswordBannedAt;
        public List<DivisionUser> mUserList;

        public MessageChangeUserTerminal(Callback callback, string adminId, string id, string password, string deviceModel, string uuid, string os, int? isRewriting)
            : base(MessageType.CHANGE_USER_TERMINAL, callback)
        {
            m_adminId = adminId;
            m_id = id;
            m_password = password;
            m_deviceModel = deviceModel;
            m_uuid = uuid;
            m_os = os;
            m_isRewriting = isRewriting;
        }

        public void Awake()
        {
            // Send starts from Awake; the constructor has already stored every field that
            // SendContent reads.
            Send();
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            // Uses GetURL with HOST_NAME rather than the plain GetURL that the other messages
            // call.
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("admin_id", m_adminId);
                data.Add("invitation_id", m_id);
                data.Add("password", m_password);
                data.Add("device_model", m_deviceModel);
                data.Add("uuid", m_uuid);
                data.Add("os", m_os);
                if (m_isRewriting != null)
                {
                    // The boxed nullable goes in as its int value, for example 1, and the key is
                    // left out when the value is null.
                    data.Add("is_rewriting", m_isRewriting);
                }
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Only the five listed statuses get past this check on failure; for example,
            // TERMINAL_CHANGE_USER_BANNED reaches the reads below although success is false, and
            // the method can then return true.
            if (!success
                && statusCode != StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST
                && statusCode != StatusCode.TERMINAL_CHANGE_USER_BANNED
                && statusCode != StatusCode.TERMINAL_CHANGE_USER_PASSWORD_BANNED
                && statusCode != StatusCode.TERMINAL_CHANGE_PASSWORD_ERROR_COUNT
                && statusCode != StatusCode.TERMINAL_CHANGE_LIMIT_UUID)
            {
                return false;
            }

            // The results of these two reads are not checked, so neither timestamp key is
            // required.
            GetJsonValue(data, "terminal_changed_at", out mTerminalChangedAt);
            GetJsonValue(data, "password_banned_at", out mPasswordBannedAt);

            List<object> jsonList = null;
            // mUserList is created only when user_list is present and non-null; otherwise it keeps
            // its earlier value, which is null on a new message.
            if (GetJsonList(data, "user_list", out jsonList) && jsonList != null)
            {
                mUserList = new List<DivisionUser>();
                for (int i = 0; i < jsonList.Count; i++)
                {
                    DivisionUser user;
                    if (!JsonHelper.FromJson<DivisionUser>(jsonList[i] as IDictionary, out user))
                    {
                        // One unreadable entry fails the whole callback, leaving mUserList with
                        // the entries read before it.
                        return false;
                    }
                    mUserList.Add(user);
                }
            }
            return true;
        }
    }
}
