/*
 * One past medal exchange: what was received, its count, the cost paid and the creation time.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserExchangeHistory
{
	public int exchange_medal_id;
	public int target_type;
	public int target_value;
	public int cnt;
	public int cost_type;
	public int cost_value;
	public string created;
	public UserExchangeHistory ()
	{
	}
}
