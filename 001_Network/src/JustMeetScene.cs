/*
 * Runs a timing minigame in which an assist player crosses a ball and the player presses Shoot to
 * meet it. Pressing Pass in READY picks a course and speed from the static JustMeetDefine tables
 * for the current stage, which init fills from master data. It then sets a countdown that Update
 * uses to move through KICK_START, CENTERING, AFTER and RESULT. The shot is graded by how far
 * through the centering it came. Each round costs a life and adds a score. A fade-wrapped Reset
 * then starts the next round, unless the game is over.
 */
using UnityEngine;
using System.Collections;
using MiniGame;


public class JustMeetScene : SceneBaseInMenuCommon
{
	private MiniGame.MiniGameManager m_minigameManager;

	public Assist eAssist;
	public Kicker eKicker;
	public Ball eBall;

	public Camera eCamera;
	private Animator m_cameraAnim = null;
	/// <summary>
	/// Hidden child camera holding a copy of eCamera's settings, taken on each enable and copied
	/// back onto eCamera when the scene is deactivated.
	/// </summary>
	private Camera m_camera_backup = null;

	[Range(0.3f, 2.5f)]
	public float eTimeScale;

	[Range(1.5f, 5.0f)]
	public float eEndTimeSpan;

	/// <summary>
	/// Countdown reduced by Time.deltaTime every frame. In KICK_START and CENTERING it is the time
	/// left until centering ends; in AFTER it is the time left before the round closes.
	/// </summary>
	private float m_time;
	/// <summary>
	/// Centering duration of the current cross, kept so OnClickStartShot can work out how long the
	/// ball has been travelling.
	/// </summary>
	private float m_centeringtime;

	public int eStadiumId = 1;

	public Material eGoldBallMaterial;
	public Material eBaseMaterial;

	/// <summary>
	/// Drawn anew by IsChanceBall on every Reset; it selects the gold material and the chance rate
	/// passed to the score calculation.
	/// </summary>
	private bool m_isChanceBall = false;

	/// <summary>
	/// Course picked by CourseSetting; its int value indexes Kicker.MOTION_TIME and the second
	/// dimension of DIFFICULT_TBL.
	/// </summary>
	public JustMeetDefine.COURSE mState = JustMeetDefine.COURSE.LOW;

	private enum STATE
	{
		READY = 0,
		KICK_START,
		CENTERING,
		AFTER,
		RESULT,

		ALL
	}
	private STATE m_state;

	/// <summary>
	/// Stage row into COURSE_TBL and DIFFICULT_TBL: starts at 1, rises after each graded shot, is
	/// capped at 4 and returns to 1 in resetAll.
	/// </summary>
	private int m_currentStage = 1;

	/// <summary>
	/// Stays None until a shot is judged; a round that ends still at None is scored as Miss.
	/// </summary>
	private TrainingCommon.TrainingDefine.Grade m_grade = TrainingCommon.TrainingDefine.Grade.None;

	private void Awake()
	{
		InitMiniGameManager();
		
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.JUST_MEET, this);

