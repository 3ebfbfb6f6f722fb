/*
 * Sends an App Store purchase receipt with its purchase time and transaction id, then reads item
 * additions and badge data from the reply. Unlike the Google Play message, the base constructor
 * here also receives null, null and true. The reply must contain the iap_shop_item_additions key,
 * while badge data is optional and just stays null when absent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
/// <summary>
/// 課金するメッセージ
/// </summary>
public class MessagePurchaseMoneyAppstore : MessageBase
{
	// 引数で渡されたデータ
    private string m_transactionReceipt;			// トランザクション
    private string m_purchasedAt;                   // 購入時間
    private string m_transactionId;                 // 購入ID

	// 返ってきたデータ
	public List<IapShopItemAddition> mIapShopItemAdditions = null;
	/// <summary>
	/// Null when the reply has no badge data that can be read.
	/// </summary>
	public UserBadges mUserBadges = null;			// バッチ情報

    /// <summary>
    /// 課金する
    /// </summary> 
    public MessagePurchaseMoneyAppstore(MessageBase.ResponseCallback _callback, string _transaction_receipt, string _purchased_at, string _transaction_id)
        : base(MessageType.MONEY_PURCHASE_MONEY_APPSTORE, _callback, null, null, true)
    {
        m_transactionReceipt = _transaction_receipt;
        m_purchasedAt = _purchased_at;
        m_transactionId = _transaction_id;
	}

	/// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string _url, ref IDictionary _data)
    {
        _url = CreateEventUrl(HostAddress);
        _data = CreateData();
        // All three strings are sent without null checks, so a null argument becomes a key with a
        // null value.
        if (_data != null)
        {
	        _data.Add("transaction_receipt",m_transactionReceipt);
	        _data.Add("purchased_at",m_purchasedAt);
	        _data.Add("transaction_id",m_transactionId);
        }
        return true;
    }

    /// <summary>
    /// 返信データ検査.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        do
        {
            if (!success)
            {
                break;
            }

            List<object> iap_shop_item_additions;
            // A missing additions key rejects the reply. A null value is accepted and leaves
            // mIapShopItemAdditions null.
            if (!MessageBase.TryGetValue(data, "iap_shop_item_additions", out iap_shop_item_additions))
            {
                break;
            }

            if (iap_shop_item_additions != null)
            {
                mIapShopItemAdditions = new List<IapShopItemAddition>();
                for (int i = 0; i < iap_shop_item_additions.Count; ++i)
                {
                    IDictionary data_iap_shop_item_additions = iap_shop_item_additions[i] as IDictionary;
                    IapShopItemAddition data_iap_shop_item_additions2;
                    if (!JsonHelper.FromJson(data_iap_shop_item_additions, out data_iap_shop_item_additions2))
                    {
                        return false;
                    }
                    mIapShopItemAdditions.Add(data_iap_shop_item_additions2);
                }
            }

            UserBadges data_badge = null;
            // Failing to read badges does not fail the message: data_badge is forced to null and
            // success is still returned.
            if (!MessageGetBadge.GetDataBadge(data, out data_badge))
            {
                //バッヂ情報の入手を取得しない
                data_badge = null;
            }
            mUserBadges = data_badge;

            // OK 終了
            return true;

        } while (false);
        return false;
    }
}

}  // namespace Network
