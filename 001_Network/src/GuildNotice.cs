/*
 * One guild notice: type, target user and guild, three optional values and a display date.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildNotice
{

	public int guild_notice_type;
	public int target_user_id;
	public string target_club_name;
	public int guild_id;
	public string guild_name;
	public int? guild_target_value1;
	public int? guild_target_value2;
	public int? guild_target_value3;
	public string display_date;

}
