//////////////////////////////////////////////////////////////////
// [GuildItemCategory.cs] Created 2016/10/17.
//////////////////////////////////////////////////////////////////

public enum GuildItemCategory
{
	/// <summary>
	/// Zero is the default of any unassigned field, so unset values read as INVALID.
	/// </summary>
	INVALID = 0,

	UNIFORM = 1,    // 称号進化（ユニフォーム）.
	EMBLEM = 2, // 称号進化（エンブレム）.
}
