/*
 * Keeps at most one of three button slots visible and passes listeners, enabling and label text on
 * to each slot's ButtonController. A switch of the shown button waits until the button currently
 * shown reports IsFinish. Until then a coroutine polls every frame and then retries with the
 * latest requested type.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;


namespace MiniGame {

	public class ButtonManager : MonoBehaviour {

		public delegate void OnClickCallback();
		public enum Type { PASS, SHOOT, LIFT, ALL, }

		private Type m_type = Type.PASS;
		private Type m_requestType = Type.PASS;

		/// <summary>
		/// These inspector arrays are indexed by Type and need one entry for each Type before ALL;
		/// Awake reads a ButtonController from every eBtn entry.
		/// </summary>
		public GameObject[] eBtn = new GameObject[(int)Type.ALL];
		public Text[] eBtnText = new Text[(int)Type.ALL];
		private ButtonController[] m_btn = new ButtonController[(int)Type.ALL];

		void Awake() {
			for( int i = 0; i < (int)Type.ALL; i++ ) {
				m_btn[i] = eBtn[i].GetComponent< ButtonController >();
			}
		}

		public void AllNonVisible() {
			for( int i = 0; i < (int)Type.ALL; i++ ) {
				eBtn[i].SetActive( false );
			}
		}

		public void ChangeShowBtn( Type _type ) {

			// The requested button is enabled at once, even when its display switch is deferred
			// below.
			SetEnableBtn( _type, true );

			if( m_btn != null && m_btn.Length > (int)m_type && m_btn[(int)m_type] != null ) {
				
				if( false == m_btn[(int)m_type].IsFinish() ) {
					// Only the last requested type is kept, so repeated calls made while waiting
					// end on the newest one, though each call starts its own polling coroutine.
					m_requestType = _type;
					StartCoroutine( ChangeRequest() );
				} else {
					m_type = _type;

					for( int i = 0; i < (int)Type.ALL; i++ ) {
						if( i == (int)m_type ) {
							eBtn[i].SetActive( true );
						} else {
							eBtn[i].SetActive( false );
						}
					}
				}
			}
		}

		// 「パス」「シュート」「リフト」のボタンのテキストの切り替え
		public void ChangeBtnText( MiniGameDefine.GameType _type ) {
			// There is one key per Type. A slot left empty keeps its current label, so TYPE_PITCH
			// and unlisted game types change no text.
			string[] strKeyList = new string[ (int)Type.ALL ]{ string.Empty , string.Empty , string.Empty };
			switch ( _type ) {
				case MiniGameDefine.GameType.TYPE_360 :
					strKeyList[ (int)Type.PASS ] = "MSG_MINIGAME_B_PASS";
					strKeyList[ (int)Type.SHOOT ] = "MSG_MINIGAME_B_KICK";
					break;
				case MiniGameDefine.GameType.TYPE_PITCH :
					strKeyList[ (int)Type.PASS ] = string.Empty;
					break;
				case MiniGameDefine.GameType.TYPE_CHASER : 
					strKeyList[ (int)Type.SHOOT ] = "MSG_MINIGAME_B_KICK_DEFENSE";
					break;
				case MiniGameDefine.GameType.TYPE_FLICK : 
					strKeyList[ (int)Type.SHOOT ] = "MSG_MINIGAME_B_KICK_FREEKICK";
					break;

				case MiniGameDefine.GameType.TYPE_LONG_FEED : 
					strKeyList[ (int)Type.SHOOT ] = "MSG_MINIGAME_B_KICK_LONG";
					break;
			}

			for( int i = 0 ; i < (int)Type.ALL ; ++i ){
				if( eBtnText[i] != null && string.IsNullOrEmpty( strKeyList[i]) == false ){
					string strDispText = TextDataManager.Change( strKeyList[i] );
					eBtnText[i].text = strDispText;
				}
			}
		}


		private IEnumerator ChangeRequest() {
			while( true ) {
				
				// Once the shown button finishes, the whole switch is retried through
				// ChangeShowBtn, which now takes the immediate branch.
				if( m_btn[(int)m_type].IsFinish() ) {
					ChangeShowBtn( m_requestType );
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}



		public void SetBtnListener( Type _type, OnClickCallback _click ) {
			if( _type == Type.ALL ) {
				return;
			}

			m_btn[(int)_type].SetBtnListener( _click );
		}

		public void ResetListener( Type _type ) {
			if( _type == Type.ALL ) {
				return;
			}

			m_btn[(int)_type].ResetListener();
		}

		public void SetEnableBtn( Type _type, bool enable ) {
			if( m_btn != null && m_btn.Length > (int)_type && m_btn[(int)_type] != null ) {
				m_btn[(int)_type].SetEnableBtn( enable, true );
			}
		}

	}

}
