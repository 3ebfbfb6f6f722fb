/*
 * Runs the stockyard scene as a three-state machine driven from Update. IN sets up the stockyard
 * once, for normal or sell mode. WAIT checks the stockyard's next-scene request every frame and
 * issues the matching scene change. OUT does nothing further. The static
 * StockyardDataManager.mType picks the menu type in init and the sell mode in ProcIn. Both init
 * and exit release the shared StockyardDataManager singleton, so each visit starts with no cached
 * owned players.
 */
using UnityEngine;

public class StockyardScene : SceneBaseInMenuCommon
{
    /// <summary>
    /// IN runs once per scene entry, WAIT repeats until a request arrives, and OUT stops all
    /// per-frame work.
    /// </summary>
    enum State
    {
        IN = 0,
        WAIT,
        OUT,
    };
	public Stockyard	eStockyard;
	public DragBase		eDragObj;
	public DragBase		eDragSellObj;

	/// <summary>シーンのステート.</summary>
	private State m_state	= State.IN;

	[SerializeField]
	public LongShortSelectionManager eStockSelection	= null;

	// Use this for initialization
	public void Awake()
	{
		// Registers this object with the scene changer under STOCKYARD, then starts it
		// deactivated.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.STOCKYARD, this);
		this.ActivateScene(false, false);
	}
	public void Start()
	{
	}
	protected override void init()
	{
		base.init();
		// Only FORMATION_EDIT uses the formation menu. Every other value, including unlisted ones,
		// uses OTHER_NOFOOTER.
		switch( StockyardDataManager.mType )
		{
		case StockyardDataManager.StockyardType.FORMATION_EDIT:
			MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.FORMATION );
			break;

		case StockyardDataManager.StockyardType.DEFAULT:
		case StockyardDataManager.StockyardType.PLAYER_SELL:
		default:
			MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );
			break;
		}

		// The mInstance getter creates an instance when none exists, so this test passes and
		// Release runs on every call. The singleton is left unset with its owned list cleared.
		if( StockyardDataManager.mInstance != null )
		{
			StockyardDataManager.Release();
		}

		//in
		m_state = State.IN;

		SimpleTutorialManager.CheckShow (SimpleTutorialManager.Mode.ClubHouse, null);
	}
	protected override void exit()
	{
		// Stockyard cleanup comes first, then the data manager release and the texture backup
		// reset, and base.exit comes last.
		eStockyard.exit();
		if( StockyardDataManager.mInstance != null )
		{
			StockyardDataManager.Release();
		}
		if( RenderPlayer.IsExistInstance )
		{
			RenderPlayer.mInstance.ResetTextureBackUp();
		}
		base.exit();
	}

	void OnApplicationQuit()
	{
		Destroy( this );
	}

	// Update is called once per frame
	public void Update()
	{
		switch (this.m_state)
		{
		case State.IN:
			ProcIn();
			break;

		case State.WAIT:
			ProcWait();
			break;

		case State.OUT:
			break;
		}
	}

	void	ProcIn()
	{
		//販売モードの初期化を先にしないと管理センター→宿舎で正しく動かないため
		bool work_is_sell_mode = StockyardDataManager.mType == StockyardDataManager.StockyardType.PLAYER_SELL;

		//初期化を挟む
		eStockyard.Init	( work_is_sell_mode );

		//ドラえるのも初期化しとく
		if (work_is_sell_mode)
		{
			// Only the drag object for the current mode is linked, and a missing reference is
			// skipped.
			if (this.eDragSellObj != null)
			{
				this.eDragSellObj.InitLink();
			}
		}
		else
		{
			if (this.eDragObj != null)
			{
				this.eDragObj.InitLink();
			}
		}

		UserData userdata = GameStateManager.mUserData.mValue;
		ClubLevelData levelData = ClubLevelDataManager.Get( userdata.level );
		// The cap defaults to the reserve-send constant. Sell mode replaces it with
		// MAX_PLAYSELL_SELECTION_NUM before InitLink reads it.
		int		selectionLimit = GameConstantDataManager.Get( "MAX_SEND_FOOTBALLER_TO_RESERVE_NUMBER" ).intValue;

		// 販売リスト焼き込み時は上限数を販売数の上限に差し替えておく
		if (work_is_sell_mode)
		{
			selectionLimit = GameConstantDataManager.Get("MAX_PLAYSELL_SELECTION_NUM").intValue;
		}

		// Gives the selection manager the club level's maximum footballer count, the number of
		// owned footballers held now, and the selection cap chosen above.
		eStockSelection.InitLink( levelData.footballer_cnt_max, GameStateManager.mOwnedFootballerData.mValue.Values.Count, selectionLimit );


		//wait
		m_state	= State.WAIT;
	}

	void	ProcWait()
	{
		SceneChanger scene_manager = SceneChanger.Instance;

		// Default and End share one exit path. In club information it returns to the previous
		// scene. Otherwise the None and Top game modes go to TOP, and any other mode returns to
		// the previous scene.
		switch( eStockyard.mNextScene )
		{
		default:
		case StockyardDefine.NextScene.End:
			if( GameStateManager.mIsClubInformation )
				scene_manager.GotoPrevScene(true);
			else
			{
				switch (GameStateManager.mGameMode)
				{
				case GameStateManager.GameMode.None:
				case GameStateManager.GameMode.Top:
					scene_manager.SceneChange(SceneChanger.SceneName.TOP, true);
					break;
				default:
					scene_manager.GotoPrevScene(true);
					break;
				}
			}
			break;

		case StockyardDefine.NextScene.Formation:
			scene_manager.SceneChange( SceneChanger.SceneName.FORMATION, false );
			break;
		// FormationReserve opens the same FORMATION scene as Formation.
		case StockyardDefine.NextScene.FormationReserve:
			scene_manager.SceneChange( SceneChanger.SceneName.FORMATION, false );
			break;

		case StockyardDefine.NextScene.PlayerListSell:
			scene_manager.SceneChange( SceneChanger.SceneName.PLAYER_SELL_LIST, false );
			break;
		case StockyardDefine.NextScene.PlayerList:
			scene_manager.SceneChange( SceneChanger.SceneName.PLAYER_LIST, false );
			break;
		case StockyardDefine.NextScene.Prev:
			// Prev returns with false, while the End path passes true.
			SceneChanger.Instance.GotoPrevScene(false);
			break;

		// Invalid means nothing has been requested yet, so the state stays WAIT and the request is
		// checked again next frame.
		case StockyardDefine.NextScene.Invalid:
			break;
		}

		// Any real request moves the scene to OUT, so the scene change is issued only once.
		if( eStockyard.mNextScene != StockyardDefine.NextScene.Invalid )
		{
			m_state	= State.OUT;
		}

		// Back-button processing runs on every WAIT frame, including the frame that issued a scene
		// change.
		BackButtonManager.Instance.BackButtonProc( this.gameObject );
	}
}
