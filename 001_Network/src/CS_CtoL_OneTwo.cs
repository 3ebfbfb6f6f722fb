/// <summary>
/// Builds the one-two cut scene. Start runs coroutines that fill the inherited defender and
/// attacker lists, load the commentary lines and precache the font, and each one finishes before
/// the next starts. It then selects mob players and positions everyone. In debug mode this class
/// leaves the player lists untouched.
/// </summary>
public class CS_CtoL_OneTwo : CutScene
{
	private System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		SelectMobPlayer(CutSceneType.Normal);
		Positioning(false);
	}

	private System.Collections.IEnumerator SelectDefenders()
	{
		if (!isDebug)
		{
			existingDefenders.Add(initiatorOpponent);
			existingDefenders.Add(lastPasserOpponent);
			existingDefenders.Add(shooterOpponent);
		}
		yield return true;
	}

	private System.Collections.IEnumerator SelectAttackers()
	{
		if (!isDebug)
		{
			// Only the last passer and the shooter are added. The initiator is not listed among
			// the attackers in this scene.
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private System.Collections.IEnumerator SetDialogues()
	{
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_ONETWO_1");
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_ONETWO_2");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_ONETWO_3");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_ONETWO_4");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_ONETWO_5");
		commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_ONETWO_6");
		yield return true;
	}
}
