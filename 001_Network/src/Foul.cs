/*
 * Sets up the foul cut scene: Start chains the defender, attacker, dialogue and font coroutines,
 * then picks mob players and positions everyone, while FoulScene registers itself with
 * SceneChanger on Awake.
 */
using System.Collections;
using UnityEngine;

internal class Foul : CutScene
{
	private IEnumerator Start()
	{
		// Each yield waits for its step to finish, so the shared lists and texts are filled before
		// SelectMobPlayer and Positioning run.
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		SelectMobPlayer(CutSceneType.Normal);
		Positioning(false);
	}

	private IEnumerator SelectDefenders()
	{
		// In debug mode nothing is added here.
		if (!isDebug)
		{
			existingDefenders.Add(lastPasserOpponent);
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
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_FOUL_1");
		commentaryTexts[8] = TextDataManager.Change("MSG_GAME_DIALOGUE_FOUL_2");
		yield return true;
	}

	public override int GetCutSceneID()
	{
		return FinishPatternUtil.FinishPatternIDtoCutSceneID(FinishPatternUtil.FinishPatternType.Foul);
	}
}
public class FoulScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.FOUL, this);
		ActivateScene(false, false);
	}
}
