/*
 * Runs a chase minigame through a STATE machine stepped by Update: each play draws a game
 * condition and a gauge, the shoot button stops the gauge to score and drain the opponent's
 * stamina, and the play ends either when stamina runs out (a win) or when the runner reaches the
 * dead line (unless eNoShootFlag is set). At the dead line it is a slide win if stamina is at or
 * below eClearStamina, and a shot and a loss otherwise. The MiniGameManager child holds the shared
 * score, combo, life, stamina and gauge state, and its reset callback restarts the session through
 * PlayReset. Animation is sent by name to every scene Animator at once, and slide and clear
 * triggers wait until the chase animations are playing. Between plays a fade coroutine resets the
 * field, and the level moves by two after each result.
 */
using System.Collections;
using UnityEngine;

///
/// デイリートレーニング ハードチェイサー
/// 
public class HardChaserScene : SceneBaseInMenuCommon
{
	/// 移動用アニメーター
	public Animator eMove;
	/// カメラ用アニメーター
	public Animator eCamera;
	/// ボール用アニメーター
	public Animator eBallRoot;
	/// アタッカー
	public Animator eAttacker;
	/// ディフェンダー
	public Animator eDefender;
	/// キーパー移動
	public Animator eKeeperMove;
	/// キーパー
	public Animator eKeeper;
	/// 走行位置参照用
	public GameObject eRunning;
	/// デッドライン
	public GameObject eDeadLine;
	/// スタジアムID
	public int eStadiumId;
	/// モデルルート
	public GameObject eModelRoot;
	/// チャンスボール用マテリアル
	public Material eGoldBallMaterial;
	/// <summary>
	/// Ball renderer's material, captured once on the first enable; changeBallMaterial puts it back
	/// whenever the play is not a chance ball.
	/// </summary>
	private Material m_baseMaterial;
	/// <summary>
	/// Drawn by IsChanceBall in every Reset; it selects the gold material and the second
	/// ChanceBallRate entry when scoring.
	/// </summary>
	private bool m_isChanceBall;
	/// ボタン押下結果
	public int eButtonResult;
	/// ゲーム結果 0:失敗 1:成功
	public int eGameResult;
	/// クリアに必要なスタミナ
	public int eClearStamina;
	/// チャンスボール強制フラグ
	public bool eChanceBallFlag;
	/// <summary>
	/// Seconds spent in GAME_WAIT after a press before the next gauge lottery or the stamina-out
	/// clear.
	/// </summary>
	[Range(0.1f, 2f)]
	public float eButtonTimeSpan;
	/// <summary>
	/// Added to the leftover m_wait_time when leaving GAME_CLEAR or GAME_MISS, giving the delay
	/// before GAME_NEXT takes a life.
	/// </summary>
	[Range(1.5f, 5f)]
	public float eEndTimeSpan;
	/// <summary>
	/// World x of eRunning at which proc_game_hold decides the play by stamina.
	/// </summary>
	[Range(50f, 60f)]
	public float eDeadLinePos;
	/// <summary>
	/// A press only plays the press animation while eRunning's world x is still below this.
	/// </summary>
	[Range(50f, 60f)]
	public float ePressLinePos;
	/// シュートしないフラグ
	public bool eNoShootFlag;

	/// <summary>
	/// Grade of the latest press or outcome, replayed by StartGradeEffect once the clear or miss
	/// timer runs out.
	/// </summary>
	private TrainingCommon.TrainingDefine.Grade m_grade;
	/// <summary>
	/// Guards the one-shot sound in proc_game_clear and proc_game_miss; proc_game clears it at the
	/// start of each play.
	/// </summary>
	private bool m_is_shot_se;
	/// <summary>
	/// Set by AnimUpdate once a slide or clear trigger fires; from then on eMove is held at
	/// m_clearPosition until AnimAllReset clears it.
	/// </summary>
	private bool m_clearFlag;
	private Vector3 m_clearPosition;
	/// <summary>
	/// Slide or clear animation waiting for AnimStartPressCheck to pass; NONE when nothing is
	/// queued.
	/// </summary>
	private AnimState m_reserveAnimState;
	private MiniGame.MiniGameManager m_minigameManager;
	private STATE m_state;
	/// <summary>
	/// Counts down in Update before the state handler runs; the wait, clear, miss and next states
	/// act once it is zero or below.
	/// </summary>
	private float m_timer;
	/// <summary>
	/// Remainder of a two-second window after the outcome timer, added to eEndTimeSpan: timer 1.7
	/// leaves 0.3 and timer 1.2 leaves 0.8, so the outcome-to-next delay is eEndTimeSpan + 2 in
	/// both cases.
	/// </summary>
	private float m_wait_time;
	private GameObject m_BallObj;
	/// <summary>
	/// Last value passed to SetActive, so the team players are shown again only on an
	/// active-to-inactive change.
	/// </summary>
	private bool m_setActiveFlag;

	/// ゲームレベル
	public int eGameLevel = 1;
	/// <summary>
	/// Carried from one lottery to the next within a play, as the column block of ConditionChanger
	/// and the row of both gauge tables; Reset returns it to NORMAL.
	/// </summary>
	private GameCondition m_gameCondition = GameCondition.NORMAL;

