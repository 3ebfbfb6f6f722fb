/*
 * Sets up a reversal-volley cut scene. It adds opponents and attackers, fills the commentary slots
 * and precaches fonts, then calls SelectMobPlayer and Positioning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoC_Volley : CutScene
{
	private IEnumerator Start()
	{
		// Nested coroutines run to completion in order, so the rosters exist before
		// SelectMobPlayer is called.
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		SelectMobPlayer(CutSceneType.Normal);
		Positioning(false);
		yield return true;
	}

	private IEnumerator SelectDefenders()
	{
		// Nothing is added when isDebug is true.
		if (!isDebug)
		{
			existingDefenders.Add(initiatorOpponent);
			existingDefenders.Add(lastPasserOpponent);
			existingDefenders.Add(shooterOpponent);
		}
		yield return true;
	}

	private IEnumerator SelectAttackers()
	{
		if (!isDebug)
		{
			existingAttackers.Add(initiator);
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		// Keys do not follow slot order: key 4 goes to slot 7 and key 5 to slot 6, and slots 1, 4,
		// 5 and 8 are not set.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_REVERSAL_VOLLEY_1");
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_REVERSAL_VOLLEY_2");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_REVERSAL_VOLLEY_3");
		commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_REVERSAL_VOLLEY_4");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_REVERSAL_VOLLEY_5");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_REVERSAL_VOLLEY_6");
		yield return true;
	}
}
