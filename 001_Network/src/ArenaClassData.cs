/*
 * Arena class master record that holds per-level cost, award group numbers and points, plus two
 * JSON strings describing NPC opponents. After setup, AfterSetup parses each JSON string into an
 * ArenaNpcConfiguration and then clears the string. ArenaClassesDataManager reads those parsed
 * results when it builds an opponent. The parsed results are marked NonSerialized, so they exist
 * only after AfterSetup has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class ArenaClassData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int region_group;
	public readonly int division_id;
	public readonly int level;
	public readonly int cost;
	public readonly int play_award_group;
	public readonly int win_award_group;
	public readonly int lose_award_group;
	public readonly int draw_award_group;
	public readonly int promotion_award_group;
	public readonly int need_point;
	public readonly int win_point;
	public readonly int draw_point;
	public readonly int lose_point;
	public readonly int ranking_flag;
	public readonly int top_level_flag;
	public readonly int promotion_opponent_id;
	public string promotion_opponent_configuration;
	public int display_promotion_opponent_club_power;
	public string npc_opponent_configuration;

	[NonSerialized]
	public ArenaNpcConfiguration promotion_opponent_configuration_result;
	[NonSerialized]
	public ArenaNpcConfiguration npc_opponent_configuration_result;

	/// <summary>
	/// Every name listed here must be readable from the JSON, because the switch in
	/// GetArenaNpcConfiguration maps each name to exactly one field. Adding a parameter therefore
	/// needs both an entry here and a matching case.
	/// </summary>
	public static readonly string[] ARENA_NPC_CONFIGURATION_PARAM_NAME_TBL = {
		"club_power", "club_level",
		"skill1_level", "skill2_level", "skill3_level",
		"setplay_skill_level",
    };

	private ArenaClassData() { }
	protected ArenaClassData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		if (promotion_opponent_configuration != null) {
			promotion_opponent_configuration_result = GetArenaNpcConfiguration(promotion_opponent_configuration);
			// Setting the string to null after parsing means a second AfterSetup call leaves the
			// parsed result untouched.
			promotion_opponent_configuration = null;
		}
		if (npc_opponent_configuration != null) {
			npc_opponent_configuration_result = GetArenaNpcConfiguration(npc_opponent_configuration);
			npc_opponent_configuration = null;
		}
	}

	private ArenaNpcConfiguration GetArenaNpcConfiguration(string json_configuration)
	{
		// Empty input, JSON that deserializes to null, or a failed key read all return default.
		// Because ArenaNpcConfiguration is compared with null elsewhere, that default is null.
		if (string.IsNullOrEmpty(json_configuration)) return default(ArenaNpcConfiguration);

		ArenaNpcConfiguration result = new ArenaNpcConfiguration();

		IDictionary parameter = (IDictionary)MiniJSON.Json.Deserialize(json_configuration);
		if (parameter == null) return default(ArenaNpcConfiguration);

		int? data;
		int data_dst;
		foreach (string parameter_name in ARENA_NPC_CONFIGURATION_PARAM_NAME_TBL) {
			data = 0;
			// Failure on any one name discards the whole configuration. For example, JSON lacking
			// setplay_skill_level yields null even if the other five names were read.
			if (JsonUtility.GetData(parameter, parameter_name, out data) == false) return default(ArenaNpcConfiguration);
			// A read that succeeds but gives a null value becomes 0.
			data_dst = data.GetValueOrDefault();
			switch (parameter_name) {
				case "club_power": result.club_power = data_dst; break;
				case "club_level": result.club_level = data_dst; break;
				case "skill1_level": result.skill1_level = data_dst; break;
				case "skill2_level": result.skill2_level = data_dst; break;
				case "skill3_level": result.skill3_level = data_dst; break;
				case "setplay_skill_level": result.setplay_skill_level = data_dst; break;
			}
		}

		return result;
	}
}
