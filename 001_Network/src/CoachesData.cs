/*
 * Coaching card rows link an item to a position, a next-rank coach, a money cost and the player
 * experience the card grants. MakeSortItemList fills m_SortItemList with item ids ordered by
 * position and, within a position, by footballer_exp from high to low. GetCoachFromItemID finds
 * the coach row for an item id. m_SortItemList stays null until MakeSortItemList has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class CoachesData : DataBase.DataBasis
{
	public readonly int id;					// 管理ID,
	public readonly int item_id;			// 道具マスターID, 一意キー, FKey:items(id)道具マスターのID, itemsテーブルとjoinする,
	public readonly int next_coach_id;		// 次ランクのコーチングID, FKey:coaches(id)同positionでexp_cardが大きいランクのID, 一番上はID=0,
	public readonly int position_id;		// [1:アタッカー 2:ミッドフィルダー 3:ディフェンダー 4:キーパー 5:全員],
	public readonly int club_money_cost;	// 強化に必要なクラブマネー,
	public readonly int footballer_exp;		// コーチング設置によって付与するサッカー選手経験値合計,

	private CoachesData(){}
	protected CoachesData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}
}//CoachesData

/// <summary>
/// マスタークラス
/// </summary>
public class CoachesDataManager : DataBase.ManagerBase<CoachesDataManager, CoachesData>
{
	[NonSerialized]
	public List<int>	m_SortItemList;

	public CoachesDataManager() : base("coaches", 1, false, false, false){}

	//コーチングカードの並び順は
	//ポジションID順かつ
	//各ポジション内は footballer_exp の高い順に並ぶ。
	public void MakeSortItemList()
	{
		List<int>			sort_item_list = new List<int>();
		List<CoachesData>	ordered_coaches = new List<CoachesData>();
		// Walks position ids 0 through 4 in turn. Each pass sorts that position's rows and appends
		// their item ids to the result.
		for( int position_id = 0; position_id < 5; position_id++ ){
			foreach( CoachesData coach_data in AllData ){
				if( coach_data.position_id == position_id ){
					bool	bInsert = false;
					if( ordered_coaches.Count > 0 ){
						for( int ii=0; ii<ordered_coaches.Count; ii++ ){
							// Insertion sort: a row goes before the first entry with strictly
							// lower footballer_exp, so rows with equal values keep table order.
							// For example, exps 100, 300a and 300b in table order end as 300a,
							// 300b, 100.
							if( coach_data.footballer_exp > ordered_coaches[ ii ].footballer_exp ){
								ordered_coaches.Insert( ii, coach_data );
								bInsert = true;
								break;
							}
						}
					}
					if( !bInsert ){ ordered_coaches.Add( coach_data ); }
				}
			}
			for( int ii=0; ii<ordered_coaches.Count; ii++ ){
				sort_item_list.Add( ordered_coaches[ ii ].item_id );
			}
			// Cleared so that each position is sorted separately from the others.
			ordered_coaches.Clear();
		}

		// sort_item_list が作成できた
		m_SortItemList = sort_item_list;
	}//MakeSortItemList

	// 道具のmaster_id から、その道具が「コーチングカード」かどうか判定して、コーチング関連データを返す
	public static CoachesData GetCoachFromItemID( int item_id )
	{
		// Returns the first row with the item id, or null when the item is not a coaching card.
		foreach( CoachesData coaches_data in AllData ){
			if( coaches_data.item_id == item_id ){
				return coaches_data;
			}
		}

		return null;
	}//GetCoachFromItemID
}//CoachesDataManager
