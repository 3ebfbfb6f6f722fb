/*
 * Purchases so far of a shop item, with its close time string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserShop
{
	public int shop_item_id;
	public int buy_count;
	public string shop_close_time;
	public UserShop ()
	{
	}
}
