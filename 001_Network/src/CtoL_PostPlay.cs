/// <summary>
/// Prepares the post-play cut scene. Start runs the defender, attacker, commentary and font steps
/// as coroutines in sequence, then picks mob players and positions them. Unlike the other cut
/// scenes, it takes a fourth defender from the play result.
/// </summary>
public class CtoL_PostPlay : CutScene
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
			// The extra defender comes from theResult and is stored in otherDefenderA before it is
			// listed, so four defenders face three attackers.
			otherDefenderA = theResult.OtherOpponentA;
			existingDefenders.Add(otherDefenderA);
		}
		yield return true;
	}

	private System.Collections.IEnumerator SelectAttackers()
	{
		if (!isDebug)
		{
			existingAttackers.Add(initiator);
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private System.Collections.IEnumerator SetDialogues()
	{
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_1");
		commentaryTexts[1] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_2");
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_3");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_4");
		commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_5");
		commentaryTexts[5] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_6");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_7");
		// Slots 7 and 8 are skipped in this run of keys. Slot 8 is filled last with the FAULED
		// line, and slot 7 keeps its earlier value.
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_8");
		commentaryTexts[10] = TextDataManager.Change("MSG_GAME_DIALOGUE_POSTPLAY_LR_9");
		commentaryTexts[8] = TextDataManager.Change("MSG_GAME_DIALOGUE_FAULED");
		yield return true;
	}
}
