/*
 * Holds one phase of a beginner cup schedule and builds the phase's display name and today's start
 * and end times.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class BeginnerCupPhaseData : DataBasis
{

	public readonly int id;
	public readonly int beginner_cup_schedule_id;
	public readonly int phase_number;
	public readonly string name;
	public readonly int max_games;
	public readonly int group_user_count;
	public readonly int stadium_type;
	public readonly int upper_user_count;
	public readonly int beginner_cup_phase_award_group;
	public readonly int match_point_cost;
	public readonly int award_win_footballer_exp;
	public readonly int award_lose_footballer_exp;
	public readonly int award_draw_footballer_exp;
	public readonly int time_zone_type;
	public readonly string start_time;
	public readonly string end_time;

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private BeginnerCupPhaseData(){}

	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected BeginnerCupPhaseData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// Replaces the $phase_name token with the name of the PhasesData row chosen by phase number
	/// and the user's hometown. An empty name, or no user data yet, returns the name unchanged.
	/// </summary>
	public string GetPhaseName()
	{
		string rtn = this.name;
		if (!string.IsNullOrEmpty(rtn))
		{
			UserData user = GameStateManager.mUserData.mValue;
			if (user != null)
			{
				int ph_grp_id = PhaseGroupsDataManager.GetPhaseId(this.phase_number, user.hometown_id);
				PhasesData ph = PhasesDataManager.Get(ph_grp_id);

				rtn = this.name.Replace("$phase_name", ph.name);
			}
		}
		return rtn;
	}

	/// <summary>
	/// Only the time of day of start_time and end_time is used; the date comes from now in the
	/// phase's time zone. When the end falls before the start, the end moves to the next day, so
	/// 22:00 to 02:00 becomes today 22:00 to tomorrow 02:00. Equal times stay on the same day.
	/// DateTime.Parse throws on a null or unparsable string, and ToString formats with the current
	/// culture.
	/// </summary>
	public void GetBeginnerCupStartEndTime(out string start_date_str, out string end_date_str)
	{
		DateTime startTime = DateTime.Parse(this.start_time);
		DateTime endTime = DateTime.Parse(this.end_time);

		DateTime nowTime = GameStateManager.GetTimeZoneTypeTime(this.time_zone_type);

		//現在の日付にサーバーから来た時刻を組み合わせる
		DateTime startTime2 = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, startTime.Hour, startTime.Minute, startTime.Second);
		DateTime endTime2 = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, endTime.Hour, endTime.Minute, endTime.Second);

		double time = (endTime2 - startTime2).TotalSeconds;
		if (time < 0)
		{
			endTime2 = endTime2.AddDays(1);
		}
		start_date_str = startTime2.ToString();
		end_date_str = endTime2.ToString();
	}
}
