/*
 * Holds one NPC club row: identity, uniform item JSON, formation, ten outfield player ids plus a
 * keeper, and set-piece role numbers. AfterSetup parses the two uniform JSON strings into
 * UniformAvatarInfomation objects and clears the strings, so field_uniform and keeper_uniform are
 * set only after it runs. GetTotalPower adds up player strength by looking up each footballer id
 * through PcFootballerDataManager. GetConvertOtherUser copies the club's identity and uniform item
 * ids into an OtherUser, with level and hometown fixed at 1.
 */
using System;
using System.Runtime.Serialization;
using DataBase;
using UnityEngine;


/// <summary>
/// NPCクラブデータ
/// </summary>
[Serializable]
public class NpcClubData : DataBasis
{
	/// <summary>
	/// NPCクラブID
	/// </summary>
	public readonly int id;

	/// <summary>
	/// クラブ名
	/// </summary>
	public readonly string club_name;

	/// <summary>
	/// 短縮クラブ名
	/// </summary>
	public readonly string short_club_name;

	/// <summary>
	/// 国籍ID
	/// </summary>
	public readonly int nationality_id;

	/// <summary>
	/// クラブフレーズ
	/// </summary>
	public readonly int club_phrase_id;

	/// <summary>
	/// 愛称ID
	/// </summary>
	public readonly int nickname_id;

	/// <summary>
	/// クラブエンブレム
	/// </summary>
	public readonly int emblem_item_id;

	/// <summary>
	/// フィールドプレイヤー用ユニフォーム(JSON)
	/// </summary>
	public string field_uniform_items;

	/// <summary>
	/// GK用ユニフォーム(JSON)
	/// </summary>
	public string keeper_uniform_items;

	/// <summary>
	/// フォーメーションID
	/// </summary>
	public readonly int formation_id;

	/// <summary>
	/// 選手ID1
	/// </summary>
	public readonly int pc_footballer_id1;

	/// <summary>
	/// 選手ID2
	/// </summary>
	public readonly int pc_footballer_id2;

	/// <summary>
	/// 選手ID3
	/// </summary>
	public readonly int pc_footballer_id3;

	/// <summary>
	/// 選手ID4
	/// </summary>
	public readonly int pc_footballer_id4;

	/// <summary>
	/// 選手ID5
	/// </summary>
	public readonly int pc_footballer_id5;

	/// <summary>
	/// 選手ID6
	/// </summary>
	public readonly int pc_footballer_id6;

	/// <summary>
	/// 選手ID7
	/// </summary>
	public readonly int pc_footballer_id7;

	/// <summary>
	/// 選手ID8
	/// </summary>
	public readonly int pc_footballer_id8;

	/// <summary>
	/// 選手ID9
	/// </summary>
	public readonly int pc_footballer_id9;

	/// <summary>
	/// 選手ID10
	/// </summary>
	public readonly int pc_footballer_id10;

	/// <summary>
	/// GK選手ID
	/// </summary>
	public readonly int pc_footballer_id_keeper;

	/// <summary>
	/// FK(ショート)キッカー番号
	/// </summary>
	public readonly int role_kicker_fk_short_num;

	/// <summary>
	/// FK(ロング)キッカー番号
	/// </summary>
	public readonly int role_kicker_fk_long_num;

	/// <summary>
	/// CK(左)キッカー番号
	/// </summary>
	public readonly int role_kicker_ck_left_num;

	/// <summary>
	/// CK(右)キッカー番号
	/// </summary>
	public readonly int role_kicker_ck_right_num;

	/// <summary>
	/// PKキッカー番号
	/// </summary>
	public readonly int role_kicker_pk_num;

	/// <summary>
	/// キャプテン番号
	/// </summary>
	public readonly int role_captain_num;

	/// <summary>
	/// Built by AfterSetup from field_uniform_items and left out of serialization; it stays null if
	/// that JSON string was null.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	/// <summary>
	/// Keeper counterpart of field_uniform, built from keeper_uniform_items.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	/// <summary>
	/// こんすとらくた
	/// </summary>
	private NpcClubData() { }

