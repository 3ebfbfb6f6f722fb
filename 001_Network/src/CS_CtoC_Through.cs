/*
 * Builds a cut scene in which all three opponents are added as defenders: the initiator's, the
 * last passer's and the shooter's. Only the last passer and the shooter are added as attackers,
 * and six commentary slots are filled. Start awaits each setup coroutine in turn and precaches the
 * font, and only then selects a mob player and calls Positioning(false).
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 継続率改善　UIセリフ・エフェクト再生
/// </summary>
public class CS_CtoC_Through : CutScene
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
		// When isDebug is true nothing is added and the list stays as it was.
		if (!isDebug)
		{
			existingDefenders.Add(initiatorOpponent);
			existingDefenders.Add(lastPasserOpponent);
			existingDefenders.Add(shooterOpponent);
		}
		yield return true;
	}

	/// <summary>
	/// アタッカーを選ぶ
	/// </summary>
	System.Collections.IEnumerator SelectAttackers()
	{
		// The initiator is not added, so outside debug this step adds two attackers against the
		// three defenders added above.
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
		// Fills slots 0, 3, 4, 6, 7 and 9, and other indices are not written here.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_THROUGH_1");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_THROUGH_2");
		commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_THROUGH_3");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_THROUGH_4");
		commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_THROUGH_5");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_THROUGH_6");
		yield return true;
	}

	#endregion
}
