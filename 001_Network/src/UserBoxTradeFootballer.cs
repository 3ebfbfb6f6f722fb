/*
 * A user box entry offered in a trade, with trade type, box id, target and count.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserBoxTradeFootballer
{
	public int trade_type;
	public int user_box_id;
	public int target_type;
	public int target_value;
	public int cnt;
	public UserBoxTradeFootballer ()
	{
	}
}
