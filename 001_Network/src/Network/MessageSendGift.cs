/*
 * Sends an item to another user, optionally with a count, and reports only success or failure
 * without reading the reply body.
 */
using UnityEngine;
using Network;
using System.Collections;

namespace Network
{
	/// <summary>
	/// プレゼント送信メッセージ
	/// </summary>
	public class MessageSendGift : global::SnsFramework.BaseMessage
	{
		private int m_toUserId;

		private int m_itemId;

		/// <summary>
		/// Null means no count parameter is sent at all.
		/// </summary>
		private int? m_cnt;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSendGift(CallbackDelegate callback, int to_user_id, int item_id, int? cnt)
			: base(MessageTypes.SendGift, callback)
		{
			m_toUserId = to_user_id;
			m_itemId = item_id;
			m_cnt = cnt;
		}

		/// <summary>
		/// パラメーターのセットアップ
		/// </summary>
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
            _url = JSON_GET_PARAM_API_URL;
            
			_data = GetApiParam();
			if(_data != null)
			{
                // The recipient and item IDs are always sent.
                _data.Add("to_user_id", m_toUserId);
                _data.Add("item_id", m_itemId);
                // Example: cnt 3 adds "cnt" = 3; cnt null leaves the key out.
                if (m_cnt != null) _data.Add("cnt", m_cnt.Value);
            }
            
            return true;
		}

		/// <summary>
		/// 受信コンテンツのパース
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// The data and statusCode arguments are ignored.
			if (!success) return false;

			return true;
		}
	}
}
