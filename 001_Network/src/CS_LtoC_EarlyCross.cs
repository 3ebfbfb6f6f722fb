/*
 * Sets up the early cross cut scene. Start runs the defender, attacker and dialogue coroutines in
 * order, then precaches fonts before SelectMobPlayer and Positioning(false). The commentary choice
 * depends on reverseFlag and on the shot type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoC_EarlyCross : CutScene
{
	IEnumerator Start()
	{
		yield return StartCoroutine (SelectDefenders ());
		yield return StartCoroutine (SelectAttackers ());
		yield return StartCoroutine (SetDialogues ());

		yield return StartCoroutine (PrecacheFont ());

		SelectMobPlayer (CutSceneType.Normal);

		Positioning (false);
	}

	IEnumerator SelectDefenders()
	{
		if (!isDebug) {
			existingDefenders.Add (initiatorOpponent);
			existingDefenders.Add (lastPasserOpponent);
			existingDefenders.Add (shooterOpponent);
		}
		yield return true;
	}

	IEnumerator SelectAttackers()
	{
		if (!isDebug) {
			existingAttackers.Add (initiator);
			existingAttackers.Add (lastPasser);
			existingAttackers.Add (shooter);
		}
		yield return true;
	}

	IEnumerator SetDialogues()
	{
		commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_1");
		// The default opening line is written first and then overwritten when reverseFlag is set,
		// so slot 0 always holds exactly one of the two keys.
		if (reverseFlag) {
			commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_2");
		}

		commentaryTexts [3] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_3");
		commentaryTexts [4] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_4");
		commentaryTexts [5] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_5");

		// A direct shot uses key 9 for slot 6; any other shot type uses key 6.
		if (shotType == FinishPattern.ShotType.DirectShot) {
			commentaryTexts [6] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_9");
		} else {
			commentaryTexts [6] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_6");
		}

		commentaryTexts [9] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_7");
		// Key 8 fills slot 7 and key 7 fills slot 9; slots 1, 2 and 8 are not set.
		commentaryTexts [7] = TextDataManager.Change ("MSG_GAME_DIALOGUE_EARLYCROSS_8");

		yield return true;
	}
}
