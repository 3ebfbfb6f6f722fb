/*
 * Prepares the indirect free-kick cut scene: Start chains the defender, attacker, dialogue and
 * font coroutines, stores the indirect free-kick result as the level of success, then picks FK mob
 * players and positions them, while L_IndirectFreeKickScene registers itself with SceneChanger on
 * Awake.
 */
using System.Collections;
using UnityEngine;

public class CS_L_IndirectFreeKick : CutScene
{
	private IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		// The result is copied only after the awaited steps finish and before mob selection and
		// positioning run.
		levelOfSuccess = theResult.m_Result_IndirectFK;
		SelectMobPlayer(CutSceneType.FK);
		Positioning(false);
		yield return true;
	}

	private IEnumerator SelectDefenders()
	{
		if (!isDebug)
		{
			// Only the shooter's opponent defends in this scene; debug runs add nobody.
			existingDefenders.Add(shooterOpponent);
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
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_INDIRECTION_FREEKICK_1");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_INDIRECTION_FREEKICK_2");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_INDIRECTION_FREEKICK_3");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_INDIRECTION_FREEKICK_4");
		// Slot 7 is set after slot 9, but each assignment is independent, so the order has no
		// effect.
		commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_INDIRECTION_FREEKICK_5");
		yield return true;
	}

	public override int GetCutSceneID()
	{
		return FinishPatternUtil.FinishPatternIDtoCutSceneID(FinishPatternUtil.FinishPatternType.IndirectFKShot);
	}
}
public class L_IndirectFreeKickScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.L_INDIRECT_FREEKICK, this);
		ActivateScene(false, false);
	}
}
