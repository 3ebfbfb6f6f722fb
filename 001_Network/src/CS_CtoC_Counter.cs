/*
 * Sets up a counter-attack cut scene. It fills the inherited defender and attacker lists with
 * three opposing and three attacking players, assigns counter-specific commentary lines and
 * precaches the font, one coroutine after another. It then chooses background players and
 * positions everyone.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_Counter : CutScene
{
    IEnumerator Start()
    {
        // Each step is awaited, so the lists and texts are complete before SelectMobPlayer and
        // Positioning run.
        yield return StartCoroutine(SelectDefenders());
        yield return StartCoroutine(SelectAttackers());
        yield return StartCoroutine(SetDialogues());
        yield return StartCoroutine(PrecacheFont());

        SelectMobPlayer(CutSceneType.Normal);

        Positioning(false);
    }

    IEnumerator SelectDefenders()
    {
        existingDefenders.Add(shooterOpponent);
        existingDefenders.Add(initiatorOpponent);
        existingDefenders.Add(lastPasserOpponent);

        // A single yield keeps the method a coroutine, so Start can await it like the other steps.
        yield return true;
    }

    IEnumerator SelectAttackers()
    {
        existingAttackers.Add(shooter);
        existingAttackers.Add(initiator);
        existingAttackers.Add(lastPasser);

        yield return true;
    }

    IEnumerator SetDialogues()
    {
        // Only slots 0, 3 to 7 and 9 are set, and the other commentary slots keep whatever they
        // held; note that slot 7 gets key 5 and slot 6 gets key 6.
        commentaryTexts[0] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_1);
        commentaryTexts[3] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_2);
        commentaryTexts[4] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_3);
        commentaryTexts[5] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_4);
        commentaryTexts[7] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_5);
        commentaryTexts[6] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_6);
        commentaryTexts[9] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_COUNTER_7);

        yield return true;
    }
}
