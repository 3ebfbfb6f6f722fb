/*
 * Lists the steps of the first formation guide, alternating message and highlight steps from INIT
 * to END. Inserting a value shifts the number of every later step.
 */
using System;

namespace FormationMenu
{
	/// <summary>
	/// 初回メンバー編集ガイドの進行。StepUpTutorial は宣言順に進む
	/// </summary>
	public enum FirstTutorialSeq
	{
		INIT,
		FORMATION_MSG_1,
		SHOW_DECK_CHANGE,
		FORMATION_MSG_2,
		SHOW_DECK_NAME,
		FORMATION_MSG_3,
		SHOW_DECK_ICON,
		FORMATION_MSG_4,
		SHOW_REGULATION_BTN,
		FORMATION_MSG_5,
		SHOW_RESERVE_BTN,
		FORMATION_MSG_6,
		SHOW_RESERVE_PANEL,
		FORMATION_MSG_7,
		END,
	}
}