	/// 状況変化テーブル
	private int[][] ConditionChanger = new int[][]
	{
		new int[] { 100, 0, 0, 100, 0, 0, 100, 0, 0 },
		new int[] { 75, 25, 0, 100, 0, 0, 100, 0, 0 },
		new int[] { 50, 50, 0, 90, 0, 10, 100, 0, 0 },
		new int[] { 25, 75, 0, 80, 0, 20, 100, 0, 0 },
		new int[] { 100, 0, 0, 100, 0, 0, 50, 50, 0 },
		new int[] { 75, 25, 0, 70, 30, 0, 25, 70, 5 },
		new int[] { 50, 50, 0, 50, 40, 10, 20, 70, 10 },
		new int[] { 25, 75, 0, 30, 40, 30, 35, 35, 30 },
		new int[] { 50, 50, 0, 20, 80, 0, 20, 60, 20 },
		new int[] { 40, 60, 0, 15, 70, 15, 15, 45, 40 },
		new int[] { 30, 60, 10, 10, 60, 30, 10, 30, 60 },
		new int[] { 20, 70, 10, 5, 50, 45, 5, 15, 80 },
		new int[] { 30, 50, 20, 15, 75, 10, 15, 25, 60 },
		new int[] { 20, 60, 20, 10, 50, 40, 10, 20, 70 },
		new int[] { 10, 70, 20, 5, 25, 70, 5, 15, 80 },
		new int[] { 0, 80, 20, 0, 0, 100, 0, 10, 90 },
		new int[] { 0, 50, 50, 10, 70, 20, 0, 70, 30 },
		new int[] { 0, 50, 50, 0, 50, 50, 0, 25, 75 },
		new int[] { 0, 50, 50, 0, 25, 75, 0, 0, 100 },
		new int[] { 0, 50, 50, 0, 0, 100, 0, 0, 100 },
	};
	/// ゲージ移動時間
	private readonly float[] GaugeMoveTime = new float[] { 1.8f, 1.7f, 1.4f, 1.2f, 1f };
	/// ゲージ移動時間抽選テーブル
	private int[][] GaugeMoveTimeLottery = new int[][]
	{
		new int[] { 50, 25, 20, 5, 0 },
		new int[] { 5, 20, 50, 20, 5 },
		new int[] { 0, 5, 15, 50, 30 },
	};
	/// ゲージタイプ抽選テーブル
	private int[][] GaugeTypeLottery = new int[][]
	{
		new int[] { 20, 20, 20, 20, 6, 6, 2, 2, 2, 2 },
		new int[] { 2, 2, 6, 20, 20, 20, 20, 6, 2, 2 },
		new int[] { 5, 5, 5, 5, 10, 10, 10, 10, 20, 20 },
	};
	/// チャンスボール抽選テーブル
	private int[] ChanceBallLottery = new int[] { 90, 10 };
	/// チャンスボール倍率
	private int[] ChanceBallRate = new int[] { 1, 2 };
	/// スタミナダメージ
	private readonly int[] staminaDamage = new int[] { 0, 2, 4, 6 };
	/// 評価別スコア
	private int[] gamescore = new int[] { 0, 1, 5, 10 };
	/// コンボ別スコア
	private int[] comboscore = new int[]
	{
		0, 1, 2, 4, 6, 8, 10, 12, 15, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
		20, 20, 20, 20, 20, 20, 20, 20, 20, 20,
	};

	/// アニメーション名
	private static string[] animName = new string[] { "dummy", "Start", "Chase", "Press", "Sliding", "Clear", "Shot", "Save" };

