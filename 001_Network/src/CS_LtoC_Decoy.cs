/*
 * Sets up the decoy cut scene. Start fills the defender and attacker lists and the commentary
 * slots, precaches fonts, picks the mob player for the normal type and calls Positioning(false).
 * Each helper coroutine finishes before the next step starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoC_Decoy : CutScene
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
		// Outside debug mode only the three opponents tied to initiator, last passer and shooter
		// are added; no extra opponents are added.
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
		// Slot 0 is set regardless of reverseFlag.
		commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_1"); 
		commentaryTexts [2] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_2"); 
		commentaryTexts [3] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_3"); 
		commentaryTexts [4] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_4"); 
		commentaryTexts [5] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_5"); 
		// Key 7 goes to slot 9 and key 6 to slot 10; slots 1 and 6 through 8 are not set.
		commentaryTexts [9] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_7"); 
		commentaryTexts [10] = TextDataManager.Change ("MSG_GAME_DIALOGUE_DECOY_6"); 

		yield return true;
	}

}
