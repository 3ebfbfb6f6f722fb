//////////////////////////////////////////////////////////////////
// [ItemAvatarPartType.cs] Created 2016/04/28.
//////////////////////////////////////////////////////////////////

public enum ItemAvatarPartType
{
	NONE = 0,

	SHIRT = 1,  // シャツ.
	TROUSERS = 2,  // パンツ.
	SOCKS = 3,  // 靴下.
	SHOES = 4,  // スパイク.
	GLOVE = 5,	// 手袋.
	/// <summary>
	/// KIND is 6, outside the values 1–5 that match GuildItemAvatarPartsType numerically.
	/// </summary>
	KIND = 6,
}
