/*
 * Runs a timed tap-timing lifting minigame: OnEnable builds the stadium, the player avatar, the
 * ball animators and a LiftingMotionManager, then Update drives a state machine of Wait, Normal or
 * Trick, Failed and Finish. The shared MiniGameManager owns the timer, combo count, score and lift
 * button. OnClickLiftingBtn only records a grade during the input span that the motion manager
 * opens. procPlay judges that grade when the cursor ends: a miss sends the scene to Failed, and a
 * hit scores through addScore and may speed up through levelUp. Trick mode is read from the gauge
 * each frame and switched on its rising and falling edges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// リフティングのシーン.
/// コンポーネントを分割させたいが、どこまでやればいいのか分からなかったので共通部分が多すぎです・・・・。
/// </summary>
public class LiftingScene : SceneBaseInMenuCommon
{

	/// <summary>
	/// Seconds of unscaled time that DelaySoundSE waits after trick mode starts before playing its
	/// sound effect; the inspector range holds it between 0 and 10.
	/// </summary>
	[Range(0,10)]
	public float eDelayClappingHandSE = 2.0f;
	public int eStadiumId;
	public GameObject eModelRoot;
	public Texture eStadiumTexture;
	public Animator ePlayer;
	public Animator eBall;
	public Animator eTargetBall;
	public Animator eTargetBall2;
	public GameObject ePlayerEffect;
	public GameObject eBallEffect;
	public GameObject m_TrickLight;
	public string ePlayerAnimationName;
	public string eBallAnimationName;
	public Animator [] eLightAnim;
	public TrickModeCutIn eTrick;
	public LiftingGauge eGauge;
	public LiftingTarget eTarget;
	public LiftingTapEffect eTapEffect;
	public LiftingDebugParameter eDebug;
	/// <summary>
	/// Playback speed passed to the motion manager. Reset sets it to 0.8, levelUp and procFailed
	/// replace it with the speed for the current level, and the debug paths copy it from eDebug.
	/// </summary>
	[Range(0.01f,20)]
	public float mTimeScale;
	/// <summary>
	/// Multiplier on scores earned in trick mode. CheckCampaign sets it back to 1 and then takes
	/// target_value from a scheduled trick point campaign.
	/// </summary>
	private float mTrickScoreRate = 1.0f;
	private bool m_isChanceBall;
	public Material eGoldBallMaterial;
	private Material m_baseMaterial;
	private bool m_isPreTrickMode;//直前フレームがTrickモードかどうか
	public bool mIsTrickMode;//現在のフレームがTrickモードかどうか
	private bool mTrickGaugeStartMax = false;
	public AdvertisePlayerSetting eSetting;
	/// <summary>
	/// Starts true and is set true after a tap or a miss, so taps are ignored until
	/// IsCursolStartTrigger opens a new input span and clears it.
	/// </summary>
	private bool m_isPushed = true;
	private LiftingMotionManager m_motionManager;
    private TrainingCommon.TrainingDefine.Grade m_default_grade = TrainingCommon.TrainingDefine.Grade.Miss;
	/// <summary>
	/// Grade of the tap in the current span, written by OnClickLiftingBtn and judged in procPlay.
	/// It is put back to Miss after each judgement, so a span with no tap fails.
	/// </summary>
	private TrainingCommon.TrainingDefine.Grade m_grade;
    private TrainingCommon.TrainingDefine.Grade m_currentGrade;
	private bool m_isInputSpan;
    private int m_currentLevel = 1;
	private bool m_requestLevelUp;
    private float m_faild_delay_time = 2; //! 失敗してからリセットまでの遅延時間
	private bool m_isTrickmodeBG = false;
	/// <summary>
	/// Seconds accumulated in the Failed state; procPlay zeroes it when a failure begins.
	/// </summary>
	float m_timer;
	private State m_state;

    public enum State
    {
        Wait,
        Normal,
        Trick,
        Failed,
        Finish,
        /// <summary>
        /// Num counts the states and is not handled by Update.
        /// </summary>
        Num
    }

	//! ミニゲーム.
	MiniGame.MiniGameManager m_minigame_manager = null;
	/// <summary>
	/// Set in init and cleared in exit, so GetMinigameManager returns null whenever no lifting
	/// scene is live.
	/// </summary>
	private static LiftingScene s_instance = null;
    static readonly string[] m_individualCampaignList = {
        "CAMPAIGN_TYPE_INDIVIDUAL_FOOTBALLER_EXP_UP",// 個別キャンペーン 選手経験値アップ
        "CAMPAIGN_TYPE_INDIVIDUAL_TRICK_MAX", // 個別キャンペーン トリックゲージMAX
        "CAMPAIGN_TYPE_INDIVIDUAL_TRICK_POINT_UP", // 個別キャンペーン トリックP枠 ミニゲーム獲得ポイントUP
        "CAMPAIGN_TYPE_INDIVIDUAL_MAX_COST", // 個別キャンペーン 維持費最大値アップ
        "CAMPAIGN_TYPE_INDIVIDUAL_GUILD_POINT_UP", // 個別キャンペーン ギルドポイント獲得数アップ
        "CAMPAIGN_TYPE_INDIVIDUAL_TRAINING_NO_POINT", // 個別キャンペーン 獲得ポイント無し
        "CAMPAIGN_TYPE_INDIVIDUAL_COST_UP", // 個別キャンペーン 獲得維持費アップ
    };
    /// <summary>
    /// Campaign ids resolved from the constant names above; CheckCampaign fills it on first use and
    /// reuses it after that.
    /// </summary>
    int[] m_individual_campaign_type = null;

	//! Trickモード開始トリガー.
	private bool IsTrickStartTrigger
	{
		get
		{
			// True only on the frame trick mode turns on, because Update copies the old value into
			// m_isPreTrickMode before reading the gauge.
			return !m_isPreTrickMode && mIsTrickMode;
		}
	}

	//! Trickモード終了トリガー.
	private bool IsTrickEndTrigger
	{
		get
		{
			return m_isPreTrickMode && !mIsTrickMode;
		}
	}

    //! ミニゲーム取得.
    public static MiniGame.MiniGameManager GetMinigameManager()
	{
		// Unity's bool conversion also treats a destroyed scene object as false.
		if( s_instance )
		{
			return s_instance.m_minigame_manager;
		}
		return null;
	}

    //! キャンペーンチェック
    private void CheckCampaign()
    {
        // Both campaign effects are reset before the schedule scan, so a campaign that has ended
        // stops applying on the next Reset.
        mTrickScoreRate = 1f;
        mTrickGaugeStartMax = false;
        string[] cmp_list = m_individualCampaignList;
        if (m_individual_campaign_type == null && cmp_list != null)
        {
            int cmp_list_size = cmp_list.Length;
            m_individual_campaign_type = new int[cmp_list_size];
            for (int i = 0; i < cmp_list_size; i++)
            {
                m_individual_campaign_type[i] = GameConstantDataManager.Get(cmp_list[i]).intValue;
            }
        }

        // 個別キャンペーン情報からトリックゲージ関連を初期化する
        for (int i=0; i<m_individual_campaign_type.Length; i++)
        {
            // Ids with no schedule data are skipped. If several trick point campaigns match, the
            // last one in list order sets the rate.
            CampaignSchedulesData cmp_sche_dat = CampaignSchedulesDataManager.GetSchduleData(m_individual_campaign_type[i]);
            if (cmp_sche_dat == null)
            {
                continue;
            }
            if (cmp_sche_dat.campaign_type == GameConstantDataManager.Get("CAMPAIGN_TYPE_INDIVIDUAL_TRICK_MAX").intValue)
            {
                mTrickGaugeStartMax = true;
            }
            else if (cmp_sche_dat.campaign_type == GameConstantDataManager.Get("CAMPAIGN_TYPE_INDIVIDUAL_TRICK_POINT_UP").intValue)
            {
                // @master : キャンペーン値は倍率で扱います
                mTrickScoreRate = cmp_sche_dat.target_value;
            }

        }

        if(eGauge != null)
        {
            // The gauge is initialised after the scan so it starts full only when a trick max
            // campaign was found.
            eGauge.Init( mTrickGaugeStartMax );
        }
    }

    //! ロード後動作らしい.
    void Awake()
	{
        // SceneChangerに登録
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LIFTING, this);
		// The scene registers itself with SceneChanger and then stays inactive until it is
		// switched on.
		ActivateScene(false, false);
	}
    protected override void init()
	{
		base.init();
        PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = false;
		// Lets the static GetMinigameManager reach this instance.
		s_instance = this;
	}

    /// <summary>
    /// 所有選手データの取得.
    /// </summary>
    /// <param name="_owned_id">所有選手ID. 負の値の場合はnullを返す</param>
    private OwnedFootballerData GetOwnedFootBallerData( long _owned_id = -1 )
    {
        long own_id = _owned_id;
        // Negative ids, including the default of -1, and ids missing from the owned footballer map
        // both give null.
        if( own_id < 0 )
        {
            return null;
        }

        {
            if (GameStateManager.mOwnedFootballerData.mValue.ContainsKey(own_id))
            {
                return GameStateManager.mOwnedFootballerData.mValue[own_id];
            }
        }

        return null;
    }

    //! 有効時処理.
    void OnEnable()
	{

		//! シーン開始時初期化.
		bool app_start = true;
		// This must run first, because Reset near the end of OnEnable and the lift button wiring
		// both use m_minigame_manager.
		InitMiniGameManager( app_start );

		int player_id = 0;
		int player_preffoot = 0;
		UniformAvatarInfomation ua = new UniformAvatarInfomation();
		{
			bool is_app_start = true;	// スタート時専用処理.
			if(is_app_start)
			{
				// ユーザーのお気に入りからGKの衣装を取得(暫定版です)
				OwnedFootballerData owned = null;
				// With no owned footballer, player_id and preferred foot stay 0 and ua keeps its
				// default contents.
				owned = GetOwnedFootBallerData(GameStateManager.mIndividualTrainingPlayerId);
				if( owned != null )
				{
					player_id = owned.footballer_id;
					PcFootballerData player = PcFootballerDataManager.GetPcFootBaller( player_id );
					player_preffoot = player.preferred_foot;
					bool is_goal = ( player.IsGoalKeeper );

					if( is_goal == true )
					{
						// Goalkeepers take the keeper uniform; the item ids are copied separately
						// after CopyFrom.
						ua.CopyFrom(GameStateManager.mUserData.mValue.keeper_uniform);
						
						ua.shirt_id		= GameStateManager.mUserData.mValue.keeper_uniform_items.shirt_item_id;
						ua.pants_id		= GameStateManager.mUserData.mValue.keeper_uniform_items.pants_item_id;
						ua.socks_id		= GameStateManager.mUserData.mValue.keeper_uniform_items.socks_item_id;
						ua.shoes_id		= GameStateManager.mUserData.mValue.keeper_uniform_items.shoes_item_id;
						ua.gloves_id	= GameStateManager.mUserData.mValue.keeper_uniform_items.gloves_item_id;
					}
                    else
					{
						ua.CopyFrom(GameStateManager.mUserData.mValue.field_uniform);
						
						ua.shirt_id		= GameStateManager.mUserData.mValue.field_uniform_items.shirt_item_id;
						ua.pants_id		= GameStateManager.mUserData.mValue.field_uniform_items.pants_item_id;
						ua.socks_id		= GameStateManager.mUserData.mValue.field_uniform_items.socks_item_id;
						ua.shoes_id		= GameStateManager.mUserData.mValue.field_uniform_items.shoes_item_id;
						ua.gloves_id	= GameStateManager.mUserData.mValue.field_uniform_items.gloves_item_id;
					}
				}
			}
		}

		// eStadiumId is passed by ref, so the fog and ambient calls below use whatever id
		// InstantiateStadium leaves in it.
		StadiumManager.InstantiateStadium(ref eStadiumId);
		foreach (Renderer renderer in StadiumManager.GetStadiumObj().GetComponentsInChildren<Renderer>())
		{
			renderer.material.mainTexture = eStadiumTexture;
		}
		
		FogManager.mInstance.SetFogFromStadiumID(eStadiumId);
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(eStadiumId);

		// The motion manager is created before eTarget.Init and Reset, which hand it on or call
		// StartSetting on it.
		m_motionManager = new LiftingMotionManager();
		m_motionManager.Init(player_preffoot,ePlayer,eBall);
		if(eTarget != null){
			eTarget.Init(m_motionManager);
        }

		// An existing avatar from the training scene is copied when there is one; otherwise a
		// player is built from the footballer id and uniform gathered above.
		PlayerAvatar.AvatarController av =  IndividualTrainingScene.GetAvater();

        if (av != null)
        {
            eSetting.m_Player = PlayerAvatar.AvatarController.CopyAvatar(av.gameObject);
            eSetting.InitPlayerSetting();
        } else
        {
            eSetting.SetPlayer(player_id, ua, true);
        }
        LoadAnimAsset();

		if(ePlayerEffect != null){
			ePlayerEffect.SetActive(false);
		}
		
		if(eBallEffect != null){
			eBallEffect.SetActive(false);
		}

		// The ball's own material is captured only once, so changeBallMaterial can swap back from
		// the gold material later.
		if(m_baseMaterial == null){
			Renderer tmp = eBall.gameObject.GetComponent<Renderer>();
			m_baseMaterial = tmp.material;
		}
		m_grade = m_default_grade;
		m_currentGrade = m_default_grade;

		//! 影表示.
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("Field 1");
		if (eBall != null) PlaneShadow.setBallCaster(eBall.transform.name);
		if (ePlayer != null) PlaneShadow.setCaster(ePlayer.gameObject);

		// The load is started only when no training game data is present yet.
		if(IndividualTrainingGameDataManager.Count == 0)
		{
			IndividualTrainingGameDataManager.Instance.Load();	// @caution : 非同期ロードです.無いと機能しません
		}

        InitMasterData();

		if( m_minigame_manager )
		{
			m_minigame_manager.SetBtnListener( MiniGame.ButtonManager.Type.LIFT, OnClickLiftingBtn );
			m_minigame_manager.ChangeShowBtn( MiniGame.ButtonManager.Type.LIFT );
			m_minigame_manager.Reset();
		}
		// Reset also runs CheckCampaign and picks the first chance ball.
		Reset();

		// @note 設定するPlayerがAvatar1体の想定.
        if(app_start)
		{
			TeamManager.HidePlayers();
		}

        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
        // Update waits in this state until the minigame manager's common start has ended.
        m_state = State.Wait;
		Sound.Play( Sound.BGM.ID_013, true);
	}

	// アニメーションの読み込み
	void LoadAnimAsset(){
		// The player and the ball controllers come from the same bundle path; each is skipped when
		// its name is empty.
		string path = LiftingDefineManager.ASSET_BUNDLE_PATH;
		string name = ePlayerAnimationName;
		if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(name))
		{
			AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(path);
			if(bundle != null){
				RuntimeAnimatorController r_anime = bundle.LoadAsset(name, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
				if(r_anime != null && ePlayer != null){
					ePlayer.runtimeAnimatorController = r_anime;
					ePlayer.Rebind();
				}
			}
		}
		// One ball controller is shared by the main ball and both target balls, and each animator
		// is rebound after assignment.
		name = eBallAnimationName;
		if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(name))
		{
			AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(path);
			if(bundle != null){
				RuntimeAnimatorController r_anime = bundle.LoadAsset(name, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
				if(r_anime != null){
					if(eBall != null)
					{
						eBall.runtimeAnimatorController = r_anime;
						eBall.Rebind();
					}
					if(eTargetBall != null)
					{
						eTargetBall.runtimeAnimatorController = r_anime;
						eTargetBall.Rebind();
					}
					if(eTargetBall2 != null)
					{
						eTargetBall2.runtimeAnimatorController = r_anime;
						eTargetBall2.Rebind();
					}
				}
			}
		}
	}

	//! シーンのアクティブ状態を決める.
	public override void SetActive(bool active)
	{
		// Cleanup runs only on deactivation: it hides the trick light, releases the copied player
		// and shows the team players again.
		gameObject.SetActive(active);
		
		// 非アクティブな場合のみ更新.
		if(!active)
		{
			bool is_app_start = true;	// スタート時専用処理.

			if (m_TrickLight != null)
			{
				m_TrickLight.SetActive(false);
			}

            eSetting.ReleasePlayer();

            if (is_app_start)
			{
				// シーンが消えるときにPlayerをOnにする.
				TeamManager.ShowPlayers();
			}

			if( m_minigame_manager != null )
			{
				m_minigame_manager.BackBtnManDeleteRegObj( active );
			}
		}
	}


	//! ミニゲームマネージャ.
	void InitMiniGameManager( bool _appStart )
	{
		{
			if( m_minigame_manager == null )
			{
				// An existing child named MiniGameManager is reused; otherwise the prefab is
				// instantiated and parented with local transform values kept.
				Transform minigame_manager = base.gameObject.transform.Find( "MiniGameManager" );
				if( minigame_manager == null )
				{
					GameObject res = Instantiate( Resources.Load( "Scene/Minigame/MiniGameManager" ) ) as GameObject;
					MiniGame.MiniGameManager mgm = res.GetComponent<MiniGame.MiniGameManager>();
					m_minigame_manager = mgm;
					m_minigame_manager.gameObject.transform.SetParent( base.gameObject.transform, false );
				}
				else
				{
					m_minigame_manager = minigame_manager.gameObject.GetComponent<MiniGame.MiniGameManager>();
				}
				// Setup runs only while the field is null, so the reset callback and menu type are
				// registered once per scene object.
				m_minigame_manager.SetResetCallback( Reset );
				m_minigame_manager.SetMenuType( MiniGameDefine.GameType.TYPE_LIFT, _appStart );	// ミニゲーム用のメニュータイプにする.kLift
			}
		}
	}

	void InitMasterData(){
		LiftingDefineManager define_mgr = LiftingDefineManager.mInstance;
		define_mgr.InitData();
	}

	//! 終了.
	protected override void exit()
	{
		// Teardown undoes what OnEnable set up: shadows, stadium, fog and ambient light, then
		// re-enables avatar generation.
		if(IndividualTrainingGameDataManager.IsExistInstance)
		{
			IndividualTrainingGameDataManager.Instance.Reset();
		}

		//! 影表示.
		PlaneShadow.terminate();
		PlaneShadow[] planeShadow = transform.GetComponentsInChildren<PlaneShadow>(true);
		if (planeShadow != null)
		{
			for (int i = 0; i < planeShadow.Length; ++i)
			{
				Destroy(planeShadow[i].gameObject);
			}
		}
		
		StadiumManager.DestroyStadium();
		
		FogManager.mInstance.SetDefault();
		
		AmbientLightManager.mInstance.SetDefault();

		// 生成抑止終了.
        PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = true;

		// Cleared before base.exit so GetMinigameManager stops returning this instance.
		s_instance = null;
		base.exit();
	}

	// Update is called once per frame
	void Update ()
	{
		// The motion manager advances before any trigger checks, so the triggers below see this
		// frame's animation state.
		m_motionManager.Update();

		//！Trickモード更新
		m_isPreTrickMode = mIsTrickMode;
		// When eGauge is null, mIsTrickMode keeps its last value and no trick edge ever fires.
		if(eGauge != null)
		{
			mIsTrickMode = eGauge.IsTrickMode();
		}

		switch( m_state )
		{
			case State.Wait:
			// Play begins once the common start is over: motion and timer start, combo resets,
			// taps are enabled, and the state follows the current gauge mode.
			if(!m_minigame_manager.IsCommonStart())
			{
				if(eDebug)
				{
					procDebug();
				}else{
					m_motionManager.StartSetting();
					m_motionManager.RequestNextMotion(mIsTrickMode);
					m_motionManager.StartMotion(mTimeScale);
					m_minigame_manager.TimerStart();
					m_minigame_manager.InitCombo();
					m_isPushed = false;
					if(mIsTrickMode){
						m_state = State.Trick;
					}else{
						m_state = State.Normal;
					}
				}
			}
			break;
			
			case State.Normal:
			procPlay(mIsTrickMode);
			if(IsTrickStartTrigger)
			{
				TrickModeChange(true);
				// procPlay may already have moved the state to Failed or Finish this frame; the
				// check keeps that change.
				if(m_state == State.Normal)
				{
					m_state = State.Trick;
				}
			}
			break;
			
			case State.Trick:
			procPlay(mIsTrickMode);
			if(IsTrickEndTrigger)
			{
				TrickModeChange(false);
				// Same guard as above, so a failure judged on this frame is not overwritten by
				// Normal.
				if(m_state == State.Trick)
				{
					m_state = State.Normal;
				}
			}
			break;
			
			case State.Failed:
			procFailed();
			break;

			case State.Finish:
			procFinish();
			break;
		}
	}

	void procPlay(bool _trick){
		// Game over is checked only outside trick mode, so a running trick mode carries on past
		// the time limit until the gauge ends it.
		if(!_trick)
		{
            // ゲーム時間の終了ならここに来るはず.
            if(m_minigame_manager.IsGameOver())
			{
				m_minigame_manager.FinishCut();
                eGauge.SetGaugeButtonEnable(false);
                m_state = State.Finish;
				return;
			}
		}

		// 動作リクエストに入ったら.
		if(m_motionManager.IsCrossFadeTrigger())
		{
            // At each crossfade point the next motion is chosen and played; the target cursor is
            // placed only when PlayMotion reports success.
            m_motionManager.RequestNextMotion(_trick);
			bool flag = m_motionManager.PlayMotion(mTimeScale);
			if(flag)
			{
				float cursor = m_motionManager.GetCursolShowTime();
				if(eTarget)
				{
                    eTarget.SetTarget(m_motionManager.CurrentAnim, m_motionManager.NextAnim, cursor);
				}
			}
		}

		// The end of the cursor closes the input span and judges the stored grade. The start of
		// the cursor reopens the span for the next tap.
		if(m_motionManager.IsCursolEndTrigger())
		{
			m_isInputSpan = false;
			if(eTarget != null)
			{
				eTarget.Disp(false);
			}
			m_minigame_manager.ResetGradePoint();
			m_minigame_manager.ResetGradeEffect();
            bool check_next = m_motionManager.RequestNextMotion(_trick);
            // A span with no tap keeps the default Miss and fails like a mistimed tap. The failed
            // motion, a zero score point and a combo reset follow.
            if (m_grade == TrainingCommon.TrainingDefine.Grade.Miss || m_grade == TrainingCommon.TrainingDefine.Grade.None)
            {
				m_isPushed = true;
				if(eBallEffect != null)
				{
					eBallEffect.SetActive(false);
				}

				m_motionManager.PlayFailedMotion(check_next);
				// procFailed counts up from here to m_faild_delay_time before returning the scene
				// to Wait.
				m_timer = 0; // 時間でリセットする.
                m_state = State.Failed;
                m_minigame_manager.CalcDailyTrainingMasterHash();
                m_minigame_manager.AddScorePoint( 0 );
                m_minigame_manager.ResetCombo();
			}
			else
			{
				// addScore runs before levelUp because it sets m_requestLevelUp from the new combo
				// count; the new speed then goes into the next hit timing.
				Sound.Play(Sound.SE.ID_016);
				addScore();
					levelUp();
				m_motionManager.SetSpeed(mTimeScale);
				m_motionManager.SetNextHitInfo(mTimeScale, check_next);
				float cursor = m_motionManager.GetCursolShowTime();
				if(eTarget != null)
				{
					eTarget.SetTarget(m_motionManager.CurrentAnim,m_motionManager.NextAnim,cursor);
				}
				if(eBallEffect != null)
				{
					eBallEffect.SetActive(_trick);
				}
			}
			// The grade effect is shown for hits and misses alike, and both grades are then reset
			// for the next span.
			m_minigame_manager.StartGradeEffect(m_grade);
            m_grade = m_default_grade;
			m_currentGrade = m_default_grade;
		}else if(m_motionManager.IsCursolStartTrigger()){
			m_isPushed = false;
			m_isInputSpan = true;
			if(eTarget != null)
			{
				eTarget.Disp(true);
			}
		}
	}

	void procFailed(){
		m_timer += Time.deltaTime;
		// With the default 2 second delay, the scene goes back to Wait once the summed deltaTime
		// reaches 2. Level and speed are read for a combo of 0, and a new chance ball is drawn.
		if(m_timer >= m_faild_delay_time){
            m_state = State.Wait;
            int combo = 0;
			LiftingDefineManager define_mgr = LiftingDefineManager.mInstance;
			m_currentLevel = define_mgr.GetLevel(combo);
			mTimeScale = define_mgr.GetSpeed(m_currentLevel);
			m_isChanceBall = define_mgr.IsChanceBall();
			changeBallMaterial();
		}
		// Gauge edges are still handled while failed, so lights and music follow trick mode, but
		// the state stays Failed.
		if(IsTrickStartTrigger)
		{
			TrickModeChange(true);
		}
		else if(IsTrickEndTrigger)
		{
			TrickModeChange(false);
		}
	}

	void procFinish()
	{
		// Trick visuals and music are switched off once if they were still on at the finish.
		if(m_isTrickmodeBG){
			TrickModeChange(false);
		}
		if(eTarget != null){
			eTarget.Disp(false);
		}
		// Joy is requested at the next crossfade point and only while it is not already playing,
		// so it starts a single time.
		if (m_motionManager.CurrentAnim != Lifting.PlayerAnim.Joy &&
		    m_motionManager.IsCrossFadeTrigger()){
			m_motionManager.SetNextMotion(false,Lifting.PlayerAnim.Joy);
			m_motionManager.PlayMotion(mTimeScale);
		}
	}

	/// <summary>
	/// The gold material is used only when the chance ball flag is set and a gold material is
	/// assigned; otherwise the captured base material is restored.
	/// </summary>
	void changeBallMaterial(){
		Renderer tmp = eBall.gameObject.GetComponent<Renderer>();
		if(tmp == null){
			return;
		}
		if(m_isChanceBall && eGoldBallMaterial != null){
			tmp.material = eGoldBallMaterial;
		}else{
			tmp.material = m_baseMaterial;
		}
	}

	/// <summary>
	/// Every light animator gets the TrickLight flag. The cut-in, player effect and trick music
	/// play only on start, and the end puts the normal music back.
	/// </summary>
	void TrickModeChange(bool _start){
		if(eLightAnim != null){
			foreach(Animator anim in eLightAnim){
				if(anim != null){
					anim.SetBool("TrickLight",_start);
				}
			}
		}
		// フィールドオブジェクトのアンビエントライト色変更.
		if(_start)
		{
			if (m_TrickLight)
			{
				m_TrickLight.SetActive(true);
			}
			if(eTrick != null){
				eTrick.StartCutIn();
			}
			if(ePlayerEffect != null){
				ePlayerEffect.SetActive(true);
			}
			// The delayed sound uses unscaled time, so it does not depend on the game's time
			// scale.
			StartCoroutine(DelaySoundSE());
			Sound.Play(Sound.SE.ID_030);
			Sound.Play(Sound.BGM.ID_014, true);
		}
		else
		{
			if(ePlayerEffect != null){
				ePlayerEffect.SetActive(false);
			}
			Sound.Play(Sound.BGM.ID_013, true);
		}
		// procFinish reads this flag to know whether trick visuals still need turning off.
		m_isTrickmodeBG = _start;
	}

	private IEnumerator DelaySoundSE()
	{
		// The coroutine yields at least one frame, then loops until eDelayClappingHandSE unscaled
		// seconds have passed.
		float start_time = Time.unscaledTime;
		float wait_time = 0.0f;
		while (wait_time < eDelayClappingHandSE)
		{
			yield return false;
			wait_time = Time.unscaledTime - start_time;
		}
		Sound.Play(Sound.SE.ID_025);
	}

	private IEnumerator GameReset()
    {
		// Reset runs while the screen is fully faded out, between a 0.25 second fade out and a
		// 0.25 second fade in.
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
		while(Fader.Instance.IsFade())
		{
			yield return null;
		}
		Reset();
		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
		while(Fader.Instance.IsFade())
		{
			yield return null;
		}
	}

    /// <summary>
    /// Registered as the minigame manager's reset callback and also called from OnEnable and
    /// GameReset; it returns to Wait at the base speed of 0.8.
    /// </summary>
    private void Reset()
    {
		m_state = State.Wait;
		m_grade = m_default_grade;
		m_minigame_manager.ResetGradeEffect();
		if(m_motionManager != null){
			m_motionManager.StartSetting();
		}
		if(eBallEffect != null){
			eBallEffect.SetActive(false);
		}
		if(ePlayerEffect != null){
			ePlayerEffect.SetActive(false);
		}
		CheckCampaign();
		m_minigame_manager.InitCombo();
		m_isChanceBall = LiftingDefineManager.mInstance.IsChanceBall();
		changeBallMaterial();
		mTimeScale = 0.8f;
	}

	void levelUp(){
		// The level change requested by addScore is applied here only once, and the speed is
		// looked up for the level that the current combo gives.
		if(m_requestLevelUp){
			m_requestLevelUp = false;
			int combo = m_minigame_manager.GetComboCount();
			LiftingDefineManager define_mgr = LiftingDefineManager.mInstance;
			m_currentLevel = define_mgr.GetLevel(combo);
			mTimeScale = define_mgr.GetSpeed(m_currentLevel);
		}
	}

	void addScore(){
		if(m_minigame_manager != null){
			int score = 0;
			int combo_num = m_minigame_manager.GetComboCount();
			int grade = (int)m_grade;
			LiftingDefineManager define_mgr = LiftingDefineManager.mInstance;
            m_minigame_manager.CalcDailyTrainingMasterHash();
            // Great scores and fills the gauge, but AddComboCount is called with 0. Excellent adds
            // 1 to the combo and adds a combo bonus, for example a base score plus GetComboScore
            // at the new count. Other grades score 0.
            if ( m_grade == TrainingCommon.TrainingDefine.Grade.Great )
            {
                score = define_mgr.GetScore(m_grade, mIsTrickMode);
				if(eGauge != null){
					eGauge.AddGaugePoint(define_mgr.mGuageAdd[grade]);
				}
                m_minigame_manager.AddComboCount( 0 );
			} else if (m_grade == TrainingCommon.TrainingDefine.Grade.Excellent)
            {
                score = define_mgr.GetScore(m_grade, mIsTrickMode);
                m_minigame_manager.AddComboCount(1);
                combo_num = m_minigame_manager.GetComboCount();
				score += LiftingDefineManager.mInstance.GetComboScore(combo_num, mIsTrickMode);
				if(eGauge != null){
					eGauge.AddGaugePoint(define_mgr.mGuageAdd[grade]);
				}
            }
			// A chance ball multiplies the score by mChanceBallRate[1].
			if(m_isChanceBall){
				score *= LiftingDefineManager.mInstance.mChanceBallRate[1];
			}

			if(mIsTrickMode)
			{
				// The trick rate is applied after the chance ball multiplier and truncated, for
				// example 100 at a rate of 1.5 gives 150.
				score = (int) (score * mTrickScoreRate);
			}

			m_minigame_manager.StartGradePoint(score);
			m_minigame_manager.AddScorePoint(score);
			
			// The level is computed from the combo count after this hit; a difference from
			// m_currentLevel defers the speed change to levelUp.
			int lv = LiftingDefineManager.mInstance.GetLevel(combo_num);
			if(m_currentLevel != lv)
			{
				m_requestLevelUp = true;
			}
		}
	}

	/// <summary>
	/// In debug mode each crossfade point plays the motion chosen in eDebug instead of the normal
	/// request, or the failed motion when Failed is selected.
	/// </summary>
	void procDebug(){
		if(m_motionManager.IsCrossFadeTrigger() && eDebug != null){
			if(eDebug.mNextAnim == Lifting.PlayerAnim.Failed){
				m_motionManager.PlayFailedMotion(false);
				m_motionManager.mCheckNext = false;
				return;
			}
			bool result = eDebug.SetNextMotionDebug();
			Lifting.PlayerAnim next_anim = result ? eDebug.mNextAnim : eDebug.mAnim;
			m_motionManager.SetNextMotion(false,next_anim);
			m_motionManager.mCheckNext = result;
			mTimeScale = eDebug.eTimeScale;
			m_motionManager.PlayMotion(mTimeScale);
		}
	}

	public void OnClickLiftingBtn()
	{
		// A tap counts only if a next motion is expected, the input span is open and no tap has
		// yet been taken in this span.
		if(!m_motionManager.mCheckNext || !m_isInputSpan || m_isPushed){
			return;
		}
		if(eTapEffect != null)
		{
			eTapEffect.StartTapEffect();
		}
		m_isPushed = true;
		// A tap in the best window always gives Excellent. A good window gives Excellent in trick
		// mode and Great otherwise. Any other timing keeps m_currentGrade, which is Miss.
		if(m_motionManager.IsMoverousTiming())
		{
            m_grade = TrainingCommon.TrainingDefine.Grade.Excellent;
		} else if (m_motionManager.IsGoodTiming())
		{
            m_grade = mIsTrickMode == true ? TrainingCommon.TrainingDefine.Grade.Excellent : TrainingCommon.TrainingDefine.Grade.Great;
		} else
		{
			m_grade = m_currentGrade;
		}
	}

	/// <summary>
	/// Starts a debug run: the first motion is set, then the next one, or the same one again when
	/// there is no next, and playback begins at eDebug's time scale.
	/// </summary>
	public void OnClickDebugStart(){
		if(eDebug != null){
			eDebug.InitMotion();
			bool result = eDebug.mNextAnim != Lifting.PlayerAnim.Invalid;
			m_motionManager.mCheckNext = result;
			mTimeScale = eDebug.eTimeScale;
			m_motionManager.SetNextMotion(false,eDebug.mAnim);
			m_motionManager.SetNextMotion(false, result ? eDebug.mNextAnim : eDebug.mAnim);
			m_motionManager.StartMotion(mTimeScale);
		}
	}

}
