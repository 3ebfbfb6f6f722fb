/*
 * Sets up a dribble cut scene with the same awaited coroutine sequence: three opposing players and
 * two attackers go into the inherited lists, six dribble commentary lines are assigned and the
 * font is precached, then background players are chosen and positioned.
 */
using UnityEngine;
using System.Collections;

public class CS_CtoC_Dribble : CutScene {
	
	IEnumerator Start()
	{
		yield return StartCoroutine(SelectDefenders());
		yield return StartCoroutine(SelectAttackers());
		yield return StartCoroutine(SetDialogues());
		
		yield return StartCoroutine(PrecacheFont());
		
		SelectMobPlayer(CutSceneType.Normal);
		
		Positioning(false);
		
	}
	
	IEnumerator SelectDefenders(){
		// When isDebug is set, these players are not added and the scene runs with whatever the
		// list already holds.
		if(!isDebug){
			existingDefenders.Add(initiatorOpponent);
			existingDefenders.Add(lastPasserOpponent);
			existingDefenders.Add(shooterOpponent);
		}
		
		yield return true;
	}

	IEnumerator SelectAttackers(){
		if(!isDebug){
			// Unlike the defenders, the initiator is not added; only the last passer and the
			// shooter appear as attackers.
			existingAttackers.Add(lastPasser);
			existingAttackers.Add(shooter);

		}

		yield return true;
	}
	
	IEnumerator SetDialogues(){
		// Slots 0, 3, 5, 6, 9 and 10 are written; every other slot is left as it was.
		commentaryTexts[0] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_DRIBBLE_1);
		commentaryTexts[3] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_DRIBBLE_2);
		commentaryTexts[5] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_DRIBBLE_3);
		commentaryTexts[6] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_DRIBBLE_4);
		commentaryTexts[9] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_DRIBBLE_5);
		commentaryTexts[10] = TextDataManager.Change(TextDataManager.Key.MSG_GAME_DIALOGUE_DRIBBLE_6);

		yield return true;
	}
}
