/*
 * Sends one integer id under the key "id" and reports only success or failure, without parsing any
 * response content.
 */
using UnityEngine;
using Network;
using System.Collections;
using System.Collections.Generic;
using SnsFramework;

namespace Network
{
    /// <summary>
    /// ユーザー通知保存メッセージ
    /// </summary>
    public class MessageSaveUserNotices : BaseMessage
    {
        private int m_id;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MessageSaveUserNotices(CallbackDelegate callback, int id)
            : base(MessageTypes.SaveUserNotices, callback)
        {
            // Stored as given; no check is made for zero or negative values.
            m_id = id;
        }

        /// <summary>
        /// パラメーターのセットアップ
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
			url = JSON_GET_PARAM_API_URL;
            
			data = GetApiParam();
			// Guarded so a null parameter dictionary is not written to, while the method still
			// returns true.
			if(data != null)
			{
                data.Add("id", m_id);
			}
            
            return true;
        }

        /// <summary>
        /// 受信コンテンツのパース
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Any failure status returns false; a success returns true without reading data.
            if (!success)
                return false;

			return true;
        }
    }
}
