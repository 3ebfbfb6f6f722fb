/*
 * Holds a match-start window whose start button logs the current cup type and round, then moves to
 * the match scene's formation step; PlayerObject groups four serialized labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CareerModeMatchingWindow : TeamInfoWindowBase
{
	public MatchScene	eMatch;

	public void PushStartGame()
	{
		BellevoFlurryManager.FlurryLogEventVSMenu( (int)GameStateManager.mCurrentCupData.cupType, (int)GameStateManager.mCurrentCupData.GetCurrentRound() );
		eMatch.GoToFormationScene();
	}

	[Serializable]
	public struct PlayerObject
	{
		public Text	e_lv;
		public Text	e_div;
		public Text	e_degree;
		public Text	e_position;
	}
}
