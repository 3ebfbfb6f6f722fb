/*
 * Profile of another player in plain public fields: club identity, uniform items, friend counters,
 * trade, guild and chat details. GetConvertUserData turns it into a new UserData but copies only
 * part of it; friendship, trade state, chat room, teacher_disciple, client_edition and the helper
 * footballer object stay behind. SnsFriend.GetSnsFriendOtherUser builds instances of this type,
 * and wrappers such as Opponent, Trade and StudentUser hold one.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class OtherUser
{
	public int user_id;
	public int division_id;
	public int emblem_item_id;
	public string club_name;
	public string short_club_name;
	public int level;
	public int nationality_id;
	public int hometown_id;
	public int club_phrase_id;
	public int nickname_id;
	public FieldUniformItems field_uniform_items;
	public KeeperUniformItems keeper_uniform_items;
	/// <summary>
	/// Nullable so that a null value can be told apart from zero; GetConvertUserData turns null
	/// into 0.
	/// </summary>
	public int? friend_count;
	public int friend_inviting_count;
	public int friend_invited_count;
	public int tutorial_status;
	public int helper_pc_footballer_id;
	public OwnedFootballerData helper_user_footballer;
	public long invitation_id;
	public int language_id;
	public int friendship;
	// friendship の値（0: なし, 1: 申請中, 2: 申請されている, 3: フレンド）
	public enum Friendship { NG = 0, None = NG, Proposing = 1, FRIEND = 3 }
	public string friend_chat_room_no;
	public int teacher_disciple;
	public int level_supporter_cnt;
	public int trade_alive;
	public string trade_created_at;
	public string played_at;
	public int total_login_day;
	public int guild_id;
	public string guild_name;
	public int guild_point;
	public int guild_emblem_guild_item_id;
	public int guild_nationality_id;
	public int client_edition;
	/// <summary>
	/// Sets friend_count to 0 rather than null, so only a deserialized null reaches the null branch
	/// of GetConvertUserData.
	/// </summary>
	public OtherUser ()
	{
		user_id = 0;
		division_id = 0;
		emblem_item_id = 0;
		club_name = null;
		short_club_name = null;
		level = 0;
		nationality_id = 0;
		hometown_id = 0;
		nickname_id = 0;
		field_uniform_items = null;
		keeper_uniform_items = null;
		friend_count = 0;
		friend_inviting_count = 0;
		friend_invited_count = 0;
		tutorial_status = 0;
		helper_pc_footballer_id = 0;
		helper_user_footballer = null;
		invitation_id = 0L;
		language_id = 0;
		friendship = 0;
		friend_chat_room_no = null;
		teacher_disciple = 0;
		level_supporter_cnt = 0;
		trade_alive = 0;
		trade_created_at = null;
		played_at = null;
		total_login_day = 0;
		guild_id = 0;
		guild_name = null;
		guild_point = 0;
		guild_emblem_guild_item_id = 0;
		guild_nationality_id = 0;
		client_edition = 0;
	}
	/// <summary>
	/// Copies values field by field into a new UserData. The uniform ids go into the UserData's own
	/// uniform objects instead of sharing this object's ones.
	/// </summary>
	public UserData GetConvertUserData ()
	{
		UserData userData = new UserData ();
		userData.user_id = this.user_id;
		userData.division_id = this.division_id;
		userData.emblem_item_id = this.emblem_item_id;
		userData.club_name = this.club_name;
		userData.short_club_name = this.short_club_name;
		userData.level = this.level;
		userData.nationality_id = this.nationality_id;
		userData.hometown_id = this.hometown_id;
		userData.club_phrase_id = this.club_phrase_id;
		userData.nickname_id = this.nickname_id;
		// Skipped when no field uniform came in, so the new UserData keeps whatever ids it already
		// holds. The copy writes into userData.field_uniform_items, so that object must already
		// exist.
		if (this.field_uniform_items != null) {
			userData.field_uniform_items.shirt_item_id = this.field_uniform_items.shirt_item_id;
			userData.field_uniform_items.pants_item_id = this.field_uniform_items.pants_item_id;
			userData.field_uniform_items.socks_item_id = this.field_uniform_items.socks_item_id;
			userData.field_uniform_items.shoes_item_id = this.field_uniform_items.shoes_item_id;
			userData.field_uniform_items.gloves_item_id = this.field_uniform_items.gloves_item_id;
		}
		if (this.keeper_uniform_items != null) {
			userData.keeper_uniform_items.shirt_item_id = this.keeper_uniform_items.shirt_item_id;
			userData.keeper_uniform_items.pants_item_id = this.keeper_uniform_items.pants_item_id;
			userData.keeper_uniform_items.socks_item_id = this.keeper_uniform_items.socks_item_id;
			userData.keeper_uniform_items.shoes_item_id = this.keeper_uniform_items.shoes_item_id;
			userData.keeper_uniform_items.gloves_item_id = this.keeper_uniform_items.gloves_item_id;
		}
		// A null friend_count becomes 0 here, whereas SnsFriend falls back to the club level table
		// instead.
		int friend_count = 0;
		if (!this.friend_count.HasValue) {
		} else {
			friend_count = this.friend_count.Value;
		}
		userData.friend_count = friend_count;
		userData.friend_inviting_count = this.friend_inviting_count;
		userData.friend_invited_count = this.friend_invited_count;
		userData.tutorial_status = this.tutorial_status;
		userData.helper_pc_footballer_id = this.helper_pc_footballer_id;
		userData.invitation_id = this.invitation_id;
		userData.language_id = this.language_id;
		userData.level_supporter_cnt = this.level_supporter_cnt;
		userData.played_at = this.played_at;
		userData.total_login_day = this.total_login_day;
		userData.guild_id = this.guild_id;
		userData.guild_name = this.guild_name;
		userData.guild_point = this.guild_point;
		userData.guild_emblem_guild_item_id = this.guild_emblem_guild_item_id;
		userData.guild_nationality_id = this.guild_nationality_id;
		// Runs only after every copied field is set, so it works on the final values.
		userData.AfterSetup ();
		return userData;
	}
}
