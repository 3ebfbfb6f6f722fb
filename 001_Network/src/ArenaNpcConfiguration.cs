/// <summary>
/// アリーナの NPC 対戦相手の補正値（クラブ力・レベル・スキルレベル）
/// </summary>
public class ArenaNpcConfiguration
{
	public int club_power;
	public int club_level;
	public int skill1_level;
	public int skill2_level;
	public int skill3_level;
	public int setplay_skill_level;
}
