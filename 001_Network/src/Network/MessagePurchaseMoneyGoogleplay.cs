/*
 * Sends a Google Play purchase as its signature and signed purchase data, then parses item
 * additions and optional badge data from the reply. SendContent writes both strings when the
 * request dictionary exists. CallbackNetworkContent requires iap_shop_item_additions but tolerates
 * missing badges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
/// <summary>
/// 課金するメッセージ
/// </summary>
public class MessagePurchaseMoneyGoogleplay : MessageBase
{
	// 引数で渡されたデータ
	private string m_signature;						// 要証明データ
	private string m_signedPurchase;				// 証明済み購入データ

	// 返ってきたデータ
	public List<IapShopItemAddition> mIapShopItemAdditions = null;
	/// <summary>
	/// Stays null when badge data cannot be read from the reply.
	/// </summary>
	public UserBadges mUserBadges = null;			// バッチ情報

    /// <summary>
    /// 課金する
    /// </summary> 
    public MessagePurchaseMoneyGoogleplay(MessageBase.ResponseCallback _callback, string _signature, string _signedPurchase)
        : base(MessageType.MONEY_PURCHASE_MONEY_GOOGLEPLAY, _callback)
	{
		m_signature = _signature;
		m_signedPurchase = _signedPurchase;
	}

	/// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string _url, ref IDictionary _data)
    {
        _url = CreateEventUrl(HostAddress);
        _data = CreateData();
        // With a null dictionary nothing is written, yet true is returned with the url set.
        if (_data != null)
        {
	        _data.Add("signature",m_signature);
	        _data.Add("signed_purchase",m_signedPurchase);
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
            // The key is required. A null array leaves mIapShopItemAdditions null, and one bad
            // element fails the reply at once.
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
            // Whatever GetDataBadge leaves in the out value on failure is discarded, so
            // mUserBadges ends up null rather than partial.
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
