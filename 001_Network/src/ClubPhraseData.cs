/*
 * Holds the club phrase table, one short text per row, served through the shared manager base with
 * no lookup methods of its own.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class ClubPhraseData : DataBase.DataBasis
{
	public readonly int    id;      // チーム一言辞書テーブルID.1
	public readonly string phrase;  // 一言文字列.チームの実力は勝敗に大きく影響しますが、時には「相手を知る」事やちょっとした「運」で勝敗が決まることもあります。

	private	ClubPhraseData(){}

	protected ClubPhraseData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}
}//ClubPhraseData

/// <summary>
/// マスタークラス
/// </summary>
public class ClubPhraseDataManager : DataBase.ManagerBase<ClubPhraseDataManager, ClubPhraseData>
{
	public ClubPhraseDataManager() : base("club_phrases", 1, false, false, true){}
}//ClubPhraseDataManager
