/*
 * Summary of one guild: its id, name, comment, stance and search number. It holds the master and
 * two sub-masters, each with user id, club name and short club name, plus nationality, language
 * and division. It also stores the field and keeper uniform items, member count and emblem item.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class Guild
{

	public int guild_id;
	public int master_user_id;
	public string master_club_name;
	public string master_short_club_name;
	public int sub_master1_user_id;
	public string sub_master1_club_name;
	public string sub_master1_short_club_name;
	public int sub_master2_user_id;
	public string sub_master2_club_name;
	public string sub_master2_short_club_name;
	public int nationality_id;
	public int language_id;
	public int division_id;
	public FieldGuildUniformItems field_guild_uniform_items;
	public KeeperGuildUniformItems keeper_guild_uniform_items;
	public int guild_member_count;
	public int guild_emblem_guild_item_id;
	public string guild_name;
	public int guild_stance_id;
	public string guild_comment;
	public long guild_search_no;
}
