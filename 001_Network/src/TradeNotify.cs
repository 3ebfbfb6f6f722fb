/*
 * A trade notification: id, alive state, type and target club name.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class TradeNotify
{
	public int id;
	public int alive;
	public int type;
	public string target_club_name;
	public TradeNotify ()
	{
	}
}
