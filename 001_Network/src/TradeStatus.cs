/*
 * A trade's alive state and creation time string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class TradeStatus
{
	public int alive;
	public string created_at;
	public TradeStatus ()
	{
	}
}
