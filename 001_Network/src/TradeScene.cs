/// <summary>
/// Scene that loads trade data and shows either the active trade or a friend list for starting one.
/// It registers with SceneChanger on Awake. init either queues the GET_TRADE_START state or, when
/// GameStateManager.mIsClubInformation is set, marks loading done at once. Update sends one
/// MessageGetTrade for that state, and the reply refreshes owned footballers and the deck before it
/// opens CanvasTrade when a trade exists or CanvasFriend in trade mode otherwise. The reply sets
/// m_isGetTradeEnded, which waitInit reports to the base scene. The static mOpenType picks the
/// back-button behaviour and is reset to FROM_TOP on exit.
/// </summary>
public class TradeScene : SceneBaseInMenuCommon
{
	//--------------------------------------------------------------
	/**
	 * 状態.
	 */
	private enum State
	{
		NONE,
		//------------------.
		GET_TRADE_START,
		//------------------.
		NUM,
	};

	//--------------------------------------------------------------
	/**
	 * 開き方の種別.
	 */
	public enum OPEN_TYPE
	{
		FROM_TOP,				// トップメニューの「トレード」ボタンから実行.
		FROM_OTHER_SCENE,		// 別のSCENEからタブジャンプして実行.
	};

	/** Tradeの起動の仕方 */
	public static OPEN_TYPE mOpenType = OPEN_TYPE.FROM_TOP;

	//--------------------------------------------------------------
	// [SerializeField] パブリックフィールド.
	//--------------------------------------------------------------
	public FriendList.CanvasFriend	e_CanvasFriend	= null;
	public CanvasTrade				e_CanvasTrade	= null;

	//--------------------------------------------------------------
	// private フィールド.
	//--------------------------------------------------------------
	private State m_state = State.NONE;
	/// <summary>
	/// Becomes true once the trade reply arrives, whether or not it succeeded, or at once in init
	/// when the fetch is skipped.
	/// </summary>
	private bool m_isGetTradeEnded = false;

	//--------------------------------------------------------------
	// MonoBehaviour.
	//--------------------------------------------------------------
	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.TRADE, this);
		ActivateScene(false, false);
	}

	void Update ()
	{
		switch( m_state )
		{
		case State.GET_TRADE_START:	stateGetTradeStart();	break;
		}
		// From the top menu the default back handling runs. From another scene, back returns to
		// the previous scene, but only while no dialog is open.
		if(mOpenType == OPEN_TYPE.FROM_TOP)
		{
			BackButtonManager.Instance.BackButtonProc(this.gameObject);
		}
		else if(DialogManager.mInstance.IsExistDialogAll == false)
		{
			BackButtonManager.Instance.BackButtonProc(this.gameObject, BackToScene);
		}
	}
	
	/**
	 *  ひとつ前のSCENEに戻る.
	 */
	public void BackToScene()
	{
		SceneChanger.Instance.GotoPrevScene();
	}


	//--------------------------------------------------------------
	/**
	 * [protected]初期化処理.
	 */
	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		
		Sound.Play( Sound.BGM.ID_000, true );

		if(mOpenType == OPEN_TYPE.FROM_OTHER_SCENE)
		{
			MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
		}

		// Nickname data is loaded only when none is held yet.
		if(NickNameDataManager.Count == 0)
		{
			NickNameDataManager.Instance.Load();
		}

		// 別のシーンからタブ移動した場合はすぐに終了状態へ.
		if( !( GameStateManager.mIsClubInformation ) )
		{		
			// Skipped when GameStateManager.mIsClubInformation is set; then m_isGetTradeEnded
			// is set at once so waitInit reports done.
			if( MaxFootballerDataManager.Count == 0 )
			{
				MaxFootballerDataManager.Instance.Load();
			}

			e_CanvasFriend.gameObject.SetActive( false );
			e_CanvasTrade.SetActive(false);

			m_state = State.GET_TRADE_START;
			m_isGetTradeEnded = false;
			return;
		}
		m_isGetTradeEnded = true;
	}

	public void Reload()
	{
		if( MaxFootballerDataManager.Count == 0 )
		{
			MaxFootballerDataManager.Instance.Load();
		}
		// Unlike init, Reload shows the friend canvas and sends no request.
		e_CanvasFriend.gameObject.SetActive( true );
		e_CanvasTrade.SetActive(false);
		if(mOpenType == OPEN_TYPE.FROM_OTHER_SCENE)
		{
			MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
		}
	}

	//--------------------------------------------------------------
	/**
	 * [protected]初期化完了を待つ.
	 * 派生クラスはオーバーライドして初期化完了をチェックする処理を実装しなければならない.
	 * @retval true=初期化完了.
	 */
	protected override bool waitInit()
	{
		return ( m_isGetTradeEnded );
	}

	//--------------------------------------------------------------
	/**
	 * [protected]終了.
	 */
	protected override void exit()
	{
		// Resetting the static here means the next open defaults to FROM_TOP unless a caller sets
		// it again.
		mOpenType = OPEN_TYPE.FROM_TOP;
		// 別のシーンからタブ移動した場合はすぐに終了状態へ.
		if( !( GameStateManager.mIsClubInformation ) )
		{
			FriendList.FriendImageWindow.ClearImageCache();
			e_CanvasFriend.Uninit();
			e_CanvasTrade.Close();
			
			if( MaxFootballerDataManager.IsExistInstance )
			{
				MaxFootballerDataManager.Instance.Reset();
			}
		}

		base.exit();
		return;
	}


	//--------------------------------------------------------------
	// トレード情報の取得待ち.
	//--------------------------------------------------------------
	private void stateGetTradeStart()
	{
		Network.MessageGetTrade message = new Network.MessageGetTrade(this.callbackMessageGetTrade);
		message.SendRequest();
		
		// Moving back to NONE right after sending makes the request go out only once.
		m_state = State.NONE;
		return;
	}
	// Network用のコールバック.
	private bool callbackMessageGetTrade(Network.MessageBase _message)
	{
		Network.MessageGetTrade message = (Network.MessageGetTrade)_message;
		bool result = true;

		if(message.m_bIsSuccess == true)
		{
			// 選手情報の取得.
			GameStateManager.OwnedFootballerDataReSetup( message.mUserFootballers );

			 // デッキをロード.
			TeamManager manager = TeamManager.mInstance;
    		// The deck is reloaded after the footballer list is replaced, so it sees the new
    		// footballer data.
    		manager.mEditTeam.Reload();
    		manager.RemovePlayerReserves( manager.mEditTeam.mReserves, true );

    		if( message.mTrade != null)
			{
				// The total item count from the reply's item stacks is passed to the trade canvas.
				int itemCount = TradeUtil.CalcItemTotalNum(message.mUserItemStacks);

				e_CanvasTrade.Open(itemCount, message.mTradeNotify, message.mTrade);
			}
			else
			{

				e_CanvasFriend.Init( FriendList.CanvasFriend.Mode.TRADE, message.mTradeNotify );
				e_CanvasFriend.SetFriendList( message.mFriends );
				e_CanvasFriend.SetCanvasTrade(e_CanvasTrade);
			}
		}
		else if(GameStateManager.Instance.mIsMaintenance == true)
		{
			// Maintenance and other failures both return false and open neither canvas.
			result = false;
		}
		else
		{
			result = false;
		}

		// Set on every path, so waitInit completes even after a failed request.
		m_isGetTradeEnded = true;
		return result;
	}

}
