/*
 * Builds the free-kick cut scene by chaining the defender, attacker, dialogue and font coroutines,
 * then choosing mob players with the FK type and positioning them, while L_FreeKickScene registers
 * itself with SceneChanger on Awake.
 */
using System.Collections;

/// <summary>
/// With no GetCutSceneID override here, the ID comes from CutScene.
/// </summary>
public class L_FreeKick : CutScene
{
	private IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		SelectMobPlayer(CutSceneType.FK);
		Positioning(false);
	}

	private IEnumerator SelectDefenders()
	{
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
			// All three attackers are added, matching the three opponents above.
			existingAttackers.Add(initiator);
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private IEnumerator SetDialogues()
	{
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_FREEKICK_1");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_FREEKICK_2");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_FREEKICK_3");
		yield return true;
	}
}
public class L_FreeKickScene : SceneBaseForCut
{
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.L_FREEKICK, this);
		ActivateScene(false, false);
	}
}
