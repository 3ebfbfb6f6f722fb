/*
 * Builds and runs the scene that lists players who can be chosen for sending to the club.
 * PlayerListPanel shows one player and reflects the shared selection in
 * LongShortClick.mSelectionMgr as a number, an active state or a dimmed state.
 * PlayerListPanelManager fills the scroll view, creating panel objects up to the scroll's limit
 * and registering the remaining players as data only, then reveals the panels one per frame.
 * PlayerListScene drives a three-state loop: IN initializes the list, WAIT polls the list for the
 * chosen next scene and switches to it, and OUT idles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

//		イチオシした選手リスト

//---------------------------------------------------------------------------------
//		パネル処理
//---------------------------------------------------------------------------------
public class PlayerListPanel : PlayerPanelBase
{
	public PanelInfo eInfo;
	public LongShortClick eClickControl;

	/// <summary>
	/// Besides the base setup, this restores the selection display. A selected player shows its
	/// 1-based position, so index 2 shows "3", and other players show no number.
	/// </summary>
	public override void
	SetPlayer( Player _player, Category _category = Category.Invalid, bool isDisp = true )
	{
		base.SetPlayer( _player, _category, isDisp );
		if( eInfo != null && _player != null )
		{
			eInfo.SetProtectIgnore( true );	//	プロテクト非表示

			eInfo.SetPlayerParams( _player );
		}

		if( _player != null )
		{
			if( LongShortClick.mSelectionMgr.containsPlayer( _player ) == true )
			{
				int index = LongShortClick.mSelectionMgr.getPanelIndex( this );

				eInfo.setPanelActive( true );
				updateIndexText( true, ( index + 1 ).ToString() );
			}
			else
			{
				// An unselected panel is dimmed only when a selection limit applies and is already
				// full, the same rule as UpdatePanelsActiveStatus. For example, a limit of 5 with
				// 5 selected dims it.
				bool isActive =
					!( !LongShortClick.mSelectionMgr.isCannotSelectFromStart()
					&& LongShortClick.mSelectionMgr.isFull() );
				updateIndexText( false, string.Empty );	//	未選択
				eInfo.setPanelActive( isActive );
			}
		}

	}

	//	ぷれぴをセットするだけ・・・
	public void
	SetPlayerOnly( Player _player, Category _category = Category.Invalid )
	{
		// Leaves eInfo untouched. SetListData calls SetDispPlayerParams later to show the panel
		// and fill its info.
		base.SetPlayer( _player, _category, false );
	}

	//	描画用のいろいろ
	public void
	SetDispPlayerParams()
	{
		// The panel is shown only when a player is set, and the sell and protect markers are
		// hidden before the parameters are drawn.
		Disp( ( m_player != null && true ) );
		if( eInfo != null && m_player != null )
		{
			eInfo.SetSellIgnore( true );	//	売却非表示
			eInfo.SetProtectIgnore( true );	//	プロテクト非表示

			eInfo.SetPlayerParams( m_player );
		}
	}

	//	選択インデックスを更新
	public override void
	updateIndexText( bool disp, string text )
	{
		eInfo.updateIndexText( disp, text );
	}

	//	（プレイヤー選択状態）パネル表示切替
	public override void
	setPanelActive( bool active )
	{
		eInfo.setPanelActive( active );
	}
}

//---------------------------------------------------------------------------------
//		出力時に数値内容が（エディタ上で）変わってしまってまずいのでここに残しておく
//---------------------------------------------------------------------------------

//		パネル生成管理
public class PlayerListPanelManager : PlayerPanelManager
{
	public PlayerListSelectionManager eSelectionMgr;

	//		プレイヤー生成
	public override void
	SetPlayer( Player _player )
	{
		GameObject _panel = null;
		// Past the scroll's panel limit the player is kept as data only, so no extra GameObject is
		// created.
		if( eScroll.IsPanelLimitOver() == true )
		{
			eScroll.AddPlayer( _player );
		}
		else
		{
			_panel = GameObject.Instantiate( ePlayerPanel );
			PlayerListPanel playerPanel = _panel.GetComponent<PlayerListPanel>();
			playerPanel.SetPlayer( _player );
			eScroll.AddPanel( playerPanel );
		}
	}

	/// <summary>
	/// Coroutine that rebuilds the list from _list. With 25 players and eLimitCount 20, 20 panels
	/// are created inactive and 5 players go to AddPlayer, after which the 20 panels are shown one
	/// per frame. A null or empty list only clears the list.
	/// </summary>
	public IEnumerator SetListData( List<Player> _list )
	{
		ResetList();
		if( _list != null && _list.Count != 0 )
		{
			List<GameObject>			panel	= new List<GameObject>();
			List<PlayerListPanel>		pp		= new List<PlayerListPanel>();
			int	maxCnt	= ( _list.Count > eScroll.eLimitCount ) ? eScroll.eLimitCount : _list.Count;
			int	i;

			for( i = 0; i < _list.Count; i++ )
			{
				if( i < maxCnt )
				{
					GameObject			_panel	= GameObject.Instantiate( ePlayerPanel );
					panel.Add( _panel );
					PlayerListPanel		pl		= _panel.GetComponent<PlayerListPanel>();
					pp.Add( pl );

					//	用意だけしておいて表示しない
					_panel.SetActive( false );
					pl.SetPlayerOnly( _list[ i ] );
					eScroll.AddPanel( pl );
				}
				else
				{
					//	入力したのに表示されない対策
					eScroll.AddPlayer( _list[ i ] );
				}
			}
			//	徐々に表示
			for( i = 0; i < maxCnt; ++i )
			{
				panel[ i ].SetActive( true );
				pp[ i ].SetDispPlayerParams();
				yield return null;
			}

			//	リリース
			panel.Clear();
			// Once every panel is revealed, the temporary lists are dropped and the selection
			// manager recomputes which unselected panels are dimmed.
			pp.Clear();
			panel	= null;
			pp		= null;

			//	同時にアクティブ状態を更新
			eSelectionMgr.UpdatePanelsActiveStatus();
		}
	}
}

//---------------------------------------------------------------------------------
//		シーン処理
//---------------------------------------------------------------------------------
public class PlayerListScene : SceneBaseInMenuCommon
{
	public PlayerList ePlayerList;
	enum State{
		IN,
		WAIT,
		OUT,
	}

	/// <summary>
	/// These values are compared against the integer PlayerList.mNextScene, so INVALID is -1 and
	/// DEFAULT through SELL_CLUB_HOUSE are 0 to 3.
	/// </summary>
	public enum Next
	{
		INVALID = -1,

		DEFAULT,		//	一つ前のシーンに戻る
		CLUB_HOUSE,
		FORMATION,
		SELL_CLUB_HOUSE,	//	クラブハウスの提供スタックに戻る
	}

	State m_state;

	//--------------------------------------------
	//--		初期化
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PLAYER_LIST, this);

		// メニューを非表示
		ActivateScene(false, false);
	}

	// t＝０のタイミングで呼ばれる
    public void Start()
    {
    }

    void OnApplicationQuit()
    {
        Destroy(this);
    }

	protected override void init()
	{
		// The loading circle turned on here is turned off in ProcIn once the list is initialized.
		GameStateManager.GetInstance().SetLoadingCircle( true );
		base.init();
		MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );

		// Starting in IN makes the next Update initialize the list.
		m_state = State.IN;
	}
	public void Update()
	{
		switch( m_state )
		{
		case State.IN :
			ProcIn();
			break;
		case State.WAIT :
			ProcWait();
			break;
		case State.OUT :
			break;
		default :
			break;
		}
	}

	/// <summary>
	/// Runs for a single frame only, because it moves the state to WAIT right after initializing
	/// the list.
	/// </summary>
	private void ProcIn()
	{
		ePlayerList.Init();
		m_state = State.WAIT;
		GameStateManager.GetInstance().SetLoadingCircle( false );

	}

	private void	ProcWait()
	{
		// INVALID keeps the state at WAIT, so this check runs again next frame. Any chosen value
		// switches scene and moves to OUT, after which Update does nothing.
		switch( ePlayerList.mNextScene )
		{
		case (int)Next.INVALID:
			//	次のシーンが決まるまで待つ
			BackButtonManager.Instance.BackButtonProc( gameObject );
			return;
		case (int)Next.SELL_CLUB_HOUSE:
			// The stockyard type is set before the scene change so the stockyard scene finds it
			// already set. CLUB_HOUSE sets the default type instead.
			StockyardDataManager.mType = StockyardDataManager.StockyardType.PLAYER_SELL;
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.STOCKYARD );
			break;
		case (int)Next.CLUB_HOUSE:
			StockyardDataManager.mType = StockyardDataManager.StockyardType.DEFAULT;
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.STOCKYARD );
			break;
		case (int)Next.FORMATION:
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.FORMATION );
			break;
		case (int)Next.DEFAULT:
		default :
			//	一つ前に戻る
			TheGame obj = FindObjectOfType( typeof( TheGame ) ) as TheGame;
			if( obj != null )
			{
				//	対戦チームは破棄しておく
				TeamManager.mInstance.DestroyOpposingTeam();
				Destroy( obj.gameObject );
			}
			SceneChanger.Instance.GotoPrevScene( true );
			break;
		}

		m_state = State.OUT;

		BackButtonManager.Instance.BackButtonProc( gameObject );
	}

}
