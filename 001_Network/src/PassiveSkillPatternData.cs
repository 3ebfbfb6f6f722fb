/*
 * Holds one passive skill pattern row: when its effect triggers and which positions it also
 * reaches. trigger_if is read according to trigger_type, as a formation id, a
 * FieldEffectConditions row id or a goal-difference threshold. Each check method returns false
 * when the row's trigger_type is not the one it handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DataBase;

[Serializable]
public class PassiveSkillPatternData : DataBasis
{
	public enum TRIGGER_TYPE
	{
		FORMATION,               		// トリガーを満たすフォーメーション(formation)
		FORMATION_TYPE,          		// トリガーを満たすフォーメーションタイプ(field_effect_conditions)
		SUBSTITUTION,            		// トリガーを満たす選手交代回数(数値で回数を指定)
		SUBSTITUTION_ON_GOAL_DIFF,      // トリガーを満たす点差(自チームの得点 - 相手チームの得点)
	}

	public readonly int id;             // パッシブスキルパターンID id
	public readonly TRIGGER_TYPE trigger_type;      // トリガータイプ trigger_type
	public readonly int trigger_if;		// 発動条件 trigger_if
	public readonly int apply_oneself;	// 自身への効果 apply_oneself
	public readonly int apply_fw;		// FWへの効果 apply_fw
	public readonly int apply_mf;		// MFへの効果 apply_mf
	public readonly int apply_df;		// DFへの効果 apply_df
	public readonly int apply_gk;		// GKへの効果 apply_gk

	private PassiveSkillPatternData() { }
	protected PassiveSkillPatternData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	// 自分の他にこのパッシブスキルパターンの効果を適用させる
	// フィールドプレイヤーのポジション
	public IEnumerable<Player.Category> ApplicablePositions()
	{
		// Each apply_ flag counts only when exactly 1. The list follows FW, MF, DF, GK order and
		// is empty when no flag is set.
		var category = new List<Player.Category>();

		if (apply_fw == 1) { category.Add(Player.Category.FW); }
		if (apply_mf == 1) { category.Add(Player.Category.MF); }
		if (apply_df == 1) { category.Add(Player.Category.DF); }
		if (apply_gk == 1) { category.Add(Player.Category.GK); }

		return category;
	}

	// フォーメーションが指定したトリガーのフォーメーションと一致するかどうか
	public bool IsSpecifiedFormation(int formation_id)
	{
		var is_match = false;

		if (trigger_type == TRIGGER_TYPE.FORMATION)
		{
			var trigger_formation_id = trigger_if;
			is_match = formation_id == trigger_formation_id;
		}

		return is_match;
	}

	// フォーメーションが指定したトリガーのフォーメーションタイプを満たしているか
	public bool IsFormationTypeThatCovers(int formation_id)
	{
		var satisfies = false;

		if (trigger_type == TRIGGER_TYPE.FORMATION_TYPE)
		{
			var condition_data_id = trigger_if;

			FieldEffectConditionsDataManager.LoadIfEmpty(-1);

			var field_condition_data =
				FieldEffectConditionsDataManager.Get(condition_data_id);

			// A referenced condition that is not of FORMATION type is reported, but if
			// BreakOrThrow returns, its target values are still used.
			if (field_condition_data.condition_type !=
				FieldEffectConditionsData.ConditionType.FORMATION)
			{
				Debug.BreakOrThrow(
					string.Format("Invalid FieldEffectConditionsData reference for formation type: " +
						"passive_skill_pattern id = {0}, field_effect_condition id = {1}",
						id, field_condition_data.id)
				);
			}

			// Target values are cast element by element to long, so formation_id is widened to
			// long before Contains.
			var target_formation_ids =
				((System.Collections.IEnumerable)field_condition_data.GetTargetValues()).Cast<long>();
			
			satisfies =
				target_formation_ids.Contains((long)formation_id);
		}

		return satisfies;
	}

	// 点差が指定したトリガー範囲であるかどうか
	public bool IsInSpecifiedGoalDiffRange(int my_goals, int opponent_goals)
	{
		var is_in_range = false;

		if (trigger_type == TRIGGER_TYPE.SUBSTITUTION_ON_GOAL_DIFF)
		{
			var value = trigger_if;
			var goal_diff = my_goals - opponent_goals;	// 点差
			// Zero means a draw, a negative threshold means trailing by at least that much, and a
			// positive one means leading by at least that much. For example, trigger_if -2 with a
			// score of 1 to 3 gives a difference of -2, which is in range, while 2 to 3 is not.
			if (value == 0)
			{
				is_in_range = goal_diff == 0;
			}
			else if (value < 0)
			{
				is_in_range = goal_diff <= value;
			}
			else if (value > 0)
			{
				is_in_range = value <= goal_diff;
			}
		}

		return is_in_range;
	}
}
