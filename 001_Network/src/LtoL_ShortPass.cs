/*
 * Prepares a short-pass cut scene: Start waits on each coroutine in turn to fill the defender and
 * attacker lists and the commentary slots, then precaches the font before SelectMobPlayer and
 * Positioning are called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LtoL_ShortPass : CutScene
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
		// With isDebug set, no defenders are added here and no attackers are added below.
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
			this.existingAttackers.Add(this.initiator);
			this.existingAttackers.Add(this.lastPasser);
			this.existingAttackers.Add(this.shooter);
		}
		yield return true;
		yield break;
	}

	private IEnumerator SetDialogues()
	{
		// Slots are filled out of numeric order: message 6 goes to slot 11, 7 to slot 6, 8 to slot
		// 10 and 9 to slot 9, so a key's suffix does not match its slot index.
		this.commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_1");
		this.commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_2");
		this.commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_3");
		this.commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_4");
		this.commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_5");
		this.commentaryTexts[11] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_6");
		this.commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_7");
		this.commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_8");
		this.commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_SHORTPASS_9");
		// Slot 8 takes the foul message rather than a numbered short-pass key; slots 1 and 7 stay
		// unwritten.
		this.commentaryTexts[8] = TextDataManager.Change("MSG_GAME_DIALOGUE_FAULED");
		yield return true;
		yield break;
	}
}
