/*
 * Asks the server for a payload before a purchase. The constructor keeps the shop item id and the
 * optional additions, SendContent sends them, and a successful reply yields mPayload.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 課金の前にサーバに payload を作ってもらうメッセージ（購入するアイテムと追加特典を送る）
	/// </summary>
	public class MessageCreatePayload : MessageBase
	{
		private int m_iapShopItemId;
		private List<IapShopItemAdditionsData> m_additions;

		public string mPayload;

		public MessageCreatePayload(ResponseCallback callback, int iap_shop_item_id, List<IapShopItemAdditionsData> additions)
			: base(Api.create_payload, callback, null, null, true)
		{
			m_iapShopItemId = iap_shop_item_id;
			m_additions = additions;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("iap_shop_item_id", m_iapShopItemId);
			// With null additions the key is left out, while an empty list is still sent as an
			// empty id list. Additions with ids 3 and 7 are sent as [3, 7].
			if (m_additions != null)
			{
				data.Add("iap_shop_item_addition_ids", m_additions.ConvertAll(x => x.id));
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success && GetData(data, "payload", out mPayload);
		}
	}
}
