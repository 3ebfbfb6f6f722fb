/// <summary>
/// Sets up the two-top counter cut scene in the same order as the other CutScene subclasses.
/// Defenders, attackers, commentary text and font precache run as coroutines one after another,
/// then mob players are chosen and positioning runs.
/// </summary>
public class CS_CtoL_TwoTopCounter : CutScene
{
	private System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		yield return StartCoroutine(PrecacheFont());
		SelectMobPlayer(CutSceneType.Normal);
		Positioning(false);
		yield return true;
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
			// Unlike the one-two scene, the initiator is also an attacker here, giving three
			// attackers against three defenders.
			existingAttackers.Add(initiator);
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);
		}
		yield return true;
	}

	private System.Collections.IEnumerator SetDialogues()
	{
		// Slots 1, 5 and 8 are not written here, so they keep whatever they already hold.
		commentaryTexts[0] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_1");
		commentaryTexts[2] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_2");
		commentaryTexts[3] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_3");
		commentaryTexts[4] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_4");
		commentaryTexts[6] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_5");
		commentaryTexts[7] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_6");
		commentaryTexts[9] = TextDataManager.Change("MSG_GAME_DIALOGUE_2TOP_COUNTER_7");
		yield return true;
	}
}
