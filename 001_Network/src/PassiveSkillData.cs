/*
 * Holds one passive skill row and resolves its linked pattern row, loading the pattern table on
 * demand.
 */
using System;
using System.Runtime.Serialization;
using DataBase;

[Serializable]
public class PassiveSkillData : DataBasis
{
	public readonly int id;				// パッシブスキルID id
	public readonly string name;				// 名称 name
	public readonly string short_name;			// 略称 short_name
	public readonly int passive_skill_pattern_id;	// パッシブスキルパターンID passive_skill_pattern_id
	public readonly int gain;					// 獲得数 gain
	public readonly int skill_text_id;			// スキル選択時テキストID skill_text_id

	private PassiveSkillData() { }
	protected PassiveSkillData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public PassiveSkillPatternData GetPassiveSkillPatternData()
	{
		// パッシブスキルパターンデータがdataベースから1つもない時は読み込む
		PassiveSkillPatternDataManager.LoadIfEmpty(-1);

		// The pattern table is loaded first if it is empty. A missing pattern id is reported
		// through Debug.BreakOrThrow, and if that returns, null is handed back.
		var passive_skill_pattern_data =
			PassiveSkillPatternDataManager.Get(passive_skill_pattern_id);

		if (passive_skill_pattern_data == null)
		{
			Debug.BreakOrThrow(
				string.Format("No such PassiveSkillPatternData: passive_skill id = {0}, passive_skill_pattern id = {1}",
					id, passive_skill_pattern_id)
			);
		}

		return passive_skill_pattern_data;
	}
}
