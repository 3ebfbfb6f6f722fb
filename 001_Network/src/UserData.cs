/*
 * Holds the player's own account state as it is exchanged in JSON: club identity, currencies,
 * match points, friends, guild figures and uniform item sets. AfterSetup resolves clubLevelData
 * from the level and rebuilds the avatar uniform info from the item sets, and each step is skipped
 * while its master manager is empty. Clone and CopyFrom copy part of the fields and give the copy
 * its own uniform objects. GetConvertOtherUser projects the public-facing part into an OtherUser,
 * with null ids mapped to 0.
 */
using System; 
using System.Runtime.Serialization.Formatters.Binary; 
using System.Security.Cryptography; 

[JsonSerializable]
/// <summary>ユーザーデータクラス</summary>
public class UserData : IDataAfterSetup, ICloneable
{
	public int user_id;
	/// <summary>
	/// New instances start at division 1 and level 1.
	/// </summary>
	public int division_id = 1;
	/// <summary>
	/// This id and the other nullable ids stay null when they are unset. GetConvertOtherUser turns
	/// a null into 0.
	/// </summary>
	public int? emblem_item_id;
	public int assistant_item_id;
	public string club_name = string.Empty;
	public string short_club_name = string.Empty;
	public int level = 1;
	public int supporter_cnt = 0; 
	public int level_supporter_cnt = 0; 
	public int? nationality_id = null;
	public int hometown_id;
	public int? club_phrase_id = null;
	public int? nickname_id = null;
	public int total_ticket_number;
	public int game_point;
	public int free_money;
	public int toll_money;
	public int medal;

