/*
 * A trade between two users. Each side has a notify flag, up to three footballers given as paired
 * user and pc ids, item lists and box footballers. The other user's profile and footballers are
 * included too.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class Trade
{
	public int id;
	public int advance;
	public int alive;
	public int from_user_id;
	/// <summary>
	/// Nullable so that a flag or footballer slot that is absent or null stays null instead of
	/// reading as 0.
	/// </summary>
	public int? from_user_notify;
	public int? from_user_footballer_id1;
	public int? from_pc_footballer_id1;
	public int? from_user_footballer_id2;
	public int? from_pc_footballer_id2;
	public int? from_user_footballer_id3;
	public int? from_pc_footballer_id3;
	public List<UserTradeItem> from_user_trade_items;
	public List<UserBoxTradeFootballer> from_user_box_trade_footballers;
	public int to_user_id;
	public int to_user_viewed;
	public int? to_user_notify;
	public int? to_user_footballer_id1;
	public int? to_pc_footballer_id1;
	public int? to_user_footballer_id2;
	public int? to_pc_footballer_id2;
	public int? to_user_footballer_id3;
	public int? to_pc_footballer_id3;
	public List<UserTradeItem> to_user_trade_items;
	public List<UserBoxTradeFootballer> to_user_box_trade_footballers;
	public OtherUser other_user;
	public List<OwnedFootballerData> user_footballers;
	public Trade ()
	{
	}
}
