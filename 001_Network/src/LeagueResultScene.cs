/*
 * Drives the screen shown after a career league ends. On init it reads CareerDataManager state to
 * pick one path: load the championship scene on top of this one, play the league or area result
 * animation, or go straight into the career raid entrance. Button handlers then move the player
 * through a fixed order of panels (league result, league prize, area result, area prize). Each
 * handler re-checks the predicates so a panel with nothing to show is skipped, and the flow ends
 * in the career scene, the top scene or the raid scene. Update runs a state machine over m_state:
 * the championship sub-flow in CHAMPION_WAIT, and for the raid a fade wait followed by three
 * animations chained through their AnimationControler finish flags. A touch release or the back
 * button leaves for the raid scene, and m_isRaidSkip guards that step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

/**
 * リーグ終了時のシーン
 */
public class LeagueResultScene : SceneBaseInMenuCommon {
    /// <summary>
    /// Destinations the button handlers choose between; only LEAGUE_DROP_ITEM, AREA_RESULT,
    /// CAREER_RAID and CAREER_TOP are switched on in this class.
    /// </summary>
    public enum Pattern
    {
        ADVANCE,            //国内大会出場決定
        CHAMPIONSHIP,       //国内大会優勝
        LEAGUE_RESULT,      //リーグ結果
        LEAGUE_DROP_ITEM,   //リーグ賞品  
        AREA_RESULT,        //エリア結果
        AREA_DROP_ITEM,     //エリア賞品
        FEATURE_RELEASE,    //機能解放
        LEAGUE_RESULT_WAIT, //リーグ結果ウエイト
		CAREER_RAID,		//キャリアレイド
        CAREER_TOP,         //キャリアTOP
    };

	/// <summary>
	/// WAIT idles, or waits for the raid start when the league is a raid league. CHAMPION_WAIT
	/// drives updateChampionship, and FADE_WAIT waits for the fade-out before the raid entrance.
	/// The RAID_ states step through the entrance animations in declaration order.
	/// </summary>
	public enum State {
		WAIT,
		CHAMPION_WAIT,
		FADE_WAIT,
		RAID_IN_WAIT,
		RAID_TELOP_START_WAIT,
		RAID_TELOP_WAIT,
		RAID_WAIT,
	};

	/// <summary>
	/// Championship sub-state: START waits for the scene and controller, WAIT waits for the end
	/// callback, END tears the scene down, and MAX means no championship flow is running.
	/// </summary>
	enum ChampionshipState {
		START,
		WAIT,
		END,
		MAX
	};

	public GameObject eBackGround;

	/// <summary>
	/// Starts at MAX so updateChampionship does nothing until init sets START.
	/// </summary>
	ChampionshipState m_championshipState = ChampionshipState.MAX;

	/*-----------------------------------
	 * 入場演出用オブジェクト
	 *-----------------------------------*/
	public GameObject eCareerRaid;
	/// <summary>
	/// These entry parts are hidden by setRaidBossStatus and shown again only when the boss-name
	/// animation finishes in RAID_WAIT.
	/// </summary>
	public GameObject eCareerRaidPanel;
	public Text eCareerRaidText;
	public Text eCareerRaidLevelText;
	public GameObject eCareerRaidEmblem;
	public GameObject eCareerRaidButton;

	public GameObject eRaidBossIn;
	/// <summary>
	/// Enabled in Awake while eRaidModelDummy is hidden, then initialised with the raid data in
	/// setRaidBossStatus.
	/// </summary>
	public RaidBossPlayer eRaidModel;
	public GameObject eRaidModelDummy;
	public Text eTitleText;
	public Text e_SkipText;

	/// <summary>
	/// Each Animator pairs with an AnimationControler whose m_IsFinish flag Update polls to advance
	/// the raid state; the flags are reset to false before each animation is started.
	/// </summary>
	public Animator eRaidBossInAnim;
	public AnimationControler eRaidBossInAnimCtrl;
	public Animator eRaidAnim;
	public AnimationControler eRaidAnimCtrl;

