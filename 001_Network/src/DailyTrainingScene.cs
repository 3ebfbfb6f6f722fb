/*
 * Runs the daily training menu screen as a state machine that Update advances once per frame. On
 * entry it fills in the localized titles, maps each daily game slot to a game id from constant
 * data, and either asks the server for today's training or reuses the result cached in
 * GameStateManager. Once that data is in, it shows the campaign telop, prize list and scores, then
 * waits for the start button. Starting runs a cheat-tool check, sends a start request carrying
 * master versions and campaign schedule ids, and changes to the mini-game scene. The network
 * callbacks only set the m_is_* flags and m_state, and each Proc step polls those flags before it
 * moves on.
 */
using UnityEngine ;
using UnityEngine.UI ;
using System ;
using System.Collections.Generic ;
using DataBase ;
public partial class DailyTrainingScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// e_Type is an index into the daily game lists, not a game id. GameType.NUM means no game is
	/// selected: the title and operation text are left blank and no telop comment is added.
	/// </summary>
	public int e_Type = (int)DailyTrainingDefine.GameType.NUM ;
	public int e_NowScore ;
	public int e_TotalScore ;
	public CampaignTelopScroll e_CampaignTelopScroll ;
	public Text e_CampaignSceneTitle ;
	public Text e_ScoreTitle ;
	public Text e_TotalTitle ;
	public Text e_PrizeTitle ;
	public Text e_HighScoreText ;
	public Text e_TotalScoreText ;
	public Text e_TrainingText ;
	public Text e_OperationText ;
	public Image[] e_GamePicImage ;
	public Animator e_GamePicAnimator ;
	public GameObject e_StartButton ;
	public GameObject e_StartButtonTapCursor ;
	public Text e_StartButtonText ;

	public bool e_error_test = false ;
	/// <summary>
	/// The steps Update dispatches on. CHEAT_TOOL_CHECK_WAIT and END do nothing, so the scene sits
	/// idle in them until a dialog callback calls resetDailyGame or the scene is left.
	/// </summary>
	private enum State
	{
		NONE			= 0 ,
		INIT			,
		MANUAL			,
		CHEAT_TOOL_CHECK,
		CHEAT_TOOL_CHECK_WAIT,
		STARTCHECKLOOP	,
		STARTCHECK		,
		START			,
		GAMES			,
		TIMEOVER		,
		MASTER_CHECK	,
		MASTER_CHECK_WAIT,
		END				,
	}
	private State m_state = State.INIT ;
	/// <summary>
	/// Holds the e_Type that Initialize last drew. The title, operation text and pictures are
	/// redrawn only when e_Type differs from it.
	/// </summary>
	private int m_oldType = (int)DailyTrainingDefine.GameType.NUM ;
	/// <summary>
	/// These caps apply only to the displayed text. For example, a high score of 12345 is shown as
	/// 9999, while e_NowScore keeps 12345 and passes it uncapped to DailyAwardList.
	/// </summary>
	private static readonly int HIGH_SCORE_DISP_LIMIT = 9999;
	private static readonly int TOTAL_SCORE_DISP_LIMIT = 99999;
	private SceneChanger.SceneName mScene = SceneChanger.SceneName.JUST_MEET ;
	/// <summary>
	/// Holds the game id of each slot, read in init. BuidGetDailyTraining searches this array to
	/// turn the server's game id into e_Type.
	/// </summary>
	private int[] m_DailyTrainingType = new int[(int)DailyTrainingDefine.GameType.NUM];
	private int m_GameId = 0 ;
	private bool m_is_start = false ;
	private bool m_is_timeover = false ;
	/// <summary>
	/// m_is_gamestart_send makes STARTCHECK send its request only once. The master, getdaily and
	/// startdaily flags are set by the network callbacks and gate ProcInit, ProcStartCheck and
	/// ProcMasterVersionCheck.
	/// </summary>
	private bool m_is_gamestart_send = false ;
	private bool m_is_master_check = false ;
	private bool m_is_master_setup = false ;
	private bool m_is_message_getdaily = false ;
	private bool m_is_message_startdaily = false ;
	
	/// <summary>
	/// Picks which of the two operation hints is shown. Its numeric value is inserted into the
	/// operation message id.
	/// </summary>
	private enum OperationTextSwich
	{
		TEXT01 = 1,
		TEXT02 = 2,
	} ;
	private DailyTrainingScene.OperationTextSwich m_operationTextSwitch = DailyTrainingScene.OperationTextSwich.TEXT01 ;
	/// <summary>
	/// The number of seconds into each animator loop at which the hint switches from TEXT01 to
	/// TEXT02.
	/// </summary>
	private static float OPERATION_TEXT_SWTCH_SECOND = 3f ;
	public void Awake()
	{
		// Registers the scene with SceneChanger under DAILY_TRAINING, then leaves it inactive.
		SceneChanger.Instance.SetSceneObject(	SceneChanger.SceneName.DAILY_TRAINING , this ) ;
		ActivateScene( false , false ) ;
	}
	protected override void init()
	{
		base.init() ;
		MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER ) ;
		string setString = string.Empty ;
		if( e_CampaignSceneTitle != null )
		{
			setString = "MSG_DAILY_T_DAILYTRAINING" ;
			setString = string.Format( TextDataManager.Change( setString ) ) ;
			e_CampaignSceneTitle.text = setString ;
		}
		if( e_ScoreTitle != null )
		{
			setString = "MSG_DAILY_T_HIGHSCORE01" ;
			setString = TextDataManager.Change( setString ) ;
			e_ScoreTitle.text = setString ;
		}
		if( e_TotalTitle != null )
		{
			setString = "MSG_DAILY_T_HIGHSCORE02" ;
			setString = TextDataManager.Change( setString ) ;
			e_TotalTitle.text = setString ;
		}
		if( e_PrizeTitle != null )
		{
			setString = "MSG_DAILY_T_TITLEAWARD" ;
			setString = TextDataManager.Change( setString ) ;
			e_PrizeTitle.text = setString ;
		}
		if( e_StartButtonText != null )
		{
			setString = "MSG_COMMON_B_START" ;
			setString = TextDataManager.Change( setString ) ;
			e_StartButtonText.text = setString ;
		}
		
		// m_DailyGameList must have no more entries than GameType.NUM, because that is the size of
		// m_DailyTrainingType.
		for( int i = 0 ; i < DailyTrainingDefine.m_DailyGameList.Length ; i++ )
		{
			m_DailyTrainingType[i] = GameConstantDataManager.Get( DailyTrainingDefine.m_DailyGameList[i] ).intValue ;
		}
		
		Sound.Play(Sound.BGM.ID_001, true);
		
		// Loads schedule data only when nothing is loaded yet. exit calls Reset on the manager
		// when an instance exists.
		if( DailyTrainingScheduleDataManager.Count == 0 )
		{
			DailyTrainingScheduleDataManager.Instance.Load( -1 ) ;
		}
		resetDailyGame() ;
		
		// Records the visit time and writes the save data at once.
		SaveDataManager.Data.m_DailTrainingLastVisited = GameStateManager.GetCurrentTime().ToString() ;
		SaveDataManager.Save() ;
	}
	
	/// <summary>
	/// Clears the scores and start flags and returns to INIT. A cached game id of 0 means there is
	/// no cached result, so the server is asked again. The dialog callbacks zero the id before
	/// calling this so the data is fetched fresh.
	/// </summary>
	void resetDailyGame()
	{
		e_NowScore = 0 ;
		e_TotalScore = 0 ;
		
		// スタート値のリセット.
		m_is_start = false ;
		m_is_timeover = false ;
		m_is_gamestart_send = false ;
		m_state = State.INIT ;
		
		if( GameStateManager.mDailyTrainingGameId == 0 )
		{
			// メッセージ送信.
			SendMessageGetDailyTraining() ;
		}
		else
		{
			BuidGetDailyTraining() ;
			m_is_message_getdaily = true ;
		}
		
		// The campaign canvas stays hidden until ProcInit has the training data.
		GameObject campaignCanvas = (GameObject)transform.Find( "Canvas_New2" ).gameObject ;
		campaignCanvas.SetActive( false ) ;

		// Setting e_Type to NUM with m_oldType at 0 makes Initialize draw an empty selection:
		// blank title and operation text, and no picture change, since NUM is not below the array
		// length. e_Type is then restored, either to the slot just found from the cache or to the
		// previous value.
		int typeBack = e_Type ;
		e_Type = (int)DailyTrainingDefine.GameType.NUM ;
		m_oldType = 0 ;

		Initialize() ;
		e_Type = typeBack ;
	}
	protected override void exit()
	{
        // Clears the prize list and resets the schedule data before the base exit runs.
        DeletePrizeList();

        if ( DailyTrainingScheduleDataManager.IsExistInstance ){
            DailyTrainingScheduleDataManager.Instance.Reset();
        }

		base.exit() ;
	}
    /// <summary>
    /// Fills the telop with beginner campaign types first, only when the user qualifies, then the
    /// normal types, then the selected game's comment, and starts it from index 0.
    /// </summary>
    private void BuidCampaignList()
    {
        if( e_CampaignTelopScroll != null ){
            e_CampaignTelopScroll.AllClear() ;

            bool isBeginnerTarget = GameStateManager.IsBeginnerCampaignTarget();
            List<int> campaignCategoryList = new List<int>();
            if ( isBeginnerTarget ){
                List<int> campaignList = CampaignSchedulesDataManager.GetDailyTrainingBeginnerCampaignTypeList();
                foreach( var campaign in campaignList ) {
                    campaignCategoryList.Add( campaign );
                }
            }
            List<int> campaignNormalList = CampaignSchedulesDataManager.GetDailyTrainingNormalCampaignTypeList();
            foreach( var campaign in campaignNormalList ) {
                campaignCategoryList.Add( campaign );
            }
            e_CampaignTelopScroll.AddType( campaignCategoryList.ToArray() );

            if( e_Type != (int)DailyTrainingDefine.GameType.NUM )
            {
                string setString = DailyTrainingDefine.m_comment_list[e_Type] ;
                setString = TextDataManager.Change( setString ) ;
                e_CampaignTelopScroll.AddString( setString ) ;
            }
            
            e_CampaignTelopScroll.startTelop( 0 ) ;
        }
    }
	/// <summary>
	/// Uses the DailyAwardList on the same GameObject, clearing it and rebuilding it from the
	/// current scores. It must run after BuidGetDailyTraining has set those scores.
	/// </summary>
	private void BuidPrizeList()
	{
		DailyAwardList script = transform.GetComponent<DailyAwardList>() ;
		script.DeletePrizeList() ;
        script.e_NowScore = e_NowScore ;
        script.e_TotalScore = e_TotalScore ;
        script.BuidPrizeList() ;
	}
	private void DeletePrizeList()
	{
		DailyAwardList script = transform.GetComponent<DailyAwardList>() ;
		script.DeletePrizeList() ;
	}
	
	/// <summary>
	/// Copies the cached points and game id into fields, then looks up the slot. For example, if
	/// m_DailyTrainingType is {a, b, c} and the game id equals b, e_Type becomes 1. If nothing
	/// matches, e_Type stays NUM and starting is refused in ProcManual.
	/// </summary>
	private void BuidGetDailyTraining()
	{
		e_TotalScore = GameStateManager.mDailyTrainingTotalPoint ;
		e_NowScore = GameStateManager.mDailyTrainingMaxPoint ;
		m_GameId = GameStateManager.mDailyTrainingGameId ;
		e_Type = (int)DailyTrainingDefine.GameType.NUM ;
		for( int i = 0 ; i < m_DailyTrainingType.Length ; i++ )
		{
			if( m_GameId == m_DailyTrainingType[i] )
			{
				e_Type = i ;
				break ;
			}
		}
	}
	
	private void SendMessageGetDailyTraining()
	{
		// Cleared here so ProcInit waits until the callback sets it.
		m_is_message_getdaily = false ;
		Network.MessageGetDailyTraining msg = new Network.MessageGetDailyTraining( CallbackMessageGetDailyTraining , null ) ;
		msg.Send() ;
	}
	/// <summary>
	/// On success the reply is cached in GameStateManager, so a later resetDailyGame can skip the
	/// request. DAILY_TRAINING_NOT_FOUND is handled as a timeover. Any other failure returns false
	/// and sets no flag, so ProcInit keeps waiting.
	/// </summary>
	private bool CallbackMessageGetDailyTraining( Network.Message t_result )
	{
		Network.MessageGetDailyTraining recvMsg = (Network.MessageGetDailyTraining)t_result ;
		if( recvMsg.successful == true ) {
			GameStateManager.mDailyTrainingTotalPoint = recvMsg.mDailyTotalPoint ;
			GameStateManager.mDailyTrainingMaxPoint = recvMsg.mDailyMaxPoint ;
			GameStateManager.mDailyTrainingGameId = recvMsg.mDailyTrainingGameType ;
			BuidGetDailyTraining() ;
			m_is_message_getdaily = true ;
			return true;
		} else {
			if( recvMsg.sc == Network.StatusCode.DAILY_TRAINING_NOT_FOUND ) {
				// 時間切れ
				m_is_timeover = true ;
				m_state = State.TIMEOVER ;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Clears the master flags and the reply flag so ProcStartCheck waits for this request's
	/// callback. The game id is stored in GameStateManager before sending.
	/// </summary>
	private void SendMessageStartDailyTraining( int gameid )
	{
		// マスター更新
		m_is_master_check = false ;
		m_is_master_setup = false ;
		
		GameStateManager.mDailyTrainingGameId = gameid ;
		m_is_message_startdaily = false ;
		List<MasterVersion> masterList = SceneDefine.GetMessageStartDailyTrainingMasterVersions();
		List<int> campaignScheduleIds = CampaignSchedulesDataManager.GetDailyTrainingCampaignScheduleIDs();
		Network.MessageStartDailyTraining msg = new Network.MessageStartDailyTraining( CallbackMessageStartDailyTraining , gameid,masterList,campaignScheduleIds,SceneDefine.m_MasterCheckList[5]) ;
		msg.Send() ;
		// The same ids are read back in the callback and passed to MiniGameRecorder.
		MiniGame.MiniGameManager.SetCampaignScheduleIds (campaignScheduleIds);
	}
	/// <summary>
	/// On success it records the games and marks the master check done. When versions come back, it
	/// starts SetupAll, and ProcStartCheck then polls IsSetupSuccess. INVALID_REQUEST_BODY is
	/// treated as a timeover. DAILY_TRAINING_MASTER_NOT_MATCH hands over to ProcMasterVersionCheck,
	/// which fetches the versions separately.
	/// </summary>
	private bool CallbackMessageStartDailyTraining( Network.NetworkMessage t_result )
	{
		Network.MessageStartDailyTraining recvMsg = (Network.MessageStartDailyTraining)t_result ;
		if( recvMsg.successful == true ) {
			m_is_message_startdaily = true ;
			MiniGame.MiniGameRecorder.GetInstance().SetDailyTrainingGames( recvMsg.DailyTrainingGames ) ;
			MiniGame.MiniGameRecorder.GetInstance().SetCampaignScheduleIds( MiniGame.MiniGameManager.GetCampaignScheduleIds() ) ;
			// マスター更新
			m_is_master_check = true ;
			if( recvMsg.mVersionsList != null )
			{
				GameTotalDataManager.mInstance.SetupAll( recvMsg.mVersionsList , true) ;
				m_is_master_setup = true ;
			}
			else
			{
				m_is_master_setup = false ;
			}
			return true;
		} else {
			if( recvMsg.sc == Network.StatusCode.INVALID_REQUEST_BODY ) {
				m_is_timeover = true ;
				m_state = State.TIMEOVER ;
				return true;
			}
			if( recvMsg.sc == Network.StatusCode.DAILY_TRAINING_MASTER_NOT_MATCH ) {
				// マスター更新
				m_state = State.MASTER_CHECK ;
				return true;
			}

		}
		return false;
	}
	
	/// <summary>
	/// Clears both master flags so MASTER_CHECK_WAIT holds until CallbackMessageMasterCheck reports
	/// success.
	/// </summary>
	private void SendMessageMasterCheck()
	{
		// マスター更新
		m_is_master_check = false ;
		m_is_master_setup = false ;
		
		Network.MessageGetVersions msg = new Network.MessageGetVersions( CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[5],false ) ;
		msg.Send() ;
	}
	/// <summary>
	/// A null reply, a reply of another type or a failed reply returns false and leaves
	/// m_is_master_check false, so the scene stays in MASTER_CHECK_WAIT.
	/// </summary>
	private bool CallbackMessageMasterCheck( Network.NetworkMessage t_result )
	{
		bool result = false ;
		if( t_result == null )
		{
			return result ;
		}
		
		Network.MessageGetVersions recvMsg = t_result as Network.MessageGetVersions ;
		if( recvMsg != null && recvMsg.successful == true )
		{
			// マスター更新
			m_is_master_check = true ;
			if( recvMsg.mVersionsList != null )
			{
				GameTotalDataManager.mInstance.SetupAll( recvMsg.mVersionsList , true) ;
				m_is_master_setup = true ;
			}
			else
			{
				m_is_master_setup = false ;
			}
			
			result = true ;
		}
		return result ;
	}
	
	/// <summary>
	/// Only raises m_is_start, which ProcManual acts on in the next Update, and saves the time of
	/// the last play.
	/// </summary>
	public void ClickStartButton()
	{
		m_is_start = true ;
		Sound.PlayDecideSE() ;
		DateTime dt = GameStateManager.GetCurrentTime() ;
		SaveDataManager.Data.m_DailyTrainingLastPlayed = dt.ToString() ;
		SaveDataManager.Save() ;
	}
	
	public void ClickHelpButton()
	{
	}
	
	public void ClickPrizeLeftButton()
	{
		Sound.PlayDecideSE() ;
	}
	
	public void ClickPrizeRightButton()
	{
		Sound.PlayDecideSE() ;
	}
	
	//-------------------------------------------

	public void Update()
	{
		switch( m_state )
		{
		case State.INIT:
			ProcInit() ;
			break ;
		case State.MANUAL:
			ProcManual() ;
			break ;
		case State.CHEAT_TOOL_CHECK:
			ProcCheatToolCheck() ;
			break ;
		case State.CHEAT_TOOL_CHECK_WAIT:
			break ;
		case State.STARTCHECKLOOP:
			if( m_is_start == false )
			{
				m_state = State.MANUAL ;
			}
			break ;
		case State.STARTCHECK:
			ProcStartCheck() ;
			break ;
		case State.START:
			ProcStart() ;
			break ;
		case State.GAMES:
			ProcGames() ;
			break ;
		case State.TIMEOVER:
			ProcTimeOver() ;
			break ;
		case State.MASTER_CHECK:
		case State.MASTER_CHECK_WAIT:
			ProcMasterVersionCheck() ;
			break ;
		default:
		case State.END:
			break ;
		}
		
		// Runs in every state, so the hint keeps alternating while the animator is active.
		updateCheckGameOperationText() ;
	}
	
	void ProcInit()
	{
		// 通信待ちなら抜ける
		if( m_is_message_getdaily == false )
		{
			return ;
		}
		
		// With e_error_test set, the timeover dialog is shown instead of the training data.
		if( e_error_test )
		{
			m_is_timeover = true ;
			m_state = State.TIMEOVER ;
		}
		else
		{
			GameObject campaignCanvas = (GameObject)transform.Find( "Canvas_New2" ).gameObject ;
			campaignCanvas.SetActive( true ) ;
            BuidCampaignList() ;
            BuidPrizeList() ;

			// Resetting m_oldType to NUM forces Initialize to redraw the game parts for any real
			// e_Type.
			m_oldType = (int)DailyTrainingDefine.GameType.NUM ;
			Initialize() ;
			
			m_state = State.MANUAL ;
		}
	}
	
	void ProcManual()
	{
		// SHORT_PASS and LONG_FEED both use the FREE_KICK scene. Any other value, including NUM,
		// cancels the press.
		if( m_is_start == true )
		{
			// ゲーム回っていい？
			switch( (DailyTrainingDefine.GameType)e_Type )
			{
			case DailyTrainingDefine.GameType.JUST_MEET:
				mScene = SceneChanger.SceneName.JUST_MEET ;
				break ;
			case DailyTrainingDefine.GameType.FREE_KICK:
				mScene = SceneChanger.SceneName.FREE_KICK ;
				break ;
			case DailyTrainingDefine.GameType.HARD_CHASER:
				mScene = SceneChanger.SceneName.HARD_CHASER ;
				break ;
			case DailyTrainingDefine.GameType.SHORT_PASS:
			case DailyTrainingDefine.GameType.LONG_FEED:
				mScene = SceneChanger.SceneName.FREE_KICK ;
				break ;
			default:
				m_is_start = false ;
				break ;
			}
			
			if( m_is_start == true )
			{
				m_state = State.CHEAT_TOOL_CHECK ;
				m_is_start = false ;
			}
		}
		else
		{
			// The back button is handled only here, so it works only while waiting in MANUAL.
			BackButtonManager.Instance.BackButtonProc( gameObject ) ;
		}
	}
	
	void ProcCheatToolCheck()
	{
		// When the checker returns true, the scene parks in CHEAT_TOOL_CHECK_WAIT and goes no
		// further.
		if( CheatToolChecker.GetInstance().FraudActIfBackToTitle() ){
			m_state = State.CHEAT_TOOL_CHECK_WAIT ;
		} else {
			m_state = State.STARTCHECK ;
		}
	}

	void ProcStartCheck()
	{
		// Sends once per attempt. ProcStart and ProcMasterVersionCheck clear the flag again.
		if( m_is_gamestart_send == false )
		{
			SendMessageStartDailyTraining( m_GameId ) ;
			m_is_gamestart_send = true ;
		}
	
		// リザルト待ち
		if( m_is_message_startdaily == true && m_is_master_check == true )
		{
			// The scene may start when no master setup began, or when setup succeeded without an
			// asset master download. If an asset master download is flagged, an OK dialog returns
			// to the title and the state is parked at END. While IsSetupSuccess is false, this
			// step simply polls again on the next frame.
			bool paramset = false ;
			if( m_is_master_setup == false )
			{
				paramset = true ;
			}
			else
			{
				if( GameTotalDataManager.mInstance.IsSetupSuccess() == true )
				{
					m_is_master_setup = false ;
					// マスターアプリ更新
					if( GameTotalDataManager.mInstance.mIsDlAstMaster == true )
					{
						DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_COMMON_D_VER_UP_02" ) , BaseDialog.ButtonType.Ok , (Dialog dialog , int result ) =>
						{
							switch(result)
							{
							case 0:
								GameStateManager.GotoTitle(false,false) ;
								break ;
							}
						} , true ) ;
						m_state = State.END ;
						return ;
					}
					else
					{
						paramset = true ;
					}
				}
			}
			
			if( paramset == true )
			{
				m_state = State.START ;
			}
		}
	}
	
	void ProcStart()
	{
		// SceneChange may decline. In that case the request is retried every frame until it is
		// accepted.
		bool do_request = SceneChanger.Instance.SceneChange(	mScene , true ) ;
		if( do_request )
		{
			m_is_gamestart_send = false ;
			m_state = State.GAMES ;
		}
	}
	void ProcGames()
	{
		// Keeps m_is_start cleared so presses made while leaving have no effect.
		m_is_start = false ;
	}
	void ProcTimeOver()
	{
		// The dialog is opened only when no other dialog exists, so it is not stacked on later
		// frames. OK zeroes the cached game id and reloads through resetDailyGame.
		if( m_is_timeover == true && !DialogManager.mInstance.IsExistDialogAll )
		{
			string setString = "MSG_DAILY_D_SCHEDULEUPDATE" ;
			setString = TextDataManager.Change( setString ) ;
			DialogManager.mInstance.CallAppliDialogBase( setString , BaseDialog.ButtonType.Ok , (Dialog dialog , int result ) =>
			{
				switch(result)
				{
				case 0:
					m_is_timeover = false ;
					GameStateManager.mDailyTrainingGameId = 0 ;
					resetDailyGame() ;
					break ;
				}
			} , true ) ;
		}
	}
	
	/// <summary>
	/// MASTER_CHECK sends the versions request once and moves to MASTER_CHECK_WAIT, which polls
	/// m_is_master_check. With no versions to set up, the flags are cleared and the player is back
	/// in MANUAL to press start again. After a successful setup, a dialog either returns to the
	/// title or reloads the training, with the state parked at END meanwhile.
	/// </summary>
	void ProcMasterVersionCheck()
	{
		if( m_state == State.MASTER_CHECK )
		{
			SendMessageMasterCheck() ;
			m_state = State.MASTER_CHECK_WAIT ;
		}
		else if( m_is_master_check == true )
		{
			bool paramset = false ;
			if( m_is_master_setup == false )
			{
				paramset = true ;
				
				if( paramset == true )
				{
					m_is_start = false ;
					m_is_timeover = false ;
					m_is_gamestart_send = false ;
					m_state = State.MANUAL ;
				}
			}
			else
			{
				if( GameTotalDataManager.mInstance.IsSetupSuccess() == true )
				{
					m_is_master_setup = false ;
					// マスターアプリ更新
					if( GameTotalDataManager.mInstance.mIsDlAstMaster == true )
					{
						DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_COMMON_D_VER_UP_02" ) , BaseDialog.ButtonType.Ok , (Dialog dialog , int result ) =>
						{
							switch(result)
							{
							case 0:
								GameStateManager.GotoTitle(false,false) ;
								break ;
							}
						} , true ) ;
						m_state = State.END ;
						return ;
					}
					else
					{
						DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_MASTER_CHECK_DAILY_TRAINING" ) , BaseDialog.ButtonType.Ok , (Dialog dialog , int result ) =>
						{
							switch(result)
							{
							case 0:
								GameStateManager.mDailyTrainingGameId = 0 ;
								resetDailyGame() ;
								break ;
							}
						} , true ) ;
						m_state = State.END ;
						return ;
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// The score texts are refreshed on every call, capped for display; a total of 150000, for
	/// example, is shown as 99999. The game-specific title, hint and pictures are drawn only when
	/// e_Type has changed.
	/// </summary>
	void Initialize()
	{
		string setString = string.Empty ;

		// ハイスコア
		setString = "MSG_DAILY_T_HIGHSCORE03" ;
		int mScoreNow = e_NowScore;
		if( mScoreNow > HIGH_SCORE_DISP_LIMIT)
		{
			mScoreNow = HIGH_SCORE_DISP_LIMIT;
		}
		setString = string.Format(TextDataManager.Change(setString),mScoreNow);
		e_HighScoreText.text = setString ;

		// トータルスコア
		setString = "MSG_DAILY_T_HIGHSCORE04" ;
		int mScoreTotal = e_TotalScore;
		if( mScoreTotal > TOTAL_SCORE_DISP_LIMIT)
		{
			mScoreTotal = TOTAL_SCORE_DISP_LIMIT;
		}
		setString = string.Format(TextDataManager.Change(setString),mScoreTotal);
		e_TotalScoreText.text = setString ;
		
		if( m_oldType != e_Type )
		{
			// トレーニング種類
			setString = string.Empty ;
			// 操作
			e_OperationText.text = string.Empty ;
			if( e_Type != (int)DailyTrainingDefine.GameType.NUM )
			{
				setString = DailyTrainingDefine.m_GameTitleList[e_Type] ;
				setString = TextDataManager.Change( setString ) ;
				setGameOperationText( DailyTrainingScene.OperationTextSwich.TEXT01 ) ;
			}

			e_TrainingText.text = setString ;
			
			// 画像データ
			if( e_Type < m_DailyTrainingType.Length )
			{
				string pathFormat = DailyTrainingDefine.RESOURCE_PATH_BASE_GAME_PIC ;
				int gameId = m_DailyTrainingType[e_Type] ;
				// The resource path is formatted with the slot's game id. Sprites are paired with
				// images by index, up to the shorter of the two arrays.
				string resourcePath = string.Format( pathFormat , gameId ) ;

				Sprite[] sprites = Resources.LoadAll<Sprite>( resourcePath ) ;
				if( sprites != null )
				{
					for( int i = 0 ; i < e_GamePicImage.Length && i < sprites.Length ; i++ )
					{
						if( e_GamePicImage[i] != null && sprites[i] != null )
						{
							e_GamePicImage[i].sprite = sprites[i] ;
						}
					}
				}
			}
		}
		
		m_oldType = e_Type ;
	}
	private void updateCheckGameOperationText()
	{
		// normalizedTime times length gives the elapsed seconds including finished loops, and the
		// modulo gives the seconds into the current loop. For example, a length of 5 and a
		// normalizedTime of 2.7 give 13.5, then 3.5, which is at least 3, so the hint moves to
		// TEXT02. The text is only set when it changes.
		if ( e_GamePicAnimator != null && e_GamePicAnimator.isActiveAndEnabled ) {
			AnimatorStateInfo info = e_GamePicAnimator.GetCurrentAnimatorStateInfo(0) ;
			float time = info.normalizedTime * info.length ;
			float nowTime = time % info.length;
			switch( m_operationTextSwitch ) {
				case OperationTextSwich.TEXT01: {
						if( nowTime >= OPERATION_TEXT_SWTCH_SECOND ) {
							setGameOperationText(OperationTextSwich.TEXT02);
						}
						break;
					}
				case OperationTextSwich.TEXT02: {
						if( 0 <= nowTime && nowTime < OPERATION_TEXT_SWTCH_SECOND ) {
							setGameOperationText(OperationTextSwich.TEXT01);
						}
						break;
					}
			}
		}
	}
	private void setGameOperationText( DailyTrainingScene.OperationTextSwich operationTextSwitch )
	{
		m_operationTextSwitch = operationTextSwitch ;
		// The message id is built from the game id of the current e_Type slot and the switch
		// value.
		string setString = string.Format(DailyTrainingDefine.MESSAGE_ID_BASE_OPERATION, m_DailyTrainingType[ e_Type ], (int)m_operationTextSwitch ) ;
		e_OperationText.text = TextDataManager.Change( setString ) ;
	}
}
