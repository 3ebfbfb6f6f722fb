/*
 * Cup award rows group rewards under a group id, with an inclusive rank range, JSON reward items
 * and a show_top slot. The manager picks a group's main award and lists the rows that cover a
 * rank. It also decides, by reusing GetAwards, whether a rank has any main award to show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class CupAwardData : DataBase.DataBasis
{
	public readonly int    id;                    // DataBaseId.0
	public readonly int    group;                 // カップ優勝報酬グループ. 複数の報酬をまとめる
	public readonly int    rank_min;              // 最低順位.
	public readonly int    rank_max;              // 最高順位.
	public readonly string cup_award_items;       // 報酬.[{"target_type":14,"target_value":1,"cnt":20000},{"target_type":20,"target_value":2,"cnt":1}]
	public readonly int    show_top;               // メインの報酬かどうか(0:非表示 1:左枠 2:右枠).

	private	CupAwardData(){}

	protected CupAwardData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}

	/// <summary>
	/// メイン報酬表示設定
	/// </summary>
	public enum SHOW_TOP
	{
		/// <summary>
		/// These values match the show_top column: NONE 0, LEFT 1, RIGHT 2.
		/// </summary>
		NONE=0,	// 非表示
		LEFT,	// 左枠
		RIGHT,	// 右枠
	};
}//CupAwardData

/// <summary>
/// マスタークラス
/// </summary>
public class CupAwardDataManager : DataBase.ManagerBase<CupAwardDataManager, CupAwardData>
{
	public CupAwardDataManager() : base("cup_awards", 2, false, false, false){}

	// 報酬グループIDからメイン報酬データ取得
	public static CupAwardData GetMainAward( int _award_group_id )
	{
		bool	is_first = false;
		CupAwardData ret_data = null;
		foreach( CupAwardData msg_data in AllData ){
			if( msg_data.group == _award_group_id ){
				// 最初に引っかかったら一時記憶
				if( !is_first ){
					ret_data = msg_data;
					is_first = true;
				}
				// メイン表示が見つかればそれを返却
				else if( msg_data.show_top == (int)CupAwardData.SHOW_TOP.LEFT ){
					return msg_data;
				}
			}
		}
		// なければ最初に引っかかったやつを返す
		return ret_data;
	}

	// 報酬グループID & 順位から対象データ配列の作成
	public static CupAwardData[] GetAwards( int _award_group_id, int _rank )
	{
		List<CupAwardData> ret_data = new List<CupAwardData>();
		foreach( CupAwardData msg_data in AllData ){
			if( msg_data.group == _award_group_id
				&& _rank >= msg_data.rank_min && _rank <= msg_data.rank_max ){
				ret_data.Add( msg_data );
			}
		}
		return ret_data.ToArray();
	}

	// 報酬を表示する順位か判定(最低1件でもメイン報酬が含まれていたら表示)
	public static bool IsShowAwards( int _award_group_id, int _rank )
	{
		CupAwardData[] award_data = GetAwards( _award_group_id, _rank );
		for( int ii=0; ii < award_data.Length; ii++ ){
			// Both LEFT and RIGHT count. For example, rows with show_top 0 and 2 covering rank 3
			// give true.
			if( award_data[ii].show_top != (int)CupAwardData.SHOW_TOP.NONE ){
				return true;
			}
		}
		return false;
	}
}//CupAwardDataManager