	public Animator eRaidBossNameAnim;
	public AnimationControler eRaidBossNameAnimCtrl;

	//演出タイマー
	float m_timer = 0.0f;

	//戦闘開始演出wait時間
	static float RAID_TELOP_WAIT_TIME = 0.0f;

	/// <summary>
	/// Name of a RuntimeAnimatorController asset that Start loads from the career asset bundle into
	/// e_Animator.
	/// </summary>
	public string e_AnimationName;
	public Animator e_Animator;

	/// <summary>
	/// Set by OnButtonClickCareerRaid so raidUpdate stops reading touches once the raid scene
	/// change has been requested; cleared when a raid entrance starts from FADE_WAIT.
	/// </summary>
	private bool m_isRaidSkip = false;



	//-----------------------
	//外部参照パーツ
	public LeagueDropItem eLeagueDropItem;		//リーグドロップアイテム
	public LeagueResultWait eLeagueResultWait;	//リーグ結果ウエイト

	/// <summary>
	/// Cached by updateChampionship once the championship scene object is found, and cleared after
	/// the championship ends.
	/// </summary>
	private ChampionshipController m_championshipCtrl;
	State m_state = State.WAIT;

	/**
	 * Awake
	 */
	void Awake () {

		// Registers this instance under LEAGUE_RESULT so SceneChanger can address it, then
		// deactivates the scene.
		SceneChanger.Instance.SetSceneObject( SceneChanger.SceneName.LEAGUE_RESULT, this );
		ActivateScene( false);

		eRaidModel.gameObject.SetActive(true);
		eRaidModelDummy.SetActive(false);
	}

	/**
	 * スタート
	 */
	void Start () {

		// Both the bundle path and the animation name must be set; otherwise e_Animator keeps its
		// serialized controller. Rebind follows the swap so the Animator binds to the new
		// controller.
		if( !string.IsNullOrEmpty ( CareerDataManager.ASSET_BUNDLE_PATH ) && !string.IsNullOrEmpty( e_AnimationName ) )
		{
			AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( CareerDataManager.ASSET_BUNDLE_PATH );

			if( bundle != null )
			{
				RuntimeAnimatorController controller = bundle.LoadAsset ( e_AnimationName, typeof(RuntimeAnimatorController) ) as RuntimeAnimatorController;

				if( controller != null && e_Animator != null )
				{
					e_Animator.runtimeAnimatorController = controller;
					e_Animator.Rebind();
				}
			}
		}

	}


	//-----------------------------------
	//---------------------------
	// パターン判定
	//---------------------------
	//リーグ終了

	bool isLeagueEnd()
	{
		// A league counts as ended only when all three hold: no pending mUserCareerLeagueResult,
		// not a raid league, and the previous league was an official game.
		if( CareerDataManager.Instance.mUserCareerLeagueResult != null || CareerDataManager.Instance.IsLeagueRaid() )
			return false;

		if( !CareerDataManager.Instance.IsPrevCareerLeagueOfficalGame() )
			return false;

		return true;
	}

	//優勝
	bool isChampionship()
	{
		// Championship means the player's ranking is exactly 1.
		if( CareerDataManager.Instance.GetMyRanking() == 1 )
		{
			return true;
		}

		return false;
	}

