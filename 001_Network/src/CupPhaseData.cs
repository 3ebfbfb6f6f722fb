/*
 * Cup phase rows describe one phase of a scheduled cup: games allowed, group sizes, costs, rewards
 * and a time window. GetPhaseName fills a $phase_name placeholder using the current user's
 * hometown. GetData finds a phase by cup schedule id and phase number, and GetPhaseNumber maps a
 * phase row id to its number.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class CupPhaseData : DataBase.DataBasis
{
	public readonly int    id;                                    // DataBaseId.
	public readonly int    cup_schedule_id;                       // ワールドカップID->cup_schedules.id
	public readonly int    phase_number;                          // ワールドカップのフェイズ番号
	public readonly string name;                                  // フェイズ名
	public readonly int    max_games;                             // フェイズでプレイ可能な試合数
	public readonly string group_user_counts;                     // グループのユーザー数
	public readonly int    stadium_type;                          // 試合会場タイプ id->stadium_types
	public readonly int    upper_user_count;                      // 上位リーグに参加するユーザー数
	public readonly int    lower_user_count;                      // 下位リーグに参加するユーザー数
	public readonly string cup_phase_award_groups;                // フェイズの成果によるサッカー選手カード報酬グループ
	public readonly int    cup_all_games_campaign_award_group;    // フェーズ単発/全勝利キャンペーン報酬グループ
	public readonly int    match_point_cost;                      // 必要試合力
	public readonly int    award_win_footballer_exp;              // 選手への報酬経験値(勝利)
	public readonly int    award_lose_footballer_exp;             // 選手への報酬経験値(敗北)
	public readonly int    award_draw_footballer_exp;             // 選手への報酬経験値(引分)
	public readonly int    time_zone_type;                        // タイムゾーン
	public readonly string start_at;                              // 開催者入力時間
	public readonly string end_at;                                // 開催者入力時間

	private	CupPhaseData(){}

	protected CupPhaseData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}

	public string GetPhaseName()
	{
		// フェーズ名が取れてないかもしれないのでチェック.
		string phase_name = name;
		// A null or empty name is returned unchanged, and the substitution runs only when user
		// data is loaded.
		if(!String.IsNullOrEmpty(phase_name)){
			UserData user_data = GameStateManager.mUserData.mValue;
			if( user_data != null ){
				// The phase number and the user's hometown_id pick a phase id from the phase
				// groups table. That phase's name then replaces each $phase_name in this row's
				// name.
				int phase_id = PhaseGroupsDataManager.GetPhaseId(phase_number, user_data.hometown_id);
				PhasesData phase_data = PhasesDataManager.Get(phase_id);
			
				// phase_data is dereferenced directly, so PhasesDataManager.Get must find a row
				// for phase_id.
				phase_name = phase_name.Replace( "$phase_name", phase_data.name );
			}
		}
		return phase_name;
	}

}//CupPhaseData

/// <summary>
/// マスタークラス
/// </summary>
public class CupPhaseDataManager : DataBase.ManagerBase<CupPhaseDataManager, CupPhaseData>
{
	public CupPhaseDataManager() : base("cup_phases", 1, false, false, true){}

	// カップIDとフェーズ番号からフェーズ情報を返すfunction
	public static CupPhaseData GetData( int _cup_schedule_id, int _phase_number ){
		foreach( CupPhaseData phase_data in AllData ){
			// The first row in table order with both values matching is returned.
			if( phase_data.cup_schedule_id == _cup_schedule_id && phase_data.phase_number == _phase_number ){
				return phase_data;
			}
		}
		return null;
	}//GetData

	// idからフェーズ番号を取得するfunction
	public static int GetPhaseNumber( int id ){
		CupPhaseData phase_data = CupPhaseDataManager.Get(id);
		if( phase_data != null ){
			return phase_data.phase_number;
		}
		// An unknown id falls back to phase 1.
		return 1;
	}//GetPhaseNumber
}//CupPhaseDataManager
