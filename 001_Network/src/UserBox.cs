/*
 * A user box entry holding a target type, value and count sent for a given reason, with a static
 * check for trade-like reasons.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserBox
{
	public int id;
	public int present_reason_id;
	public int send_user_id;
	public string send_club_name;
	public int target_type;
	public int target_value;
	public int cnt;
	public int clubhouse_level;
	public int clubhouse_other_can_trade;
	public string receive_end_time;
	public int? target_sub_type;
	public int limit_break;
	public UserBox ()
	{
	}
	private static readonly int PRESENT_REASON_GIFT = 21;
	private static readonly int PRESENT_REASON_TRADE = 25;
	/// <summary>
	/// Returns true for the trade and gift reason ids and false for any other id. For example,
	/// IsReasonTrade(25) and IsReasonTrade(21) are true, and IsReasonTrade(0) is false.
	/// </summary>
	public static bool IsReasonTrade (int present_reason_id)
	{
		return present_reason_id == PRESENT_REASON_TRADE || present_reason_id == PRESENT_REASON_GIFT;
	}
}
