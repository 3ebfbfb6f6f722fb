/*
 * Builds a four-player counterattack cut scene. Start awaits defender selection, attacker
 * selection, dialogue setup and font precaching in that order, then picks the mob player and
 * positions everyone. Outside debug mode each side's list receives five players from base-class
 * fields, and in debug mode the lists are left as they are.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CS_RtoC_FourPlayersCounter : CutScene {
	IEnumerator Start() {
		yield return StartCoroutine( SelectDefenders() );
		yield return StartCoroutine( SelectAttackers() );
		yield return StartCoroutine( SetDialogues() );
		yield return StartCoroutine( PrecacheFont () );
		SelectMobPlayer( CutSceneType.Normal );
		Positioning( false );
	}

	IEnumerator SelectDefenders() {
		if( !isDebug ) {
			existingDefenders.Add( initiatorOpponent );
			existingDefenders.Add( lastPasserOpponent );
			existingDefenders.Add( shooterOpponent );
			existingDefenders.Add( otherDefenderA );
			existingDefenders.Add( otherDefenderB );
		}


		yield return true;
	}

	IEnumerator SelectAttackers() {
		if( !isDebug ) {
			existingAttackers.Add( initiator );
			existingAttackers.Add( lastPasser );
			existingAttackers.Add( shooter );
			existingAttackers.Add( otherAttackerA );
			existingAttackers.Add( otherAttackerB );
		}


		yield return true;
	}

	IEnumerator SetDialogues() {
		// Only slots 0, 2, 3, 5, 6, 9 and 10 of commentaryTexts are filled here, and the other
		// slots are not touched.
		commentaryTexts[0] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_1" );
		commentaryTexts[2] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_2" );
		commentaryTexts[3] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_3" );
		commentaryTexts[5] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_4" );
		// A diving header selects a different line for slot 6.
		if( shotType == FinishPattern.ShotType.DivingHead ) {
			commentaryTexts[6] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_5" );
		} else {
			commentaryTexts[6] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_6" );
		}
		commentaryTexts[10] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_7" );
		commentaryTexts[9] = TextDataManager.Change( "MSG_GAME_DIALOGUE_4PLAYERS_COUNTER_8" );


		yield return true;
	}
}