		// The scene is registered with SceneChanger first and then hidden until it is activated.
		this.ActivateScene(false, false);
	}

	void Start()
	{
		m_minigameManager.SetBtnListener(MiniGame.ButtonManager.Type.PASS, new MiniGame.ButtonManager.OnClickCallback(this.OnClickStartAssist));
		m_minigameManager.SetBtnListener(MiniGame.ButtonManager.Type.SHOOT, new MiniGame.ButtonManager.OnClickCallback(this.OnClickStartShot));
		m_minigameManager.ChangeShowBtn(MiniGame.ButtonManager.Type.PASS);

		TargetRing ring = m_minigameManager.eRing;
		if (ring != null)
		{
			// The ring receives the same TIME_TBL thresholds that OnClickStartShot uses for
			// grading.
			ring.SetChangeInfo(JustMeetDefine.TIME_TBL, JustMeetDefine.TIME_TBL.Length);
		}

		if (eCamera != null)
		{
			m_cameraAnim =  eCamera.gameObject.GetComponent<Animator>();
		}

		eBall.Init(m_cameraAnim);
	}

	void OnEnable()
	{
		if (m_camera_backup == null)
		{
			var obj = new GameObject();
			obj.transform.SetParent(this.gameObject.transform, false);
			obj.name = "CameraBackup";

			m_camera_backup = obj.AddComponent<Camera>();

			obj.SetActive(false);
		}
		// The copy is taken on every enable, so the backup matches the camera's state at that
		// moment.
		m_camera_backup.CopyFrom(eCamera);

		// The stadium id is passed by ref and may be changed; fog and ambient light then use the
		// resulting id.
		StadiumManager.InstantiateStadium(ref eStadiumId);
		
		FogManager.mInstance.SetFogFromStadiumID(eStadiumId);
		AmbientLightManager.mInstance.SetAmbientLightFromStadiumID(eStadiumId);

		// Must run before resetAll, because Reset calls into the manager; the null guard makes the
		// second call after Awake a no-op.
		InitMiniGameManager();

		SetupCharacter();

		resetAll();

		m_minigameManager.Reset();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);

		// 影
		PlaneShadow.changeLight();
		PlaneShadow.setReceiver("Field 1");
		if (eBall != null)
		{
			PlaneShadow.setBallCaster(eBall.transform.name);
		}
		if (eKicker != null)
		{
			PlaneShadow.setCaster(eKicker.gameObject);
		}
		if (eAssist != null)
		{
			PlaneShadow.setCaster(eAssist.gameObject);
		}
	}

	/// <summary>
	/// Picks the kicker and the assist from the current tie-up campaign's advertise data, falling
	/// back to random positions 0–9 of the user's own team.
	/// </summary>
	private void SetupCharacter()
	{
		DailyTrainingAdvertisesData gameData = null;
		int campaignSchduleID = GameConstantDataManager.Get("CAMPAIGN_TYPE_DAILY_TIE_UP_HURDLE").intValue;
		CampaignSchedulesData schduleData = CampaignSchedulesDataManager.GetSchduleData(campaignSchduleID);
		if (schduleData != null)
		{
			if (DailyTrainingAdvertisesDataManager.Count == 0L)
			{
				DailyTrainingAdvertisesDataManager.Instance.Load(-1);
			}
			gameData = DailyTrainingAdvertisesDataManager.GetGameSettingData(schduleData.target_value);
		}

		int kick_footballer_id = 0;
		int assist_footballer_id = 0;
		bool kickFlag = false;
		bool assistFlag = false;
		if (gameData != null)
		{
			kick_footballer_id = gameData.GetFootBallerDataIndex(false);
			assist_footballer_id = gameData.GetFootBallerDataIndex(false, 1);
			// An index of -1 means no footballer was returned for that slot.
			if (kick_footballer_id != -1 && assist_footballer_id != -1)
			{
				//Kick Assistで同じハズレてきたら再抽選(キックが設定値優先)
				if (kick_footballer_id == assist_footballer_id && gameData.IsRandomSetting())
				{
					// With fewer than two non-GK footballers, no distinct assist can be drawn, so
					// the assist falls back to a random own-team position.
					if (gameData.pc_footballers.Count - gameData.gk_count < 2)
					{//フィールドプレイヤーが2人以上いない時用にGKの為に
						assistFlag = true;
						assist_footballer_id = UnityEngine.Random.Range(0, 10);
					}
					else
					{
						// Redraws until the two indices differ; this is reached only when at least
						// two field players exist.
						while (kick_footballer_id == assist_footballer_id)
						{
							assist_footballer_id = gameData.GetFootBallerDataIndex(false, 1);
						}
					}
				}
			}
			else
			{
				if (kick_footballer_id == -1)
				{
					kickFlag = true;
					kick_footballer_id = UnityEngine.Random.Range(0, 10);
				}
				if (assist_footballer_id == -1)
				{
					assistFlag = true;
					assist_footballer_id = UnityEngine.Random.Range(0, 10);
				}
			}
			
			UniformAvatarInfomation kickUniform = null;
			UniformAvatarInfomation assistUniform = null;
			if (!kickFlag)
			{
				kickUniform = new UniformAvatarInfomation();
				AdvertiseDemoDataManager.SettingUniformAvatarInfomation(ref kickUniform, gameData.pc_footballers[kick_footballer_id], PlayerAvatarType.FieldPlayer);
				// The list index is replaced by the footballer's pc_footballer_id only after the
				// uniform has been built from the list entry.
				kick_footballer_id = gameData.pc_footballers[kick_footballer_id].pc_footballer_id;
			}
			if (!assistFlag)
			{
				assistUniform = new UniformAvatarInfomation();
				AdvertiseDemoDataManager.SettingUniformAvatarInfomation(ref assistUniform, gameData.pc_footballers[assist_footballer_id], PlayerAvatarType.FieldPlayer);
				assist_footballer_id = gameData.pc_footballers[assist_footballer_id].pc_footballer_id;
			}

			eAssist.Init(assist_footballer_id, assistUniform, assistFlag);
			eKicker.Init(kick_footballer_id, kickUniform, kickFlag);
			
			if (DailyTrainingAdvertisesDataManager.IsExistInstance)
			{
				DailyTrainingAdvertisesDataManager.Instance.Reset();
			}
		}
		else
		{
			kickFlag = true;
			assistFlag = true;

			// Random.Range with int bounds returns 0–9, and the loop keeps the two positions
			// distinct.
			kick_footballer_id = UnityEngine.Random.Range(0, 10);
			assist_footballer_id = UnityEngine.Random.Range(0, 10);
			while (kick_footballer_id == assist_footballer_id)
			{
				assist_footballer_id = UnityEngine.Random.Range(0, 10);
			}
			eAssist.Init(assist_footballer_id, null, true);
			eKicker.Init(kick_footballer_id, null, true);
		}
	}

	public override void SetActive(bool active)
	{
		this.gameObject.SetActive(active);

		if (active == false)
		{
			if (m_camera_backup != null)
			{
				// Restores the camera settings captured in OnEnable, undoing any changes made by
				// the camera animation.
				eCamera.CopyFrom(m_camera_backup);
			}
			if (m_minigameManager != null)
			{
				m_minigameManager.BackBtnManDeleteRegObj(active);
			}
		}
	}

	public void OnApplicationQuit()
	{
		if (m_camera_backup != null)
		{
			Destroy(m_camera_backup.gameObject);
			m_camera_backup = null;
		}
	}
	
	private void InitMiniGameManager()
	{
		if (m_minigameManager == null)
		{
			// An existing child named MiniGameManager is reused; otherwise the prefab is loaded
			// from Resources and parented under this scene.
			var mg = gameObject.transform.Find("MiniGameManager");
			if (mg == null)
			{
				GameObject mgObj = Instantiate(Resources.Load("Scene/Minigame/MiniGameManager")) as GameObject;
				m_minigameManager = mgObj.GetComponent<MiniGame.MiniGameManager>();
				m_minigameManager.gameObject.transform.SetParent(this.gameObject.transform, false);
			}
			else
			{
				m_minigameManager = mg.gameObject.GetComponent<MiniGame.MiniGameManager>();
			}
			// When the manager triggers a reset it calls resetAll, so the stage goes back to 1.
			m_minigameManager.SetResetCallback(this.resetAll);
		}
	}

	private void InitMasterData()
	{
		// Every table is read from game 1 rows of DailyTrainingGameData; row 4 holds the score for
		// each grade.
		const int GAME_ID = 1;

		DailyTrainingGameData data;

		data = DailyTrainingGameDataManager.GetGameSettingData(GAME_ID, 4);
		JustMeetDefine.SCORE_TBL[(int)TrainingCommon.TrainingDefine.Grade.Miss]	= (int)data.status1;
		JustMeetDefine.SCORE_TBL[(int)TrainingCommon.TrainingDefine.Grade.Good]	= (int)data.status3;
		JustMeetDefine.SCORE_TBL[(int)TrainingCommon.TrainingDefine.Grade.Great]	= (int)data.status4;
		JustMeetDefine.SCORE_TBL[(int)TrainingCommon.TrainingDefine.Grade.Excellent]	= (int)data.status5;

		for (int i = 0; i < 3; i++)
		{
			// Rows 45–47 give course columns 0–2; each row's five percentages fill stages 0–4, so
			// a status of 40 becomes 0.4.
			data = DailyTrainingGameDataManager.GetGameSettingData(GAME_ID, 45 + i);

			for (int j = 0; j < 5; j++)
			{
				JustMeetDefine.COURSE_TBL[j, i] = data.status[j]/100f;
			}
		}

		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 7; k++)
			{
				// Rows 48–68 hold 3 courses × 7 speeds, read in reverse course order: row 48+k
				// fills course 2 and row 62+k fills course 0.
				data = DailyTrainingGameDataManager.GetGameSettingData(GAME_ID, 48 + j * 7 + k);
				
				for (int l = 0; l < 5; l++)
				{
					JustMeetDefine.DIFFICULT_TBL[l, 2-j , k] = data.status[l]/100f;
				}

			}
		}

		// Row 1 holds the chance-ball lottery weights and row 2 holds the score rates for a normal
		// ball and a chance ball.
		data = DailyTrainingGameDataManager.GetGameSettingData(GAME_ID, 1);

		for (int i = 0; i < JustMeetDefine.ChanceBallLottery.Length; i++)
		{
			JustMeetDefine.ChanceBallLottery[i] = data.status[i];
		}

		data = DailyTrainingGameDataManager.GetGameSettingData(GAME_ID, 2);

		for (int i = 0; i < JustMeetDefine.ChanceBallRate.Length; i++)
		{
			JustMeetDefine.ChanceBallRate[i] = data.status[i];
		}
	}
	
	#region SceneBase

	protected override void init()
	{
		base.init();

		if (DailyTrainingGameDataManager.Count == 0L)
		{
			DailyTrainingGameDataManager.Instance.Load(-1);
		}

		InitMasterData();

		// Automatic avatar generation is switched off while this scene runs; exit switches it back
		// on.
		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = false;
	}

	protected override void exit()
	{
		if (DailyTrainingGameDataManager.IsExistInstance)
		{
			DailyTrainingGameDataManager.Instance.Reset();
		}

		// 影
		PlaneShadow.terminate();
		// Planes are collected with inactive children included, so hidden shadow planes are
		// destroyed too.
		PlaneShadow[] planes = this.transform.GetComponentsInChildren<PlaneShadow>(true);
		if (planes != null)
		{
			for (int i = 0; i < planes.Length; i++)
			{
				Destroy(planes[i].gameObject);
			}
		}

		eAssist.Exit();
		eKicker.Exit();
		eBall.ResetBall();
		
		FogManager.mInstance.SetDefault();
		AmbientLightManager.mInstance.SetDefault();

		StadiumManager.SetActive(false);

		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = true;

		base.exit();
	}
	#endregion

	// Update is called once per frame
	void Update()
	{
		m_time -= Time.deltaTime;
		switch (m_state)
		{
			case STATE.READY:
				break;
			case STATE.KICK_START:
				// Starts the kicker when the remaining time reaches that course's motion lead. For
				// example, with a centering time of 2.0 and a lead of 1.0, m_time starts at 3.04
				// and the kicker starts after 2.04 s.
				if (m_time <= Kicker.MOTION_TIME[(int)mState])
				{
					StartKicker();
					m_state = STATE.CENTERING;
				}
				break;
			case STATE.CENTERING:
				if (m_time <= 0.0f)
				{
					// A round that ends without a judged shot becomes Miss; a hit raises the stage
					// instead.
					if (m_grade == TrainingCommon.TrainingDefine.Grade.Miss || m_grade == TrainingCommon.TrainingDefine.Grade.None)
					{
						m_grade = TrainingCommon.TrainingDefine.Grade.Miss;
						m_minigameManager.EndTargetRing();
					}
					else
					{
						Sound.Play(Sound.SE.ID_014);
						++m_currentStage;
						if (m_currentStage >= 5)
						{
							m_currentStage = 4;
						}
					}
					// A life is spent every round, whatever the grade.
					m_minigameManager.AddLife(-1);
					m_minigameManager.StartGradeEffect(m_grade);
					AddScore();
					m_state = STATE.AFTER;
					m_time = eEndTimeSpan;
				}
				break;
			case STATE.AFTER:
				if (m_time < 0.0f)
				{
					m_state = STATE.RESULT;
					if (m_minigameManager.IsGameOver())
					{
						m_minigameManager.FinishCut();
					}
					else
					{
						// GameReset calls Reset, which sets the state back to READY; while the
						// state is RESULT, Update does nothing.
						StartCoroutine(GameReset());
					}
				}
				break;
			case STATE.RESULT:
				break;
		}
	}

	private void AddScore()
	{
		m_minigameManager.CalcDailyTrainingMasterHash();

		// m_grade is never None here, because Update has already turned None into Miss.
		int score_ = JustMeetDefine.SCORE_TBL[(int)m_grade];
		m_minigameManager.ResetCombo();
		int count = m_minigameManager.GetComboCount();
		int bonus = 0;
		// Bonus is zero, and the combo is reset just before it is counted; the rate chosen is
		// element 1 for a chance ball and element 0 otherwise.
		score_ = m_minigameManager.CalcDailyTrainingScore(score_, bonus, count, m_grade, m_isChanceBall, JustMeetDefine.ChanceBallRate[m_isChanceBall ? 1 : 0]);

		m_minigameManager.StartGradePoint(score_);
		m_minigameManager.AddScorePoint(score_);
	}

	public bool IsChanceBall()
	{
		if (JustMeetDefine.ChanceBallLottery == null)
		{
			return false;
		}

		// A weighted draw over 0–99: the weights are added in turn and only a hit in bucket 1
		// counts. For example, with weights {90, 10}, a draw of 95 passes 90 and lands under 100
		// at i = 1, so it returns true. A draw beyond the total returns false.
		int value = Random.Range(0, 100);
		float temp = 0.0f;
		for (int i = 0; i < JustMeetDefine.ChanceBallLottery.Length; i++)
		{
			temp += JustMeetDefine.ChanceBallLottery[i];
			if (value < temp)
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
	private IEnumerator GameReset()
	{
		// When Time.timeScale is 0, nothing happens and the state stays RESULT.
		if (Time.timeScale != 0)
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
			while (Fader.Instance.IsFade())
			{
				yield return null;
			}
			// Reset runs while the screen is fully faded out, so the actors move back out of
			// sight.
			Reset();
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
			while (Fader.Instance.IsFade())
			{
				yield return null;
			}
		}
	}

	public void OnClickStartAssist()
	{
		if (m_state == STATE.READY)
		{
			CourseSetting();
			eAssist.StartAssist();
			m_state = STATE.KICK_START;
			m_centeringtime = eBall.CenteringTime(mState, eTimeScale);
			// Adds a fixed 1.04 s lead-in to the centering time, so the countdown covers the
			// assist's approach as well as the centering itself.
			m_time = 1.04f + m_centeringtime;
			m_minigameManager.ChangeShowBtn(MiniGame.ButtonManager.Type.SHOOT);
		}
	}

	private void CourseSetting()
	{
		// A cumulative draw over COURSE_TBL for the stage. For example, with row {0.5, 0.3, 0.2}
		// and a draw of 0.6, 0.5 is passed and the total reaches 0.8 at i = 1, giving course 1. If
		// the weights sum to less than the draw, the previous course is kept.
		float random = Random.value;
		float temp = 0.0f;
		for (int i = 0; i < 3; i++)
		{
			temp += JustMeetDefine.COURSE_TBL[m_currentStage, i];
			if (random < temp)
			{
				mState = (JustMeetDefine.COURSE)i;
				break;
			}
		}

		random = Random.value;
		temp = 0.0f;
		// Picks one of seven speeds in the same way, using the weights for this stage and course;
		// if nothing is hit, eTimeScale keeps its last value.
		for (int i = 0; i < 7; i++)
		{
			temp += JustMeetDefine.DIFFICULT_TBL[m_currentStage, (int)mState, i];
			if (random < temp)
			{
				eTimeScale = JustMeetDefine.SPEED_TBL[i];
				break;
			}
		}
	}

	public void StartBall()
	{
		if (m_state == STATE.KICK_START || m_state == STATE.CENTERING)
		{
			if (m_cameraAnim)
			{
				// Clears the "start" trigger that Reset sets, so it cannot fire again during this
				// flight.
				m_cameraAnim.ResetTrigger("start");
			}

			Sound.Play(Sound.SE.ID_015);
			eBall.StartBall(mState, eTimeScale);
			// The ring is shown only while no shot has been graded yet.
			if (m_grade == TrainingCommon.TrainingDefine.Grade.None)
			{
				m_minigameManager.StartTargetRing(eBall.gameObject, eTimeScale, eCamera);
			}
		}
	}

	public void StartKicker()
	{
		eKicker.StartKicker(mState);
	}

	public void OnClickStartShot()
	{
		// 連打対策で一旦ブッシュボタンを無効にする.
		m_minigameManager.SetEnableBtn(MiniGame.ButtonManager.Type.SHOOT, false);

		if (eBall.mShoot == false && m_grade == TrainingCommon.TrainingDefine.Grade.None)
		{
			if (m_state == STATE.CENTERING || m_state == STATE.KICK_START)
			{
				// m_time started at 1.04 + m_centeringtime, so this equals the time since Pass
				// minus 1.04. Dividing by the speed ratio rescales it to SPEED_TBL[0]; for
				// example, at twice that speed, 0.6 s counts as 0.3.
				float time = m_centeringtime - m_time;
				float rate = eTimeScale / JustMeetDefine.SPEED_TBL[0];
				time /= rate;
				for (int i = 0; i < 4; i++)
				{
					// The first of four thresholds that the time falls under gives the grade. Past
					// every threshold the grade stays None, and Update later scores the round as
					// Miss.
					if (time < JustMeetDefine.TIME_TBL[i])
					{
						m_grade = JustMeetDefine.GRADE_TBL[i];
						m_minigameManager.EndTargetRing();
						if (m_grade == TrainingCommon.TrainingDefine.Grade.Miss)
						{
							// A Miss returns before mShoot is set.
							return;
						}
						break;
					}
				}
				eBall.mShoot = true;
			}
		}
	}
	
	private void resetAll()
	{
		m_currentStage = 1;
		Reset();
	}

	private void Reset()
	{
		m_state = STATE.READY;
		m_grade = TrainingCommon.TrainingDefine.Grade.None;

		if (m_cameraAnim)
		{
			m_cameraAnim.SetTrigger("start");
		}

		eAssist.ResetAssist();
		eBall.ResetBall();
		eKicker.ResetKicker();
		m_minigameManager.ResetGradeEffect();
		m_minigameManager.ResetGradePoint();
		m_minigameManager.ChangeShowBtn(MiniGame.ButtonManager.Type.PASS);
		m_minigameManager.EndTargetRing();
		m_minigameManager.InitCombo();

		// A new chance-ball draw is made every round, not only when the game starts.
		m_isChanceBall = IsChanceBall();

		changeBallMaterial();
	}

	void changeBallMaterial()
	{
		// Only the first Renderer found under the ball is recoloured.
		Renderer render = eBall.gameObject.GetComponentInChildren<Renderer>();
		if (render == null)
		{
			return;
		}

		// The gold material is used only if it is assigned; otherwise the base material is used.
		if (m_isChanceBall && eGoldBallMaterial != null)
		{
			render.material = eGoldBallMaterial;
		}
		else
		{
			render.material = eBaseMaterial;
		}
	}

}
