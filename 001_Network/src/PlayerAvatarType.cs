/// <summary>
/// Avatar kinds: field player 0, goalkeeper 1, and Kind 2.
/// </summary>
public enum PlayerAvatarType
{
	FieldPlayer = 0,
	GoalKeeper = 1,

	Kind = 2,		// 似顔絵
}