	//リーグでのアイテム配布
	bool isLeagueDrop()
	{
		// The result awards are checked first: any award holding at least one bonus item is enough
		// to return true.
		if( CareerDataManager.Instance.mResultLeagueAwards != null && CareerDataManager.Instance.mResultLeagueAwards.Count > 0 )
		{
			foreach( ResultCareerAward award in CareerDataManager.Instance.mResultLeagueAwards )
			{
				if( award.result_bonus_item != null && award.result_bonus_item.Count > 0 )
					return true;
			}
		}


		// Otherwise the current league's catalog entry is looked up; an id of 0 or below skips
		// this lookup and returns false.
		if( CareerDataManager.Instance.GetLeagueId() > 0 )
		{
			//リーグ報酬を得たか
			int id = CareerDataManager.Instance.GetLeagueId();

			CareerLeaguesData[] list = CareerLeaguesDataManager.MakeListAll();
			foreach( CareerLeaguesData league in list )
			{
				if( league.id == id )
				{
					//賞品の獲得
					if( league.entry_award_items != null )
					{
						// entry_award_items is read as a JSON array of objects, and the first
						// element decides the answer. A null element, or one that fails to convert
						// to AwardItem, returns false; a converted one returns true. An empty
						// array "[]" runs no iterations and falls through to false.
						IList item = (IList)Json.Deserialize( league.entry_award_items );
						if( item != null ) {
							foreach( IDictionary bItem in item )
							{
								if( bItem == null )
									return false;

								AwardItem bonusItems = null;
								if( !JsonHelper.FromJson< AwardItem>( bItem , out bonusItems ) )
								{
									return false;
								}

								if( bonusItems != null )
									return true;
							}
						}
					}
					// Only the first league with a matching id is examined.
					break;
				}
			}
		}

		return false;
	}

	//エリア
	bool isAreaUpdate()
	{
		// Any non-empty area award list means the area result panel is due.
		if( CareerDataManager.Instance.mResultAreaAwards != null && CareerDataManager.Instance.mResultAreaAwards.Count > 0 )
		{
			return true;
		}

		return false;
	}

	//キャリアレイド
	bool isCareerRaid()
	{
		if( CareerDataManager.Instance.IsLeagueRaid() == true )
		{
			return true;
		}

		return false;
	}


	//--------------------------------	
	
	//初期化
	void allInit()
	{

		// Resets both panels each time init runs, before either one is activated.
		eLeagueDropItem.Init();
		eLeagueResultWait.Init();
	}

	//-------------------------------------
	// アニメ用
	//-------------------------------------
	protected override void init() {
		base.init();
		// Both panels and the raid group are hidden and the background shown first, so each branch
		// below activates only what it needs.
		eBackGround.SetActive(true);

		eLeagueDropItem.gameObject.SetActive( false );
		eLeagueResultWait.gameObject.SetActive( false );
		eCareerRaid.SetActive ( false );

		Sound.Play (Sound.BGM.ID_005, true);
		allInit ();

		m_state = State.WAIT;

		//リーグ終了
		if( isLeagueEnd() == true )
		{
			CareerDataManager.Instance.mIsLeagueClear = true;

			//優勝
			if( isChampionship() == true )
			{
				// Fades out instantly and loads the championship controller scene. Update then
				// drives updateChampionship while m_state is CHAMPION_WAIT, and that method fades
				// back in when the championship is done.
				Fader.Instance.FadeStart( Fader.Type.FADE_OUT, 0.0f, false );
				SceneChanger.Instance.SceneLoad( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER );
				m_championshipState = ChampionshipState.START;
				
				m_state = State.CHAMPION_WAIT;
			}
			else
			{
				eLeagueResultWait.gameObject.SetActive( true );
				eLeagueResultWait.StartAnimationLeague();

			}
		}
		//エリア判定
		else if( isAreaUpdate() == true )
		{
			eLeagueResultWait.gameObject.SetActive( true );
			eLeagueResultWait.StartAnimationArea();
		}
		//キャリアレイド
		else if( isCareerRaid() == true ) {
			eLeagueResultWait.gameObject.SetActive( false );
			eLeagueDropItem.gameObject.SetActive( false );
			
			// Same raid entrance setup as the FADE_WAIT case in Update, entered directly without
			// waiting for a fade-out.
			Fader.Instance.FadeStart( Fader.Type.FADE_IN, 0.25f, false );
			eBackGround.SetActive( false );
			eCareerRaid.SetActive( true );
			
			setRaidBossStatus();
			
			m_state = State.RAID_IN_WAIT;
			
			//Animation初期化
			eRaidBossInAnim.enabled = true;
			eRaidBossInAnimCtrl.m_IsFinish = false;
			
			eRaidAnim.enabled = false;
			// "RaidBossIn" is queued on the disabled, hidden telop animator; it is enabled and
			// shown only after the telop delay in Update.
			eRaidAnim.Play( "RaidBossIn" );
			eRaidAnimCtrl.m_IsFinish = false;
			eRaidAnim.gameObject.SetActive( false );
			
			eRaidBossNameAnim.enabled = false;
			eRaidBossNameAnimCtrl.m_IsFinish = false;
			eRaidBossNameAnim.gameObject.SetActive( false );
			
			MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );
			MenuCommon.Instance.SetOnButtonClickReturnCallback( null );
		}



