/*
 * A ticket item id and count, which the two-argument constructor sets in one call.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserTicket
{
	public int item_id;
	public int cnt;
	public UserTicket ()
	{
	}
	public UserTicket (int _item_id, int _cnt)
	{
		item_id = _item_id;
		cnt = _cnt;
	}
}
