/*
 * Holds challenge cup schedule rows and finds a schedule for a player's division. A row qualifies
 * only if it passes the region check and has division_id 0 or the caller's division.
 * GetNextOpeningData returns the qualifying cup whose start_at comes soonest after a given date.
 * GetHeldPeriodData returns the first qualifying cup whose start-to-end window contains the
 * current time.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class ChallengeCupScheduleData : DataBasisRegionGroup
{
	public readonly int    id;                                    // DataBaseId.
	public readonly int    division_id;                           // 部 1->1部, 2->2部
	public readonly int    cup_schedule_group;                    // ワールドカップグループ
	public readonly string name;                                  // ワールドカップ名
	public          string description;                           // 
	public readonly int    max_games;                             // 
	public readonly int    group_user_count;                      // 
	public readonly int    stadium_type;                          // 試合会場タイプ id->stadium_types
	public readonly int    challenge_cup_award_group;             // カップ報酬グループ
	public readonly int    challenge_cup_base_award_group;        // カップ報酬グループ(下位リーグ入賞者用)
	public readonly int    cup_games_campaign_award_group;        // カップ単発試合数勝利キャンペーン報酬グループ
	public readonly int    cup_wins_campaign_award_group;         // カップ連続試合数勝利キャンペーン報酬グループ
	public readonly int    cup_all_games_campaign_award_group;    // フェーズ単発/全勝利キャンペーン報酬グループ
	public readonly int    match_point_cost;                      // 必要試合力
	public readonly int    award_win_footballer_exp;              // 選手への報酬経験値(勝利)
	public readonly int    award_lose_footballer_exp;             // 選手への報酬経験値(敗北)
	public readonly int    award_draw_footballer_exp;             // 選手への報酬経験値(引分)
	public readonly int    time_zone_type;                        // タイムゾーン
	public readonly string start_at;                              // 開催者入力時間
	public readonly string end_at;                                // 開催者入力時間

	private	ChallengeCupScheduleData(){}

	protected ChallengeCupScheduleData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// 取得後に動く最後の処理
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		if( description != null ){
			// Turns each two-character sequence of backslash and n stored in the table text into a
			// real line break.
			description = description.Replace( "\\n", "\n" );
		}
	}//AfterSetup

	// カップ名取得
	public string GetCupName(){
		return name;
	}
}//ChallengeCupScheduleData

/// <summary>
/// マスタークラス
/// </summary>
public class ChallengeCupScheduleDataManager : DataBase.ManagerBase<ChallengeCupScheduleDataManager, ChallengeCupScheduleData>
{
	public ChallengeCupScheduleDataManager() : base("challenge_cup_schedules", 1, false, true, true){}

	// 届いているデータの中で近い日付の開催データを取得
	public static ChallengeCupScheduleData GetNextOpeningData( DateTime _date, int _division_id )
	{
		ChallengeCupScheduleData ret_cup_data = null;
		// Sets the search horizon: a cup starting a year or more after _date is never returned.
		TimeSpan min_margin = TimeSpan.FromDays( 365 );
		
		foreach( ChallengeCupScheduleData cup_data in AllData ){
			// 地域判定
			bool region_flg = cup_data.IsOkRegionGroup();
			// リーグIDの判定
			bool league_id_flg = false; //デフォルト値で0(=配布開催データ)
			// division_id 0 marks a row that applies to every division.
			if( cup_data.division_id == 0 || cup_data.division_id == _division_id ){ league_id_flg = true; }
			
			if( region_flg && league_id_flg ){
				// start_at is parsed with DateTime.Parse and compared directly with _date, with no
				// time zone conversion here.
				TimeSpan span = DateTime.Parse( cup_data.start_at ) - _date;
				// The span must be strictly positive, so a cup starting at or before _date is
				// skipped. On equal spans the earlier row is kept, because a later row must be
				// strictly closer to replace it.
				if( min_margin.TotalSeconds > span.TotalSeconds && span.TotalSeconds > 0 ){
					min_margin = span;
					ret_cup_data = cup_data;
				}
			}
		}
		return ret_cup_data;
	}


	// チャレンジカップ開催期間に入っているかどうかを判定して対象データを取得する
	public static ChallengeCupScheduleData GetHeldPeriodData( int _division_id )
	{
		foreach( ChallengeCupScheduleData cup_data in AllData ){
			bool region_flg = cup_data.IsOkRegionGroup();
			bool league_id_flg = false;
			if( cup_data.division_id == 0 || cup_data.division_id == _division_id ){
				league_id_flg = true;
			}
			// Returns the first qualifying row in table order whose window holds, as judged by
			// GameStateManager.IsWithinTheTime with the row's time zone type. Rows after it are
			// not examined.
			if( region_flg && league_id_flg && GameStateManager.IsWithinTheTime( cup_data.time_zone_type, cup_data.start_at, cup_data.end_at ) ){
				return cup_data;
			}
		}

		return null;
	}
}//ChallengeCupScheduleDataManager
