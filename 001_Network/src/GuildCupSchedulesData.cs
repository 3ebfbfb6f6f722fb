/*
 * Holds one guild cup schedule: its division, its award and drop settings stored as JSON text, and
 * seven daily sessions given as start and end strings. AfterSetup parses the JSON columns into
 * typed lists and a ranking correction array, and clears each text after its helper runs. Instance
 * methods map a day number to its session time and a date to its day number. The manager's static
 * finders scan AllData for a division and check session times through GameStateManager to pick the
 * running cup, the upcoming one, the latest finished one and the one before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

using DataBase;
using MiniJSON;

#region GuildCupSchedulesData
[Serializable]
public class GuildCupSchedulesData : DataBasis {
	public readonly Int32  id;
	public readonly Int32  division_id;
	public readonly String name;
	public readonly Int32  guild_cup_ranking_award_group;
	public readonly Int32  guild_cup_individual_award_group;
	public readonly Int32  condition_join_award;
	/// <summary>
	/// This and the other raw JSON columns are not readonly, because AfterSetup sets them to null
	/// after parsing.
	/// </summary>
	public String join_awards;
	public readonly Int32  stadium_type;
	public String drop_medal_list;
	public readonly Int32  drop_medal_rate;
	public String drop_campaign_items;
	public readonly Int32  drop_campaign_rate;
	public String week_total_point_award_items;
	public readonly Int32  guild_point_cost;
	public readonly Int32  award_win_club_exp;
	public readonly Int32  award_lose_club_exp;
	public readonly Int32  award_draw_club_exp;
	public readonly Int32  award_win_footballer_exp;
	public readonly Int32  award_lose_footballer_exp;
	public readonly Int32  award_draw_footballer_exp;
	public readonly Int32  award_win_club_money;
	public readonly Int32  award_lose_club_money;
	public readonly Int32  award_draw_club_money;
	public String ranking_corrections;
	public readonly String start_at;
	public readonly String entry_start_at;
	public readonly String end_at;
	public readonly Int32  time_zone_type;
	public readonly String day_1_start_at;
	public readonly String day_1_end_at;
	public readonly String day_2_start_at;
	public readonly String day_2_end_at;
	public readonly String day_3_start_at;
	public readonly String day_3_end_at;
	public readonly String day_4_start_at;
	public readonly String day_4_end_at;
	public readonly String day_5_start_at;
	public readonly String day_5_end_at;
	public readonly String day_6_start_at;
	public readonly String day_6_end_at;
	public readonly String day_7_start_at;
	public readonly String day_7_end_at;

	/// <summary>
	/// Parsed forms of the JSON columns. They are kept out of both serializers and filled only by
	/// AfterSetup; each stays null when its column was null.
	/// </summary>
	[NonSerialized][JsonNonSerialized]
	public List<GuildCupItemData>		mJoinAwads;
	[NonSerialized][JsonNonSerialized]
	public List<GuildDropMedalData>		mDropMedalList;
	[NonSerialized][JsonNonSerialized]
	public List<GuildCupItemData>		mDropCampaignItems;
	[NonSerialized][JsonNonSerialized]
	public List<GuildWeekTotalPointItemData>		mWeekTotalPointAwardItems;
	/// <summary>
	/// Index 0 holds a leading 0, and index n holds the correction for rank n; read through
	/// GetCorrection.
	/// </summary>
	[NonSerialized][JsonNonSerialized]
	public int[]						mRankingCorrections;

	public GuildCupSchedulesData () : base () { }
	protected GuildCupSchedulesData( SerializationInfo info, StreamingContext context ) : base ( info, context ) { SerializeHelper.Constructor( this, info, context ); }

	public override void AfterSetup()
	{
		// The base setup runs first. Then each non-null JSON column is parsed and set to null, so
		// a second call leaves the lists as they are.
		base.AfterSetup ();
		// Joinアイテム
		if ( join_awards != null )
		{
			afterSetupGuildCupItemData( join_awards, ref mJoinAwads );
			join_awards = null;
		}
		// DropMedal
		if ( drop_medal_list != null )
		{
			afterSetupDropMedalData( drop_medal_list, ref mDropMedalList );
			drop_medal_list = null;
		}
		// Drop
		if ( drop_campaign_items != null )
		{
			afterSetupGuildCupItemData( drop_campaign_items, ref mDropCampaignItems );
			drop_campaign_items = null;
		}
		// ドロップポイント報酬
		if ( week_total_point_award_items != null )
		{
			afterSetupWeekTotalPointItemData( week_total_point_award_items, ref mWeekTotalPointAwardItems );
			week_total_point_award_items = null;
		}
		if ( ranking_corrections != null )
		{
			afterSetupRankingCorrections( ranking_corrections, ref mRankingCorrections );
			ranking_corrections = null;
		}
	}

	/// <summary>
	/// Parses an array of objects with target_type, target_value and cnt into a new list assigned
	/// through ref. Null entries are skipped. A missing key returns from this helper only, keeping
	/// the items read so far, and AfterSetup still clears the text.
	/// </summary>
	private void afterSetupGuildCupItemData( string text, ref List<GuildCupItemData> list )
	{
		if ( text != null )
		{
			list = new List<GuildCupItemData> ();
			IList dstList = (IList)MiniJSON.Json.Deserialize ( text );
			foreach( IDictionary src in dstList ) 
			{
				if ( src != null ) 
				{
					int? tempInt = 0;
					var dst = new GuildCupItemData();

					tempInt = 0; 
					if( !JsonUtility.GetData( src, "target_type", out tempInt ) ) return; dst.target_type = tempInt??default(int);
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "target_value", out tempInt ) ) return; dst.target_value = tempInt??default(int);
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "cnt", out tempInt ) ) return; dst.cnt = tempInt??default(int);

					list.Add( dst );
				}
			}
		}
	}
	/// <summary>
	/// Same pattern as the item helper, reading cnt and weight into each GuildDropMedalData.
	/// </summary>
	private void afterSetupDropMedalData( string text, ref List<GuildDropMedalData> list )
	{
		if ( text != null )
		{
			list = new List<GuildDropMedalData> ();
			IList dstList = (IList)MiniJSON.Json.Deserialize ( text );
			foreach( IDictionary src in dstList ) 
			{
				if ( src != null ) 
				{
					int? tempInt = 0;
					var dst = new GuildDropMedalData();

					tempInt = 0; 
					if( !JsonUtility.GetData( src, "cnt", out tempInt ) ) return; dst.cnt = tempInt??default(int);
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "weight", out tempInt ) ) return; dst.weight = tempInt??default(int);

					list.Add( dst );
				}
			}
		}
	}
	/// <summary>
	/// Same pattern, adding the week_total_point threshold to each reward's target_type,
	/// target_value and cnt.
	/// </summary>
	private void afterSetupWeekTotalPointItemData( string text, ref List<GuildWeekTotalPointItemData> list )
	{
		if ( text != null )
		{
			list = new List<GuildWeekTotalPointItemData> ();
			IList dstList = (IList)MiniJSON.Json.Deserialize ( text );
			foreach( IDictionary src in dstList ) 
			{
				if ( src != null ) 
				{
					int? tempInt = 0;
					var dst = new GuildWeekTotalPointItemData();
					
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "week_total_point", out tempInt ) ) return; dst.week_total_point = tempInt??default(int);
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "target_type", out tempInt ) ) return; dst.target_type = tempInt??default(int);
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "target_value", out tempInt ) ) return; dst.target_value = tempInt??default(int);
					tempInt = 0; 
					if( !JsonUtility.GetData( src, "cnt", out tempInt ) ) return; dst.cnt = tempInt??default(int);
					
					list.Add( dst );
				}
			}
		}
	}
	/// <summary>
	/// Builds an array of MAX_GUILD_USER + 1 entries from the key/value text in str. For
	/// MAX_GUILD_USER 3 the result is 0, then the values of GUILD_CUP_RANKING_CORRECTION_1 to _3.
	/// If the constant is missing, Get's dummy gives 0, and the array holds only the leading 0.
	/// </summary>
	private void afterSetupRankingCorrections( string str, ref int[] corrections )
	{
		if ( !string.IsNullOrEmpty( str ) )
		{
			List<int> list = new List<int>();
			
			// コード書くのもったいないマジック値の0
			list.Add( 0 );
			int max_guild_user = GameConstantDataManager.Get( "MAX_GUILD_USER" ).intValue;
			for ( int i = 0; i < max_guild_user; ++i )
			{
				string key = string.Format( "GUILD_CUP_RANKING_CORRECTION_{0}", i + 1 );
				int int_val = JsonUtility.getIntValue( str, key );
				list.Add( int_val );
			}
			
			corrections = list.ToArray();
		}
	}

	//---------------------------------------
	// args
	//---------------------------------------
	// 開催時間 EX_Slot.DATE
	public enum DAY : int
	{
		/// <summary>
		/// NONE is the 0 that GetDay returns when no session contains the date; _1 to _7 equal the
		/// day numbers 1 to 7.
		/// </summary>
		NONE = 0,
		_1,
		_2,
		_3,
		_4,
		_5,
		_6,
		_7
	}

	//---------------------------------------
	// func
	//---------------------------------------
	// 日付情報取得
	public DateTime GetDateTime( int day, bool start_or_end, bool use_time_zone=false )
	{
		// Out-of-range days are clamped rather than rejected: 0 becomes 1, and 9 becomes 7.
		if ( day <= 0 || day > 7 )
		{
			// error
			if ( day <= 0 )
			{
				day = 1;
			}
			if ( day > 7 )
			{
				day = 7;
			}
		}

		string date_list_end_start = "";
		{
			// Column 0 holds the end time and column 1 the start time, so start_or_end true
			// selects the start.
			string[,] date_list =
			{
				{day_1_end_at, day_1_start_at},
				{day_2_end_at, day_2_start_at},
				{day_3_end_at, day_3_start_at},
				{day_4_end_at, day_4_start_at},
				{day_5_end_at, day_5_start_at},
				{day_6_end_at, day_6_start_at},
				{day_7_end_at, day_7_start_at},
			};

			int i_day =  (day-1);
			int i_start_or_end = start_or_end ? 1 : 0;
			date_list_end_start = date_list[i_day, i_start_or_end];
		}
		DateTime tempTime = DateTime.Parse( date_list_end_start );
		// With use_time_zone, the stored time is read in the schedule's time_zone_type, moved to
		// UTC and then to the device's local time. Without it, the parsed value is returned as
		// written.
		if ( use_time_zone )
		{
			DateTime utcTime = GameStateManager.ConvertTimeToUTCZero( time_zone_type, tempTime );
			DateTime localTime = LocalTimeZone.ConvertToLocalTime( utcTime );
			return localTime;
		}
		else
		{
			return tempTime;
		}
	}

	/// <summary>
	/// Checks the sessions in order from 1 to 7 and returns the first that contains date, or 0 when
	/// none does. Each session string it reaches must parse as a date.
	/// </summary>
	public int GetDay( DateTime date )
	{
		int day=0;
		if ( isInterval( date, DateTime.Parse( day_1_start_at ), DateTime.Parse( day_1_end_at ) ) )
		{
			day = 1;
			return day;
		}
		else if ( isInterval( date, DateTime.Parse( day_2_start_at ), DateTime.Parse( day_2_end_at ) ) )
		{
			day = 2;
			return day;
		}
		else if ( isInterval( date, DateTime.Parse( day_3_start_at ), DateTime.Parse( day_3_end_at ) ) )
		{
			day = 3;
			return day;
		}
		else if ( isInterval( date, DateTime.Parse( day_4_start_at ), DateTime.Parse( day_4_end_at ) ) )
		{
			day = 4;
			return day;
		}
		else if ( isInterval( date, DateTime.Parse( day_5_start_at ), DateTime.Parse( day_5_end_at ) ) )
		{
			day = 5;
			return day;
		}
		else if ( isInterval( date, DateTime.Parse( day_6_start_at ), DateTime.Parse( day_6_end_at ) ) )
		{
			day = 6;
			return day;
		}
		else if ( isInterval( date, DateTime.Parse( day_7_start_at ), DateTime.Parse( day_7_end_at ) ) )
		{
			day = 7;
			return day;
		}
		
		return day;
	}

	// 入力した日付が開催期間内かチェック
	public bool isInterval( DateTime target_date, DateTime start_date, DateTime end_date )
	{
		// セッションの開始/終了時間を比べる
		// 開始時間はTimespanで判定しないと暗黙単位変換で0が入る(秒未満)。
		TimeSpan start_span = target_date - start_date;
		TimeSpan end_span = end_date - target_date;
		
		// Both ends are inclusive: for a session from 10:00 to 12:00, a date of exactly 12:00
		// gives an end_span of 0 and counts as inside.
		if ( start_span.TotalSeconds >= 0 && end_span.TotalSeconds >= 0 )
		{
			// 開催中
			return true;
		}
		else
		{
			// 開催期間外
			return false;
		}
	}

	//--------------------
	// local
	public int GetCorrection( int in_ranking )
	{
		// Returns 0 for negative ranks, for ranks past the array and when no correction text was
		// loaded; index 0 yields the leading 0.
		if ( mRankingCorrections == null || in_ranking < 0 || in_ranking >= mRankingCorrections.Length )
		{
			return 0;
		}
		return mRankingCorrections[in_ranking];
	}

}

#endregion GuildCupSchedulesData

public class GuildCupSchedulesDataManager
	: DataBase.ManagerBase<GuildCupSchedulesDataManager, GuildCupSchedulesData>
{
	public GuildCupSchedulesDataManager()
		: base("guild_cup_schedules", 1, false, false, true)
	{
	}
	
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
	/// Takes the first schedule of the division for which IsWithinTheTime accepts one of its
	/// sessions, and sets day to that session's number. Days are checked from 1 to 7, so
	/// overlapping sessions report the earlier day. With no match, day is 0 and the result is null.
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
		// The window runs from _days days before the first session's start up to that start
		// itself.
		return GetBeforeScheduleData(_division_id, _days, 0);
	}

	/// <summary>
	/// 開催日前7 <-> 2日前
	/// </summary>
	
	public static GuildCupSchedulesData GetBefore_7_2_Data(int _division_id)
	{
		// For a first session starting on the 10th at 12:00, the window runs from the 3rd at 12:00
		// to the 8th at 12:00.
		return GetBeforeScheduleData(_division_id, 7, 2);
	}

	/// <summary>
	/// The window is measured back from day_1_start_at, and its bounds are passed as strings via
	/// ToString. Among matching schedules of the division, the one with the earliest first session
	/// wins. An equal start lets the later row in AllData replace the earlier one.
	/// </summary>
	public static GuildCupSchedulesData GetBeforeScheduleData(int _division_id, int _day1, int _day2)
	{
		GuildCupSchedulesData ret = null;
		DateTime baseDate = new DateTime();

		foreach (GuildCupSchedulesData data in GuildCupSchedulesDataManager.AllData) {
			if (data.division_id == _division_id) {
				DateTime dateStart = DateTime.Parse(data.day_1_start_at);
				DateTime dateFrom = dateStart.AddDays(-_day1);
				DateTime dateTo = dateStart.AddDays(-_day2);

				if (GameStateManager.IsWithinTheTime(data.time_zone_type, dateFrom.ToString(), dateTo.ToString())) {
					// Skips a match only when one is already held and this one starts later than
					// it.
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
			// Spans from the first session's start to the seventh session's end, so the gaps
			// between sessions are also covered.
			if (data.division_id == _division_id && GameStateManager.IsWithinTheTime(data.time_zone_type, data.day_1_start_at, data.day_7_end_at)) {
				return data;
			}
		}

		return null;
	}

	/// <summary>
	/// Finds the schedule whose day_7_end_at, converted to UTC, is the latest end already before
	/// GetCurrentTime. Rows with a time_zone_type outside 0 to 3, or with an end that doesn't
	/// parse, are skipped. baseDate starts at DateTime's minimum, so any past end beats it; returns
	/// null when no cup has ended.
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

				if (currentTime > utcDate && baseDate < utcDate) {
					baseDate = utcDate;
					ret = data;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Finds the cup that ended before the latest one started: the latest UTC day_7_end_at strictly
	/// earlier than the day_1 start of GetLastTimeData's result. If that start is missing or
	/// doesn't parse, lastUtcDate stays at the minimum and the result is null.
	/// </summary>
	public static GuildCupSchedulesData GetBeforeLastData(int _division_id)
	{
		DateTime baseDate = new DateTime();
		GuildCupSchedulesData ret = null;

		GuildCupSchedulesData data = GetLastTimeData(_division_id);
		if (data != null) {
			DateTime lastDate = new DateTime();
			DateTime lastUtcDate = new DateTime();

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
