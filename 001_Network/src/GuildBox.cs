/*
 * One guild box entry: sender, present reason, target type, value and count, stored time and name.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildBox
{

	public int id;
	public int present_reason_id;
	public int send_user_id;
	public string send_club_name;
	public int target_type;
	public int target_value;
	public int cnt;
	public string stored_at;
	public string name;
}
