/*
 * Sends a password string and, after the reply, exposes the server's terminal_changed_at value in
 * the public mTerminalChangedAt field for the caller to read from its callback.
 */
using UnityEngine;
using Network;
using System.Collections;
using System.Collections.Generic;
using SnsFramework;

namespace Network
{
    /// <summary>
    /// ユーザーパスワード保存メッセージ
    /// </summary>
    public class MessageSaveUserPassword : BaseMessage
    {
        private string m_password;

        /// <summary>
        /// Filled only by CallbackNetworkContent, so it is meaningful only after a parse that
        /// returned true.
        /// </summary>
        public string mTerminalChangedAt;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MessageSaveUserPassword(CallbackDelegate callback, string password)
            : base(MessageTypes.SaveUserPassword, callback)
        {
            m_password = password;
        }

        /// <summary>
        /// パラメーターのセットアップ
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = JSON_GET_PARAM_API_URL;
            
			data = GetApiParam();
			if(data != null)
			{
                data.Add("password", m_password);
            }
            
            return true;
        }

        /// <summary>
        /// 受信コンテンツのパース
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // A failed call with TERMINAL_CHANGE_USER_BANNED is not treated as an error: it falls
            // through so terminal_changed_at can still be read, and true is returned if that
            // succeeds.
            if (!success && statusCode != StatusCode.TERMINAL_CHANGE_USER_BANNED)
                return false;

			// If SetParam reports false, the response counts as failed even when the server
			// reported success.
			if(!SetParam(data, "terminal_changed_at", out mTerminalChangedAt))
			{
				return false;
			}
            
			return true;
        }
    }
}
