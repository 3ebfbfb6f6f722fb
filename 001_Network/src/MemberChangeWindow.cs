/*
 * Controls the two-window swap view: a base window for the current player and a next window for a
 * candidate. It also shifts the whole canvas to the side away from the pointer. Start caches both
 * panels and the canvas origin, then starts a coroutine that hides both windows once both panels
 * report that start-up is done. The Open and Close methods move windows on and off screen by
 * position, and use activation only for the next window and for full closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MemberChangeWindow : MonoBehaviour {
	public GameObject eOldPlayerWindow;
	public GameObject eNextPlayerWindow;
	public readonly float eLeftOffset = -452.0f;
	public readonly float eRightOffset = 2.0f;
	public ChangeLineController eChangeLine;

	private ChangeMemberParam m_oldPlayer;
	private ChangeTargetMemberParam m_nextPlayer;
	private float m_WindowOffset;
	private Vector3 m_offset;
	private Vector3 m_frameOutOffset = new Vector3 (-1280.0f, 0.0f, 0.0f);
	private Vector3 m_nextWindowOffset = new Vector3 (16.0f, 0.0f, 0.0f);

	private RectTransform m_oldWindow;		// 被ってるウィンドウ
	private RectTransform m_nextWindow;		// 被られるウィンドウ

	// Use this for initialization
	void Start () {

		m_oldPlayer = this.eOldPlayerWindow.GetComponent<ChangeMemberParam>();
		m_nextPlayer = this.eNextPlayerWindow.GetComponent<ChangeTargetMemberParam>();

		m_oldWindow = eOldPlayerWindow.GetComponent<RectTransform> ();
		m_nextWindow = eNextPlayerWindow.GetComponent<RectTransform> ();
		RectTransform canvas = this.gameObject.GetComponent<RectTransform> ();
		// The canvas start position is kept as the origin for the sideways shifts in UpdatePos.
		m_offset = new Vector3 (canvas.localPosition.x, canvas.localPosition.y, canvas.localPosition.z);

		StartCoroutine (StartEnd ());
	}

	/// <summary>
	/// Each yield waits one frame; the loop ends after both panels finish starting and the windows
	/// are closed.
	/// </summary>
	IEnumerator StartEnd(){
		while (true) {
			if( m_oldPlayer.StartEnd && m_nextPlayer.StartEnd ){
				CloseWindow();
				yield return true;
				break;
			}
			yield return false;
		}
	}

	/// <summary>
	/// A pointer left of the change line moves the canvas 2 to the right, and any other position
	/// moves it 452 to the left. The first call always writes, because m_WindowOffset starts at 0;
	/// after that, writes happen only when the side changes.
	/// </summary>
	public void UpdatePos(Vector2 _pos){
		float offset = 0.0f;
		if (_pos.x < eChangeLine.mLinePos.x) {
			offset = eRightOffset;
		} else {
			offset = eLeftOffset;
		}
		if (offset != m_WindowOffset) {
			RectTransform canvas = this.gameObject.GetComponent<RectTransform> ();
			canvas.localPosition = new Vector2 (m_offset.x + offset, m_offset.y);
			m_WindowOffset = offset;
		}
	}

	/// <summary>
	/// The base window goes to the origin and the next window is hidden 1280 units off to the left.
	/// </summary>
	public void OpenBaseWindow(Player _player){
		if (m_oldPlayer != null) {
			eOldPlayerWindow.SetActive (true);
			m_oldPlayer.SetPlayerParams (_player);
			m_oldWindow.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		}
		if (m_nextPlayer != null) {
			eNextPlayerWindow.SetActive (false);
			m_nextWindow.localPosition = m_frameOutOffset;
		}
	}

	public void OpendNextWindow(Player _next_player, bool _reverse, bool is_role_panel=false){
		if (m_oldPlayer != null && m_nextPlayer != null) {
			// A candidate is shown only when its tag matches the base player's, so a field player
			// is compared with a field player and a keeper with a keeper, unless this is a role
			// panel.
			if (m_oldPlayer.mPlayer.gameObject.tag == _next_player.gameObject.tag || is_role_panel) {
				if(!eNextPlayerWindow.activeSelf){
					eNextPlayerWindow.SetActive (true);									// アクティブにして後ろからレイアンウトを指定する。
				}
				// The next window takes the visible slot 16 units right of the origin, and the
				// base window moves off screen.
				m_nextWindow.localPosition = m_nextWindowOffset;
				m_nextPlayer.SetReverse (_reverse);
				m_nextPlayer.SetPlayerParams (_next_player, null, is_role_panel);
				m_oldWindow.localPosition = m_frameOutOffset;
			}
		}
	}

	/// <summary>
	/// This only swaps positions back, leaving the next window active.
	/// </summary>
	public void CloseNextWindow(){
		if(m_nextPlayer != null && m_nextPlayer.gameObject.activeSelf){
			m_nextWindow.localPosition = m_frameOutOffset;
			m_oldWindow.localPosition = new Vector3(0.0f,0.0f,0.0f);
		}
	}

	public void CloseWindow(){
		if (m_oldPlayer != null) {
			eOldPlayerWindow.SetActive (false);
		}
		if (m_nextPlayer != null) {
			eNextPlayerWindow.SetActive (false);
		}
	}
}
