/*
 * Prepares the cut-in dribble cut-scene. Start awaits coroutines that fill the player lists,
 * choose the commentary and precache the font, one after another. It then calls SelectMobPlayer
 * and Positioning(false).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_LtoC_CutInDribble : CutScene
{
	// Use this for initialization
	IEnumerator Start()
	{
		yield return StartCoroutine (SelectDefenders ());
		yield return StartCoroutine (SelectAttackers ());
		yield return StartCoroutine (SetDialogues ());
		yield return StartCoroutine (PrecacheFont());

        SelectMobPlayer(CutSceneType.Normal);
		Positioning (false);
	}

	private IEnumerator SelectDefenders()
	{
        if (!isDebug)
        {
            existingDefenders.Add(initiatorOpponent);
            existingDefenders.Add(shooterOpponent);
            existingDefenders.Add(lastPasserOpponent);
        }
        yield return true;
    }
	/// <summary>
	/// Only lastPasser and shooter are added, not initiator, while the defender list gets all three
	/// opponents.
	/// </summary>
	private IEnumerator SelectAttackers()
	{
        if (!isDebug)
        {
            existingAttackers.Add(lastPasser);
            existingAttackers.Add(shooter);
        }
		
		yield return true;
	}

	/// <summary>
	/// Slot 0 depends only on reverseFlag, with no interception check. Slots 3, 5, 6, 9 and 10 are
	/// fixed, and slot 2 is not written.
	/// </summary>
	private IEnumerator SetDialogues()
	{
        if (reverseFlag)
        {
            commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_1");
        }
        else {
            commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_2");
        }
        commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_3");
        commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_4");
        commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_5");
        commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_6");
        commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_CUTINDRIBBLE_7");
    
		yield return true;
	}
}