	/// <summary>
	/// Deserialization constructor; SerializeHelper fills the fields, and AfterSetup must still run
	/// to build the uniform objects.
	/// </summary>
	protected NpcClubData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// データ後処理
	/// </summary>
	public override void AfterSetup()
	{
		// The null check makes this block run once: the JSON string is cleared at the end, so a
		// second AfterSetup call keeps the uniform already built.
		if (field_uniform_items != null)
		{
			field_uniform = new UniformAvatarInfomation();
			field_uniform.player_type      = PlayerAvatarType.FieldPlayer;
			// Item ids are read from the JSON keys; all colour ids are fixed, 0 everywhere except
			// shoes at 5.
			field_uniform.shirt_id         = JsonUtility.getIntValue(field_uniform_items, "shirt_item_id");
			field_uniform.shirt_color_id   = 0;
			field_uniform.pants_id         = JsonUtility.getIntValue(field_uniform_items, "pants_item_id");
			field_uniform.pants_color_id   = 0;
			field_uniform.socks_id         = JsonUtility.getIntValue(field_uniform_items, "socks_item_id");
			field_uniform.socks_color_id   = 0;
			field_uniform.shoes_id         = JsonUtility.getIntValue(field_uniform_items, "shoes_item_id");
			field_uniform.shoes_color_id   = 5;
			field_uniform.gloves_id        = JsonUtility.getIntValue(field_uniform_items, "gloves_item_id");
			field_uniform.gloves_color_id  = 0;
			field_uniform.number_id        = 0;
			field_uniform_items = null;
		}

		if (keeper_uniform_items != null)
		{
			keeper_uniform = new UniformAvatarInfomation();
			keeper_uniform.player_type      = PlayerAvatarType.GoalKeeper;
			keeper_uniform.shirt_id         = JsonUtility.getIntValue(keeper_uniform_items, "shirt_item_id");
			keeper_uniform.shirt_color_id   = 0;
			keeper_uniform.pants_id         = JsonUtility.getIntValue(keeper_uniform_items, "pants_item_id");
			keeper_uniform.pants_color_id   = 0;
			keeper_uniform.socks_id         = JsonUtility.getIntValue(keeper_uniform_items, "socks_item_id");
			keeper_uniform.socks_color_id   = 0;
			keeper_uniform.shoes_id         = JsonUtility.getIntValue(keeper_uniform_items, "shoes_item_id");
			keeper_uniform.shoes_color_id   = 5;
			keeper_uniform.gloves_id        = JsonUtility.getIntValue(keeper_uniform_items, "gloves_item_id");
			// Unlike the field uniform, the keeper's gloves also get colour id 5.
			keeper_uniform.gloves_color_id  = 5;
			keeper_uniform.number_id        = 0;
			keeper_uniform_items = null;
		}
	}

	/// <summary>
	/// indexから選手ID取得
	/// </summary>
	public int GetPlayerId(long index)
	{
		// Index 0 to 9 maps to pc_footballer_id1 to pc_footballer_id10, so index 3 gives
		// pc_footballer_id4. Any other index returns 0, and the keeper id is never returned here.
		int player_id = 0;
		if (index >= 0L && index < 10L)
		{
			int[] player_id_list = new int[] {
				pc_footballer_id1, pc_footballer_id2, pc_footballer_id3,
				pc_footballer_id4, pc_footballer_id5, pc_footballer_id6,
				pc_footballer_id7, pc_footballer_id8, pc_footballer_id9,
				pc_footballer_id10
			};
			// The cast to int cannot lose data because the bounds check limits the index to 0 to
			// 9.
			player_id = player_id_list[(int)index];
		}
		return player_id;
	}

	/// <summary>
	/// 戦力計算
	/// </summary>
	public int GetTotalPower()
	{
		PcFootballerData footballer_data = null;
		int total_power = 0;

		// フィールドプレイヤー
		for (long i = 0; i < 10; i++)
		{
			// Ids with no PcFootballerData row are skipped rather than failing, so they add
			// nothing to the total.
			footballer_data = PcFootballerDataManager.Get(GetPlayerId(i));
			if (footballer_data == null)
			{
				continue;
			}
			total_power += footballer_data.GetNpcFieldPlayerTotalParam();
		}

		// GK
		footballer_data = null;
		// The keeper adds GetNpcGoalKeeperTotalParam instead of the field-player total, giving at
		// most eleven contributions in all.
		footballer_data = PcFootballerDataManager.Get(pc_footballer_id_keeper);
		if (footballer_data != null)
		{
			total_power += footballer_data.GetNpcGoalKeeperTotalParam();
		}

		return total_power;
	}
	
	/// <summary>
	/// OtherUserに変換
	/// </summary>
	/// <returns>OtherUser</returns>
	public OtherUser GetConvertOtherUser()
	{
		// Only identity fields and uniform item ids are copied; formation, players and role
		// numbers stay out of the OtherUser.
		OtherUser user = new OtherUser();
		user.emblem_item_id					= emblem_item_id;
		user.club_name						= club_name;
		user.short_club_name				= short_club_name;
		user.level							= 1;
		user.nationality_id					= nationality_id;
		user.hometown_id					= 1;
		user.club_phrase_id					= club_phrase_id;
		user.nickname_id					= nickname_id;
		// Uniform ids are copied only once AfterSetup has built the uniform; colour ids are not
		// carried over.
		if(field_uniform != null)
		{
			// A new items object is created only when OtherUser has not already supplied one.
			if(user.field_uniform_items == null)
			{
				user.field_uniform_items = new FieldUniformItems();
			}
			user.field_uniform_items.shirt_item_id	= field_uniform.shirt_id;
			user.field_uniform_items.pants_item_id	= field_uniform.pants_id;
			user.field_uniform_items.socks_item_id	= field_uniform.socks_id;
			user.field_uniform_items.shoes_item_id	= field_uniform.shoes_id;
			user.field_uniform_items.gloves_item_id	= field_uniform.gloves_id;
		}
		if(keeper_uniform != null)
		{
			if(user.keeper_uniform_items == null)
			{
				user.keeper_uniform_items = new KeeperUniformItems();
			}
			user.keeper_uniform_items.shirt_item_id	= keeper_uniform.shirt_id;
			user.keeper_uniform_items.pants_item_id	= keeper_uniform.pants_id;
			user.keeper_uniform_items.socks_item_id	= keeper_uniform.socks_id;
			user.keeper_uniform_items.shoes_item_id	= keeper_uniform.shoes_id;
			user.keeper_uniform_items.gloves_item_id	= keeper_uniform.gloves_id;
		}
		return user;
	}
}
