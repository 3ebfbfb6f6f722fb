//////////////////////////////////////////////////////////////////
// [GuildItemAvatarPartsType.cs] Created 2016/08/03.
//////////////////////////////////////////////////////////////////

public enum GuildItemAvatarPartsType
{
	/// <summary>
	/// Zero is INVALID, so an unset field reads as INVALID by default.
	/// </summary>
	INVALID = 0,

	SHIRT = 1,  // シャツ.
	PANTS = 2,  // パンツ.
	SOCKS = 3,  // 靴下.
	SHOES = 4,  // スパイク.
	GLOVES = 5,	// 手袋.
}
