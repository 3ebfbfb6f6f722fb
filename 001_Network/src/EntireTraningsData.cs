/*
 * Holds one row of the entire trainings table: the unlock level, the cost, club experience,
 * per-position and reward rates, experience ranges and four reward lists. The lists stay raw
 * strings; nothing here parses them or derives any state.
 */
using System;

[Serializable]
public class EntireTraningsData : DataBase.DataBasis
{
	//input from excel(一括トレーニングテーブル)
	public readonly int id;
	public readonly int unlock_club_level;
	public readonly int training_point_cost;
	public readonly int club_exp;
	/// <summary>
	/// Rate columns are stored as short, so their values must fit between -32768 and 32767.
	/// </summary>
	public readonly short drop_guild_point_rate;
	public readonly short fw_rate;
	public readonly short mf_rate;
	public readonly short df_rate;
	public readonly short gk_rate;
	public readonly short sp_rate;
	public readonly short get_coach_rate;
	public readonly short get_medal_rate;
	public readonly short get_footballer_rate;
	public readonly short get_item_rate;
	public readonly int all_footballer_exp_min;
	public readonly int all_footballer_exp_max;
	public readonly int position_footballer_exp_min;
	public readonly int position_footballer_exp_max;
	public readonly int sp_footballer_exp_min;
	public readonly int sp_footballer_exp_max;
	public readonly string get_coach_list;
	public readonly string get_medal_list;
	public readonly string get_footballer_list;
	public readonly string get_item_list;

	EntireTraningsData(){}
	protected EntireTraningsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}
}
