/*
 * One sale line of target type, value and count. The parameterless constructor leaves all three at
 * 0, and the other constructor sets them in that order.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class SellItem
{
	public int sell_target_type;
	public int sell_target_value;
	public int sell_target_cnt;
	public SellItem ()
	{
	}
	public SellItem (int _sell_target_type, int _sell_target_value, int _sell_target_cnt)
	{
		sell_target_type = _sell_target_type;
		sell_target_value = _sell_target_value;
		sell_target_cnt = _sell_target_cnt;
	}
}
