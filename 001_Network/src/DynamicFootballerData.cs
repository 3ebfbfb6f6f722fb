/// <summary>
/// 所持選手の現在の能力（マスターの初期値をレベルと限界突破で伸ばし、割り振ったボーナスを足したもの）
/// </summary>
public class DynamicFootballerData
{
	public int finish;
	public int heading;
	public int control;
	public int assist;
	public int vision;
	public int defense;
	public int tackle;
	public int kick_power;
	public int kick_accuracy;
	public int speed;
	public int toughness;
	public int stamina;
	public int saving;
	public int jump;
	public int positioning;
	public int reaction;
	public int coarching;

	/// <summary>
	/// Each ability is the leveled master value, computed from the owned level and limit_break,
	/// plus the owned record's own ability bonus.
	/// </summary>
	public DynamicFootballerData(OwnedFootballerData owned)
	{
		PcFootballerData.AbilityData leveled;
		// If commonData is not a PcFootballerData it is passed as null. If the calculation fails
		// or yields null, a default AbilityData is used, so the owned bonuses are still added.
		if (!PcFootballerData.CalcLeveledAbilities(owned.commonData as PcFootballerData, owned.level, out leveled, true, owned.limit_break) || leveled == null)
		{
			leveled = new PcFootballerData.AbilityData();
		}
		// For example, a leveled Finish of 60 and an owned ability_finish of 5 give finish 65.
		finish = leveled.Finish + owned.ability_finish;
		heading = leveled.Heading + owned.ability_heading;
		control = leveled.Control + owned.ability_control;
		assist = leveled.Assist + owned.ability_assist;
		vision = leveled.Vision + owned.ability_vision;
		defense = leveled.Deffense + owned.ability_deffense;
		tackle = leveled.Tackle + owned.ability_tackle;
		kick_power = leveled.Kick_power + owned.ability_kick_power;
		kick_accuracy = leveled.Kick_accuracy + owned.ability_kick_accuracy;
		speed = leveled.Speed + owned.ability_speed;
		toughness = leveled.Toughness + owned.ability_toughness;
		stamina = leveled.Stamina + owned.ability_stamina;
		saving = leveled.Saving + owned.ability_saving;
		jump = leveled.Jump + owned.ability_jump;
		positioning = leveled.Positioning + owned.ability_positioning;
		reaction = leveled.Reaction + owned.ability_reaction;
		coarching = leveled.Coaching + owned.ability_coaching;
	}
}
