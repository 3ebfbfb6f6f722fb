/*
 * JSON-serializable award record holding an int type code, a point count and a list of
 * DailyAwardItem entries.
 */
using System.Collections.Generic;

[JsonSerializable()]
public struct DailyTrainingAward
{
	/// <summary>
	/// NONE is zero, so a default AwardType value reads as NONE.
	/// </summary>
	public enum AwardType
	{
		NONE,
		BRONZE,
		SILVER,
		GOLD,
		HIGHEST_POINT_SCORE_HURDLE,
		TOTAL_POINT_SCORE_UHRDLE,
		HIGHEST_POINT_TIE_UP_HURDLE,
		TOTAL_POINT_TIE_UP_HURDLE
	}

	public int daily_training_award_type;

	public int point_cnt;

	public List<DailyAwardItem> daily_training_items;
}
