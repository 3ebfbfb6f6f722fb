/*
 * Holds the praise text rows, keyed by phase number and rank range, and turns a finishing rank
 * into the assistant's praise message.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

using DataBase;

[System.Serializable]
public class BeginnerCupPraiseTextsData : DataBasis
{

	public readonly int id;
	public readonly int phase_number;
	public readonly int rank_min;
	public readonly int rank_max;
	public readonly string text_key;

    // CCCマスターデータジェネレータにより自動生成されました
    // ReSharper disable once UnusedMember.Local
    // This constructor is needed for serialization.
	private BeginnerCupPraiseTextsData(){}
	
	// ReSharper disable once UnusedMember.Local
	// This constructor is needed for serialization.
	protected BeginnerCupPraiseTextsData(SerializationInfo info, StreamingContext context) 
	{
		SerializeHelper.Constructor(this, info, context);		
	}
}

public class BeginnerCupPraiseTextsDataManager : DataBase.ManagerBase<BeginnerCupPraiseTextsDataManager, BeginnerCupPraiseTextsData>
{
	public BeginnerCupPraiseTextsDataManager()
		: base("beginner_cup_praise_texts",//テーブル名
				1,//バージョン
				false,//レガシーフラグ
				false,//リーダブルフラグ
				false//オフラインフラグ
		  )
	{

	}

	/// <summary>
	/// Sentinel value for rank_min or rank_max that stands for the qualifying line. Callers pass it
	/// as _upper_line when they have no line to supply.
	/// </summary>
	private static int UPPER_VALUE = -2;

	/// <summary>
	/// 順位で労いのセリフを取得します
	/// </summary>
	/// <param name="_upper_line">準決勝と決勝の予選敗退の区別を付ける場合設定 それ以外は UPPER_VALUE</param>
	public static string GetPraiseText(int _pahse_number, int _rank, int _upper_line)
	{
		// The first row whose phase matches and whose inclusive range holds the rank wins. A
		// sentinel bound is replaced by _upper_line only when the caller supplies one. With
		// rank_min 1, rank_max -2 and _upper_line 4, ranks 1 to 4 match. With _upper_line left at
		// -2, that same row matches no rank.
		string key = null;

		foreach (BeginnerCupPraiseTextsData data in BeginnerCupPraiseTextsDataManager.AllData)
		{
			int rank_top = data.rank_min;
			if (rank_top == UPPER_VALUE && _upper_line != UPPER_VALUE)
			{
				rank_top = _upper_line;
			}
			int rank_bottom = data.rank_max;
			if (rank_bottom == UPPER_VALUE && _upper_line != UPPER_VALUE)
			{
				rank_bottom = _upper_line;
			}
			if (data.phase_number == _pahse_number
				&& _rank >= rank_top && _rank <= rank_bottom)
			{
				key = data.text_key;
				break;
			}
		}

		// The key is turned into message text through GameStateManager.GetAssistantMessage. The
		// four tutorial keys named below have their text formatted with the phase number, and two
		// of them also with the next phase number. When no row matches, the method returns null.
		if (key != null)
		{
			//一部チュートリアル用セリフは、第二引数にフェーズ番号を入れてあります
			if (key == "MSG_TUTORIAL_S_SECRETARY78100" || key == "MSG_TUTORIAL_S_SECRETARY78110")
			{
				key = string.Format(GameStateManager.GetAssistantMessage(key), _pahse_number, _pahse_number + 1);
			}
			else if (key == "MSG_TUTORIAL_S_SECRETARY78200" || key == "MSG_TUTORIAL_S_SECRETARY78210")
			{
				key = string.Format(GameStateManager.GetAssistantMessage(key), _pahse_number);
			}
			else
			{
				key = GameStateManager.GetAssistantMessage(key);
			}
		}

		return key;
	}
}
