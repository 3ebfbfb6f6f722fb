/*
 * One past user box entry with sender, target, count, receive and send types, and three time
 * strings.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserBoxHistory
{
	public int present_reason_id;
	public int send_user_id;
	public string send_club_name;
	public int target_type;
	public int target_value;
	public int cnt;
	public int receive_type;
	public int send_type;
	public string created;
	public string present_receive_time;
	public string present_send_time;
	public UserBoxHistory ()
	{
	}
}
