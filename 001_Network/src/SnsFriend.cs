/*
 * Profile of a friend linked through a social network. It carries the same club and friend fields
 * as OtherUser, plus social account data, a guild chat room and an is_sns_friend flag. Four
 * converters read it: into UserData, into a fresh SocialData, into an OtherUser and into another
 * SnsFriend. The three profile converters resolve a null friend_count the same way, falling back
 * to the friend cap for the user's level from ClubLevelDataManager, or 0 when that level has no
 * entry. No converter modifies this object.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class SnsFriend
{
	public int user_id;
	public int guild_id;
	/// <summary>
	/// Left null by the constructor. A null value makes the converters derive the count from the
	/// level table instead.
	/// </summary>
	public int? friend_count;
	public int friend_inviting_count;
	public int friend_invited_count;
	public int trade_alive;
	public string trade_created_at;
	public int client_edition;
	public int total_login_day;
	public int helper_pc_footballer_id;
	public int division_id;
	public int emblem_item_id;
	public string club_name;
	public string short_club_name;
	public int nationality_id;
	public int hometown_id;
	public int club_phrase_id;
	public int nickname_id;
	public FieldUniformItems field_uniform_items;
	public KeeperUniformItems keeper_uniform_items;
	public int tutorial_status;
	public int level;
	public int level_supporter_cnt;
	public string played_at;
	public int guild_point;
	public long invitation_id;
	public string guild_name;
	public int guild_emblem_guild_item_id;
	public int friendship;
	public string friend_chat_room_no;
	public int teacher_disciple;
	/// <summary>
	/// Must be non-null before calling GetConvertSocialData, GetSnsFriendData or
	/// GetSnsFriendIconUrl, because each one dereferences it directly and would throw
	/// NullReferenceException.
	/// </summary>
	public SocialData social_data;
	public string guild_chat_room_no;
	public int is_sns_friend;
	/// <summary>
	/// Unlike OtherUser, friend_count starts as null here, so an object that is never filled takes
	/// the level-table fallback in every converter. social_data is not created here.
	/// </summary>
	public SnsFriend ()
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
		friend_count = null;
		friend_inviting_count = 0;
		friend_invited_count = 0;
		tutorial_status = 0;
		helper_pc_footballer_id = 0;
		invitation_id = 0L;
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
		guild_chat_room_no = null;
		client_edition = 0;
	}
	/// <summary>
	/// Follows OtherUser.GetConvertUserData except for the friend_count fallback. It does not copy
	/// language_id or guild_nationality_id, which this type lacks.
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
		// Writes the ids into the UserData's existing uniform object, which must already exist.
		// When no uniform came in, the UserData keeps its own values.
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
		// A null friend_count falls back to friend_cnt_max of the ClubLevelData for this level.
		// For example, with a null count and level 12 the result is the level-12 entry's cap, and
		// with no entry for that level it stays 0. A non-null count is used as it is, even when it
		// is 0.
		int friend_count = 0;
		if (!this.friend_count.HasValue) {
			ClubLevelData clubData = ClubLevelDataManager.Get (this.level);
			if (clubData != null) {
				friend_count = clubData.friend_cnt_max;
			}
		} else {
			friend_count = this.friend_count.Value;
		}
		userData.friend_count = friend_count;
		userData.friend_inviting_count = this.friend_inviting_count;
		userData.friend_invited_count = this.friend_invited_count;
		userData.tutorial_status = this.tutorial_status;
		userData.helper_pc_footballer_id = this.helper_pc_footballer_id;
		userData.invitation_id = this.invitation_id;
		userData.level_supporter_cnt = this.level_supporter_cnt;
		userData.played_at = this.played_at;
		userData.total_login_day = this.total_login_day;
		userData.guild_id = this.guild_id;
		userData.guild_name = this.guild_name;
		userData.guild_point = this.guild_point;
		userData.guild_emblem_guild_item_id = this.guild_emblem_guild_item_id;
		// Called last so it works on the fully copied values.
		userData.AfterSetup ();
		return userData;
	}
	/// <summary>
	/// Returns a new SocialData holding the same six values, so callers can change it without
	/// touching this object's social_data.
	/// </summary>
	public SocialData GetConvertSocialData ()
	{
		return new SocialData () {
			id = this.social_data.id,
			name = this.social_data.name,
			type = this.social_data.type,
			icon_url = this.social_data.icon_url,
			is_default_icon = this.social_data.is_default_icon,
			is_disable = this.social_data.is_disable
		};
	}
	/// <summary>
	/// Builds an OtherUser from this friend. Fresh uniform objects are attached first, so the copy
	/// steps below have targets and the result never has null uniforms. With no incoming uniform,
	/// they keep the values the new objects start with.
	/// </summary>
	public OtherUser GetSnsFriendOtherUser ()
	{
		OtherUser otherUser = new OtherUser ();
		FieldUniformItems fieldUniformItems = new FieldUniformItems ();
		otherUser.field_uniform_items = fieldUniformItems;
		KeeperUniformItems keeperUniformItems = new KeeperUniformItems ();
		otherUser.keeper_uniform_items = keeperUniformItems;
		otherUser.user_id = this.user_id;
		otherUser.guild_id = this.guild_id;
		otherUser.friend_inviting_count = this.friend_inviting_count;
		otherUser.friend_invited_count = this.friend_invited_count;
		otherUser.trade_alive = this.trade_alive;
		otherUser.trade_created_at = this.trade_created_at;
		otherUser.client_edition = this.client_edition;
		otherUser.total_login_day = this.total_login_day;
		otherUser.helper_pc_footballer_id = this.helper_pc_footballer_id;
		otherUser.division_id = this.division_id;
		otherUser.emblem_item_id = this.emblem_item_id;
		otherUser.club_name = this.club_name;
		otherUser.short_club_name = this.short_club_name;
		otherUser.nationality_id = this.nationality_id;
		otherUser.hometown_id = this.hometown_id;
		otherUser.club_phrase_id = this.club_phrase_id;
		otherUser.nickname_id = this.nickname_id;
		if (this.field_uniform_items != null) {
			otherUser.field_uniform_items.shirt_item_id = this.field_uniform_items.shirt_item_id;
			otherUser.field_uniform_items.pants_item_id = this.field_uniform_items.pants_item_id;
			otherUser.field_uniform_items.socks_item_id = this.field_uniform_items.socks_item_id;
			otherUser.field_uniform_items.shoes_item_id = this.field_uniform_items.shoes_item_id;
			otherUser.field_uniform_items.gloves_item_id = this.field_uniform_items.gloves_item_id;
		}
		if (this.keeper_uniform_items != null) {
			otherUser.keeper_uniform_items.shirt_item_id = this.keeper_uniform_items.shirt_item_id;
			otherUser.keeper_uniform_items.pants_item_id = this.keeper_uniform_items.pants_item_id;
			otherUser.keeper_uniform_items.socks_item_id = this.keeper_uniform_items.socks_item_id;
			otherUser.keeper_uniform_items.shoes_item_id = this.keeper_uniform_items.shoes_item_id;
			otherUser.keeper_uniform_items.gloves_item_id = this.keeper_uniform_items.gloves_item_id;
		}
		// Uses the same level-table fallback as GetConvertUserData, so the OtherUser always gets a
		// concrete friend_count and never null.
		int friend_count = 0;
		if (!this.friend_count.HasValue) {
			ClubLevelData clubData = ClubLevelDataManager.Get (this.level);
			if (clubData != null) {
				friend_count = clubData.friend_cnt_max;
			}
		} else {
			friend_count = this.friend_count.Value;
		}
		otherUser.friend_count = friend_count;
		otherUser.tutorial_status = this.tutorial_status;
		otherUser.level = this.level;
		otherUser.level_supporter_cnt = this.level_supporter_cnt;
		otherUser.played_at = this.played_at;
		otherUser.guild_point = this.guild_point;
		otherUser.invitation_id = this.invitation_id;
		otherUser.guild_name = this.guild_name;
		otherUser.guild_emblem_guild_item_id = this.guild_emblem_guild_item_id;
		// Friendship state, chat room and teacher_disciple are carried over. social_data,
		// guild_chat_room_no and is_sns_friend are not, because OtherUser has no such fields.
		otherUser.friendship = this.friendship;
		otherUser.friend_chat_room_no = this.friend_chat_room_no;
		otherUser.teacher_disciple = this.teacher_disciple;
		return otherUser;
	}
	/// <summary>
	/// Produces a copy of this friend with friend_count resolved to a concrete number. The uniform
	/// items are not copied, so the copy keeps the constructor's null uniforms. social_data is
	/// copied into a new object instead of being shared.
	/// </summary>
	public SnsFriend GetSnsFriendData ()
	{
		SnsFriend snsFriend = new SnsFriend ();
		snsFriend.user_id = this.user_id;
		snsFriend.guild_id = this.guild_id;
		snsFriend.friend_inviting_count = this.friend_inviting_count;
		snsFriend.friend_invited_count = this.friend_invited_count;
		snsFriend.trade_alive = this.trade_alive;
		snsFriend.trade_created_at = this.trade_created_at;
		snsFriend.client_edition = this.client_edition;
		snsFriend.total_login_day = this.total_login_day;
		snsFriend.helper_pc_footballer_id = this.helper_pc_footballer_id;
		snsFriend.division_id = this.division_id;
		snsFriend.emblem_item_id = this.emblem_item_id;
		snsFriend.club_name = this.club_name;
		snsFriend.short_club_name = this.short_club_name;
		snsFriend.nationality_id = this.nationality_id;
		snsFriend.hometown_id = this.hometown_id;
		snsFriend.club_phrase_id = this.club_phrase_id;
		snsFriend.nickname_id = this.nickname_id;
		// Resolved with the same level-table rule as the other converters, so the copy never
		// carries a null friend_count and its own converters take the non-null branch.
		int friend_count = 0;
		if (!this.friend_count.HasValue) {
			ClubLevelData clubData = ClubLevelDataManager.Get (this.level);
			if (clubData != null) {
				friend_count = clubData.friend_cnt_max;
			}
		} else {
			friend_count = this.friend_count.Value;
		}
		snsFriend.friend_count = friend_count;
		snsFriend.tutorial_status = this.tutorial_status;
		snsFriend.level = this.level;
		snsFriend.level_supporter_cnt = this.level_supporter_cnt;
		snsFriend.played_at = this.played_at;
		snsFriend.guild_point = this.guild_point;
		snsFriend.invitation_id = this.invitation_id;
		snsFriend.guild_name = this.guild_name;
		snsFriend.guild_emblem_guild_item_id = this.guild_emblem_guild_item_id;
		snsFriend.guild_chat_room_no = this.guild_chat_room_no;
		snsFriend.friendship = this.friendship;
		snsFriend.friend_chat_room_no = this.friend_chat_room_no;
		snsFriend.is_sns_friend = this.is_sns_friend;
		snsFriend.teacher_disciple = this.teacher_disciple;
		// A new SocialData is attached before its fields are set, because the constructor leaves
		// social_data null and assigning through it would throw.
		SocialData socialData = new SocialData ();
		snsFriend.social_data = socialData;
		snsFriend.social_data.id = this.social_data.id;
		snsFriend.social_data.name = this.social_data.name;
		snsFriend.social_data.type = this.social_data.type;
		snsFriend.social_data.icon_url = this.social_data.icon_url;
		snsFriend.social_data.is_default_icon = this.social_data.is_default_icon;
		snsFriend.social_data.is_disable = this.social_data.is_disable;
		return snsFriend;
	}
	/// <summary>
	/// Returns the stored url as it is; no default icon is substituted here, even when
	/// is_default_icon is set.
	/// </summary>
	public string GetSnsFriendIconUrl ()
	{
		return social_data.icon_url;
	}
}
