/*
 * Looks up challenge cup reward rows by group. One static method picks a single row to show as the
 * group's main award. The other collects every row whose inclusive rank range covers a given rank.
 * Both walk AllData in table order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスタークラス
/// </summary>
public class ChallengeCupAwardsDataManager : DataBase.ManagerBase<ChallengeCupAwardsDataManager, ChallengeCupAwardsData>
{
	public ChallengeCupAwardsDataManager() : base("challenge_cup_awards", 1, false, false, false){}

	// 報酬グループIDからメイン報酬データ取得
	public static ChallengeCupAwardsData GetMainAward( int _award_group_id )
	{
		bool	is_first = false;
		ChallengeCupAwardsData ret_data = null;
		foreach( ChallengeCupAwardsData msg_data in AllData ){
			if( msg_data.group == _award_group_id ){
				// 最初に引っかかったら一時記憶
				if( !is_first ){
					ret_data = msg_data;
					is_first = true;
				}
				// メイン表示が見つかればそれを返却
				else if( msg_data.show_top == 1 ){
					return msg_data;
				}
			}
		}
		// なければ最初に引っかかったやつを返す
		return ret_data;
	}

	// 報酬グループID & 順位から対象データ配列の作成
	public static ChallengeCupAwardsData[] GetAwards( int _award_group_id, int _rank )
	{
		List<ChallengeCupAwardsData> ret_data = new List<ChallengeCupAwardsData>();
		foreach( ChallengeCupAwardsData msg_data in AllData ){
			if( msg_data.group == _award_group_id
				&& _rank >= msg_data.rank_min && _rank <= msg_data.rank_max ){
				ret_data.Add( msg_data );
			}
		}
		return ret_data.ToArray();
	}
}//ChallengeCupAwardsDataManager
