/*
 * One past shop purchase: item, count, cost type and value, the user's own cost value, resulting
 * items and creation time.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class ShopHistory
{
	public int shop_item_id;
	public int cnt;
	public int cost_type;
	public int cost_value;
	public int my_cost_value;
	public List<BuyItem> purchase_result;
	public string created;
	public ShopHistory ()
	{
	}
}
