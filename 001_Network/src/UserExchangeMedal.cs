/*
 * Exchange count so far for a medal exchange, with its limit end time.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserExchangeMedal
{
	public int exchange_medal_id;
	public int now_exchange_count;
	public string exchange_limit_end_time;
	public UserExchangeMedal ()
	{
	}
}
