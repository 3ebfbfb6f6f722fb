/// <summary>
/// Pc is 1 and Npc follows implicitly as 2, so zero matches neither.
/// </summary>
public enum OwnedFootballerType
{
	Pc = 1,

	Npc
}
