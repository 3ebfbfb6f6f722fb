/*
 * Sets up the header board of the formation screen. ShowScore stores a Type, picks that type's
 * headline key and decides whether scores are shown. SetBoard, run from Start, then shows or hides
 * the root board and the score board. When scores are shown, it reads the scores and team emblems
 * from the scene's TheGame. ShowScore therefore has to run before Start, or SetBoard has to be
 * called again, for the board to match the type. With the default Type.All, no headline is set and
 * the board shows without scores.
 */
using UnityEngine;

namespace FormationMenu
{
	public class FrontBoardManager: MonoBehaviour{

		/// <summary>
		/// Read with (int)_type, so each position must match the Type value with that number:
		/// Type.Score reads the element at its own numeric value.
		/// </summary>
		static readonly string[] LABEL_LIST = new string[]
		{
			"MSG_FORMATION_T_FORMATION_HEADLINE", // Edit,
			"MSG_FORMATION_T_FORMATION_HEADLINE_02", // Select,
			"MSG_FORMATION_T_FORMATION_HEADLINE_02", // Rematch,
			"MSG_FORMATION_T_FORMATION_HEADLINE_02", // Briefing,
			"MSG_FORMATION_T_FORMATION_HEADLINE_03", // Score,
			"MSG_FORMATION_T_HEADER_STATE_05", // Entry,
			"MSG_FORMATION_T_HEADLINE_01", // アンケートでフォーメーション変更.
		};

		//表示するものの制限用.
		private bool m_showScore = false;

		//どのメニューから呼ばれたかの判別用とタイトル表示用となります。」.
		Type m_type = Type.All;

		//ボードのゲームオブジェクト.
		public GameObject eRootBoard	= null;
		public GameObject eScoreBoard	= null;
		public UnityEngine.UI.Text eLabelText		= null;
		public UnityEngine.UI.Text e_HalfTimeLabelText = null;
		
		//エンブレム画像のゲームオブジェクト.
		public UnityEngine.UI.RawImage	eOwnEmblem	= null;
		public UnityEngine.UI.RawImage	eOppEmblem	= null;
		
		//スコア表示のテキスト.
		public UnityEngine.UI.Text		ePlayerScore	= null;
		public UnityEngine.UI.Text		eOpposeScore	= null;

		//表示設定.
		public void ShowScore( Type _type )
		{
			m_type = _type;

			switch( m_type )
			{
			case Type.Edit:
				m_showScore = false;

				eLabelText.gameObject.SetActive( true );
				// In Arena mode, Edit uses its own headline key instead of the list entry.
				if ( GameStateManager.mGameMode == GameStateManager.GameMode.Arena )
					eLabelText.text = TextDataManager.Change( "MSG_ARENA_T_FORMATION_HEADLINE" );
				else
					eLabelText.text = TextDataManager.Change( LABEL_LIST[ (int) _type ] );
				e_HalfTimeLabelText.gameObject.SetActive( false );
				break ;
			case Type.Select:
			case Type.Rematch:
			case Type.Briefing:
			case Type.Entry:
				m_showScore = false;

				eLabelText.gameObject.SetActive( true );
				eLabelText.text = TextDataManager.Change( LABEL_LIST[ (int) _type] );
				e_HalfTimeLabelText.gameObject.SetActive( false );
				break;
			// Score shows its text on the half-time label and hides the main label.
			case Type.Score:
				m_showScore = true;
				e_HalfTimeLabelText.gameObject.SetActive( true );
				e_HalfTimeLabelText.text = TextDataManager.Change( LABEL_LIST[ (int) _type] );
				eLabelText.gameObject.SetActive( false );
				break ;
			// Survey sets no text. SetBoard then hides the whole root board.
			case Type.Survey:
				//非表示.
				m_showScore = false;
				break;
			}

		}

		// Use this for initialization
		public void Start ()
		{
			SetBoard();
		}

		public void SetBoard()
		{
			if( m_type == Type.Survey )
			{
				if( eRootBoard != null )
				{
					eRootBoard.SetActive( false );
				}
			}
			else
			{
				//表示するものによって表示するリソースを切り替える。
				if( eRootBoard != null )
				{
					eRootBoard.SetActive( true );
				}

				//表示形式.
				if( m_showScore )
				{
					eScoreBoard.SetActive( true );
		
					SetScore();
				}
				else
				{
					eScoreBoard.SetActive( false );
				}
			}
		}

		/// <summary>
		/// スコアとアイコンの登録.
		/// </summary>
		void SetScore()
		{
			// Without a TheGame in the scene, the score texts and emblems are left as they were.
			TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame ;
			if( game != null )
			{
				
				//自チームスコア.
				if( ePlayerScore != null )
				{
					string ts = TextDataManager.Change( "MSG_FORMATION_T_POINT_01" );
					// The home score goes to the player's text and the away score to the opposing
					// text. Each emblem is set only when its score text exists.
					ePlayerScore.text = string.Format( ts, game.m_GameResult.m_HomeScore.ToString() ); 					//自チームスコア.
					SetEmblem( eOwnEmblem, true );	//自チームエンブレム表示.
				}
				
				//相手チームスコア.
				if( eOpposeScore != null )
				{
					string ts = TextDataManager.Change( "MSG_FORMATION_T_POINT_03" );
					eOpposeScore.text = string.Format( ts, game.m_GameResult.m_AwayScore.ToString() ); 
					SetEmblem( eOppEmblem, false );	//相手チームエンブレム表示.
				}
			}
		}
		
		/// <summary>
		/// エンブレムの設定.
		/// </summary>
		/// <param name="_emblem">設定するエンブレムUI.</param>
		/// <param name="_own">自チームかどうか.</param>
		void SetEmblem( UnityEngine.UI.RawImage	_emblem, bool _own )
		{
			// TheGame is looked up again for each emblem, and each side is set only when its team
			// is not null.
			TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame ;
			if( game != null )
			{
				if( _own && game.m_PlayerTeam != null )
				{
					GameCommonManager.SetEmblemItemImage( _emblem.gameObject, game.m_PlayerTeam.mEmblermID, true );
				}
				else if( !_own && game.m_OpposingTeam != null )
				{
					GameCommonManager.SetEmblemItemImage( _emblem.gameObject, game.m_OpposingTeam.mEmblermID, true );
				}
			}
		}
	}
}