		// Runs after every branch, so this is the menu type init leaves in place.
		MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.HIDE );
	}

	//-------------------------------------
	// 終了アニメ用
	//-------------------------------------
	protected override void exit() {
		base.exit();

		//演出用に非表示にしていたメニューを戻す
		MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER );
	}

	//-----------------------------------
	void Update () {
		switch( m_state ) {
		case State.CHAMPION_WAIT:
			updateChampionship();
			break;

		case State.FADE_WAIT:
			// Reached from the button handlers after they start a 0.25 s fade-out; once the fade
			// ends, the raid group is shown under a fade-in.
			if( Fader.Instance.IsFade() == false ) {
				//フェードイン開始
				eLeagueResultWait.gameObject.SetActive( false );
				eLeagueDropItem.gameObject.SetActive( false );
				
				Fader.Instance.FadeStart( Fader.Type.FADE_IN, 0.25f, false );
				eBackGround.SetActive( false );
				eCareerRaid.SetActive( true );

				m_isRaidSkip = false;

				setRaidBossStatus();

				// When entered from a result button the sequence starts at RAID_IN_WAIT so the
				// full entrance runs, as in init.
				m_state = State.RAID_IN_WAIT;

				//Animation初期化
				eRaidBossInAnim.enabled = true;
				eRaidBossInAnimCtrl.m_IsFinish=false;

				eRaidAnim.enabled = false;
				eRaidAnim.Play( "RaidBossIn" );
				eRaidAnimCtrl.m_IsFinish = false;
				eRaidAnim.gameObject.SetActive( false );

				eRaidBossNameAnim.enabled = false;
				eRaidBossNameAnimCtrl.m_IsFinish=false;
				eRaidBossNameAnim.gameObject.SetActive( false );

				MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );
				MenuCommon.Instance.SetOnButtonClickReturnCallback( null );
			}
			break;

		// Chain: boss-in finishes, then a 5 s delay, then the telop animation, then the boss-name
		// animation, then WAIT with the entry panel and button shown. raidUpdate runs in every
		// step so a touch can jump to the raid scene at any point.
		case State.RAID_IN_WAIT:
			raidUpdate();
			if( eRaidBossInAnimCtrl.m_IsFinish == true ) {
				m_state = State.RAID_TELOP_START_WAIT;
				// m_timer counts down by Time.deltaTime; at 60 fps, for example, about 300 frames
				// pass before the telop starts.
				m_timer = 5.0f;
			}
			break;

		case State.RAID_TELOP_START_WAIT:
			raidUpdate();
			m_timer -= Time.deltaTime;
			if( m_timer <= 0.0f ) {
				m_state = State.RAID_TELOP_WAIT;

				eRaidAnim.enabled = true;
				eRaidAnimCtrl.m_IsFinish = false;
				eRaidAnim.gameObject.SetActive( true );
			}

			break;

		case State.RAID_TELOP_WAIT:
			raidUpdate();
			if( eRaidAnimCtrl.m_IsFinish == true ) {
				m_state = State.RAID_WAIT;

				eRaidBossNameAnim.enabled = true;
				eRaidBossNameAnimCtrl.m_IsFinish =false;
				eRaidBossNameAnim.gameObject.SetActive( true );
			}
			break;

		case State.RAID_WAIT:
			raidUpdate();
			//出現アニメ終了
			if( eRaidBossNameAnimCtrl.m_IsFinish == true ) {
				// Returns to WAIT; because isCareerRaid still holds, WAIT keeps polling touches
				// and the back button.
				m_state = State.WAIT;

				//入場演出ラベルは非表示
				if( eRaidBossIn != null )
					eRaidBossIn.SetActive( false );

				if( eCareerRaidPanel != null )
					eCareerRaidPanel.SetActive( true );
				if( eCareerRaidText != null )
					eCareerRaidText.gameObject.SetActive( true );
				if( eCareerRaidLevelText != null )
					eCareerRaidLevelText.gameObject.SetActive( true );
				if( eCareerRaidEmblem != null )
					eCareerRaidEmblem.SetActive( true );
				if( eCareerRaidButton != null )
					eCareerRaidButton.SetActive( true );
			}
			break;

		case State.WAIT:
			//キャリアレイド
			//戦闘開始ボタンを待つ
			if( isCareerRaid() == true ) {
				raidUpdate();

				// The back button also starts the raid, through the same handler as a touch.
				BackButtonManager.Instance.BackButtonProc( base.gameObject, OnButtonClickCareerRaid );
			}
			break;
		}
	}

	/**
	 * レイド演出スキップ
	 */
	void raidUpdate() {
		// Keeps a later touch from calling SceneChange again after the first one has.
		if( m_isRaidSkip == true )
			return;

		//入力検知
		if( Input.touchCount > 0 )
		{
			//スキップする
			if( Input.GetTouch( 0 ).phase == TouchPhase.Ended )
			{
				OnButtonClickCareerRaid();
			}
		}
	}

	//--------------------------------
	//チャンプオン
	//--------------------------------
	public void OnButtonClickChampionShip()
	{
		// Called from updateChampionship after the championship scene is removed, continuing into
		// the league result animation as the non-champion branch of init does.
		eLeagueResultWait.gameObject.SetActive( true );
		eLeagueResultWait.StartAnimationLeague();

	}

	//--------------------------------
	//リーグ結果
	//--------------------------------
	public void OnButtonClickLeagueResult()
	{
		Sound.PlayDecideSE();

		// Next step after the league result: prize panel, else area result, else raid, else career
		// top. The predicates are re-evaluated here rather than cached from init.
		Pattern pattern = Pattern.CAREER_TOP;
		if( isLeagueDrop() == true )
		{
			pattern = Pattern.LEAGUE_DROP_ITEM;
		}
		else if( isAreaUpdate() == true )
		{
			pattern = Pattern.AREA_RESULT;
		}
		else if( isCareerRaid() == true )
		{
			pattern = Pattern.CAREER_RAID;
		}
		else
		{
			pattern = Pattern.CAREER_TOP;
		}

		switch( pattern )
		{
		case Pattern.LEAGUE_DROP_ITEM:
			eLeagueResultWait.gameObject.SetActive( false );
			eLeagueDropItem.gameObject.SetActive ( true );

			eLeagueDropItem.StartAnimationLeague();

			break;

		case Pattern.AREA_RESULT:
			eLeagueResultWait.gameObject.SetActive( false );
			eLeagueResultWait.gameObject.SetActive( true );
			eLeagueResultWait.StartAnimationArea();
			break;
		case Pattern.CAREER_RAID:
			// No scene change happens here; the fade-out starts and the FADE_WAIT case in Update
			// builds the raid entrance.
			Fader.Instance.FadeStart( Fader.Type.FADE_OUT, 0.25f, false );
			m_state = State.FADE_WAIT;

			break;
		case Pattern.CAREER_TOP:
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.CAREER, true );
			break;
		}

	}
	//--------------------------------
	//リーグ賞品へ
	//--------------------------------
	public void OnButtonClickLeagueDropItem()
	{
		Sound.PlayDecideSE();

		Pattern pattern = Pattern.CAREER_TOP;

		// Same chain as OnButtonClickLeagueResult without the prize check, since this handler
		// leaves the prize panel.
		if( isAreaUpdate() == true )
		{
			pattern = Pattern.AREA_RESULT;
		}
		else if( isCareerRaid() == true )
		{
			pattern = Pattern.CAREER_RAID;
		}
		else
		{
			pattern = Pattern.CAREER_TOP;
		}

		switch ( pattern ) {
		case Pattern.AREA_RESULT:
			eLeagueDropItem.gameObject.SetActive ( false );
			eLeagueResultWait.gameObject.SetActive( true );
			eLeagueResultWait.StartAnimationArea();
			break;
		case Pattern.CAREER_RAID:
			Fader.Instance.FadeStart( Fader.Type.FADE_OUT, 0.25f, false );
			m_state = State.FADE_WAIT;
			break;
		case Pattern.CAREER_TOP:
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.CAREER, true );
			break;

		}
	}

	//--------------------------------
	//エリア結果
	//--------------------------------
	public void OnButtonClickAreaResult()
	{
		Sound.PlayDecideSE();

		eLeagueResultWait.gameObject.SetActive( false );
		// The area result always advances to the area animation of the drop item panel; no
		// predicate is checked.
		eLeagueDropItem.gameObject.SetActive ( true );

		eLeagueDropItem.StartAnimationArea();

	}

	//--------------------------------
	//エリア賞品へ
	//--------------------------------
	public void OnButtonClickAreaDropItem()
	{
		Sound.PlayDecideSE();

		// Players whose v260 tutorial status is below the completion id go to TOP instead of the
		// career or raid flow.
		if (GameStateManager.mUserData.mValue.v260_tutorial_status < TutorialsDataManager.GetIdFromName (TutorialData.Define.V260_TUTORIAL_STATUS_COMPLETE) ) {
			SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
		} else {

			Pattern pattern;
			if( isCareerRaid() == true )
			{
				pattern = Pattern.CAREER_RAID;
			}
			else
			{
				pattern = Pattern.CAREER_TOP;
			}

			SceneChanger sceneChancer = SceneChanger.Instance;
			switch( pattern ) {
			case Pattern.CAREER_RAID:
				Fader.Instance.FadeStart( Fader.Type.FADE_OUT, 0.25f, false );
				m_state = State.FADE_WAIT;
				break;
			case Pattern.CAREER_TOP:
				sceneChancer.SceneChange( SceneChanger.SceneName.CAREER, true );
				break;
			}
		}

	}

	//--------------------------------
	//キャリアレイド
	//--------------------------------
	public void OnButtonClickCareerRaid()
	{
		// Set before the scene change so raidUpdate ignores further touches in the frames before
		// the switch.
		m_isRaidSkip = true;

		Sound.PlayDecideSE();
		SceneChanger.Instance.SceneChange( SceneChanger.SceneName.CAREER_RAID, true );

	}


	//-----------------------------------------------------------
	//レイドデータ設定
	//-----------------------------------------------------------
	void setRaidBossStatus()
	{
		// Switches the BGM to the raid track; both raid entrance paths call this.
		Sound.Play (Sound.BGM.ID_007, true);

		//タイトル
		if( eTitleText != null )
			eTitleText.text = TextDataManager.Change( "MSG_LEGEND_T_APPEARANCE_01" );

		//Skip
		if( e_SkipText != null )
			e_SkipText.text = TextDataManager.Change( "MSG_MATCH_NOW_T_SKIP" );

		//データベースをロード
		if( DataBase.ManagerBase<CareerRaidsDataManager, CareerRaidsData>.Count <= 0)
			DataBase.ManagerBase<CareerRaidsDataManager, CareerRaidsData >.Instance.Load( -1 );

		//レイドデータ
		int raidId = CareerDataManager.Instance.GetLeagueRaidId();
		// The raid catalog is loaded above only when empty. If no raid data exists for this id,
		// nothing below runs and the panels keep their earlier visibility.
		CareerRaidsData raidData = DataBase.ManagerBase<CareerRaidsDataManager, CareerRaidsData >.Get( raidId );

		if( raidData != null )
		{
			//レイドモデルの初期化
			eRaidModel.Init( raidData );

			//演出用のラベル
			if( eRaidBossIn != null )
				eRaidBossIn.SetActive( true );

			//演出終わってから入場表示
			if( eCareerRaidPanel != null )
				eCareerRaidPanel.SetActive( false );
			// The club name is filled into the appearance message template with StringFormatter;
			// the level text gets the career raid level the same way.
			if( eCareerRaidText != null )
			{
				string t = TextDataManager.Change( "MSG_LEGEND_T_APPEARANCE_02" );
				t = StringFormatter.Format( t, raidData.club_name );
				
				eCareerRaidText.text = t;
				eCareerRaidText.gameObject.SetActive( false );
			}
			if( eCareerRaidLevelText != null )
			{
				eCareerRaidLevelText.text = StringFormatter.Format( TextDataManager.Change( "MSG_LEGEND_T_APPEARANCE_03" ), CareerDataManager.Instance.GetCareerRaidLevel().ToString() );
			}
			if( eCareerRaidEmblem != null )
			{
				GameCommonManager.SetEmblemItemImage( eCareerRaidEmblem, raidData.emblem_item_id, true );
			}
			if( eCareerRaidButton != null )
			{
				eCareerRaidButton.SetActive( false );
			}
			
		}

	}
	//---------------------------------------------
	//チャンピオンシップ操作
	//---------------------------------------------
	void updateChampionship() {

		// START repeats across frames: wait for the scene load, activate the scene, find
		// ChampionshipController and call Init, then wait for IsInitEnd before moving to WAIT.
		SceneChanger sceneChancer = SceneChanger.Instance;
		if( sceneChancer == null)
			return;

		switch( m_championshipState ) {
			//---------
		case ChampionshipState.START:
			if( sceneChancer.IsLoaded( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER ) == false ) {
				break;
			}

			if( sceneChancer.IsActive( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER ) == false ) {
				sceneChancer.SceneSetActive( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, true );
			}

			// Once the controller is cached, START holds until IsInitEnd returns true.
			if( m_championshipCtrl != null ) {
				if( m_championshipCtrl.IsInitEnd() == false ) {
					break;
				}
			}
			else {


				GameObject go = null;
				go = sceneChancer.GetScene( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER );
				if( go != null ) {
					//------------------
					//登録地方がスタジアム以外は地方をセット
					CareerLeaguesData leagueData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData >.Get( CareerDataManager.Instance.GetLeagueId() );
					// The league's stadium_type, ranking and name are passed to the controller's
					// Init along with the end callback.
					int stadiumType = leagueData.stadium_type;

					m_championshipCtrl = go.GetComponent<ChampionshipController>();
					if( m_championshipCtrl != null ) {
						m_championshipCtrl.Init( championshipEndCallback,
				                    CareerDataManager.Instance.GetMyRanking(),
				                    ChampionshipController.PART.A,
				                    stadiumType,
				                    CareerDataManager.Instance.GetLeagueName(),
                                    null,
                                    null);
					}
					// Leaving with break keeps START for at least one more frame after Init, so
					// IsInitEnd is checked before WAIT.
					break;
				}
			}


			m_championshipState = ChampionshipState.WAIT;
			break;
			//---------
		case ChampionshipState.WAIT:
			// WAIT ends only when championshipEndCallback sets END.
			break;
			//---------
		case ChampionshipState.END:
			// Set to MAX first so this teardown runs once.
			m_championshipState = ChampionshipState.MAX;

			//不要シーンを消去
			sceneChancer.SceneSetActive( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, false );
			sceneChancer.DeleteScene( SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER );

			m_championshipCtrl = null;

			OnButtonClickChampionShip();

			Fader.Instance.FadeStart( Fader.Type.FADE_IN, 0.25f, false );
			break;
		}
	}

	//---------------------------------------------
	void championshipEndCallback() {
		// Passed to ChampionshipController.Init; setting END makes the next updateChampionship
		// call remove the championship scene and resume the league result.
		m_championshipState = ChampionshipState.END;
	}

}
