/*
 * Answers schedule queries for a division over the schedule table. Every query keeps a record only
 * when IsOkRegionGroup passes and its division_id is 0 or equals the requested division. The two
 * entry checks then test whether the entry window contains now. The two next-list methods instead
 * compare parsed entry start or end times, converted to UTC zero, with GameStateManager's current
 * time.
 */
using DataBase;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RegulationCupScheduleDataManager : DataBase.ManagerBase<RegulationCupScheduleDataManager, RegulationCupScheduleData>
{
	public RegulationCupScheduleDataManager() : base("regulation_cup_schedules", 2, false, false, false) {}

	/// <summary>
	/// 指定部のリーグ戦エントリー中か？
	/// </summary>
	public static bool IsEntryCup(int _division_id)
	{
		foreach (RegulationCupScheduleData _data in AllData)
		{
			bool _is_ok_region_group = _data.IsOkRegionGroup();
			bool _is_ok_division_id = false;

			// A division_id of 0 makes the schedule apply to every division.
			if (_data.division_id == 0 || _data.division_id == _division_id)
				_is_ok_division_id = true;

			if (_is_ok_region_group && _is_ok_division_id && GameStateManager.IsWithinTheTime(_data.time_zone_type, _data.entry_start_at, _data.entry_end_at))
				return true;
		}
		return false;
	}

	//指定部の現在開催中のリーグ戦データを返す
	public static RegulationCupScheduleData GetHeldPeriodData(int _division_id)
	{
		foreach (RegulationCupScheduleData _data in AllData)
		{
			bool _is_ok_region_group = _data.IsOkRegionGroup();
			bool _is_ok_division_id = false;

			if (_data.division_id == 0 || _data.division_id == _division_id)
				_is_ok_division_id = true;

			// Returns the first schedule in AllData order whose entry window contains now, or
			// null. IsEntryCup uses the same test.
			if (_is_ok_region_group && _is_ok_division_id && GameStateManager.IsWithinTheTime(_data.time_zone_type, _data.entry_start_at, _data.entry_end_at))
				return _data;
		}
		return null;
	}


	//指定部で次にエントリー開始になるリーグ戦リストを返す
	public static List<RegulationCupScheduleData> GetNextCupEntryStartList(int _division_id)
	{
		List<RegulationCupScheduleData> _ret_list = new List<RegulationCupScheduleData>();

		// Starting window of ten days, so only schedules starting within it can be collected.
		TimeSpan _time_span_min = new TimeSpan(10, 0, 0, 0);
		DateTime _now_time = GameStateManager.GetCurrentTime();

		foreach (RegulationCupScheduleData _data in AllData)
		{
			bool _is_ok_region_group = _data.IsOkRegionGroup();
			bool _is_ok_division_id = false;

			if (_data.division_id == 0 || _data.division_id == _division_id)
				_is_ok_division_id = true;

			// Inside this branch, DateTime.Parse throws on an entry_start_at it cannot parse,
			// which ends the whole scan.
			if (_is_ok_region_group && _is_ok_division_id)
			{
				//エントリー開始時間取得
				DateTime _entry_start_time = DateTime.Parse(_data.entry_start_at);
				// UTC0タイムに調整
				DateTime _utc_zero_start_time = GameStateManager.ConvertTimeToUTCZero(_data.time_zone_type, _entry_start_time);
				//現在時間から差分計算
				TimeSpan _delta_time = _utc_zero_start_time - _now_time;
				// Only future starts count. A strictly smaller gap replaces the list and an equal
				// gap is appended, so gaps of 2h, 5h and 2h leave the two 2h schedules.
				if (_delta_time.TotalSeconds > 0)
				{
					if (_time_span_min.TotalSeconds > _delta_time.TotalSeconds)
					{
						_time_span_min = _delta_time;
						_ret_list.Clear();
						_ret_list.Add(_data);
					}
					else if (_time_span_min.TotalSeconds == _delta_time.TotalSeconds)
					{
						_ret_list.Add(_data);
					}
				}
			}
		}
		// An empty list means no matching schedule starts within the window.
		return _ret_list;
	}

	//指定部で次にエントリー終了になるリーグ戦リストを返す
	public static List<RegulationCupScheduleData> GetNextCupEntryEndBeforeList(int _division_id, int _before_min)
	{
		List<RegulationCupScheduleData> _ret_list = new List<RegulationCupScheduleData>();

		TimeSpan _time_span_min = new TimeSpan(10, 0, 0, 0);
		DateTime _now_time = GameStateManager.GetCurrentTime();

		foreach (RegulationCupScheduleData _data in AllData)
		{
			bool _is_ok_region_group = _data.IsOkRegionGroup();
			bool _is_ok_division_id = false;

			if (_data.division_id == 0 || _data.division_id == _division_id)
				_is_ok_division_id = true;

			if (_is_ok_region_group && _is_ok_division_id)
			{
				//エントリー終了時間取得
				DateTime _entry_end_time = DateTime.Parse(_data.entry_end_at);
				// UTC0タイムに調整
				DateTime _utc_zero_end_time = GameStateManager.ConvertTimeToUTCZero(_data.time_zone_type, _entry_end_time);
				//通知指定分前を引いておく
				DateTime _before_end_time = _utc_zero_end_time.AddMinutes(-_before_min);
				//現在時間から差分計算
				TimeSpan _delta_time = _before_end_time - _now_time;
				// The gap is measured to the entry end minus _before_min minutes. An end at 12:00
				// UTC with _before_min 30 is measured to 11:30, and schedules already past that
				// point are ignored.
				if (_delta_time.TotalSeconds > 0)
				{
					if (_time_span_min.TotalSeconds > _delta_time.TotalSeconds)
					{
						_time_span_min = _delta_time;
						_ret_list.Clear();
						_ret_list.Add(_data);
					}
					else if (_time_span_min.TotalSeconds == _delta_time.TotalSeconds)
					{
						_ret_list.Add(_data);
					}
				}
			}
		}
		return _ret_list;
	}

	/// <summary>
	/// 全体データを配列に落とし込む
	/// </summary>
	public static RegulationCupScheduleData[] AllDataToArray()
	{
		List<RegulationCupScheduleData> _list = new List<RegulationCupScheduleData>();
		foreach (RegulationCupScheduleData _data in AllData)
		{
			// Only region filtering applies here; division and time are not checked.
			if (_data.IsOkRegionGroup())
				_list.Add(_data);
		}
		return _list.ToArray();
	}
}
