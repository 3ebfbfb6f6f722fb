/*
 * Prepares a side-back-attack cut scene: Start waits on each setup coroutine in turn, filling the
 * defender and attacker lists and the commentary slots, then precaches the font before
 * SelectMobPlayer and Positioning are called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_LtoL_SideBackAttack : CutScene
{
	private IEnumerator Start()
	{
		yield return this.StartCoroutine(this.SelectDefenders());
		yield return this.StartCoroutine(this.SelectAttackers());
		yield return this.StartCoroutine(this.SetDialogues());
		yield return this.StartCoroutine(base.PrecacheFont());
		base.SelectMobPlayer(CutScene.CutSceneType.Normal);
		this.Positioning(false);
		yield break;
	}

	private IEnumerator SelectDefenders()
	{
		if (!this.isDebug)
		{
			this.existingDefenders.Add(this.initiatorOpponent);
			this.existingDefenders.Add(this.lastPasserOpponent);
			this.existingDefenders.Add(this.shooterOpponent);
			// The fourth defender comes from theResult and is stored in otherDefenderA before
			// being listed, so that field is set only outside debug mode.
			this.otherDefenderA = this.theResult.OtherOpponentA;
			this.existingDefenders.Add(this.otherDefenderA);
		}
		yield return true;
		yield break;
	}

	private IEnumerator SelectAttackers()
	{
		if (!this.isDebug)
		{
			// All three attacking roles are added here, the initiator included.
			this.existingAttackers.Add(this.initiator);
			this.existingAttackers.Add(this.lastPasser);
			this.existingAttackers.Add(this.shooter);
		}
		yield return true;
		yield break;
	}

	private IEnumerator SetDialogues()
	{
		// Slots 1, 7 and 8 are left unwritten by this method.
		this.commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_1");
		this.commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_2");
		this.commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_3");
		// reverseFlag picks the right-side text; when it is false the left-side variant is used.
		this.commentaryTexts[4] = ((!this.reverseFlag) ? TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_4_L") : TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_4_R"));
		this.commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_5");
		this.commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_6");
		this.commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_7");
		this.commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_SIDEBACK_ATTACK_8");
		yield return true;
		yield break;
	}
}