	private void Awake()
	{
		// InitMiniGameManager is null-guarded, so calling it again from OnEnable reuses the same
		// instance.
		InitMiniGameManager();
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.HARD_CHASER, this);
		ActivateScene(false, false);
	}

	public void Start()
	{
	}

	/// <summary>
	/// Prepares a fresh session on every enable: stadium, lighting, players, ball and shadows, then
	/// Reset, ending in INIT so the next Update runs PlayReset.
	/// </summary>
	private void OnEnable()
	{
		InitMiniGameManager();
		if (m_minigameManager != null)
		{
			m_minigameManager.SetMenuType(MiniGameDefine.GameType.TYPE_CHASER, true);
		}
		m_clearFlag = false;
		Vector3 zero = new Vector3(0f, 0f, 0f);
		m_clearPosition = zero;
		eMove.transform.position = zero;

		// Passed by ref, so the fog and light lookups use whatever stadium id the call leaves in
		// eStadiumId.
		StadiumManager.InstantiateStadium(ref eStadiumId);
		FogManager.mInstance.SetFogFromStadiumID(eStadiumId);
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(eStadiumId);

		if (m_minigameManager != null)
		{
			m_minigameManager.Reset();
			// The shoot button drives OnClickPressButton, which only reacts in GAME_HOLD.
			m_minigameManager.SetBtnListener(MiniGame.ButtonManager.Type.SHOOT, new MiniGame.ButtonManager.OnClickCallback(OnClickPressButton));
			m_minigameManager.ChangeShowBtn(MiniGame.ButtonManager.Type.SHOOT);
		}
		SetupCharacter();

		if (m_BallObj == null)
		{
			// The ball must be a direct child of eBallRoot named Ball; both it and the base
			// material are looked up once and kept across enables.
			m_BallObj = eBallRoot.transform.Find("Ball").gameObject;
		}
		if (m_baseMaterial == null)
		{
			Renderer ballRenderer = m_BallObj.gameObject.GetComponent<Renderer>();
			// Renderer.material gives this renderer's own material instance; it is kept so the
			// normal look can be restored after a gold ball.
			m_baseMaterial = ballRenderer.material;
		}

		// 影設定
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("Field 1");
		if (m_BallObj != null)
		{
			// The ball's shadow caster is named by the ball's parent object.
			PlaneShadow.setBallCaster(m_BallObj.transform.parent.name);
		}
		if (eAttacker != null)
		{
			PlaneShadow.setCaster(eAttacker.gameObject);
		}
		if (eKeeper != null)
		{
			PlaneShadow.setCaster(eKeeper.gameObject);
		}
		if (eDefender != null)
		{
			PlaneShadow.setCaster(eDefender.gameObject);
		}

		// Reset has to follow the ball lookup, since changeBallMaterial reads m_BallObj.
		Reset();
		TeamManager.HidePlayers();
		// INIT makes the next Update call proc_init, which runs the full PlayReset.
		m_state = STATE.INIT;
	}

	/// <summary>
	/// Players hidden in OnEnable are shown again only on a true active-to-inactive change; the
	/// manager's back-button registration is dropped on every deactivate.
	/// </summary>
	public override void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		if (!active)
		{
			if (m_setActiveFlag != active)
			{
				TeamManager.ShowPlayers();
			}
			if (m_minigameManager != null)
			{
				m_minigameManager.BackBtnManDeleteRegObj(active);
			}
		}
		m_setActiveFlag = active;
	}

	//------------------------------------------------------------------------
	/// 初期化関数。
	/// 
	protected override void init()
	{
		base.init();
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
		// The daily training table is loaded only when empty, so re-entering the scene reuses the
		// rows already loaded.
		if (DailyTrainingGameDataManager.Count == 0L)
		{
			DailyTrainingGameDataManager.Instance.Load(-1);
		}
		InitMasterData();
		// Avatar generation stays off while this scene runs; exit turns it back on.
		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = false;
	}

	/// マスターデータから設定値を読み込む
	private void InitMasterData()
	{
		// Replaces the initial values of the scoring and lottery tables with setting rows looked
		// up by id; staminaDamage and GaugeMoveTime keep their initializers.
		int gameType = GameConstantDataManager.Get("DAILY_TRAINING_TYPE_HARD_CHASER").intValue;
		DailyTrainingGameData data = DailyTrainingGameDataManager.GetGameSettingData(gameType, 4);
		// Id 4 fills the four grade scores from status1, status3, status4 and status5; status2 is
		// not read.
		gamescore[0] = data.status1;
		gamescore[1] = data.status3;
		gamescore[2] = data.status4;
		gamescore[3] = data.status5;

		// Ids 5 to 14 fill comboscore ten entries each from status[0..9], covering all 100 combo
		// steps.
		for (int row = 0; row < 10; row++)
		{
			data = DailyTrainingGameDataManager.GetGameSettingData(gameType, 5 + row);
			int offset = row * 10;
			for (int col = 0; col < 10; col++)
			{
				comboscore[offset + col] = data.status[col];
			}
		}

		// Level L and column c use id 72 + 9L + c, and its five status fields fill rows L, L+4,
		// L+8, L+12 and L+16; for example id 94 (L 2, c 4) sets column 4 of rows 2, 6, 10, 14 and
		// 18.
		for (int level = 0; level < 4; level++)
		{
			int baseId = 72 + level * 9;
			for (int col = 0; col < 9; col++)
			{
				data = DailyTrainingGameDataManager.GetGameSettingData(gameType, baseId + col);
				ConditionChanger[level][col] = data.status1;
				ConditionChanger[level + 4][col] = data.status2;
				ConditionChanger[level + 8][col] = data.status3;
				ConditionChanger[level + 12][col] = data.status4;
				ConditionChanger[level + 16][col] = data.status5;
			}
		}

		// For each condition, ids 108 to 110 give the five move-time weights and ids 111 to 113
		// the ten gauge-type weights.
		for (int condition = 0; condition < 3; condition++)
		{
			data = DailyTrainingGameDataManager.GetGameSettingData(gameType, 108 + condition);
			GaugeMoveTimeLottery[condition][0] = data.status1;
			GaugeMoveTimeLottery[condition][1] = data.status2;
			GaugeMoveTimeLottery[condition][2] = data.status3;
			GaugeMoveTimeLottery[condition][3] = data.status4;
			GaugeMoveTimeLottery[condition][4] = data.status5;

			data = DailyTrainingGameDataManager.GetGameSettingData(gameType, 111 + condition);
			GaugeTypeLottery[condition][0] = data.status1;
			GaugeTypeLottery[condition][1] = data.status2;
			GaugeTypeLottery[condition][2] = data.status3;
			GaugeTypeLottery[condition][3] = data.status4;
			GaugeTypeLottery[condition][4] = data.status5;
			GaugeTypeLottery[condition][5] = data.status6;
			GaugeTypeLottery[condition][6] = data.status7;
			GaugeTypeLottery[condition][7] = data.status8;
			GaugeTypeLottery[condition][8] = data.status9;
			GaugeTypeLottery[condition][9] = data.status10;
		}

		// Id 1 gives the normal and chance weights, id 2 the score multiplier for each.
		data = DailyTrainingGameDataManager.GetGameSettingData(gameType, 1);
		ChanceBallLottery[0] = data.status1;
		ChanceBallLottery[1] = data.status2;
		data = DailyTrainingGameDataManager.GetGameSettingData(gameType, 2);
		ChanceBallRate[0] = data.status1;
		ChanceBallRate[1] = data.status2;
	}

	/// ミニゲームマネージャーを準備する
	private void InitMiniGameManager()
	{
		// Reuses a MiniGameManager child if present, otherwise instantiates the prefab under this
		// object; either way PlayReset becomes its reset callback.
		if (m_minigameManager == null)
		{
			Transform child = base.gameObject.transform.Find("MiniGameManager");
			if (child == null)
			{
				GameObject obj = Object.Instantiate(Resources.Load("Scene/Minigame/MiniGameManager")) as GameObject;
				m_minigameManager = obj.GetComponent<MiniGame.MiniGameManager>();
				m_minigameManager.gameObject.transform.SetParent(base.gameObject.transform, false);
			}
			else
			{
				m_minigameManager = child.gameObject.GetComponent<MiniGame.MiniGameManager>();
			}
			m_minigameManager.SetResetCallback(new MiniGame.MiniGameManager.OnResetCallback(PlayReset));
		}
	}

	/// キャラクターを設定する
	private void SetupCharacter()
	{
		DailyTrainingAdvertisesData advertise = null;
		// With a running campaign schedule, its advertise settings pick the three players;
		// otherwise defender and attacker get two different random ids from 0 to 9 and the keeper
		// gets id 0, all marked random.
		int campaignType = GameConstantDataManager.Get("CAMPAIGN_TYPE_DAILY_TIE_UP_HURDLE").intValue;
		CampaignSchedulesData schedule = CampaignSchedulesDataManager.GetSchduleData(campaignType);
		if (schedule != null)
		{
			if (DailyTrainingAdvertisesDataManager.Count == 0L)
			{
				DailyTrainingAdvertisesDataManager.Instance.Load(-1);
			}
			advertise = DailyTrainingAdvertisesDataManager.GetGameSettingData(schedule.target_value);
		}

		int defenderId = 0;
		int attackerId = 0;
		int keeperId = 0;
		bool defenderRandom = false;
		bool attackerRandom = false;
		bool keeperRandom = false;

		if (advertise != null)
		{
			defenderId = advertise.GetFootBallerDataIndex(false, 0);
			attackerId = advertise.GetFootBallerDataIndex(false, 1);
			// The keeper comes from goal-keeper slot 0 under random setting, otherwise from slot
			// 2.
			if (advertise.IsRandomSetting())
			{
				keeperId = advertise.GetFootBallerDataIndex(true, 0);
			}
			else
			{
				keeperId = advertise.GetFootBallerDataIndex(true, 2);
			}

			// An index of -1 means no fixed player: a field player gets a random id from 0 to 9,
			// and the keeper gets id 0.
			if (defenderId == -1)
			{
				defenderRandom = true;
				defenderId = Random.Range(0, 10);
			}
			if (attackerId == -1)
			{
				attackerRandom = true;
				attackerId = Random.Range(0, 10);
			}
			if (keeperId == -1)
			{
				keeperRandom = true;
				keeperId = 0;
			}

			UniformAvatarInfomation defenderInfo = null;
			UniformAvatarInfomation attackerInfo = null;
			UniformAvatarInfomation keeperInfo = null;
			// For a fixed player, avatar info is built from the advertise footballer at that
			// index, then the index is swapped for that footballer's id before Init.
			if (!defenderRandom)
			{
				defenderInfo = new UniformAvatarInfomation();
				AdvertiseDemoDataManager.SettingUniformAvatarInfomation(ref defenderInfo, advertise.pc_footballers[defenderId], PlayerAvatarType.FieldPlayer);
				defenderId = advertise.pc_footballers[defenderId].pc_footballer_id;
			}
			if (!attackerRandom)
			{
				attackerInfo = new UniformAvatarInfomation();
				AdvertiseDemoDataManager.SettingUniformAvatarInfomation(ref attackerInfo, advertise.pc_footballers[attackerId], PlayerAvatarType.FieldPlayer);
				attackerId = advertise.pc_footballers[attackerId].pc_footballer_id;
			}
			if (!keeperRandom)
			{
				keeperInfo = new UniformAvatarInfomation();
				AdvertiseDemoDataManager.SettingUniformAvatarInfomation(ref keeperInfo, advertise.pc_footballers[keeperId], PlayerAvatarType.GoalKeeper);
				keeperId = advertise.pc_footballers[keeperId].pc_footballer_id;
			}

			eDefender.gameObject.GetComponent<HardChaserPlayer>().Init(defenderId, defenderInfo, defenderRandom);
			eAttacker.gameObject.GetComponent<HardChaserPlayer>().Init(attackerId, attackerInfo, attackerRandom);
			eKeeper.gameObject.GetComponent<HardChaserPlayer>().Init(keeperId, keeperInfo, keeperRandom);

			// Advertise data is cleared once the players are set up.
			if (DailyTrainingAdvertisesDataManager.IsExistInstance)
			{
				DailyTrainingAdvertisesDataManager.Instance.Reset();
			}
		}
		else
		{
			defenderId = Random.Range(0, 10);
			attackerId = Random.Range(0, 10);
			// Random.Range(int, int) excludes 10; the loop redraws the attacker until it differs
			// from the defender.
			while (defenderId == attackerId)
			{
				attackerId = Random.Range(0, 10);
			}
			keeperId = 0;
			eDefender.gameObject.GetComponent<HardChaserPlayer>().Init(defenderId, null, true);
			eAttacker.gameObject.GetComponent<HardChaserPlayer>().Init(attackerId, null, true);
			eKeeper.gameObject.GetComponent<HardChaserPlayer>().Init(keeperId, null, true);
		}
	}

	/// プレイ全体のリセット
	private void PlayReset()
	{
		// Starts a whole session: two lives, a cleared combo and grade point, a hidden stamina bar
		// and a reset gauge, level 1 and a failed result, then a per-play Reset.
		if (m_minigameManager != null)
		{
			m_minigameManager.SetLife(2);
			m_minigameManager.InitCombo();
			m_minigameManager.ResetGradePoint();
			m_minigameManager.DispHardChaserStamina(false);
			m_minigameManager.ResetHardChaserGauge();
		}
		eGameLevel = 1;
		eGameResult = 0;
		Reset();
	}

	/// 1プレイ毎のリセット
	private void Reset()
	{
		// IDLE state, NORMAL condition and button result 0, so the first lottery of a play uses
		// the zero-result row.
		m_state = STATE.IDLE;
		m_gameCondition = GameCondition.NORMAL;
		eButtonResult = 0;
		if (m_minigameManager != null)
		{
			m_minigameManager.ResetGradeEffect();
		}
		AnimAllReset();
		eDefender.gameObject.GetComponent<HardChaserPlayer>().PositionReset();
		eAttacker.gameObject.GetComponent<HardChaserPlayer>().PositionReset();
		eKeeper.gameObject.GetComponent<HardChaserPlayer>().PositionReset();
		// A new chance-ball draw every play, applied to the ball at once.
		m_isChanceBall = IsChanceBall();
		changeBallMaterial();
	}

	//------------------------------------------------------------------------
	///  終了関数。
	///  
	protected override void exit()
	{
		// Clears the setting data, restores the default fog and light, hides the stadium and
		// re-enables avatar generation before the base exit.
		if (DailyTrainingGameDataManager.IsExistInstance)
		{
			DailyTrainingGameDataManager.Instance.Reset();
		}
		FogManager.mInstance.SetDefault();
		AmbientLightManager.mInstance.SetDefault();
		StadiumManager.SetActive(false);
		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = true;
		base.exit();
	}

	/// プレスボタン押下時
	public void OnClickPressButton()
	{
		// Only a press during GAME_HOLD counts, so presses while waiting or after the outcome are
		// ignored.
		if (m_state == STATE.GAME_HOLD)
		{
			// The result indexes gamescore and staminaDamage, so it must be 0 to 3; with
			// staminaDamage {0, 2, 4, 6}, result 3 drains 6 stamina, while result 0 drains none
			// and resets the combo.
			eButtonResult = m_minigameManager.StopHardChaserGauge();
			int comboAdd = 0;
			if (eButtonResult > 0)
			{
				comboAdd = 1;
				// The press animation only starts mid-chase and before the press line; score and
				// stamina still apply otherwise.
				if (AnimStartPressCheck())
				{
					if (eRunning.transform.position.x < ePressLinePos)
					{
						AnimPress();
						Sound.Play(Sound.SE.ID_032);
					}
				}
			}
			else
			{
				comboAdd = -1;
			}
			int point = gamescore[eButtonResult];
			AddScorePoint(point, comboAdd, (TrainingCommon.TrainingDefine.Grade)eButtonResult);
			m_minigameManager.SubHardChaserStamina(staminaDamage[eButtonResult]);
			m_grade = (TrainingCommon.TrainingDefine.Grade)eButtonResult;
			m_minigameManager.StartGradeEffect(m_grade);
			// eButtonResult stays set here and picks the ConditionChanger row in the next lottery.
			m_state = STATE.GAME_WAIT;
			m_timer = eButtonTimeSpan;
		}
	}

	private void Update()
	{
		// The timer ticks before the state handler, and AnimUpdate runs after every handler,
		// including the empty end states.
		if (m_timer > 0f)
		{
			m_timer -= Time.deltaTime;
		}
		switch (m_state)
		{
		case STATE.INIT:
			proc_init();
			break;
		case STATE.IDLE:
			proc_idle();
			break;
		case STATE.GAME:
			proc_game();
			break;
		case STATE.GAME_HOLD:
			proc_game_hold();
			break;
		case STATE.GAME_WAIT:
			proc_game_wait();
			break;
		case STATE.GAME_CLEAR:
			proc_game_clear();
			break;
		case STATE.GAME_MISS:
			proc_game_miss();
			break;
		case STATE.GAME_NEXT:
			proc_game_next();
			break;
		case STATE.GAME_END:
			proc_game_end();
			break;
		case STATE.RESULT:
			proc_result();
			break;
		case STATE.END:
			proc_end();
			break;
		}
		AnimUpdate();
	}

	private void proc_init()
	{
		PlayReset();
		m_state = STATE.IDLE;
	}

	private void proc_idle()
	{
		// Waits until the fade and the manager's common start sequence have finished.
		if (m_minigameManager != null && !Fader.Instance.IsFade() && !m_minigameManager.IsCommonStart())
		{
			m_state = STATE.GAME;
		}
	}

	private void proc_game()
	{
		// Runs for a single frame per play: stamina bar shown and refilled, chase animation, first
		// lottery, then GAME_HOLD.
		m_minigameManager.DispHardChaserStamina(true);
		m_minigameManager.ResetHardChaserStamina();
		AnimStartChase();
		m_is_shot_se = false;
		GameLottery();
		m_state = STATE.GAME_HOLD;
	}

	private void proc_game_hold()
	{
		if (!eNoShootFlag)
		{
			// The play is decided here only once the runner reaches the dead line; before that,
			// presses are what advance it.
			if (eRunning.transform.position.x >= eDeadLinePos)
			{
				// Stamina above eClearStamina means the chase failed: shot, Miss, combo reset and
				// eGameResult 0. At or below it, the defender slides, scoring Good with combo +1
				// and eGameResult 1.
				if (m_minigameManager.GetHardChaserStamina() > eClearStamina)
				{
					// 止められずシュートされた
					eGameResult = 0;
					AnimShoot();
					m_grade = TrainingCommon.TrainingDefine.Grade.Miss;
					int comboAdd = -1;
					if ((int)m_grade >= 0 && (int)m_grade <= 3)
					{
						int point = gamescore[(int)m_grade];
						AddScorePoint(point, comboAdd, m_grade);
					}
					m_minigameManager.DispHardChaserStamina(false);
					m_minigameManager.SetFadeHardChaserGauge(false);
					m_timer = 1.7f;
					m_wait_time = 2f - m_timer;
					m_state = STATE.GAME_MISS;
				}
				else
				{
					// スライディングで止めた
					eGameResult = 1;
					AnimSliding();
					m_grade = TrainingCommon.TrainingDefine.Grade.Good;
					int comboAdd = 1;
					if ((int)m_grade >= 0 && (int)m_grade <= 3)
					{
						int point = gamescore[(int)m_grade];
						AddScorePoint(point, comboAdd, m_grade);
					}
					m_minigameManager.DispHardChaserStamina(false);
					m_minigameManager.SetFadeHardChaserGauge(false);
					m_timer = 1.7f;
					m_wait_time = 2f - m_timer;
					m_state = STATE.GAME_CLEAR;
				}
			}
		}
	}

	private void proc_game_wait()
	{
		// After eButtonTimeSpan the grade display is cleared; remaining stamina starts another
		// gauge, while stamina at zero or below wins with Excellent on a 1.2 second timer.
		if (m_timer <= 0f)
		{
			m_minigameManager.ResetGradeEffect();
			m_minigameManager.ResetGradePoint();
			if (m_minigameManager.GetHardChaserStamina() > 0)
			{
				GameLottery();
				m_state = STATE.GAME_HOLD;
			}
			else
			{
				// スタミナを削り切った
				eGameResult = 1;
				// The clear is queued and fires in AnimUpdate once the chase animations are
				// running.
				AnimDefenderClear();
				m_grade = TrainingCommon.TrainingDefine.Grade.Excellent;
				if ((int)m_grade >= 0 && (int)m_grade < 4)
				{
					int comboAdd = 1;
					int point = gamescore[(int)m_grade];
					AddScorePoint(point, comboAdd, m_grade);
				}
				m_minigameManager.DispHardChaserStamina(false);
				m_minigameManager.SetFadeHardChaserGauge(false);
				m_timer = 1.2f;
				m_wait_time = 2f - m_timer;
				m_state = STATE.GAME_CLEAR;
			}
		}
	}

	private void proc_game_clear()
	{
		// Until the timer runs out, the clear sound plays once, the first frame the ball's local z
		// is below -7.7.
		if (m_timer <= 0f)
		{
			m_minigameManager.StartGradeEffect(m_grade);
			m_timer = eEndTimeSpan + m_wait_time;
			m_state = STATE.GAME_NEXT;
		}
		else if (!m_is_shot_se)
		{
			if (eBallRoot.transform.localPosition.z < -7.7f)
			{
				Sound.Play(Sound.SE.ID_015);
				m_is_shot_se = true;
			}
		}
	}

	private void proc_game_miss()
	{
		if (m_timer <= 0f)
		{
			m_minigameManager.StartGradeEffect(m_grade);
			m_timer = eEndTimeSpan + m_wait_time;
			m_state = STATE.GAME_NEXT;
		}
		else if (!m_is_shot_se)
		{
			// The miss sound plays once, the first frame the ball's local z is above -6.1.
			if (eBallRoot.transform.localPosition.z > -6.1f)
			{
				Sound.Play(Sound.SE.ID_014);
				m_is_shot_se = true;
			}
		}
	}

	private void proc_game_next()
	{
		if (m_timer <= 0f)
		{
			// Every play that reaches here costs one life, win or lose, and the level is judged
			// from eGameResult before choosing whether to continue.
			m_minigameManager.AddLife(-1);
			GameLevelJudge();
			// GAME_END does nothing, so the machine stays here until GameReset's Reset sets IDLE,
			// or stays for good after game over.
			m_state = STATE.GAME_END;
			if (m_minigameManager.IsGameOver())
			{
				m_minigameManager.FinishCut();
				// A session that ends with zero score still gets one zero-point Miss entry through
				// AddScorePoint.
				if (m_minigameManager.eHeader.Score == 0)
				{
					AddScorePoint(0, 0, TrainingCommon.TrainingDefine.Grade.Miss);
				}
			}
			else
			{
				base.StartCoroutine(GameReset());
			}
		}
	}

	private void proc_game_end()
	{
	}

	private void proc_result()
	{
	}

	private void proc_end()
	{
	}

	/// フェードを挟んで次のプレイへ
	private IEnumerator GameReset()
	{
		// Waits out any pause (timeScale 0), fades out over 0.25 seconds, resets the play while
		// the screen is dark, then fades back in; proc_idle's IsFade check holds the next play
		// until the fade-in ends.
		while (Time.timeScale == 0f)
		{
			yield return null;
		}
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
		while (Fader.Instance.IsFade())
		{
			yield return null;
		}
		Reset();
		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
		while (Fader.Instance.IsFade())
		{
			yield return null;
		}
	}

	/// スコア加算
	private void AddScorePoint(int point, int combo_add, TrainingCommon.TrainingDefine.Grade grade)
	{
		// Negative combo_add resets the combo, otherwise it is added. The bonus is
		// comboscore[combo - 1] clamped to index 99, so combo 3 reads index 2, combo 250 reads
		// index 99, and a zero combo gives no bonus. The manager then folds base point, bonus,
		// grade and chance-ball rate into the score.
		m_minigameManager.CalcDailyTrainingMasterHash();
		if (combo_add < 0)
		{
			m_minigameManager.ResetCombo();
		}
		else
		{
			m_minigameManager.AddComboCount(combo_add);
		}
		int combo = m_minigameManager.GetComboCount();
		int comboPoint = 0;
		if (combo > 0)
		{
			int index = combo - 1;
			if (index >= comboscore.Length)
			{
				index = comboscore.Length - 1;
			}
			comboPoint = comboscore[index];
		}
		point = m_minigameManager.CalcDailyTrainingScore(point, comboPoint, combo, grade, m_isChanceBall, ChanceBallRate[m_isChanceBall ? 1 : 0], false);
		m_minigameManager.StartGradePoint(point);
		m_minigameManager.AddScorePoint(point);
	}

	/// 結果からゲームレベルを判定
	private void GameLevelJudge()
	{
		// A win adds two and a loss subtracts two, clamped to 1..5: from 1, a win gives 3 and then
		// 5, and a loss at 5 gives 3. Starting from 1, the level therefore only takes 1, 3 or 5.
		bool isWin = eGameResult != 0;
		if (isWin)
		{
			eGameLevel += 2;
			if (eGameLevel >= 5)
			{
				eGameLevel = 5;
			}
		}
		else
		{
			eGameLevel -= 2;
			if (eGameLevel <= 1)
			{
				eGameLevel = 1;
			}
		}
	}

	/// 状況とゲージの抽選
	private void GameLottery()
	{
		// Three weighted draws on a roll of 0 to 99. Each walks the cumulative weights and takes
		// the first bucket whose running sum exceeds the roll, and leading zero weights are
		// skipped.
		int gaugeType = 0;
		float moveTime = 0f;

		// 状況抽選
		int condition = (int)m_gameCondition;
		// For example, level 3, result 2 and condition NORMAL read row 10, columns 3 to 5. If the
		// weights sum to no more than the roll, the condition stays as it was.
		int row = (eGameLevel - 1) * 4 + eButtonResult;
		int column = condition * 3;
		int rand = Random.Range(0, 100);
		int sum = 0;
		for (int i = 0; i < 3; i++)
		{
			sum += ConditionChanger[row][column + i];
			if (sum == 0)
			{
				continue;
			}
			if (rand < sum)
			{
				m_gameCondition = (GameCondition)i;
				break;
			}
		}

		// ゲージタイプ抽選
		condition = (int)m_gameCondition;
		rand = Random.Range(0, 100);
		sum = 0;
		for (int i = 0; i < 10; i++)
		{
			sum += GaugeTypeLottery[condition][i];
			if (sum == 0)
			{
				continue;
			}
			if (rand < sum)
			{
				gaugeType = i;
				break;
			}
		}

		// ゲージ移動時間抽選
		condition = (int)m_gameCondition;
		rand = Random.Range(0, 100);
		sum = 0;
		bool isHit = false;
		for (int i = 0; i < 5; i++)
		{
			sum += GaugeMoveTimeLottery[condition][i];
			if (sum == 0)
			{
				continue;
			}
			if (rand < sum)
			{
				moveTime = GaugeMoveTime[i];
				isHit = true;
				break;
			}
		}
		// An unfilled roll falls back to the first and longest time, 1.8 seconds.
		if (!isHit)
		{
			moveTime = GaugeMoveTime[0];
		}

		// The time is set before StartHardChaserGauge starts the gauge.
		m_minigameManager.SetTimeHardChaserGauge(moveTime);
		m_minigameManager.StartHardChaserGauge(gaugeType);
		m_minigameManager.SetFadeHardChaserGauge(true);
	}

	/// チャンスボール抽選
	private bool IsChanceBall()
	{
		// eChanceBallFlag forces a chance ball. Otherwise only the second bucket gives one; with
		// {90, 10}, rolls 90 to 99 hit.
		if (eChanceBallFlag)
		{
			return true;
		}
		int rand = Random.Range(0, 100);
		float sum = 0f;
		for (int i = 0; i < ChanceBallLottery.Length; i++)
		{
			sum += ChanceBallLottery[i];
			if (rand < sum)
			{
				if (i == 1)
				{
					return true;
				}
				break;
			}
		}
		return false;
	}

	/// ボールのマテリアル切り替え
	private void changeBallMaterial()
	{
		// The ball turns gold only for a chance ball with a gold material assigned; otherwise it
		// gets the captured base material.
		Renderer ballRenderer = m_BallObj.GetComponent<Renderer>();
		if (ballRenderer == null)
		{
			return;
		}
		if (m_isChanceBall && eGoldBallMaterial != null)
		{
			ballRenderer.material = eGoldBallMaterial;
		}
		else
		{
			ballRenderer.material = m_baseMaterial;
		}
	}

	private void AnimAllReset()
	{
		// Clears every named bool, including the dummy slot for NONE, replays START, and releases
		// eMove at the origin with nothing queued.
		for (int i = 0; i < (int)AnimState.MAX; i++)
		{
			SetAnimSceneBool((AnimState)i, false);
		}
		SetAnimScenePlay(AnimState.START);
		m_clearFlag = false;
		Vector3 zero = new Vector3(0f, 0f, 0f);
		m_clearPosition = zero;
		eMove.transform.position = zero;
		m_reserveAnimState = AnimState.NONE;
	}

	private void AnimUpdate()
	{
		// Until a slide or clear fires, m_clearPosition follows eRunning every frame. On the
		// firing frame it keeps that frame's position, and eMove is held there afterwards.
		Vector3 runningPosition = eRunning.transform.localPosition;
		if (!m_clearFlag)
		{
			m_clearPosition = runningPosition;
		}
		else
		{
			eMove.transform.localPosition = m_clearPosition;
		}
		if (m_reserveAnimState != AnimState.NONE && AnimStartPressCheck())
		{
			SetAnimSceneTrigger(m_reserveAnimState);
			if (m_reserveAnimState == AnimState.SLIDING || m_reserveAnimState == AnimState.CLEAR)
			{
				m_clearFlag = true;
			}
			m_reserveAnimState = AnimState.NONE;
		}
	}

	/// チェイス中のアニメーションかを確認
	private bool AnimStartPressCheck()
	{
		// True only when the attacker is in (Chase)Dribble and the defender in (Chase)Run on layer
		// 0, matched by full-path hash.
		AnimatorStateInfo attackerInfo = eAttacker.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo defenderInfo = eDefender.GetCurrentAnimatorStateInfo(0);
		int count = 0;
		int dribbleHash = Animator.StringToHash("Base Layer.(Chase)Dribble");
		int runHash = Animator.StringToHash("Base Layer.(Chase)Run");
		if (attackerInfo.fullPathHash == dribbleHash)
		{
			count++;
		}
		if (defenderInfo.fullPathHash == runHash)
		{
			count++;
		}
		return count == 2;
	}

	private void AnimStartChase()
	{
		SetAnimScenePlay(AnimState.CHASE);
	}

	private void AnimPress()
	{
		SetAnimSceneTrigger(AnimState.PRESS);
	}

	private void AnimSliding()
	{
		m_reserveAnimState = AnimState.SLIDING;
	}

	private void AnimDefenderClear()
	{
		m_reserveAnimState = AnimState.CLEAR;
	}

	private void AnimKeeperSave()
	{
		SetAnimSceneTrigger(AnimState.SAVE);
	}

	private void AnimShoot()
	{
		SetAnimSceneTrigger(AnimState.SHOT);
	}

	/// <summary>
	/// The enum value indexes animName, so their orders must match. The keeper skips CHASE and
	/// PRESS, and for SAVE the field players, move and camera get SHOT's name; the trigger and play
	/// helpers below route the same way.
	/// </summary>
	private void SetAnimSceneBool(AnimState state, bool sw)
	{
		string name = animName[(int)state];
		eBallRoot.SetBool(name, sw);
		eKeeperMove.SetBool(name, sw);
		if (state != AnimState.CHASE && state != AnimState.PRESS)
		{
			eKeeper.SetBool(name, sw);
		}
		if (state == AnimState.SAVE)
		{
			name = animName[(int)AnimState.SHOT];
		}
		eAttacker.SetBool(name, sw);
		eDefender.SetBool(name, sw);
		eMove.SetBool(name, sw);
		eCamera.SetBool(name, sw);
	}

	private void SetAnimSceneTrigger(AnimState state)
	{
		string name = animName[(int)state];
		eBallRoot.SetTrigger(name);
		eKeeperMove.SetTrigger(name);
		if (state != AnimState.CHASE && state != AnimState.PRESS)
		{
			eKeeper.SetTrigger(name);
		}
		if (state == AnimState.SAVE)
		{
			name = animName[(int)AnimState.SHOT];
		}
		eAttacker.SetTrigger(name);
		eDefender.SetTrigger(name);
		eMove.SetTrigger(name);
		eCamera.SetTrigger(name);
	}

	private void SetAnimScenePlay(AnimState state)
	{
		string name = animName[(int)state];
		eBallRoot.Play(name);
		eKeeperMove.Play(name);
		if (state != AnimState.CHASE && state != AnimState.PRESS)
		{
			eKeeper.Play(name);
		}
		if (state == AnimState.SAVE)
		{
			name = animName[(int)AnimState.SHOT];
		}
		eAttacker.Play(name);
		eDefender.Play(name);
		eMove.Play(name);
		eCamera.Play(name);
	}

	/// アニメーション状態
	private enum AnimState
	{
		/// <summary>
		/// Values index animName; MAX bounds the loop in AnimAllReset.
		/// </summary>
		NONE = 0,
		START = 1,
		CHASE = 2,
		PRESS = 3,
		SLIDING = 4,
		CLEAR = 5,
		SHOT = 6,
		SAVE = 7,
		MAX = 8,
	}

	/// ゲーム状況
	private enum GameCondition
	{
		/// <summary>
		/// The value is the ConditionChanger column block (value × 3) and the row of both gauge
		/// tables, and lottery bucket i maps straight to value i.
		/// </summary>
		CHANCE = 0,
		NORMAL = 1,
		DANGER = 2,
	}

	/// 処理状態
	private enum STATE
	{
		/// <summary>
		/// INIT runs once per enable, and GAME runs for one frame per play.
		/// </summary>
		INIT = 0,
		IDLE = 1,
		GAME = 2,
		GAME_HOLD = 3,
		GAME_WAIT = 4,
		GAME_CLEAR = 5,
		GAME_MISS = 6,
		GAME_NEXT = 7,
		GAME_END = 8,
		RESULT = 9,
		END = 10,
	}
}
