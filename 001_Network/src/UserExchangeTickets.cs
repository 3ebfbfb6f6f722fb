/*
 * Exchange count so far for a ticket exchange, with its limit end time.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserExchangeTickets
{
	public int exchange_ticket_id;
	public int now_exchange_count;
	public string exchange_limit_end_time;
	public UserExchangeTickets ()
	{
	}
}
