/*
 * Sets up the post-play cut scene. Only the last passer and the shooter of each side go into the
 * inherited defender and attacker lists, and six commentary slots are filled. Start awaits the
 * defender, attacker, dialogue and font steps in that order, then selects a mob player and calls
 * Positioning(false).
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 継続率改善　UIセリフ・エフェクト再生
/// </summary>
public class CS_CtoC_PostPlay : CutScene
{
	#region Unity lifecycle

	System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());

		SelectMobPlayer(CutScene.CutSceneType.Normal);
		Positioning(false);
	}

	#endregion

	#region Private methods

	/// <summary>
	/// ディフェンスを選ぶ
	/// </summary>
	System.Collections.IEnumerator SelectDefenders()
	{
		// Unless isDebug is set, this adds two opponents in this order, and the initiator's
		// opponent is not included.
		if (!isDebug)
		{
			existingDefenders.Add(lastPasserOpponent);
			existingDefenders.Add(shooterOpponent);
		}
		// Yielding a non-null value makes the coroutine resume on the next frame, so each setup
		// step takes at least one frame.
		yield return true;
	}

	/// <summary>
	/// アタッカーを選ぶ
	/// </summary>
	System.Collections.IEnumerator SelectAttackers()
	{
		if (!isDebug)
		{
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	/// <summary>
	/// ダイアログフレームを設定する
	/// </summary>
	System.Collections.IEnumerator SetDialogues()
	{
		// Writes slots 2, 3, 5, 6, 9 and 10, replacing those entries, and leaves every other index
		// untouched.
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_1");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_2");
		commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_3");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_4");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_5");
		commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_6");
		yield return true;
	}
	#endregion
}
