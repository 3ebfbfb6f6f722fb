/*
 * A raid opponent row. The two uniform columns hold JSON strings, and AfterSetup reads five item
 * ids from each with JsonUtility.getIntValue into a UniformAvatarInfomation, one for field players
 * and one for the goalkeeper. Color ids and number_id are set to fixed values. Each raw string is
 * set to null once it has been converted.
 */
using System.Runtime.Serialization;
using System;
using UnityEngine;

[System.Serializable]
public class CareerRaidsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string club_name;
	public readonly string short_club_name;
	public readonly int nationality_id;
	public readonly int hometown_id;
	public readonly int club_phrase_id;
	public readonly int nickname_id;
	public readonly int stadium_type;
	public readonly int pc_footballer_id;
	public readonly int emblem_item_id;
	public string field_uniform_items;
	public string keeper_uniform_items;
	public readonly int raid_first_level;
	public readonly int raid_max_level;
	public readonly string win_count_award_items;
	public readonly string level_count_award_items;
	public readonly string drop_award_items;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;

	/// <summary>
	/// Null until AfterSetup runs, and left null when field_uniform_items was null.
	/// </summary>
	[NonSerialized]
	public UniformAvatarInfomation field_uniform;
	[NonSerialized]
	public UniformAvatarInfomation keeper_uniform;

	CareerRaidsData() { }
	protected CareerRaidsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}


	public override void AfterSetup()
	{
		// The null check here, together with the null assignment at the end, makes each conversion
		// run once per row, so calling AfterSetup again keeps the uniforms already built.
		if (field_uniform_items != null)
		{
			field_uniform = new UniformAvatarInfomation();
			field_uniform.player_type = PlayerAvatarType.FieldPlayer;
			field_uniform.shirt_id = JsonUtility.getIntValue(field_uniform_items, "shirt_item_id");
			field_uniform.shirt_color_id = 0;
			field_uniform.pants_id = JsonUtility.getIntValue(field_uniform_items, "pants_item_id");
			field_uniform.pants_color_id = 0;
			field_uniform.socks_id = JsonUtility.getIntValue(field_uniform_items, "socks_item_id");
			field_uniform.socks_color_id = 0;
			field_uniform.shoes_id = JsonUtility.getIntValue(field_uniform_items, "shoes_item_id");
			// Shoe color is fixed at 5, while shirt, pants, socks and gloves use 0. The goalkeeper
			// uniform below differs by also giving gloves color 5.
			field_uniform.shoes_color_id = 5;
			field_uniform.gloves_id = JsonUtility.getIntValue(field_uniform_items, "gloves_item_id");
			field_uniform.gloves_color_id = 0;
			field_uniform.number_id = 0;
			field_uniform_items = null;
		}
		if (keeper_uniform_items != null)
		{
			keeper_uniform = new UniformAvatarInfomation();
			keeper_uniform.player_type = PlayerAvatarType.GoalKeeper;
			keeper_uniform.shirt_id = JsonUtility.getIntValue(keeper_uniform_items, "shirt_item_id");
			keeper_uniform.shirt_color_id = 0;
			keeper_uniform.pants_id = JsonUtility.getIntValue(keeper_uniform_items, "pants_item_id");
			keeper_uniform.pants_color_id = 0;
			keeper_uniform.socks_id = JsonUtility.getIntValue(keeper_uniform_items, "socks_item_id");
			keeper_uniform.socks_color_id = 0;
			keeper_uniform.shoes_id = JsonUtility.getIntValue(keeper_uniform_items, "shoes_item_id");
			keeper_uniform.shoes_color_id = 5;
			keeper_uniform.gloves_id = JsonUtility.getIntValue(keeper_uniform_items, "gloves_item_id");
			keeper_uniform.gloves_color_id = 5;
			keeper_uniform.number_id = 0;
			keeper_uniform_items = null;
		}
	}

}
