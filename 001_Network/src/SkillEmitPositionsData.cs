/*
 * Models the skill_emit_positions table, which ties a finish pattern cutscene to emit steps and
 * trigger names, and gives three lookups over all rows: every row for a cutscene and step, one row
 * by id, and one row by cutscene and trigger name.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;
using System.Linq;
using MiniJSON;

[Serializable]
public class SkillEmitPositionsData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly int finish_pattern_cutscene_id;
	public readonly int skill_emit_step;
	public readonly string emit_position_trigger;

	//コンストラクタ 
	public SkillEmitPositionsData()	//仮免
	{	
		this.id=0; 
		this.finish_pattern_cutscene_id=0; 
		this.skill_emit_step=0; 
		this.emit_position_trigger=String.Empty; 
	}
	protected SkillEmitPositionsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

//------------------------------------------------------------

public class SkillEmitPositionsDataManager : DataBase.ManagerBase<SkillEmitPositionsDataManager, SkillEmitPositionsData>
{
	public SkillEmitPositionsDataManager()
		: base("skill_emit_positions", 1, false, false, false)
	{
	}

	public static SkillEmitPositionsData[] GetSkillEmitPositionsData(int cut_scene_ID, int skill_emit_step)
	{
		// Both the cutscene id and the step must match; the result keeps table order.
		SkillEmitPositionsData[] ret = AllData.Where(dto =>
		{
			if (dto.finish_pattern_cutscene_id != cut_scene_ID) { return false; }
			if (dto.skill_emit_step != skill_emit_step) { return false; }
			return true;//全て通ったら
		})
		.ToArray();

		if (ret.Length == 0)
		{
			// No match gives null rather than an empty array, so callers must check for null
			// before reading Length.
			return null;
		}

		return ret;
	}

	// IDからエミッター座標するためのデータを取得
	public static SkillEmitPositionsData GetSkillEmitPositionsDataFromPositionID(int emit_position_id)
	{
		foreach (SkillEmitPositionsData data in AllData)
		{
			if (data.id == emit_position_id)
			{
				return data;
			}
		}
		
		return null;
	}
	
	// カットシーンIDとトリガー名から、座標を指定する情報を取得
	public static SkillEmitPositionsData GetSkillEmitPositionsData(int cut_scene_id ,string trigger_name)
	{
		foreach (SkillEmitPositionsData data in AllData)
		{
			// The trigger is compared with string ==, which is exact and case-sensitive; the first
			// matching row wins.
			if (data.finish_pattern_cutscene_id == cut_scene_id && data.emit_position_trigger == trigger_name)
			{
				return data;
			}
		}
		
		return null;
	}
}
