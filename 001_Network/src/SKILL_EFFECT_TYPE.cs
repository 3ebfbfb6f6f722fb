/// <summary>
/// スキル発動時の体のエフェクトの種類. effect_player のビット位置に当たる(SkillEffect の体エフェクトの表と同じ順).
/// </summary>
public enum SKILL_EFFECT_TYPE
{
	SKILL_EFFEMIT_BODY_A = 0,
	SKILL_EFFEMIT_BODY_B,
	SKILL_EFFEMIT_BODY_C,
	SKILL_EFFEMIT_BODY_D,
	SKILL_EFFEMIT_MAX,
}
