/*
 * One gacha history entry: schedule and step, target type, value and count, cost type and value,
 * two myticket and two ticket item id and value pairs, and a created time.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GachaHistory
{
	public int gacha_schedule_id;
	public int step;
	public int target_type;
	public int target_value;
	public int cnt;
	public int cost_type;
	public int cost_value;
	public int myticket1_item_id;
	public int myticket1_value;
	public int myticket2_item_id;
	public int myticket2_value;
	public int ticket1_item_id;
	public int ticket1_value;
	public int ticket2_item_id;
	public int ticket2_value;
	public string created;
}
