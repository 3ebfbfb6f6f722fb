/// <summary>
/// Gacha kinds, each member numbered explicitly from 0 through 6.
/// </summary>
public enum ExGachaType
{
	NORMAL = 0,
	BOX = 1,
	STEPUP_LOOP = 2,
	STEPUP = 3,
	LIMIT = 4,
	RETRY = 5,
	SPECIFIED = 6
}
