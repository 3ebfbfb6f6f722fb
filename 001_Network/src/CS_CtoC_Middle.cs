/*
 * Sets up a cut scene. The inherited defender and attacker lists get the initiator, the last
 * passer and the shooter of each side, three commentary slots are written, and then the inherited
 * font precache runs. After that a mob player is chosen and Positioning(false) is called.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 継続率改善　UIセリフ・エフェクト再生
/// </summary>
public class CS_CtoC_Middle : CutScene
{
	#region Unity lifecycle

	/// <summary>
	/// Unity runs Start as a coroutine. Each yield return StartCoroutine waits for that step to
	/// finish, so the lists and texts are filled before SelectMobPlayer and Positioning run.
	/// </summary>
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
		// When isDebug is true the list is left as it was.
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
		if (!isDebug)
		{
			existingAttackers.Add(initiator);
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
		// Only slots 0, 6 and 9 are written here, and other indices keep their existing values.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_MIDDLE_1");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_MIDDLE_2");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_MIDDLE_3");
		yield return true;
	}
	#endregion
}
