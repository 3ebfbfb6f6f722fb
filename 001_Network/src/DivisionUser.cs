/*
 * One user's entry in a division: club identity, level, locale ids, invitation id, notification
 * setting and last-played time.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class DivisionUser
{

	public int user_id;
	public int division_id;
	public int emblem_item_id;
	public string club_name;
	public string short_club_name;
	public int level;
	public int nationality_id;
	public int hometown_id;
	public int tutorial_status;
	public int language_id;
	public int region_id;
	public long invitation_id;
	public string push_notification;
	public string played_at;
}
