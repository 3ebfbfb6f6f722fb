/*
 * Holds challenge cup praise text rows, each a rank range with a text key, and turns a player's
 * rank into an assistant message. GetPraiseText takes the key from the first row in table order
 * whose inclusive range covers the rank. It then resolves that key through
 * GameStateManager.GetAssistantMessage, and returns null without any lookup when no row matches.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class ChallengeCupPraiseTextsData : DataBase.DataBasis
{
	public readonly int    id;       // DataBaseId.
	public readonly int    rank_min; // 
	public readonly int    rank_max; // 
	public readonly string text_key; // 

	private	ChallengeCupPraiseTextsData(){}

	protected ChallengeCupPraiseTextsData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}
}//ChallengeCupPraiseTextsData

/// <summary>
/// マスタークラス
/// </summary>
public class ChallengeCupPraiseTextsDataManager : DataBase.ManagerBase<ChallengeCupPraiseTextsDataManager, ChallengeCupPraiseTextsData>
{
	public ChallengeCupPraiseTextsDataManager() : base("challenge_cup_praise_texts", 1, false, false, false){}

	// 順位からアシスタントメッセージをキー値算出して取得
	public static string GetPraiseText( int _rank )
	{
		string key_string = null;
		foreach( ChallengeCupPraiseTextsData msg_data in AllData ){
			if( _rank >= msg_data.rank_min && _rank <= msg_data.rank_max ){
				key_string = msg_data.text_key;
				// Stopping at the first hit means overlapping rank ranges are settled by table
				// order.
				break;
			}
		}

		string attention_msg = null;
		if( key_string != null ){
			attention_msg = GameStateManager.GetAssistantMessage( key_string );
		}
		return attention_msg;
	}

}//ChallengeCupPraiseTextsDataManager
