/*
 * Maps a cup type, phase number and rank to a praise message. A row's rank_min or rank_max may
 * hold -2 or -1 as a placeholder for the upper or lower league cut-off rank, which the caller
 * passes in. GetPraiseText substitutes those ranks, takes the first matching row's text key and
 * resolves it through GameStateManager.GetAssistantMessage. It returns null when no row matches.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class CupPraiseTextsData : DataBase.DataBasis
{
	public readonly int    id;              // DataBaseId.
	public readonly int    world_cup_type;  // ワールドカップのタイプ
	public readonly int    phase_number;    // フェイズ番号(0だったら決勝進出者用)
	public readonly int    rank_min;        // 
	public readonly int    rank_max;        // 
	public readonly string text_key;        // 

	private	CupPraiseTextsData(){}

	protected CupPraiseTextsData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}
}//CupPraiseTextsData

/// <summary>
/// マスタークラス
/// </summary>
public class CupPraiseTextsDataManager : DataBase.ManagerBase<CupPraiseTextsDataManager, CupPraiseTextsData>
{
	public CupPraiseTextsDataManager() : base("cup_praise_texts", 1, false, false, false){}

	// 決勝進出者用フェーズ番号(上位リーグ | 下位リーグ)
	private static int	UPPER_VALUE = -2; // 上位リーグ
	private static int 	LOWER_VALUE = -1; // 下位リーグ

	// 順位からアシスタントメッセージをキー値算出して取得
	public static string GetPraiseText( int _world_cup_type, int _phase_number, int _rank, int _upper_line, int _lower_line )
	{
		string key_string = null;
		foreach( CupPraiseTextsData msg_data in AllData ){

			// 上下リーグ用の特殊値置き換えを行う
			int rank_min = msg_data.rank_min;
			// A caller passing -2 for the upper line leaves the placeholder in place, so that
			// bound stays negative. For example, a row with rank_min 1 and rank_max -2, called
			// with _upper_line 8, covers ranks 1 to 8.
			if( rank_min == UPPER_VALUE && _upper_line != UPPER_VALUE ){
				rank_min = _upper_line;
			}
			int rank_max = msg_data.rank_max;
			if( rank_max == UPPER_VALUE && _upper_line != UPPER_VALUE ){ 
				rank_max = _upper_line;
			}

			if( rank_min == LOWER_VALUE && _lower_line != LOWER_VALUE ){ 
				rank_min = _lower_line;
			}
			if( rank_max == LOWER_VALUE && _lower_line != LOWER_VALUE ){ 
				rank_max = _lower_line;
			}

			// 該当するメッセージがあるか判定してキーを返す
			if( msg_data.world_cup_type == _world_cup_type && msg_data.phase_number == _phase_number && _rank >=  rank_min && _rank <=  rank_max){
				key_string = msg_data.text_key;
				break;
			}
		}

		string attention_msg = null;
		if( key_string != null ){
			attention_msg = GameStateManager.GetAssistantMessage( key_string );
		}
		return attention_msg;
	}
}//CupPraiseTextsDataManager
