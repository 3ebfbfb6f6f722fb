namespace A
{
	/// <summary>
	/// 選手のポジション(マスターの position_id). 番号は Player.Category、PositionId と同じ.
	/// </summary>
	public enum FootballerPosition
	{
		NONE = 0,
		FW = 1,
		MF = 2,
		DF = 3,
		GK = 4,
		FB_GOALKEEPER = GK,
	}
}
