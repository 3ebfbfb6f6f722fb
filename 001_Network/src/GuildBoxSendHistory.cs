/*
 * A guild box send record: present reason, sender, club name, and target type, value and count.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildBoxSendHistory
{

	public int present_reason_id;
	public int send_user_id;
	public string club_name;
	public int target_type;
	public int target_value;
	public int cnt;
}
