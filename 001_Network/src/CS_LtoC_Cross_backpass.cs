/*
 * Prepares the cross back-pass cut-scene. Start awaits the same four coroutines in order, each
 * finishing after one yielded frame. It then calls SelectMobPlayer and Positioning(false), with no
 * position swap afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoC_Cross_backpass : CutScene
{
	// Use this for initialization
	IEnumerator Start()
	{
		yield return StartCoroutine (SelectDefenders ());
		yield return StartCoroutine (SelectAttackers ());
		yield return StartCoroutine (SetDialogues ());
		yield return StartCoroutine (PrecacheFont ());

        SelectMobPlayer(CutSceneType.Normal);
        Positioning(false);
    }
	
	private IEnumerator SelectDefenders()
	{
		// Unless isDebug is set, the three opponents are added in initiator, last passer, shooter
		// order.
		if (!isDebug) {
			existingDefenders.Add (initiatorOpponent);
			existingDefenders.Add (lastPasserOpponent);
			existingDefenders.Add (shooterOpponent);
		}

		yield return true;
	}
	private IEnumerator SelectAttackers()
	{
		if (!isDebug) {
			existingAttackers.Add(initiator);
			existingAttackers.Add (lastPasser);
			existingAttackers.Add (shooter);
		}

		yield return true;
	}

	/// <summary>
	/// Writes slots 0, 2, 3, 5, 6, 7 and 9. Slot 0 depends on interception and slot 2 on
	/// reverseFlag; the other slots are fixed.
	/// </summary>
	private IEnumerator SetDialogues()
	{
		if (theResult.m_IsIntercepted) {
			commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_CROSS_BACKPASS_2");
		} else {
            commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_1");
        }
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_3");

        // Replaces the slot 2 line stored just above.
        if (reverseFlag)
        {
            commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_4");
        }

        commentaryTexts [3] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_5");
		commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_6");
        commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_7");
        // Slot 9 is written before slot 7, but the slots differ, so the order has no effect.
        commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_8");
        commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_BACKPASS_9");

        yield return true;
	}
}
