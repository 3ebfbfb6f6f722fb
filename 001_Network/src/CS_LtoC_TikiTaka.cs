/*
 * Sets up a tiki-taka cut scene. It adds three opponents and three attackers to the inherited
 * lists, fills the commentary slots and precaches fonts, then calls SelectMobPlayer and
 * Positioning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoC_TikiTaka : CutScene
{
	private IEnumerator Start()
	{
		// Unity runs this Start as a coroutine, and each yield on StartCoroutine finishes one step
		// before the next begins.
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
		// Skipped when isDebug is set, which leaves the lists unchanged.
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
		// Eight keys fill slots 0, 2 to 7 and 9, so slots 1 and 8 are left untouched.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_1");
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_2");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_3");
		commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_4");
		commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_5");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_6");
		commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_7");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_TIKI-TAKA_8");
		yield return true;
	}
}
