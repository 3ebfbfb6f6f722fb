/*
 * Cup schedule rows hold a cup's type, division and region group, its award groups as JSON, player
 * restrictions and its entry windows. Row methods derive the phase count, pick award group ids
 * from the JSON by grade and test the middle entry window. The manager filters rows by region and
 * division to find earlier or next cups in the same world_cup_group and the cup whose entry window
 * is open. It also finds the cups whose entry start or end comes soonest. Most lookups return the
 * first match in table order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiniJSON;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class CupScheduleData : DataBasisRegionGroup
{
	//パブリッシュデータ1行情報
	public readonly int    id;                                    // DataBaseId.
	public readonly int    division_id;                           // 部 1->1部, 2->2部
	public readonly int    world_cup_group;                       // ワールドカップグループ
	public readonly int    cup_schedule_group;                    // 開催グループ
	public readonly string name;                                  // ワールドカップ名
	public          string description;                           // 
	public readonly int    world_cup_type;                        // ワールドカップのタイプ(1: エントリーカップ、2: リーグカップ)
	public readonly int    required_user_count;                   // ワールドカップ参加に必要な人数
	public readonly int    regulation_id;                         // 予選の形式 1->総当たり
	public readonly string cup_award_groups;                      // カップ報酬.第六次修正にて追加
	public readonly int    cup_entry_campaign_award_group;        // カップ参加キャンペーン報酬グループ.第六次修正にて追加
	public readonly int    cup_games_campaign_award_group;        // カップ単発試合数勝利キャンペーン報酬グループ
	public readonly int    cup_wins_campaign_award_group;         // カップ連続試合数勝利キャンペーン報酬グループ
	public readonly string have_limit_footballer_ids;             // 加入を制限しているサッカー選手のmaster_idの配列を格納する。サッカー選手の星5以上のランク設定に含まれる場合は制限対象
	public readonly int    have_limit_rarity_5;                   // true->制限する、false->制限しないサッカー選手星5の加入を制限するか否か
	public readonly int    have_limit_rarity_6;                   // true->制限する、false->制限しないサッカー選手星6の加入を制限するか否か
	public readonly int    have_limit_rarity_7;                   // true->制限する、false->制限しないサッカー選手星7の加入を制限するか否か
	public readonly int    time_zone_type;                        // タイムゾーン
	public readonly string entry_start_at;                        // エントリー受付期間開始時間(開催者入力時間)
	public readonly string entry_end_at;                          // エントリー受付期間終了時間(開催者入力時間)
	public readonly string middle_entry_start_at;                 // 途中エントリー受付期間開始時間(ワールドカップタイプが2,3以外は使用しない)
	public readonly string middle_entry_end_at;                   // 途中エントリー受付期間終了時間(ワールドカップタイプが2,3以外は使用しない)

	private	CupScheduleData(){}

	protected CupScheduleData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}

	// カップ名取得
	public string GetCupName(){
		return name;
	}

	// フェーズ最大数取得
	public int GetPhaseMax()
	{
		// エントリーカップは4フェーズ、それ以外は2フェーズ
		int phase_max = 4;

		// ENTRY cups have 4 phases. Every other type, including an unknown value, has 2.
		switch( world_cup_type ){
		case (int)Cup.DefineWorldCupType.ENTRY:
			// エントリーカップ
			phase_max = 4;
			break;
		default:
			// エントリーカップ以外
			phase_max = 2;
			break;
		}

		return phase_max;
	}//GetPhaseMax

	// メインの報酬グループ取得
	public int GetMainAwardGroupId()
	{
		int grade = 0;
		// Grade 0 selects the entry cup's award group, and every other type uses grade 1.
		switch( world_cup_type ){
		case (int)Cup.DefineWorldCupType.ENTRY:
			// エントリーカップ報酬
			grade = 0;
			break;

		default:
			// エントリーカップ以外の報酬
			grade = 1;
			break;
		}

		return GetAwardGroupId( grade );
	}//GetMainAwardGroupId

	// UI表示用の報酬グループ取得
	public int GetDispAwardGroupId( int grade, int phase_num )
	{
		// Entry cups always use the grade 0 group, whatever grade and phase are passed.
		switch( world_cup_type ){
		case (int)Cup.DefineWorldCupType.ENTRY:
			// エントリーカップ報酬
			return GetAwardGroupId( 0 );
		}

		// 最終フェーズ以外の場合
		if( phase_num != CupScene.FINAL_PHASE_WORLD ){
			// 下位リーグも表記を合わせる為に1ランク下げておく
			grade -= 1;
		}
		if( grade <= 0 ){
			grade = 1;
		}

		return GetAwardGroupId( grade );
	}//GetDispAwardGroupId

	// 報酬グループID取得
	public int GetAwardGroupId( int grade )
	{
		// -1 is returned when no entry has the grade. It is also returned when the JSON is not a
		// list, or any entry is null or fails to convert.
		int cup_award_group = -1;

		// 報酬リスト化
		List<CupScheAward> cupAwardList = new List<CupScheAward>();
		// The JSON is parsed again on every call, and nothing is cached between calls.
		if ( cup_award_groups != null) {
			var items = (IList)Json.Deserialize(cup_award_groups);
			if ((items as object) == null) { return -1; }
			foreach(IDictionary item_Dic in items){
				if( (item_Dic as object) == null ){ return -1; }
				CupScheAward cupAward;
				if (!JsonHelper.FromJson<CupScheAward>(item_Dic, out cupAward, null)) { return -1; }
				cupAwardList.Add (cupAward);
			}
		}

		// 対象グループID取得
		foreach(CupScheAward data in cupAwardList){
			if(data.rank_group == grade){
				cup_award_group = data.cup_award_group;
			}
		}

		return cup_award_group;
	}//GetAwardGroupId

	// 途中参加期間である
	public bool IsMiddleEntry()
	{
		// エントリーカップは常にfalse
		if( world_cup_type != (int)Cup.DefineWorldCupType.ENTRY ){
			return GameStateManager.IsWithinTheTime(time_zone_type, middle_entry_start_at, middle_entry_end_at);
		}
		return false;
	}

	/// <summary>
	/// 取得後に動く最後の処理
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		if( description != null ){
			// Turns each two-character sequence of backslash and n into a real line break.
			description = description.Replace( "\\n", "\n" );
		}
	}//AfterSetup
}//CupScheduleData

/// <summary>
/// マスタークラス
/// </summary>
public class CupScheduleDataManager : DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>
{
	public CupScheduleDataManager() : base("cup_schedules", 2, false, true, true){}

	// 現在のカップ情報を元に予選開催じょうほうを返却
	public static List<CupScheduleData> GetListBeforeCup( CupScheduleData current_data )
	{
		List<CupScheduleData> ret_data = new List<CupScheduleData>();

		// A null current_data gives an empty list.
		if( current_data != null ){
			// エントリーカップは、下位リーグがないため、空のリストを返す
			if( current_data.world_cup_type == (int)Cup.DefineWorldCupType.ENTRY ){
				return ret_data;
			}

			// 地域条件を元に、自分よりも世界大会の開催が低い世界大会を絞り込んで返す
			int max_ii = AllData.Count - 1;
			for( int ii = max_ii; ii >= 0; ii-- ){
				CupScheduleData data = AllDataToArray[ii];
				// 地域判定
				bool region_flg = false;
				if( data.region_group == 0 || data.region_group == current_data.region_group ){ region_flg = true; }
				// リーグ判断
				bool league_id_flg = false;
				if( data.division_id == 0 || data.division_id == current_data.division_id ){ league_id_flg = true; }        

				if( region_flg && league_id_flg ){
					// Requires the same world_cup_group and a strictly lower world_cup_type, so
					// every lower type is collected, not only the one just below.
					if( data.world_cup_group == current_data.world_cup_group && data.world_cup_type < current_data.world_cup_type ){
						ret_data.Add( data );
					}
				}
			}//for AllDataToArray
		}//if current_data

		return ret_data;
	}//GetListBeforeCup

	// 期間で絞り込んだ結果から、一番近いワールドカップ情報を返す
	public static CupScheduleData GetNextCup( CupScheduleData current_data )
	{
		if( current_data != null ){

			// 世界大会の場合は、次の世界大会がないため、nullで終了
			if( current_data.world_cup_type == (int)Cup.DefineWorldCupType.WORLD ){
				return null;
			}

			// 地域条件を元に、自分よりも世界大会の開催が高い世界大会を絞り込んで返す
			int max_ii = AllData.Count - 1;
			for( int ii = 0; ii <= max_ii; ii ++ ){
				CupScheduleData data = AllDataToArray[ii];
				// 地域判定
				bool region_flg = false;
				if( data.region_group == 0 || data.region_group == current_data.region_group ){ region_flg = true; }
				// リーグ判断
				bool league_id_flg = false;
				if( data.division_id == 0 || data.division_id == current_data.division_id ){ league_id_flg = true; }

				if( region_flg && league_id_flg ){
					// Only a type exactly one above matches, and the first such row in table order
					// is returned.
					if( data.world_cup_group == current_data.world_cup_group && data.world_cup_type == current_data.world_cup_type + 1 ){
						return data;
					}
				}
			}//for AllDataToArray
		}//if current_data

		return null;
	}//GetNextCup

	// エントリー期間に入っているかどうかを判定するfunction.
	// 入っているとき:true. 入っていないとき:false.
	public static bool IsEntryCup( int _division_id )
	{
		// 全データからカップIDを検索
		foreach( CupScheduleData data in AllData ){
			// 地域判定
			bool region_flg = data.IsOkRegionGroup();
			// リーグ判断
			bool league_id_flg = false;
			if( data.division_id == 0 || data.division_id == _division_id ){ league_id_flg = true; }        
		
			if( region_flg && league_id_flg ){
				// エントリー期間内
				if(GameStateManager.IsWithinTheTime(data.time_zone_type, data.entry_start_at, data.entry_end_at)){
					return true;
				}
				// チャンピオンズと世界大会で途中参加期間のデータを見る
				if(data.world_cup_type == (int)Cup.DefineWorldCupType.LEAGUE || data.world_cup_type == (int)Cup.DefineWorldCupType.WORLD) {
					// 途中エントリー受付期間内
					if(GameStateManager.IsWithinTheTime(data.time_zone_type, data.middle_entry_start_at, data.middle_entry_end_at)){
						return true;
					}
				}
			}
		}// foreach

		return false;
	}//IsEntryCup

	// ワールドカップ開催期間に入っているかどうかを判定して対象データを取得する
	public static CupScheduleData GetHeldPeriodData( int _division_id )
	{
		foreach( CupScheduleData data in AllData ){
			// 地域判定
			bool region_flg = data.IsOkRegionGroup();
			// リーグ判断
			bool league_id_flg = false;
			if( data.division_id == 0 || data.division_id == _division_id ){ league_id_flg = true; }

			if( region_flg && league_id_flg ){
				// すべてのWカップで共通のエントリー期間内
				if(GameStateManager.IsWithinTheTime(data.time_zone_type, data.entry_start_at, data.entry_end_at)){
					return data;
				}
				// チャンピオンズと世界大会で途中エントリー期間内
				if(data.world_cup_type == (int)Cup.DefineWorldCupType.LEAGUE || data.world_cup_type == (int)Cup.DefineWorldCupType.WORLD){
					if(GameStateManager.IsWithinTheTime(data.time_zone_type, data.middle_entry_start_at, data.middle_entry_end_at)){
						return data;
					}
				}
			}
		}

		return null;
	}//GetHeldPeriodData

	// もっともエントリーが早い時間リストを返却
	public static List<CupScheduleData> GetNextCupEntryStartList( int _division_id )
	{
		List<CupScheduleData>	ret_list	= new List<CupScheduleData>();
		// Ten days is the search horizon. Cups whose entry starts more than ten days from now, or
		// has already started, are not returned.
		TimeSpan				old_span	= new TimeSpan(10, 0, 0, 0);
		DateTime 				now			= GameStateManager.GetCurrentTime();
		foreach( CupScheduleData data in AllData ){
			// 地域判定(共通)
			bool region_flg = data.IsOkRegionGroup();
			// リーグ判定(共通)
			bool league_id_flg = false;
			if( data.division_id == 0 || data.division_id == _division_id ){ league_id_flg = true; }
			
			if( region_flg && league_id_flg ) {
				// エントリー開始時間を比較
				// (共通)
				DateTime tmp_time	 = DateTime.Parse(data.entry_start_at);
				// entry_start_at is parsed, then converted with the row's time zone type before it
				// is compared with GameStateManager.GetCurrentTime.
				DateTime entry_time = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, tmp_time);
				TimeSpan span 		 = entry_time - now;
				if ( span.TotalSeconds > 0 ){
					// A strictly sooner start replaces the list, and an equal start is appended,
					// so cups opening at the same moment are all returned. For example, starts 2h,
					// 1h and 1h away give the two 1h rows.
					if( old_span.TotalSeconds > span.TotalSeconds ){
						old_span 	= span;
						ret_list 	= new List<CupScheduleData>();
						ret_list.Add( data );
					}else if( old_span.TotalSeconds == span.TotalSeconds ){
						ret_list.Add( data );
					}
				}
			}
		}
		return ret_list;
	}

	// エントリー終了少し前の時間リストを返却
	public static List<CupScheduleData> GetNextCupEntryEndBeforeList( int _division_id, int _before_min )
	{
		List<CupScheduleData>	ret_list	= new List<CupScheduleData>();
		TimeSpan				old_span	= new TimeSpan(10, 0, 0, 0);
		DateTime 				now			= GameStateManager.GetCurrentTime();
		foreach( CupScheduleData data in AllData ){
			// 地域判定(共通)
			bool region_flg = data.IsOkRegionGroup();
			// リーグ判定(共通)
			bool league_id_flg = false;
			if( data.division_id == 0 || data.division_id == _division_id ){ league_id_flg = true; }
			
			if( region_flg && league_id_flg ) {
				// エントリー終了時間を比較
				// (共通)
				DateTime tmp_time	= DateTime.Parse(data.entry_end_at);
				DateTime entry_time	= GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, tmp_time);
				// The target is _before_min minutes before the entry end. For example, an entry
				// ending in 60 minutes with _before_min 15 gives a 45-minute span.
				TimeSpan span		= entry_time.AddMinutes( -_before_min ) - now;
				// Rows whose target time has already passed are skipped. Ties are kept together,
				// as in GetNextCupEntryStartList.
				if ( span.TotalSeconds > 0 ){
					if( old_span.TotalSeconds > span.TotalSeconds ){
						old_span 	= span;
						ret_list	= new List<CupScheduleData>();
						ret_list.Add( data );
					}else if( old_span.TotalSeconds == span.TotalSeconds ){
						ret_list.Add( data );
					}
				}
			}
		}
		return ret_list;
	}

	// AllDataToArray を地域配信条件チェック付きで取得する
	public static CupScheduleData[] AllDataToArrayCheckRegion()
	{
		// Keeps every row that passes IsOkRegionGroup, in table order, without the division check
		// used elsewhere.
		List<CupScheduleData> res = new List<CupScheduleData>();
		foreach(CupScheduleData one in AllData){
			if(one.IsOkRegionGroup()){
				res.Add(one);
			}
		}
		return res.ToArray();
	}
}//CupScheduleDataManager
