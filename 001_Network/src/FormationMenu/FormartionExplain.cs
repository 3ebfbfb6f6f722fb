/*
 * Shows one formation's name and description in a panel and runs the panel's in and out animations
 * through a small state machine. Init fills both texts for an index from 0 to 31 and, when asked,
 * activates the object and fires the "In" trigger. Exit fires "Out", and Update hides the object
 * once eAnimControl reports the animation finished. ForceExit hides the panel at once without
 * animating. Each animated call clears m_IsFinish before its trigger, so a finished flag left over
 * from an earlier animation is not read as the end of the new one.
 */
using UnityEngine;

namespace FormationMenu
{
	public class FormartionExplain : MonoBehaviour
	{

        public UnityEngine.UI.Text m_formationLabel;
        public UnityEngine.UI.Text m_context;
        public Animator eAnim = null;								// アニメーター
		public AnimationControler eAnimControl = null;				// アニメーションコントロール

		private State m_state = State.IN;
		private int m_formartionID = -1;

		/// <summary>
		/// The {0:D2} item pads to two digits and is given the id plus one, so id 0 gives a key
		/// ending "_01" and id 9 gives one ending "_10".
		/// </summary>
		static readonly string EXPLAIN_MSG = "MSG_FORMATION_T_INFOMATION_{0:D2}";

		private enum State{
			IN,
			WAIT,
			OUT
		}

		void Awake()
		{
			m_formationLabel.text = string.Empty;
			m_context.text = string.Empty;
		}

		public void Init( int _id, bool _anim = false )
		{
			// An out-of-range id returns before anything changes, so the previous id and texts
			// stay shown.
			if( _id < 0 || _id >= 32 ){
				return ;
			}
			
			m_formartionID = _id;

			//フォーメーション名を表示する
			if( m_formationLabel )
			{
				m_formationLabel.text = string.Format( 
					TextDataManager.Change( "MSG_FORMATION_B_SET_FORMATION_INFO" ), Formation.mNames[ m_formartionID ] );
			}

			//説明を表示する
			if( m_context )
			{
				string m = string.Format( EXPLAIN_MSG, m_formartionID + 1 );
				m_context.text = TextDataManager.Change( m );
			}

			//アニメを実行するかどうか
			if( _anim )
			{
				gameObject.SetActive( true );
				eAnimControl.m_IsFinish = false;
				eAnim.SetTrigger("In");
				m_state = State.IN;
			}
		}

		public void Exit()
		{
			if( gameObject.activeSelf )
			{
				eAnimControl.m_IsFinish = false;
				eAnim.SetTrigger("Out");
				m_state = State.OUT;
			}
		}

		public void ForceExit()
		{
			if (gameObject.activeSelf)
			{
				// WAIT has no case in Update, so a pending IN or OUT finish can no longer act
				// after a forced exit.
				m_state = State.WAIT;
				gameObject.SetActive(false);
			}
		}
		
		void Update()
		{
			// IN only moves to WAIT when finished. Only OUT deactivates the object.
			switch( m_state )
			{
			case State.IN:
				if( eAnimControl.m_IsFinish  )
				{
					m_state = State.WAIT;	
				}
				break;
			case State.OUT:
				if( eAnimControl.m_IsFinish  )
				{
					m_state = State.WAIT;
					gameObject.SetActive( false );
				}
				break;
			}
		}
	}
}
