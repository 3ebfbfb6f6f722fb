/*
 * Gives up a cup match identified by a transaction key and reads back the outcome: campaign items
 * earned, the current cup result, dropped items and the user data after the match. A failed call
 * whose status is CUP_REGULATION_VIOLATION still goes through the full parse; any other failure
 * returns false immediately.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// カップ戦の試合放棄
	// POST "/user/give_up_cup_match"
	public class MessageGiveUpCupMatch : MessageBase
	{
		/// <summary>
		/// Set once in the constructor and sent unchanged as transaction_key.
		/// </summary>
		private string m_transactionKey;
		public CupResult mCurrentCupResult;
		public List<GetCampaignItem>		mGetCampaignItems;	// 獲得したキャンペーンアイテム一覧
		public GetItem						mResultDropItems;	// 獲得ドロップアイテムの配列 結果として手渡された物を反映させる
		public UserData						mUserData;			// 試合後のユーザ情報（"user_data"、無ければ null）
												
		public MessageGiveUpCupMatch(MessageCallback.Callback callback, string transaction_key)
		: base(ProtocolDef.URL_GIVE_UP_CUP_MATCH, callback)
		{
			m_transactionKey = transaction_key;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				data.Add("transaction_key", m_transactionKey);
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success)
			{
				// レギュレーション違反の場合はレスポンスを処理する
				switch (statusCode) {
					case StatusCode.CUP_REGULATION_VIOLATION:
						break;

					default:
						return false;
				}
			}

			// Fields are read in a fixed order: campaign items, cup result, drop items, then user
			// data. The parse stops at the first field that fails, so later members keep their
			// earlier values.
			List<object> list = null;
			if (!GetData(data, "get_campaign_items", out list))
				return false;

			// mGetCampaignItems is created only for a non-null array, so it otherwise stays null.
			if ( list != null )
			{
				mGetCampaignItems = new List<GetCampaignItem>();
				for ( int i = 0; i < list.Count; i++ )
				{
					IDictionary childData = list[i] as IDictionary;
					GetCampaignItem campaign_item;
					if( ! JsonHelper.FromJson(childData, out campaign_item) )
					{
						return false;
					}
					mGetCampaignItems.Add(campaign_item);
				}
			}

			if( !JsonHelper.FromJson(data, out mCurrentCupResult, "current_cup_result") )
			{
				return false;
			}

			if( !JsonHelper.FromJson(data, out mResultDropItems, "result_drop_items") )
			{
				return false;
			}

			if( !MatchResultMessage.ReadObject(data, "user_data", out mUserData) )
			{
				return false;
			}

			return true;
		}
	}
} // namespace Network
