/*
 * Sends a shop purchase of a given item, quantity and payment method, together with master
 * versions and campaign schedule ids, and parses three arrays from the reply. The optional
 * version_list goes to the base constructor after a null, and the other arguments are held until
 * SendContent. CallbackNetworkContent reads user_shops, buy_results and user_item_stacks in that
 * order, and each key is required. A missing later key therefore returns false after the earlier
 * lists are already assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
/// <summary>
/// 商品を購入するメッセージ
/// </summary>
public class MessagePurchaseShopItem : MessageBase
{
	// 引数で渡されたデータ
    private int m_shopItemId;
    private int m_count;
    private int m_paymentMethod;
	/// <summary>
	/// Master versions are converted with ToDataList at send time, while the campaign ids are sent
	/// as the list itself.
	/// </summary>
	private List<MasterVersion> m_masterVersions;
	private List<int> m_campaignScheduleIds;

	// 返ってきたデータ
	public List<UserShop> mUserShops = null;
	public List<AwardItem> mBuyResults = null;
	/// <summary>
	/// The three reply lists are null until a reply is parsed, and they stay null when their arrays
	/// arrive as null.
	/// </summary>
	public List<UserItemStack> mUserItemStacks = null;

	/// <summary>
	/// 商品を購入する
	/// </summary>
	public MessagePurchaseShopItem(MessageBase.ResponseCallback callback,
		int _shop_item_id, int _count, int _payment_method,
		List<MasterVersion> _master_versions, List<int> _campaign_schedule_ids, List<string> version_list = null)
		: base(MessageType.SHOP_PURCHASE_SHOP_ITEM, callback, null, version_list)
	{
		m_shopItemId = _shop_item_id;
		m_count = _count;
		m_paymentMethod = _payment_method;
		m_masterVersions = _master_versions;
		m_campaignScheduleIds = _campaign_schedule_ids;
	}

	/// <summary>
    /// 送信データセット.
    /// </summary>
    protected override bool SendContent(ref string _url, ref IDictionary _data)
    {
        _url = CreateEventUrl(HostAddress);
        _data = CreateData();
        if (_data != null)
        {
	        // No field here is optional: all five keys are added whenever the dictionary exists.
	        _data.Add("shop_item_id",m_shopItemId);
	        _data.Add("count",m_count);
	        _data.Add("payment_method",m_paymentMethod);
	        _data.Add("master_versions",ToDataList(m_masterVersions));
	        _data.Add("campaign_schedule_ids",m_campaignScheduleIds);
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

            List<object> user_shops;
            // Each of the three keys must be present. A null value for any of them leaves its list
            // null without failing.
            if (!MessageBase.TryGetValue(data, "user_shops", out user_shops))
            {
                break;
            }

            if (user_shops != null)
            {
                mUserShops = new List<UserShop>();
                for (int i = 0; i < user_shops.Count; ++i)
                {
                    IDictionary data_user_shops = user_shops[i] as IDictionary;
                    UserShop data_user_shops2;
                    if (!JsonHelper.FromJson(data_user_shops, out data_user_shops2))
                    {
                        return false;
                    }
                    mUserShops.Add(data_user_shops2);
                }
            }

            List<object> buy_results;
            if (!MessageBase.TryGetValue(data, "buy_results", out buy_results))
            {
                break;
            }

            if (buy_results != null)
            {
                // Elements of buy_results become AwardItem objects, kept in mBuyResults in reply
                // order.
                mBuyResults = new List<AwardItem>();
                for (int i = 0; i < buy_results.Count; ++i)
                {
                    IDictionary data_buy_results = buy_results[i] as IDictionary;
                    AwardItem data_buy_results2;
                    if (!JsonHelper.FromJson(data_buy_results, out data_buy_results2))
                    {
                        return false;
                    }
                    mBuyResults.Add(data_buy_results2);
                }
            }

            List<object> user_item_stacks;
            // Reached only after both earlier arrays have parsed. A missing user_item_stacks key
            // returns false with mUserShops and mBuyResults already set.
            if (!MessageBase.TryGetValue(data, "user_item_stacks", out user_item_stacks))
            {
                break;
            }

            if (user_item_stacks != null)
            {
                mUserItemStacks = new List<UserItemStack>();
                for (int i = 0; i < user_item_stacks.Count; ++i)
                {
                    IDictionary data_user_item_stacks = user_item_stacks[i] as IDictionary;
                    UserItemStack data_user_item_stacks2;
                    if (!JsonHelper.FromJson(data_user_item_stacks, out data_user_item_stacks2))
                    {
                        // A bad stack entry returns false immediately, leaving mUserItemStacks
                        // partly filled.
                        return false;
                    }
                    mUserItemStacks.Add(data_user_item_stacks2);
                }
            }

            // OK 終了
            return true;

        } while (false);
        return false;
    }
}

}  // namespace Network
