/*
 * Holds one row of the arena NPC club table and turns it into the shapes the rest of the game uses
 * for an opponent. After loading, AfterSetup parses the two uniform JSON strings into
 * UniformAvatarInfomation objects and then drops the strings. GetConvertOtherUser and
 * GetConvertTeamData copy those objects and the eleven footballer ids into OtherUser and TeamData.
 * GetTotalPower sums per-footballer parameters looked up through PcFootballerDataManager, reaching
 * the ten outfield ids through GetPlayerId. The manager class below passes the table name to
 * ManagerBase and adds no setup work of its own.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class ArenaNpcClubData : DataBasis
{

	public readonly int id;
	public readonly string club_name;
	public readonly string short_club_name;
	public readonly int nationality_id;
	public readonly int club_phrase_id;
	public readonly int nickname_id;
	public readonly int emblem_item_id;
	/// <summary>
	/// Not readonly because AfterSetup sets it to null once it has been parsed into field_uniform.
	/// The same holds for keeper_uniform_items.
	/// </summary>
	public string field_uniform_items;
	public string keeper_uniform_items;
	public readonly int formation_id;
	public readonly int max_rarity;
	public readonly int total_rarity;
	public readonly int total_weight;
	public readonly int pc_footballer_id1;
	public readonly int pc_footballer_id2;
	public readonly int pc_footballer_id3;
	public readonly int pc_footballer_id4;
	public readonly int pc_footballer_id5;
	public readonly int pc_footballer_id6;
	public readonly int pc_footballer_id7;
	public readonly int pc_footballer_id8;
	public readonly int pc_footballer_id9;
	public readonly int pc_footballer_id10;
	public readonly int pc_footballer_id_keeper;
	public readonly int role_kicker_fk_short_num;
	public readonly int role_kicker_fk_long_num;
	public readonly int role_kicker_ck_left_num;
	public readonly int role_kicker_ck_right_num;
	public readonly int role_kicker_pk_num;
	public readonly int role_captain_num;

	/// <summary>
	/// Built by AfterSetup rather than deserialized, and stays null when the row had no field
	/// uniform string.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	// CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private ArenaNpcClubData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected ArenaNpcClubData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}

	// すべての設定が読み込まれた後に実行する
	public override void AfterSetup()
	{
		// Each block runs only while its source string is non-null and clears that string
		// afterwards. A second AfterSetup call therefore keeps the uniforms already built instead
		// of rebuilding them. Colour ids are fixed rather than read from the JSON: 0 for every
		// part except shoes, which get 5.
		if (field_uniform_items != null)
		{
			field_uniform = new UniformAvatarInfomation();
			field_uniform.player_type  = PlayerAvatarType.FieldPlayer;
			field_uniform.shirt_id   = JsonUtility.getIntValue(field_uniform_items, "shirt_item_id");   
			field_uniform.shirt_color_id   = 0;   
			field_uniform.pants_id   = JsonUtility.getIntValue(field_uniform_items, "pants_item_id");   
			field_uniform.pants_color_id   = 0;  
			field_uniform.socks_id   = JsonUtility.getIntValue(field_uniform_items, "socks_item_id");  
			field_uniform.socks_color_id   = 0;  
			field_uniform.shoes_id   = JsonUtility.getIntValue(field_uniform_items,"shoes_item_id");   
			field_uniform.shoes_color_id = 5;   
			field_uniform.gloves_id  = JsonUtility.getIntValue(field_uniform_items,"gloves_item_id");   
			field_uniform.gloves_color_id  = 0;
			field_uniform.number_id  = 0;
			
			field_uniform_items = null;
		}
		
		if (keeper_uniform_items != null)
		{
			// Same as the field block, but the avatar type is GoalKeeper and the gloves also get
			// colour id 5.
			keeper_uniform = new UniformAvatarInfomation();		
			
			keeper_uniform.player_type = PlayerAvatarType.GoalKeeper;
			keeper_uniform.shirt_id      = JsonUtility.getIntValue(keeper_uniform_items,"shirt_item_id");   
			keeper_uniform.shirt_color_id   = 0;   
			keeper_uniform.pants_id      = JsonUtility.getIntValue(keeper_uniform_items,"pants_item_id");   
			keeper_uniform.pants_color_id   = 0;  
			keeper_uniform.socks_id      = JsonUtility.getIntValue(keeper_uniform_items,"socks_item_id");  
			keeper_uniform.socks_color_id   = 0;  
			keeper_uniform.shoes_id  = JsonUtility.getIntValue(keeper_uniform_items,"shoes_item_id");   
			keeper_uniform.shoes_color_id = 5;   
			keeper_uniform.gloves_id     = JsonUtility.getIntValue(keeper_uniform_items,"gloves_item_id");   
			keeper_uniform.gloves_color_id = 5;   
			keeper_uniform.number_id  = 0;	
			
			keeper_uniform_items = null;
		}
	}
	
	/// <summary>
	/// Maps a zero-based index onto pc_footballer_id1 to pc_footballer_id10, so index 0 gives id1
	/// and index 9 gives id10. Any index outside 0 to 9, including 10, returns 0, and the keeper id
	/// is never reachable here.
	/// </summary>
	public int GetPlayerId(long index)
	{
		int id = 0;
		
		if (0 <= index && index < 10)
		{
			int[] players = 
			{
				pc_footballer_id1, pc_footballer_id2, pc_footballer_id3, pc_footballer_id4, pc_footballer_id5, 
				pc_footballer_id6, pc_footballer_id7, pc_footballer_id8, pc_footballer_id9, pc_footballer_id10, 
			};
			
			id = players[index];
		}
		
		return id;
	}
	
	public int GetTotalPower()
	{
		PcFootballerData pc_footballer_data = null;
		int totalPower = 0;
		// Outfield players add their field-player total and the keeper adds the goalkeeper total.
		// Any id that PcFootballerDataManager.Get does not resolve contributes nothing. For
		// example, a club with two unresolved outfield ids sums eight field totals plus the
		// keeper's.
		for (int i = 0; i < 10; i++) 
		{
			pc_footballer_data = PcFootballerDataManager.Get(GetPlayerId(i));
			if (pc_footballer_data == null) continue;
			
			totalPower += pc_footballer_data.GetNpcFieldPlayerTotalParam();
		}
		
		pc_footballer_data = null;
		pc_footballer_data = PcFootballerDataManager.Get(pc_footballer_id_keeper);
		
		if (pc_footballer_data != null)
		{
			totalPower += pc_footballer_data.GetNpcGoalKeeperTotalParam();
		}
		
		return totalPower;
	}
	
	public OtherUser GetConvertOtherUser(int arena_npc_clubs_id)
	{
		// Fields with no column in this row get fixed values: user id 0, level 1 and hometown 1.
		OtherUser ou = new OtherUser();
		ou.user_id = 0;
		ou.emblem_item_id = this.emblem_item_id;
		ou.club_name = this.club_name;
		ou.short_club_name = this.short_club_name;
		ou.level = 1;
		ou.nationality_id = this.nationality_id;
		ou.hometown_id = 1;
		ou.club_phrase_id = this.club_phrase_id;
		ou.nickname_id = this.nickname_id;
		
		// Uniform item ids are copied only when AfterSetup built the matching uniform. Otherwise
		// the OtherUser keeps whatever uniform items its constructor gave it.
		if (this.field_uniform != null)
		{
			if (ou.field_uniform_items == null)
				ou.field_uniform_items = new FieldUniformItems();
			
			ou.field_uniform_items.shirt_item_id = this.field_uniform.shirt_id;
			ou.field_uniform_items.pants_item_id = this.field_uniform.pants_id;
			ou.field_uniform_items.socks_item_id = this.field_uniform.socks_id;
			ou.field_uniform_items.shoes_item_id = this.field_uniform.shoes_id;
			ou.field_uniform_items.gloves_item_id = this.field_uniform.gloves_id;
		}
		
		if (this.keeper_uniform != null)
		{
			if (ou.keeper_uniform_items == null)
				ou.keeper_uniform_items = new KeeperUniformItems();
			
			ou.keeper_uniform_items.shirt_item_id = this.keeper_uniform.shirt_id;
			ou.keeper_uniform_items.pants_item_id = this.keeper_uniform.pants_id;
			ou.keeper_uniform_items.socks_item_id = this.keeper_uniform.socks_id;
			ou.keeper_uniform_items.shoes_item_id = this.keeper_uniform.shoes_id;
			ou.keeper_uniform_items.gloves_item_id = this.keeper_uniform.gloves_id;
		}
		
		return ou;
	}

	public TeamData GetConvertTeamData()
	{
		// Copies the formation and the eleven footballer ids slot for slot, so pc_footballer_idN
		// becomes user_footballer_idN.
		TeamData team = new TeamData();
		team.formation_id = this.formation_id;
		team.user_footballer_id1 = pc_footballer_id1;
		team.user_footballer_id2 = pc_footballer_id2;
		team.user_footballer_id3 = pc_footballer_id3;
		team.user_footballer_id4 = pc_footballer_id4;
		team.user_footballer_id5 = pc_footballer_id5;
		team.user_footballer_id6 = pc_footballer_id6;
		team.user_footballer_id7 = pc_footballer_id7;
		team.user_footballer_id8 = pc_footballer_id8;
		team.user_footballer_id9 = pc_footballer_id9;
		team.user_footballer_id10 = pc_footballer_id10;
		team.user_footballer_id_keeper = pc_footballer_id_keeper;
		
		team.ParamToWork(false);
		
		return team;
	}
}

public class ArenaNpcClubDataManager : ManagerBase<ArenaNpcClubDataManager, ArenaNpcClubData>
{
	// コンストラクタ
	public ArenaNpcClubDataManager() : base("arena_npc_clubs", 1, false, false, false){}
	
	public override void AfterSetup()
	{
	}
}
