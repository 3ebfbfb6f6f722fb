//////////////////////////////////////////////////////////////////
// [GuildAchievementType.cs] Created 2016/10/22.
//////////////////////////////////////////////////////////////////

public enum GuildAchievementType
{
	/// <summary>
	/// Numbering starts at 1, so a default-initialized value of 0 matches no member.
	/// </summary>
	MENBER_NUMBER = 1,	// ギルド所属人数.

	ELAPSED_DAYS = 2,	// ギルド設立からの経過日数.

	EVENT_ENTRY_COUNT = 3,	// ギルド別 各種ギルド戦への参加回数.

	GET_EMBLEM_COUNT = 4,	// 称号のエンブレム獲得数.

	GET_UNIFORM_COUNT = 5,	// イメージカラー着用数.
}
