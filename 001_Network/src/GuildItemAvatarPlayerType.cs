//////////////////////////////////////////////////////////////////
// [GuildItemAvatarPlayerType.cs] Created 2016/08/03.
//////////////////////////////////////////////////////////////////

public enum GuildItemAvatarPlayerType
{
	/// <summary>
	/// These values, 0 and 1, match FieldPlayer and GoalKeeper in PlayerAvatarType.
	/// </summary>
	FIELD_PLAYER = 0,	// フィールドプレイヤー.
	GOAL_KEEPER = 1,	// ゴールキーパー.
}