	/** 以前のweb用 */
	[System.Obsolete("ver2.6.0以降、v260_tutorial_statusを参照すること")]
	public int tutorial_status { get { return v260_tutorial_status; } set { v260_tutorial_status = value; } }
	/// <summary>
	/// The tutorial counts as complete only when v260_tutorial_status equals the completion flag's
	/// ID. The obsolete tutorial_status property reads and writes the same field.
	/// </summary>
	public bool CompletedTutorial { get { return v260_tutorial_status == TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_COMPLETE.ToID(); } }
	public int content_status;
	public int match_point;
	public int match_point_over_flow;
	public int seconds_to_recover_match_point;
	public UniformItemSet field_uniform_items = new UniformItemSet();
	public UniformItemSet keeper_uniform_items = new UniformItemSet();
	/// <summary>
	/// Filled from ClubLevelDataManager in AfterSetup. It stays null when the level master was
	/// empty at that time.
	/// </summary>
	[JsonNonSerialized] public ClubLevelData clubLevelData = null;

	
	public int friend_count = 0;
	public int friend_inviting_count = 0;
	public int friend_invited_count = 0;
	public int v260_tutorial_status;
	/// <summary>
	/// Both this and region_id hold -1 until they are assigned. DataBasis region checks read
	/// region_id through SaveDataManager.
	/// </summary>
	public int language_id = -1;
	public int region_id = -1;
	public long invitation_id;
	private string push_notification = string.Empty;
	public int helper_pc_footballer_id;
	public string played_at;
	public int total_login_day;
	public int guild_id;
	public string guild_name;
	public int guild_point;
	public string guild_chat_room_no;
	public int guild_emblem_guild_item_id;
	public int guild_nationality_id;
	public int total_raid_win;
	public int total_raid_lose;
	public int total_raid_draw;
	public int club_exp_item_id;
	public string club_exp_up_time; 
	public int guild_point_item_id;
	public string guild_point_up_time;
	public long game_status;
	public int? teacher_user_id;
	/// <summary>アバター用：フィールドプレイヤー情報</summary>
	[JsonNonSerialized] public UniformAvatarInfomation field_uniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer); 
	/// <summary>アバター用：キーパー情報</summary>
	[JsonNonSerialized] public UniformAvatarInfomation keeper_uniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);

	/// <summary>ポジションに応じたユニフォーム情報を返す</summary>
	public UniformItemSet UniformItemSetFor(A.FootballerPosition position) { return position == A.FootballerPosition.FB_GOALKEEPER ? keeper_uniform_items : field_uniform_items; }
	/// <summary>
	/// A goalkeeper position gets the keeper info, and every other position gets the field info.
	/// </summary>
	public UniformAvatarInfomation UniformFor(A.FootballerPosition position) { return position == A.FootballerPosition.FB_GOALKEEPER ? keeper_uniform : field_uniform; }

	public void AfterSetup() 
	{
		// Each step waits for its master to hold rows, so calling this before the masters load
		// just leaves the derived values untouched.
		if(ClubLevelDataManager.Count > 0)
		{
			this.clubLevelData = ClubLevelDataManager.Get(this.level);
		}
		if(ItemDataManager.Count > 0)
		{
			this.UpdateWorkUniform();
		}
	}

	/**
	 * ユニフォームを作成
	 */
	public void UpdateWorkUniform()
	{
		// SetupUniform receives the avatar info by ref, so it may replace the object as well as
		// fill it.
		this.field_uniform_items.SetupUniform(ref field_uniform);
		this.keeper_uniform_items.SetupUniform(ref keeper_uniform);
	}

	/**
	 * コピー.
	 */
	public object Clone()
	{
		// Builds a new instance and copies into it, so the clone gets defaults for any field that
		// CopyFrom does not assign.
		var ud = new UserData();
		ud.CopyFrom(this);
		return ud;
	}

	/**
	 * コピー
	 */
	public void CopyFrom(UserData src)
	{
		// A null source leaves this object unchanged. Fields not listed here, such as
		// assistant_item_id, helper_pc_footballer_id, played_at and the guild and raid values,
		// keep their current values.
		if(src != null)
		{
			this.user_id = src.user_id;
			this.division_id = src.division_id;
			this.emblem_item_id = src.emblem_item_id;
			this.club_name = src.club_name;
			this.short_club_name = src.short_club_name;
			this.level = src.level;
			this.supporter_cnt = src.supporter_cnt;
			this.level_supporter_cnt = src.level_supporter_cnt;
			this.nationality_id = src.nationality_id;
			this.hometown_id = src.hometown_id;
			this.club_phrase_id = src.club_phrase_id;
			this.nickname_id = src.nickname_id;
			this.total_ticket_number = src.total_ticket_number;
			this.game_point = src.game_point;
			this.free_money = src.free_money;
			this.toll_money = src.toll_money;
			this.medal = src.medal;
			this.content_status = src.content_status;
			this.match_point = src.match_point;
			this.match_point_over_flow = src.match_point_over_flow;
			this.seconds_to_recover_match_point = src.seconds_to_recover_match_point;
			// The uniform sets and avatar infos are cloned, so changing the copy's uniforms does
			// not touch the source.
			this.field_uniform_items = (UniformItemSet)src.field_uniform_items.Clone();
			this.keeper_uniform_items = (UniformItemSet)src.keeper_uniform_items.Clone();
			this.friend_count = src.friend_count;
			this.friend_inviting_count = src.friend_inviting_count;
			this.friend_invited_count = src.friend_invited_count;
			// Assigning through the obsolete property copies v260_tutorial_status.
			this.tutorial_status = src.tutorial_status;
			this.language_id = src.language_id;
			this.region_id = src.region_id;
			this.invitation_id = src.invitation_id;
			this.push_notification = src.push_notification;
			// clubLevelData is copied by reference, so the copy and the source share the same
			// master row.
			this.clubLevelData = src.clubLevelData;
			this.field_uniform = (UniformAvatarInfomation)src.field_uniform.Clone();
			this.keeper_uniform = (UniformAvatarInfomation)src.keeper_uniform.Clone();
		}
	}

	public int match_point_max
	{
		get
		{
			// The level data is looked up again on every read rather than taken from the cached
			// clubLevelData.
			var club_level_data = ClubLevelDataManager.Get(this.level);
			return club_level_data.match_point_max;
		}
	}

	/// <summary>
	/// 他人ユーザを返す
	/// </summary>
	/// <returns>他人ユーザ</returns>
	public OtherUser GetConvertOtherUser()
	{
		var other_user =
			new OtherUser()
			{
				user_id			= this.user_id, 
				division_id		= this.division_id
			};
		
		// Null ids become 0 because the OtherUser fields are assigned plain values here.
		other_user.emblem_item_id		= this.emblem_item_id ?? 0;
		other_user.club_name			= this.club_name;
		other_user.short_club_name		= this.short_club_name;
		other_user.level				= this.level;
		other_user.nationality_id		= this.nationality_id ?? 0;
		other_user.hometown_id		= this.hometown_id;

		other_user.club_phrase_id			= this.club_phrase_id ?? 0;
		other_user.nickname_id			= this.nickname_id ?? 0;

		if(this.field_uniform_items != null)
		{
			// An OtherUser without uniform objects gets new ones before the five item ids are
			// copied, and the keeper block below does the same.
			if(other_user.field_uniform_items == null)
			{
				other_user.field_uniform_items = new FieldUniformItems();
			}
			other_user.field_uniform_items.shirt_item_id		= this.field_uniform_items.shirt_item_id;
			other_user.field_uniform_items.pants_item_id		= 
				this.field_uniform_items.pants_item_id;
			other_user.field_uniform_items.socks_item_id		= this.field_uniform_items.socks_item_id;
			other_user.field_uniform_items.shoes_item_id		= this.field_uniform_items.shoes_item_id;
			other_user.field_uniform_items.gloves_item_id		= this.field_uniform_items.gloves_item_id;
		}

		if(this.keeper_uniform_items != null)
		{
			if(other_user.keeper_uniform_items == null)
			{
				other_user.keeper_uniform_items = new KeeperUniformItems();
			}
			other_user.keeper_uniform_items.shirt_item_id			= this.keeper_uniform_items.shirt_item_id;
			other_user.keeper_uniform_items.pants_item_id			= this.keeper_uniform_items.pants_item_id;
			other_user.keeper_uniform_items.socks_item_id			= this.keeper_uniform_items.socks_item_id;
			other_user.keeper_uniform_items.shoes_item_id			= this.keeper_uniform_items.shoes_item_id;
			other_user.keeper_uniform_items.gloves_item_id			= this.keeper_uniform_items.gloves_item_id;
		}

		other_user.friend_count			= this.friend_count;
		other_user.friend_inviting_count	= this.friend_inviting_count;
		other_user.friend_invited_count	= this.friend_invited_count;
		// The value comes through the obsolete property, so it is v260_tutorial_status.
		other_user.tutorial_status			= this.tutorial_status;
		other_user.helper_pc_footballer_id	= this.helper_pc_footballer_id;
		other_user.level_supporter_cnt	= this.level_supporter_cnt;
		other_user.played_at 			= this.played_at;

		other_user.total_login_day		= this.total_login_day;

		other_user.guild_id				= this.guild_id;
		other_user.guild_name			= this.guild_name;
		other_user.guild_point			= this.guild_point;
		other_user.guild_emblem_guild_item_id	= this.guild_emblem_guild_item_id;
		other_user.guild_nationality_id			= this.guild_nationality_id;

		return other_user;
	}
}
