/*
 * Sets up the foul-near-penalty-area cut scene: Start chains the defender, attacker, dialogue and
 * font coroutines, then picks mob players for a normal cut scene and positions players, while the
 * scene class registers itself with SceneChanger on Awake.
 */
using System.Collections;
using UnityEngine;

internal class FoulNearPenaltyArea : CutScene
{
	private IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		SelectMobPlayer(CutSceneType.Normal);
		Positioning(false);
	}

	private IEnumerator SelectDefenders()
	{
		if (!isDebug)
		{
			// Three opponents are added here against two attackers below; debug runs add none.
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
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		// Only slots 0 and 8 are set, and the other commentary entries are not touched here.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_FOUL_NEAR_1");
		commentaryTexts[8] = TextDataManager.Change("MSG_GAME_DIALOGUE_FOUL_NEAR_2");
		yield return true;
	}

	public override int GetCutSceneID()
	{
		return FinishPatternUtil.FinishPatternIDtoCutSceneID(FinishPatternUtil.FinishPatternType.FoulNearPenaltyArea);
	}
}
public class FoulNearPenaltyAreaScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.FOULNEARPENALTYAREA, this);
		ActivateScene(false, false);
	}
}
