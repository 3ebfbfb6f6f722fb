/*
 * Sets up a ground-cross cut scene. It fills the inherited defender and attacker lists, assigns
 * commentary texts to fixed slots and precaches fonts, then calls SelectMobPlayer and Positioning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoC_GrounderCross : CutScene
{
	private IEnumerator Start()
	{
		// Each step waits for its nested coroutine to finish, so the lists and texts are set
		// before SelectMobPlayer and Positioning run.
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
		// In debug mode the lists are left as they are.
		if (!isDebug)
		{
			existingDefenders.Add(initiatorOpponent);
			existingDefenders.Add(lastPasserOpponent);
			existingDefenders.Add(shooterOpponent);
			existingDefenders.Add(otherDefenderA);
		}
		yield return true;
	}

	private IEnumerator SelectAttackers()
	{
		if (!isDebug)
		{
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		// Slots 1, 5 and 8 are not assigned here.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_1");
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_2");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_3");
		commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_4");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_5");
		commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_6");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_GROUND_CROSS_7");
		yield return true;
	}
}
