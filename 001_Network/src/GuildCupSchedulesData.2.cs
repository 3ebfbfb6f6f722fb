using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Master-data manager for guild cup schedules; each row carries seven day windows, all compared in
/// the row's time_zone_type.
/// </summary>
public class GuildCupSchedulesDataManager
	: DataBase.ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>
{
	public GuildCupSchedulesDataManager()
		: base("guild_cup_schedules", 1, false, false, true)
	{
	}
	
	/// <summary>
	/// Returns null rather than an empty list when the table has no rows, so callers must
	/// null-check.
	/// </summary>
	public static List<GuildCupSchedulesData> MakeList()
	{
		List<GuildCupSchedulesData> list = new List<GuildCupSchedulesData>();

		foreach (GuildCupSchedulesData data in GuildCupSchedulesDataManager.AllData) {
			list.Add(data);
		}

		if (list.Count > 0) {
			return list;
		}

		return null;
	}

	/// <summary>
	/// Checks days 1 to 7 in order and returns the first row of the division whose window contains
	/// now; day is 0 and the result null when none matches.
	/// </summary>
	public static GuildCupSchedulesData GetOpeningData(int _division_id, out int day)
	{
		GuildCupSchedulesData ret = null;
		day = 0;

		foreach (GuildCupSchedulesData data in GuildCupSchedulesDataManager.AllData) {
			if (data.division_id == _division_id) {
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_start_at, data.day_1_end_at)) {
					day = 1;
					return data;
				}
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_2_start_at, data.day_2_end_at)) {
					day = 2;
					return data;
				}
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_3_start_at, data.day_3_end_at)) {
					day = 3;
					return data;
				}
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_4_start_at, data.day_4_end_at)) {
					day = 4;
					return data;
				}
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_5_start_at, data.day_5_end_at)) {
					day = 5;
					return data;
				}
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_6_start_at, data.day_6_end_at)) {
					day = 6;
					return data;
				}
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_7_start_at, data.day_7_end_at)) {
					day = 7;
					return data;
				}
			}
		}

		return ret;
	}
	
	/// <summary>
	/// 開催日前
	/// </summary>
	
	public static GuildCupSchedulesData GetBefore_0_Data(int _division_id, int _days)
	{
		return GetBeforeScheduleData(_division_id, _days, 0);
	}

	/// <summary>
	/// 開催日前7 <-> 2日前
	/// </summary>
	
	public static GuildCupSchedulesData GetBefore_7_2_Data(int _division_id)
	{
		return GetBeforeScheduleData(_division_id, 7, 2);
	}

	/// <summary>
	/// Finds a row where now lies between _day1 and _day2 days before its day 1 start. With _day1 =
	/// 7 and _day2 = 2 and a start on the 10th, the window runs from the 3rd to the 8th.
	/// </summary>
	public static GuildCupSchedulesData GetBeforeScheduleData(int _division_id, int _day1, int _day2)
	{
		GuildCupSchedulesData ret = null;
		DateTime baseDate = new DateTime();

		foreach (GuildCupSchedulesData data in GuildCupSchedulesDataManager.AllData) {
			if (data.division_id == _division_id) {
				// DateTime.Parse throws on a null or malformed day_1_start_at, unlike the TryParse
				// used in the lookups below.
				DateTime dateStart = DateTime.Parse(data.day_1_start_at);
				DateTime dateFrom = dateStart.AddDays(-_day1);
				DateTime dateTo = dateStart.AddDays(-_day2);

				// The bounds go back out as strings via ToString, so they must round-trip through
				// the same culture format that IsWithinTheTime parses.
				if (GameStateManager.IsWithinTheTime(data.time_zone_type, dateFrom.ToString(), dateTo.ToString())) {
					// When several rows match, the one with the earliest day 1 start wins.
					if (ret != null && baseDate < dateStart) {
						continue;
					}

					ret = data;
					baseDate = dateStart;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// GCP開催期間中
	/// </summary>

	public static GuildCupSchedulesData GetHeldPeriodData(int _division_id)
	{
		foreach (GuildCupSchedulesData data in GuildCupSchedulesDataManager.AllData) {
			if (data.division_id == _division_id && GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_start_at, data.day_7_end_at)) {
				return data;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the division's row whose day 7 end, converted to UTC, is the latest one already
	/// past; rows with no end date or a time_zone_type outside 0 to 3 are skipped.
	/// </summary>
	public static GuildCupSchedulesData GetLastTimeData(int _division_id)
	{
		DateTime baseDate = new DateTime();
		GuildCupSchedulesData ret = null;

		foreach (GuildCupSchedulesData data in GuildCupSchedulesDataManager.AllData) {
			if (data != null && data.division_id == _division_id && data.time_zone_type >= 0 && data.time_zone_type <= 3) {
				DateTime setDate = new DateTime();
				DateTime utcDate = new DateTime();

				if (data.day_7_end_at != null && DateTime.TryParse(data.day_7_end_at, out setDate)) {
					utcDate = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, setDate);
				} else {
					continue;
				}

				DateTime currentTime = GameStateManager.GetCurrentTime();

				// baseDate starts at DateTime.MinValue, so any past end date beats it on the first
				// match.
				if (currentTime > utcDate && baseDate < utcDate) {
					baseDate = utcDate;
					ret = data;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Returns the cup held before the last finished one: the row with the latest UTC day 7 end
	/// that is still earlier than the last cup's UTC day 1 start.
	/// </summary>
	public static GuildCupSchedulesData GetBeforeLastData(int _division_id)
	{
		DateTime baseDate = new DateTime();
		GuildCupSchedulesData ret = null;

		GuildCupSchedulesData data = GetLastTimeData(_division_id);
		if (data != null) {
			DateTime lastDate = new DateTime();
			DateTime lastUtcDate = new DateTime();

			// If the last cup's day 1 start fails to parse, lastUtcDate stays at MinValue and no
			// row can be earlier, so the result is null.
			if (data.day_1_start_at != null && DateTime.TryParse(data.day_1_start_at, out lastDate)) {
				lastUtcDate = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, lastDate);
			}

			foreach (GuildCupSchedulesData data2 in GuildCupSchedulesDataManager.AllData) {
				if (data2 != null && data2.division_id == _division_id && data2.time_zone_type >= 0 && data2.time_zone_type <= 3) {
					DateTime setDate = new DateTime();
					DateTime utcDate = new DateTime();

					if (data2.day_7_end_at != null && DateTime.TryParse(data2.day_7_end_at, out setDate)) {
						utcDate = GameStateManager.ConvertTimeToUTCZero(data2.time_zone_type, setDate);
					} else {
						continue;
					}

					if (lastUtcDate > utcDate && baseDate < utcDate) {
						baseDate = utcDate;
						ret = data2;
					}
				}
			}
		}

		return ret;
	}
}

[Serializable]
public class GuildCupSchedulesData : DataBase.DataBasis
{
	#region member
	public readonly int id = 0;
	/** ディビジョンID */
	public readonly int division_id = 0;
	/** 開始時期 */
	public readonly string start_at = null;
	/** エントリー開始日 */
	public readonly string entry_start_at = null;
	/** 終了時期 */
	public readonly string end_at = null;
	/** ゾーンタイプ */
	public readonly int time_zone_type = 0;
	/** 1日目開始日 */
	public readonly string day_1_start_at = null;
	/** 1日目終了時刻 */
	public readonly string day_1_end_at = null;
	/** 2日目開始日 */
	public readonly string day_2_start_at = null;
	/** 2日目終了時刻 */
	public readonly string day_2_end_at = null;
	/** 3日目開始日 */
	public readonly string day_3_start_at = null;
	/** 3日目終了時刻 */
	public readonly string day_3_end_at = null;
	/** 4日目開始日 */
	public readonly string day_4_start_at = null;
	/** 4日目終了時刻 */
	public readonly string day_4_end_at = null;
	/** 5日目開始日 */
	public readonly string day_5_start_at = null;
	/** 5日目終了時刻 */
	public readonly string day_5_end_at = null;
	/** 6日目開始日 */
	public readonly string day_6_start_at = null;
	/** 6日目終了時刻 */
	public readonly string day_6_end_at = null;
	/** 最終日開始日 */
	public readonly string day_7_start_at = null;
	/** 最終日終了時刻 */
	public readonly string day_7_end_at = null;


	#endregion member

	
	
	public GuildCupSchedulesData()
	{
	}

	protected GuildCupSchedulesData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}

	
}
