/*
 * Moves an account to a new device through a social login. The constructor stores the device uuid,
 * social type, access token, model, push setting, OS, a data-check flag and an optional rewrite
 * flag, and SendContent posts them with the header data. On reply, three terminal-change statuses
 * are read like a success even when success is false, so the dates and lists are parsed for them
 * too. Any other failure returns false at once. Results land in public fields that callers read
 * after a true return.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    public class MessageSocialChangeUserTerminal : MessageBase
    {
        private string m_uuid;
        private int m_snsId;
        private string m_accsesstoken;
        private string m_deviceModel;
        private string m_pushNotification;
        private string m_os;
        private int m_is_data_check;
        /// <summary>
        /// Nullable so that the is_rewriting key is sent only when the caller supplies a value.
        /// </summary>
        private int? m_isRewriting;

        public string mTerminalChangedAt;
        public string mPasswordBannedAt;
        public List<DivisionUser> mUserList;
        public List<int> mDivisionList;

        public MessageSocialChangeUserTerminal(
            Callback callback,
            string uuid,
            int snsId,
            string accsesstoken,
            string deviceModel,
            string pushNotification,
            string os,
            int is_data_check,
            int? isRewriting = null
            )
            : base(MessageType.SOCIAL_CHANGE_USER_TERMINAL, callback)
        {
            m_uuid = uuid;
            m_snsId = snsId;
            m_accsesstoken = accsesstoken;
            m_deviceModel = deviceModel;
            m_pushNotification = pushNotification;
            m_os = os;
            m_is_data_check = is_data_check;
            m_isRewriting = isRewriting;
        }

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            if (data != null)
            {
                data.Add("uuid", m_uuid);
                data.Add("sns_type", m_snsId);
                data.Add("access_token", m_accsesstoken);
                data.Add("push_notification", m_pushNotification);
                data.Add("device_model", m_deviceModel);
                data.Add("os", m_os);
                data.Add("is_data_check", m_is_data_check);
                // When this is null the key is left out entirely, so the server sees no key rather
                // than a null value.
                if (m_isRewriting != null)
                {
                    data.Add("is_rewriting", m_isRewriting);
                }
            }

            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            //データチェック系のステータスはエラー扱いしない
            if (!success
                && (StatusCode)statusCode != StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST
                && (StatusCode)statusCode != StatusCode.TERMINAL_CHANGE_USER_BANNED
                && (StatusCode)statusCode != StatusCode.TERMINAL_CHANGE_USER_PASSWORD_BANNED
                )
            {
                // Reached only for a failure whose status is not one of the three listed. For
                // example, a failure with TERMINAL_CHANGE_USER_BANNED continues on to parse the
                // dates below.
                return false;
            }

            //端末変更が可能な日時
            if (!GetJsonValue(data, "terminal_changed_at", out mTerminalChangedAt))
            {
                return false;
            }

            //パスワード再発行可能な日時
            if (!GetJsonValue(data, "password_banned_at", out mPasswordBannedAt))
            {
                return false;
            }

            //ユーザー情報
            List<object> jsonList = null;
            // When the list comes back null, mUserList is not created and keeps its previous
            // value, which starts as null.
            if (!GetJsonList(data, "user_list", out jsonList))
            {
                return false;
            }
            if (jsonList != null)
            {
                mUserList = new List<DivisionUser>();
                for (int i = 0; i < jsonList.Count; i++)
                {
                    // Each entry is handed to JsonHelper.FromJson even if the cast gives null; a
                    // false result from it fails the whole call.
                    IDictionary json = jsonList[i] as IDictionary;
                    DivisionUser user;
                    if (!JsonHelper.FromJson<DivisionUser>(json, out user))
                    {
                        return false;
                    }
                    mUserList.Add(user);
                }
            }

            //リーグ
            jsonList = null;
            if (!GetJsonList(data, "division_list", out jsonList))
            {
                return false;
            }
            if (jsonList != null)
            {
                // Entries here are bare numbers, not objects, so they are converted directly
                // instead of going through JsonHelper.
                mDivisionList = new List<int>();
                for (int i = 0; i < jsonList.Count; i++)
                {
                    // Convert.ToInt32 accepts the boxed numeric types a JSON parser yields, so a
                    // long 5 becomes 5. It throws for values outside the int range.
                    int value = Convert.ToInt32(jsonList[i]);
                    mDivisionList.Add(value);
                }
            }

            return true;
        }
    }
}
