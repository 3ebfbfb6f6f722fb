/*
 * One row of tactics_skills, filled by SerializeHelper through the serialization constructor. The
 * fields are readonly after loading. EqualsTrigger compares only the tactics type, the attack turn
 * and the target team; skill, effect and gain are not compared, so rows with different effects can
 * share a trigger.
 */
using System.Runtime.Serialization;

/// <summary>
/// 戦術スキル（tactics_skills）：スキルが、ある戦術・攻守のターンで、どちらのチームのスキル発動率をどれだけ増減するか
/// </summary>
[System.Serializable]
public class TacticsSkillData : DataBase.DataBasis
{
	public enum TriggerTacticsType
	{
		None = 0,
		/// <summary>
		/// The values follow None = 0, so COUNTER is 1 and SIDE_ATTACK is 4; the stored master
		/// numbers must match these.
		/// </summary>
		COUNTER,
		POSSESSION,
		CENTER_ATTACK,
		SIDE_ATTACK,
	}

	public enum TriggerAttackTurnType
	{
		IsMyteamAttack = 0,
		IsOpponentAttack,
	}

	public enum TargetTeamType
	{
		User = 0,
		Opponent,
	}

	public enum EffectType
	{
		None = 0,
		SKILL_RATIO_ADD,
		SKILL_RATIO_SUB,
	}

	public readonly int id;
	public readonly int skill_id;
	public readonly TriggerTacticsType trigger_tactics_type;
	public readonly TriggerAttackTurnType trigger_attack_turn_type;
	public readonly TargetTeamType target_team_type;
	public readonly EffectType effect_type;
	public readonly int gain;

	private TacticsSkillData() { }

	protected TacticsSkillData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public bool EqualsTrigger(TacticsSkillData other)
	{
		return EqualsTrigger(other.trigger_tactics_type, other.trigger_attack_turn_type, other.target_team_type);
	}

	public bool EqualsTrigger(TriggerTacticsType tactics_type, TriggerAttackTurnType attack_turn_type, TargetTeamType team_type)
	{
		return trigger_tactics_type == tactics_type && trigger_attack_turn_type == attack_turn_type && target_team_type == team_type;
	}
}
