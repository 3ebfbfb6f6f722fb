/*
 * A notice with optional targets such as user, guild, target type and value, footballer and cup
 * details. These are nullable so unused ones stay null. It also carries a read flag and display
 * date.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class UserNotice
{
	public int id;
	public int notice_type;
	public int? target_user_id;
	public string target_club_name;
	public int? target_guild_id;
	public string target_guild_name;
	public int? target_type;
	public int? target_value;
	public int? target_user_footballer_id;
	public string target_user_footballer_name;
	public int? cup_type;
	public int? cup_schedule_value;
	public int? cup_phase_value;
	public int read_flag;
	public string display_date;
	public UserNotice ()
	{
	}
}
