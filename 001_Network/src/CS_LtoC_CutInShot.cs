/*
 * Sets up the cut-in shot cut scene. Start runs the defender, attacker and dialogue coroutines in
 * turn, each StartCoroutine waiting for the previous one to end, then font precaching. The lists
 * and texts inherited from CutScene are therefore filled before SelectMobPlayer and
 * Positioning(false) run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoC_CutInShot : CutScene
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
		// In debug mode the defender list is left as it is; otherwise the three opponents and the
		// extra opponents from theResult are added.
		if (!isDebug) {
			existingDefenders.Add (initiatorOpponent);
			existingDefenders.Add (lastPasserOpponent);
			existingDefenders.Add (shooterOpponent);
			otherDefenderA = theResult.OtherOpponentA;
			existingDefenders.Add (otherDefenderA);
			otherDefenderB = theResult.OtherOpponentB;
			existingDefenders.Add (otherDefenderB);

			// Opponents A and B are added without a check, but C only when present, so five or six
			// defenders are added.
			if (theResult.OtherOpponentC != null) {
				otherDefenderC = theResult.OtherOpponentC;
				existingDefenders.Add (otherDefenderC);
			}

		}
		// Yielding a non-null object makes Unity resume on the next frame.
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

		// reverseFlag picks the R variant of the opening line instead of the L one.
		if (!reverseFlag) {
			commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_1_L");
		} else {
			commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_1_R");
		}
										
		// Slots 1, 7 and 8 are not set here; keys 7 and 8 fill slots 9 and 10.
		commentaryTexts [2] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_2");
		commentaryTexts [3] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_3");
		commentaryTexts [4] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_4");
		commentaryTexts [5] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_5");
		commentaryTexts [6] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_6");
		commentaryTexts [9] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_7");
		commentaryTexts [10] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CUTIN_SHOT_8");

		yield return true;
	}

}
