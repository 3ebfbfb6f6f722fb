namespace Arena
{
	/// <summary>
	/// ランキングの順位（1～3位はメダル、それ以外は圏外）
	/// </summary>
	public enum RANK
	{
		UNRANKED = 0,	// 圏外
		GOLD = 1,		// 1位
		SILVER = 2,		// 2位
		BRONZE = 3,		// 3位
	}
}
