/// <summary>
/// Scout shoe kinds, numbered 131 to 133, so zero matches none.
/// </summary>
public enum ItemScoutShoesType
{
	NORMAL = 131,
	SILVER = 132,
	GOLD = 133
}
