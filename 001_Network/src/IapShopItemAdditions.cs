/*
 * Bonus items attached to an in-app shop item and valid within a time window. Each row stores its
 * bonus list as a JSON string, which AfterSetup parses into ShopAdditionItem objects. The manager
 * returns the rows for one shop item that GameStateManager reports as within their time zone,
 * start and end.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using MiniJSON;

/// <summary>
/// One parsed bonus entry, a target type and value with a count, filled by JsonHelper from one JSON
/// object.
/// </summary>
[JsonSerializable]
public class ShopAdditionItem
{
	public int target_type;
	public int target_value;
	public int cnt;
}

[Serializable]
public class IapShopItemAdditionsData : DataBase.DataBasis
{
	#region member
	/** id */
	public readonly int id = 0;
	/** iapshopitemid */
	public readonly int iap_shop_item_id = 0;
	/** shopadditionitems */
	public string shop_addition_items = null;
	/** timezonetype */
	public readonly int time_zone_type = 0;
	/** startat */
	public readonly string start_at = null;
	/** endat */
	public readonly string end_at = null;
	
	#endregion member

	[NonSerialized]
	public List<ShopAdditionItem> shop_addition_items_list;

	private IapShopItemAdditionsData()
	{
	}
	
	protected IapShopItemAdditionsData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}


	public override void AfterSetup()
	{
		base.AfterSetup();
		if (this.shop_addition_items != null) {
			// The JSON is read as an array of objects, and each object is converted in turn into
			// the list.
			shop_addition_items_list = new List<ShopAdditionItem>();
			
			// ネストした要素も取る対応
			IList list = (IList)Json.Deserialize(this.shop_addition_items);
			if (list != null) {
				foreach (IDictionary one in list) {
					ShopAdditionItem setting = new ShopAdditionItem();
					// A conversion failure stops reading the remaining objects and keeps those
					// already added.
					if (!JsonHelper.FromJson<ShopAdditionItem>(one, out setting))
						break;
					if (setting != null) {
						shop_addition_items_list.Add(setting);
					}
				}
			} else {
				// When the text parses to null, this returns early, keeps the raw string and
				// leaves the list empty.
				return;
			}
			// The raw string is cleared only after an array was parsed, so the parsed list becomes
			// the only copy.
			this.shop_addition_items = null;
		}
	}
}

public class IapShopItemAdditionsDataManager
	: DataBase.ManagerBase<IapShopItemAdditionsDataManager, IapShopItemAdditionsData>
{
	public IapShopItemAdditionsDataManager()
		: base("iap_shop_item_additions", 1, false, false, false)
	{
	}

	/// <summary>
	/// データのリスト
	/// </summary>
	public static List<IapShopItemAdditionsData> GetIapShopItemAdditionsData(int iap_shop_item_id)
	{
		List<IapShopItemAdditionsData> list = new List<IapShopItemAdditionsData>();
		
		foreach (IapShopItemAdditionsData data in IapShopItemAdditionsDataManager.AllData) {
			// Both conditions must hold, and the result follows stored order.
			if( data.iap_shop_item_id == iap_shop_item_id && GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at) ) {
				list.Add(data);
			}
		}
		
		return list;
	}
}
