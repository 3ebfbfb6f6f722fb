/*
 * Panel for the incoming player in a member swap. It also drives a second ChangeMemberParam,
 * mNextPlayer, which shows one player compared against the other. The base player is read from the
 * ChangeMemberParam on eNextPlayer. SetReverse chooses which of the two players is shown with the
 * comparison.
 */
using UnityEngine;

public class ChangeTargetMemberParam : ChangeMemberParam {
	private ChangeMemberParam m_baseParam;
	public ChangeMemberParam mNextPlayer;
	public GameObject eNextPlayer;

	private bool m_is_reverse = false;

	
	public override void Awake(){
		// The base panel is fetched before base.Awake so that it is ready before any
		// SetPlayerParams call.
		this.m_baseParam = this.eNextPlayer.GetComponent<ChangeMemberParam>();
		base.Awake ();
	}

	public void SetReverse( bool _reverse){
		m_is_reverse = _reverse;
	}
	public override void SetPlayerParams(Player _player, Player _compare_player=null , bool is_role_panel=false){
		// Reversed: mNextPlayer shows the base player compared with the new one, and this panel
		// shows the new player alone. Not reversed: the roles of the two players swap.
		if (m_is_reverse) {
			mNextPlayer.SetPlayerParams (this.m_baseParam.mPlayer, _player, is_role_panel);
			base.SetPlayerParams (_player, null, false);
		} else {
			mNextPlayer.SetPlayerParams (_player, this.m_baseParam.mPlayer, is_role_panel);
			base.SetPlayerParams (this.m_baseParam.mPlayer, null, false);
		}
	}
}
