/*
 * Prepares a cross cut-scene. Start runs four coroutines in a fixed order: it fills the attacker
 * and defender lists, picks the commentary lines and precaches the font. It then calls
 * SelectMobPlayer and Positioning(false). For a direct shot, it finally swaps the shooter with
 * otherAttackerC and shooterOpponent with otherDefenderC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoC_Cross : CutScene
{
	// Use this for initialization
	IEnumerator Start()
	{
		// Each awaited coroutine yields true once, which Unity treats as waiting one frame, so
		// these four steps take at least four frames.
		yield return StartCoroutine (SelectDefenders ());
		yield return StartCoroutine (SelectAttackers ());
		yield return StartCoroutine (SetDialogues ());
		yield return StartCoroutine (PrecacheFont ());

        SelectMobPlayer(CutSceneType.Normal);
        Positioning(false);

        // This runs after Positioning(false) returns. A temporary copy swaps each pair, so shooter
        // ends where otherAttackerC stood and otherAttackerC where shooter stood; the defenders
        // swap the same way.
        if (theResult.m_WhichTypeOfShot == FinishPattern.ShotType.DirectShot)
        {
            Vector3 changePos = shooter.transform.position;
            shooter.transform.position = otherAttackerC.transform.position;
            otherAttackerC.transform.position = changePos;

            changePos = shooterOpponent.transform.position;
            shooterOpponent.transform.position = otherDefenderC.transform.position;
            otherDefenderC.transform.position = changePos;
        }

    }
	
	private IEnumerator SelectDefenders()
	{
		// When isDebug is set, no defenders are added here and the list keeps whatever it already
		// holds.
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
	/// Writes slots 0, 2, 3, 5, 6, 7 and 9; slots 1, 4 and 8 are not touched here.
	/// </summary>
	private IEnumerator SetDialogues()
	{
		if (theResult.m_IsIntercepted) {
			commentaryTexts [0] = TextDataManager.Change ("MSG_GAME_DIALOGUE_INTERCEPTED");
		} else {
            commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_1");
        }
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_2");

        // The reverse line overwrites the default just stored in slot 2.
        if (reverseFlag)
        {
            commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_3");
        }

        commentaryTexts [3] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_9");
		if (shotType == FinishPattern.ShotType.DirectShot)
        {
            commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_10");
            commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_11");
            commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_12");
        }
        else
        {
            commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_5");
            commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_6");
            commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_8");
        }
		commentaryTexts [9] = TextDataManager.Change("MSG_GAME_DIALOGUE_CROSS_7");

		yield return true;
	}
}
