/*
 * An item offered in a trade, with trade type, item id and count.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserTradeItem
{
	public int trade_type;
	public int item_id;
	public int item_count;
	public UserTradeItem ()
	{
	}
}
