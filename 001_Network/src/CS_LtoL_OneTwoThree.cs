/*
 * Sets up a cut scene through Unity's coroutine Start, which waits on each setup step in turn:
 * defenders and attackers go into the shared lists, commentary slots get localized text, and the
 * font is precached before SelectMobPlayer and Positioning run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoL_OneTwoThree : CutScene
{
	private IEnumerator Start()
	{
		yield return this.StartCoroutine(this.SelectDefenders());
		yield return this.StartCoroutine(this.SelectAttackers());
		yield return this.StartCoroutine(this.SetDialogues());
		yield return this.StartCoroutine(base.PrecacheFont());
		base.SelectMobPlayer(CutScene.CutSceneType.Normal);
		this.Positioning(false);
		yield return true;
		yield break;
	}

	private IEnumerator SelectDefenders()
	{
		// When isDebug is set nothing is added here, so the list keeps its existing contents.
		if (!this.isDebug)
		{
			this.existingDefenders.Add(this.initiatorOpponent);
			this.existingDefenders.Add(this.lastPasserOpponent);
			this.existingDefenders.Add(this.shooterOpponent);
		}
		yield return true;
		yield break;
	}

	private IEnumerator SelectAttackers()
	{
		if (!this.isDebug)
		{
			// Only the last passer and the shooter are added; the initiator is left out of this
			// list.
			this.existingAttackers.Add(this.lastPasser);
			this.existingAttackers.Add(this.shooter);
		}
		yield return true;
		yield break;
	}

	private IEnumerator SetDialogues()
	{
		// Slots 1, 5 and 8 are not written here and keep whatever they already held.
		this.commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_1");
		this.commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_2");
		this.commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_3");
		this.commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_4");
		this.commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_5");
		this.commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_6");
		this.commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDE_123_7");
		yield return true;
		yield break;
	}
}
