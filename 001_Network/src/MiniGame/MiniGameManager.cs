/*
 * Runs the shared flow around each mini game. A per-frame state machine in Update plays the start
 * cut-in and waits for the game to call FinishCut. It then plays the finish cut-in, saves the
 * daily training result to the server and shows the result panel. On continue it asks the server
 * for the next round before calling Reset and the reset callback. Failed start requests branch
 * into a schedule-over dialog or a master version re-check. Most other public methods forward to
 * optional UI widgets, skip any that are absent, and mirror score, combo and game type into the
 * MiniGameRecorder singleton.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Network;


namespace MiniGame
{ 
	public class MiniGameManager : MonoBehaviour
	{
		/// <summary>
		/// Update advances START, FINISH, MESSAGEWAIT, RESULT and CONTINUEWAIT when their condition
		/// is met, and polls SCHEDULE_OVER and the two master check states. GAME is left only
		/// through FinishCut. INVALID and END fall to the default case and do nothing.
		/// </summary>
		private enum State
		{
			INVALID = -1,
			START = 0,
			GAME,
			FINISH,
			MESSAGEWAIT,
			RESULT,
			CONTINUEWAIT,
			SCHEDULE_OVER,
			MASTER_CHECK,
			MASTER_CHECK_WAIT,
			END,
			ALL
		}
		/// <summary>
		/// Update calls this directly from CONTINUEWAIT right after Reset, so SetResetCallback must
		/// have been called before a round can continue.
		/// </summary>
		public delegate void OnResetCallback();
		public Header eHeader;
		public ButtonManager eButton;
		public GradeEffectManage eGrade;
		public GameObject eStart;
		public GameObject eFinish;
		public Result eResult;
		Animator m_startAnim;
		Animator m_finishAnim;
		AnimationControler m_startAnimCtr;
		AnimationControler m_finishAnimCtr;
		public Pause ePause;
		public TargetRing eRing;
		public TouchRing eTouchRing;
		public Combo eCombo;
		public GoalEffectManage eGoal;
		public FlickNotice eFlickNotice;
		public HardChaserGauge eHardChaserGauge;
		public HardChaserStamina eHardChaserStamina;
		public HardChaserLineRender eHardChaserLine;
		public LongFeedGauge eLongFeedGauge;
		public LongFeedTarget eLongFeedTarget;
		
		/// <summary>
		/// Day reference in Japan time, taken in Awake and compared in Reset against the current
		/// time to detect a day change.
		/// </summary>
		DateTime m_date;
		MiniGame.MiniGameManager.State m_state = MiniGame.MiniGameManager.State.INVALID;
		OnResetCallback m_resetCallback;
		/// <summary>
		/// Set by the save callback on every outcome; MESSAGEWAIT waits for it.
		/// </summary>
		bool m_is_result_message = false;
		/// <summary>
		/// Set only when the start request succeeds; CONTINUEWAIT waits for it.
		/// </summary>
		bool m_is_continue_message = false;
		/// <summary>
		/// Raised together with the SCHEDULE_OVER state and cleared only when its dialog is
		/// confirmed.
		/// </summary>
		bool m_is_schedule_over = false;
		/// <summary>
		/// Filled by the master check callback: the first means a successful reply arrived, the
		/// second that master data setup was started from its version list.
		/// </summary>
		bool m_is_master_check = false;
		bool m_is_master_setup = false;
		/// <summary>
		/// Guard that lets FlickHandOut act once until the hand is shown again, disabled or reset.
		/// </summary>
		bool m_is_flick_out = false;

		MiniGameDefine.GameType m_gameType = MiniGameDefine.GameType.INVALID;
		/// <summary>
		/// Static, so one list is shared by every instance; it is read by SetMenuType and by the
		/// start request and its callback.
		/// </summary>
		static List<int> m_campaign_schedule_ids = new List<int>();
		/// <summary>
		/// Product of active campaign multipliers, recomputed in every Reset; 1 means no bonus.
		/// </summary>
		float m_campaign_rate = 1.0f;
		/// <summary>
		/// Indexed by the adjusted evaluation in CalcDailyTrainingScore.
		/// </summary>
		readonly int[] EVALUATION_TBL = {1, 2, 3, 4, 5};
		/// <summary>
		/// Index 0 without a chance ball, 1 with one.
		/// </summary>
		readonly int[] CHANCE_BALL_TBL = {1, 2};

		public void SetResetCallback(OnResetCallback _reset)
		{
			this.m_resetCallback = _reset;
		}
		void Awake()
		{
			this.m_date = GameStateManager.GetTimeZoneTypeTime(GameStateManager.TIME_ZONE_TYPE.JAPAN);
			// m_gameType starts as INVALID, so this call always builds the UI once for the 360
			// type.
			this.SetMenuType(MiniGameDefine.GameType.TYPE_360);

			// Cut-in objects stay hidden until StartCut or FinishCut shows them; their animator
			// and controller are cached for those calls.
			if (this.eStart) {
				this.m_startAnim = this.eStart.GetComponent<Animator>();
			    this.m_startAnimCtr = this.eStart.GetComponent<AnimationControler>();
				this.eStart.SetActive(false);
			}
			if (this.eFinish) {
				this.m_finishAnim = this.eFinish.GetComponent<Animator>();
			    this.m_finishAnimCtr = this.eFinish.GetComponent<AnimationControler>();
				this.eFinish.SetActive(false);
			}
			// The result panel stays hidden until MESSAGEWAIT or Reset handles it.
			this.eResult.gameObject.SetActive(false);
			this.m_state = MiniGame.MiniGameManager.State.INVALID;
		}
		/// <summary>
		/// Registers with the back button handler each time the object is enabled;
		/// BackBtnManDeleteRegObj removes it when passed false.
		/// </summary>
		void OnEnable()
		{
			BackButtonManager.Instance.AddList(this.gameObject);
		}

		public void BackBtnManDeleteRegObj(bool active)
		{
			if( !active )
			{
				BackButtonManager.Instance.DeleteList(this.gameObject);
			}
		}


		void Update()
		{
			// The back button opens the pause dialog only when no other dialog is shown.
			BackButtonManager.Instance.BackButtonProc(this.gameObject, () => {
				if(!DialogManager.mInstance.IsExistDialogAll)
				{
					this.ePause.OnClickPause();
				}
			});

			SceneChanger sc = SceneChanger.Instance;
			switch (this.m_state) {
			case MiniGame.MiniGameManager.State.START:
				// StartCut clears this flag, so GAME begins only after the start animation
				// controller reports completion.
				if (this.m_startAnimCtr.m_IsFinish)
				{
					if (this.eStart != null) {
						this.eStart.SetActive(false);
					}
					this.m_state = MiniGame.MiniGameManager.State.GAME;
				}
				break;
			case (MiniGame.MiniGameManager.State.GAME):
				break;
			case (MiniGame.MiniGameManager.State.FINISH):
				if (this.m_finishAnimCtr.m_IsFinish) {
                    // Cleared before the save request is sent; the save callback sets it again.
                    this.m_is_result_message = false;

                    if (GameStateManager.mDailyTrainingGameId != 0) {
                        this.SendMessageSaveDailyTraining();
                    }
					this.m_state = MiniGame.MiniGameManager.State.MESSAGEWAIT;
				}
				break;
			case MiniGame.MiniGameManager.State.MESSAGEWAIT:
				// The save callback has already filled the result panel by the time this flag is
				// set.
				if (this.m_is_result_message) {
					if (this.eFinish != null) {
						this.eFinish.SetActive(false);
					}
                    if (GameStateManager.mDailyTrainingGameId != 0) {
                        this.eResult.gameObject.SetActive(true);
                    }
					this.m_state = MiniGame.MiniGameManager.State.RESULT;
				}
				break;
			case MiniGame.MiniGameManager.State.RESULT:
				// Polled every frame. End changes scene for daily training. Continue sends the
				// start request once and moves to CONTINUEWAIT, so the request is not repeated.
				if (this.eResult.IsEnd()) {
                    //ゲーム終了
                    if (GameStateManager.mDailyTrainingGameId != 0) {
                        sc.SceneChange(SceneChanger.SceneName.DAILY_TRAINING);
                    }
				}
				else if(this.eResult.IsContinue()) {
                    //ゲーム継続
                    this.m_is_continue_message = false;
                    if (GameStateManager.mDailyTrainingGameId != 0) {
                        this.SendMessageStartDailyTraining();
                    }
					this.m_state = MiniGame.MiniGameManager.State.CONTINUEWAIT;
				}
				break;
			case MiniGame.MiniGameManager.State.CONTINUEWAIT:
				if (this.m_is_continue_message) {
					// Reset puts the state back to START before the callback lets the game begin
					// its own round.
					this.Reset();
					this.m_resetCallback();
				}
				break;
			case MiniGame.MiniGameManager.State.SCHEDULE_OVER:
				// Runs every frame in this state; an open dialog keeps it from being shown twice.
				this.ProcScheduleOver();
				break;
			case (MiniGame.MiniGameManager.State.MASTER_CHECK):
			case (MiniGame.MiniGameManager.State.MASTER_CHECK_WAIT):
				// Both states share one handler, which sends in MASTER_CHECK and polls in
				// MASTER_CHECK_WAIT.
				this.ProcMasterVersionCheck();
				break;
			default:
				break;
			}
		}
		// START開始
		void StartCut()
		{
			// Daily training also starts the looping BGM; the cut-in sound plays in every case.
			bool isDailyTraining = ((GameStateManager.mDailyTrainingGameId != 0) && (true));

            if (isDailyTraining) {

                Sound.Play(Sound.BGM.ID_001, true);
            }
            
			Sound.Play(Sound.SE.ID_010);

			// The state is set before the animation starts, and the finish flag is cleared, so
			// Update waits for this playback rather than a previous one.
			this.m_state = MiniGame.MiniGameManager.State.START;
			if (this.eStart != null) {
				this.eStart.SetActive(true);
				this.m_startAnim.Play("Start02");
				this.m_startAnimCtr.m_IsFinish = false;
			} else if (this.m_startAnimCtr != null) {
				this.m_startAnimCtr.m_IsFinish = true;
			}
		}

        public bool IsCommonStart() {

            return (this.m_state == MiniGame.MiniGameManager.State.START);
        }

		// Finish開始
		public void FinishCut()
		{
			this.m_state = MiniGame.MiniGameManager.State.FINISH;
			Sound.Play(Sound.SE.ID_010);
			if (this.eFinish != null) {
				this.eFinish.SetActive(true);
				this.m_finishAnim.Play("Start02");
				this.m_finishAnimCtr.m_IsFinish = false;
			} else if (this.m_finishAnimCtr != null) {
				this.m_finishAnimCtr.m_IsFinish = true;
			}
		}

		public bool IsCommonFinish()
		{
            return (m_state == MiniGame.MiniGameManager.State.FINISH);
        }

		// メニュータイプの変更
		public void SetMenuType(MiniGameDefine.GameType _type, bool _app_root_start = true)
		{
			if (this.m_gameType != _type) {
				this.m_gameType = _type;

				this.InitUI(this.m_gameType);
			}
			MiniGameRecorder.GetInstance().SetGameType(_type);
			MiniGameRecorder.GetInstance().SetCampaignScheduleIds(GetCampaignScheduleIds());
		}
		
		/// <summary>
		/// The header receives the campaign rate from the last Reset along with the point.
		/// </summary>
		public void StartGradePoint(int _point)
		{
			if (this.eHeader) {
				this.eHeader.StartGradePoint(_point, m_campaign_rate);
			}
		}

		public void ResetGradePoint()
		{
			if (this.eHeader) {
				this.eHeader.ResetGradePoint();
			}
		}

		public bool IsGameOver()
		{
			return this.eHeader.IsGameOver();
		}

		public bool IsPause()
		{
			return this.ePause.IsPause();
		}

		//　ライフ増減
		public void AddLife(int _add)
		{
			if (this.eHeader) {
				this.eHeader.AddLife(_add);
			}
		}
		//　ライフ増減
		public void SetLife(int _num)
		{
			if (this.eHeader) {
				this.eHeader.SetLife(_num);
			}
		}
		
		//　タイマー終了確認
		public bool IsTimeUp()
		{
			if (this.eHeader) {
				return this.eHeader.IsTimeUp();
			}
			return true;
		}
		public void TimerStart()
		{
			if (this.eHeader) {
				this.eHeader.TimerStart();
			}
		}
		public void TimerStop()
		{
			if (this.eHeader) {
				this.eHeader.TimerStop();
			}
		}

		public void StartGradeEffect(TrainingCommon.TrainingDefine.Grade _grade)
		{
			if (this.eGrade) {
				this.eGrade.StartEffect(_grade);
			}
		}

		public void ResetGradeEffect()
		{
			if (this.eGrade) {
				this.eGrade.ResetEffect();
			}
		}
		
		public void StartGoalEffect()
		{
			if (this.eGoal) {
				this.eGoal.StartEffect();
			}
		}
		public void ResetGoalEffect()
		{
			if (this.eGoal) {
				this.eGoal.ResetEffect();
			}
		}

		// ターゲットリング開始
		public void StartTargetRing(GameObject _target, float _time, Camera _target_camera = null)
		{
			if (this.eRing) {
				this.eRing.StartTargetRing(_target, _time, _target_camera);
			}
		}
		public void EndTargetRing()
		{
			if (this.eRing) {
				this.eRing.EndTargetRing();
			}
		}
		
		public void SetVisibleTouchRing(bool visible)
		{
			if (this.eTouchRing) {
				this.eTouchRing.SetVisible(visible);
			}
		}
		
		public void SetSizeTouchRing(Vector2 size)
		{
			if (this.eTouchRing) {
				this.eTouchRing.SetSize(size);
			}
		}
		
		// タッチリング開始
		public void StartTouchRing(GameObject _ball, Camera _ball_camera)
		{
			if (this.eTouchRing) {
				this.eTouchRing.StartTouchRing(_ball, _ball_camera);
			}
		} 
		public void EndTouchRing()
		{
			if (this.eTouchRing) {
				this.eTouchRing.EndTouchRing();
			}
		}

		// スコアポイント追加
		public void AddScorePoint(int _point)
		{
			if (this.eHeader) {
				this.eHeader.AddScorePoint(_point, m_campaign_rate);
			}
			MiniGameRecorder.GetInstance().AddScore(_point);
		}

		// コンボ追加
		public void AddComboCount(int count)
		{
			if (this.eCombo) {
				this.eCombo.Add(count);
			}
			MiniGameRecorder.GetInstance().SetComboCount(GetComboCount());
		}
		
		// コンボカウント取得
		public int GetComboCount()
		{
			if (this.eCombo) {
				return this.eCombo.mComboCount;
			}
			return 0;
		}
		
		/// <summary>
		/// Same as InitCombo, but also pushes the cleared count to the recorder.
		/// </summary>
		public void ResetCombo()
		{
			this.InitCombo();
			MiniGameRecorder.GetInstance().SetComboCount(GetComboCount());
		}
		public void InitCombo()
		{
			if (this.eCombo) {
				this.eCombo.Reset();
			}
		}

		// フリック入力補助 バー
		public void ResetFlick()
		{
			if (this.eFlickNotice) {
				this.m_is_flick_out = false;
				this.eFlickNotice.Reset();
			}
		}
		public void FlickBarIn()
		{
			if (this.eFlickNotice) {
				this.eFlickNotice.FlickBarIn();
			}
		}
		public void FlickBarOut()
		{
			if (this.eFlickNotice) {
				this.eFlickNotice.FlickBarOut();
			}
		}
		public void FlickBarDisable()
		{
			if (this.eFlickNotice) {
				this.eFlickNotice.FlickBarDisable();
			}
		}

		// フリック入力補助 手
		public void FlickHandIn()
		{
			if (this.eFlickNotice) {
				this.m_is_flick_out = false;
				this.eFlickNotice.FlickHandIn();
			}
		}
		/// <summary>
		/// Repeated calls play the hand-out only once, until FlickHandIn, FlickHandDisable or
		/// ResetFlick clears the guard.
		/// </summary>
		public void FlickHandOut()
		{
			if (this.eFlickNotice && (!this.m_is_flick_out)) {
				this.m_is_flick_out = true;
				this.eFlickNotice.FlickHandOut();
			}
		}
		public void FlickHandDisable()
		{
			if (this.eFlickNotice) {
				this.m_is_flick_out = false;
				this.eFlickNotice.FlickHandDisable();
			}
		}

		// ハードチェイサー ゲージ
		public void ResetHardChaserGauge()
		{
			if (this.eHardChaserGauge) {
				this.eHardChaserGauge.Reset();
			}
		}
		public void StartHardChaserGauge(int no)
		{
			if (this.eHardChaserGauge) {
				this.eHardChaserGauge.StartGauge(no);
			}
		}
		/// <summary>
		/// Returns 0 when there is no gauge widget.
		/// </summary>
		public int StopHardChaserGauge()
		{
			int _value = 0;
			if (this.eHardChaserGauge) {
				_value = this.eHardChaserGauge.StopGauge();
			}
			return _value;
		}
		public void SetTimeHardChaserGauge(float sectime)
		{
			if (this.eHardChaserGauge) {
				this.eHardChaserGauge.SetGaugeTime(sectime);
			}
		}
		public void SetFadeHardChaserGauge(bool modeflag)
		{
			if (this.eHardChaserGauge) {
				this.eHardChaserGauge.FadeSetting(modeflag);
			}
		}

		// ハードチェイサー スタミナ
		public void ResetHardChaserStamina()
		{
			if (this.eHardChaserStamina) {
				this.eHardChaserStamina.Reset();
			}
		}
		/// <summary>
		/// Returns the widget's result after subtracting, or 0 without a stamina widget.
		/// </summary>
		public int SubHardChaserStamina(int point)
		{
			int stamina = 0;
			if (this.eHardChaserStamina) {
				stamina = this.eHardChaserStamina.SubStamina(point);
			}
			return stamina;
		}
		public int GetHardChaserStamina()
		{
			int stamina = 0;
			if (this.eHardChaserStamina) {
				stamina = this.eHardChaserStamina.GetStamina();
			}
			return stamina;
		}
		/// <summary>
		/// Shows or hides the stamina display together with its line renderer.
		/// </summary>
		public void DispHardChaserStamina(bool flag)
		{
			if (this.eHardChaserStamina) {
				this.eHardChaserStamina.gameObject.SetActive(flag);
			}
			if (this.eHardChaserLine) {
				this.eHardChaserLine.gameObject.SetActive(flag);
			}
		}
		
		/// <summary>
		/// Starts from 1 and, only in daily training, multiplies in target_value of every non-null
		/// schedule of the daily score-up campaign type. It then does the same for the rookie
		/// score-up type when the user level is at or below the rookie limit. For example,
		/// schedules of 1.5 and 2 plus one rookie schedule of 1.2 give 3.6; with no schedules the
		/// rate stays 1.
		/// </summary>
		void checkCampaignRate() {
			this.m_campaign_rate = 1;

			bool is_daily_training = (GameStateManager.mDailyTrainingGameId != 0) && (true);
			if (is_daily_training == true) {
				int campaginTypeDailyScoreUp = GameConstantDataManager.Get("CAMPAIGN_TYPE_DAILY_SCORE_UP").intValue;
				CampaignSchedulesData[] campaignSchedulesDataArray = CampaignSchedulesDataManager.GetSchduleDataArray(campaginTypeDailyScoreUp);
				if (campaignSchedulesDataArray != null) {
					for(int i = 0;i < campaignSchedulesDataArray.Length; i ++){
						if(campaignSchedulesDataArray[i] != null){
							this.m_campaign_rate *= campaignSchedulesDataArray[i].target_value;
						}
					}
				}

				int limitClubLevel = GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue;
				if (GameStateManager.mUserData.mValue.level <= limitClubLevel) {
					campaginTypeDailyScoreUp = GameConstantDataManager.Get("CAMPAIGN_TYPE_DAILY_ROOKIE_SCORE_UP").intValue;
					campaignSchedulesDataArray = CampaignSchedulesDataManager.GetSchduleDataArray(campaginTypeDailyScoreUp);
					if(campaignSchedulesDataArray != null){
						for(int i = 0;i < campaignSchedulesDataArray.Length; i ++){
                            if(campaignSchedulesDataArray[i] != null){
                                this.m_campaign_rate *= campaignSchedulesDataArray[i].target_value;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// StartCut is called only here, so Reset is the only way into START and must run before
		/// each round.
		/// </summary>
		public void Reset()
		{
            checkCampaignRate();

            bool isCommon = false;
            // Both times are shifted back by LOGIN_HOUR, so the day rolls over at that hour rather
            // than midnight; if it were 4, 03:00 would still count as the previous day.
            int share = -GameStateManager.LOGIN_HOUR;
            DateTime date = this.m_date.AddHours((double)share);
            DateTime now = GameStateManager.GetTimeZoneTypeTime(GameStateManager.TIME_ZONE_TYPE.JAPAN).AddHours((double)share);

            // On a new day the reference date is replaced and the header is reset with isCommon
            // true.
            if (date.Date != now.Date) {
                this.m_date = DateTime.Today;
                isCommon = true;
            }
            
            this.eStart.SetActive(false);
            this.eFinish.SetActive(false);

            // The result panel is active only while its Reset runs, then hidden until MESSAGEWAIT
            // shows it.
            this.eResult.gameObject.SetActive(true);
			this.eResult.Reset();
            this.eResult.gameObject.SetActive(false);

            if (this.eHeader != null) {
				this.eHeader.Reset(isCommon);
			}
			if (this.eCombo) {
				this.eCombo.Reset();
			}
			this.StartCut();
		}
		
		public void SetBtnListener(ButtonManager.Type _type, ButtonManager.OnClickCallback _click)
		{
			this.eButton.SetBtnListener(_type, _click);
		}
		public void ChangeShowBtn(ButtonManager.Type _type)
		{
			this.eButton.ChangeShowBtn(_type);
		}

		public void SetEnableBtn(ButtonManager.Type _type, bool enable)
		{
			this.eButton.SetEnableBtn(_type, enable);
		}

		public void CalcDailyTrainingMasterHash()
		{
			MiniGameRecorder.GetInstance().CalcMasterHash();
		}

		/// <summary>
		/// Hides every optional widget, then enables only those used by the given type; a type not
		/// listed leaves them all hidden. The header is then initialized with the stored total
		/// points.
		/// </summary>
		void InitUI(MiniGameDefine.GameType _type)
		{
			var gameType = _type;
			var point = GameStateManager.mDailyTrainingTotalPoint;
			bool isCommon = true;
			bool isFirst = false;
			float priodTime = 0.0f;

			eButton.ChangeBtnText(_type);

			//各項目OFF
			if (eRing) {
				eRing.gameObject.SetActive(false);
			}
			if (eButton) {
				eButton.gameObject.SetActive(false);
			}
			if (eTouchRing) {
				eTouchRing.gameObject.SetActive(false);
			}
			if (eCombo) {
				eCombo.gameObject.SetActive(false);
			}
			if (eGoal) {
				eGoal.gameObject.SetActive(false);
			}
			if (eFlickNotice) {
				eFlickNotice.gameObject.SetActive(false);
			}
			if (eHardChaserGauge) {
				eHardChaserGauge.gameObject.SetActive(false);
			}
			if (eHardChaserStamina) {
				eHardChaserStamina.gameObject.SetActive(false);
			}
			if (eHardChaserLine) {
				eHardChaserLine.gameObject.SetActive(false);
			}
			if (eLongFeedGauge) {
				eLongFeedGauge.gameObject.SetActive(false);
			}
			if (eLongFeedTarget) {
				eLongFeedTarget.gameObject.SetActive(false);
			}

			//選択したゲームタイプの項目ON
			switch (gameType) {
			case MiniGameDefine.GameType.TYPE_360:
				if (eRing) {
					eRing.gameObject.SetActive(true);
				}
				if (eButton) {
					eButton.gameObject.SetActive(true);
				}
				break;
			case MiniGameDefine.GameType.TYPE_PITCH:
				if (eButton) {
					eButton.gameObject.SetActive(true);
				}
				break;
			case MiniGameDefine.GameType.TYPE_CHASER:
				if (eButton) {
					eButton.gameObject.SetActive(true);
				}
				if (eCombo) {
					eCombo.gameObject.SetActive(true);
				}
				if (eCombo) {
					eCombo.Init(0);
				}
				if (eHardChaserGauge) {
					eHardChaserGauge.gameObject.SetActive(true);
				}
				if (eHardChaserStamina) {
					eHardChaserStamina.gameObject.SetActive(true);
				}
				if (eHardChaserLine) {
					eHardChaserLine.gameObject.SetActive(true);
				}
				break;
			case MiniGameDefine.GameType.TYPE_FLICK:
				if (eButton) {
					eButton.gameObject.SetActive(true);
				}
				if (eButton) {
					eButton.AllNonVisible();
				}
				if (eTouchRing) {
					eTouchRing.gameObject.SetActive(true);
				}
				if (eCombo) {
					eCombo.gameObject.SetActive(true);
				}
				if (eCombo) {
					eCombo.Init(0);
				}
				if (eGoal) {
					eGoal.gameObject.SetActive(true);
				}
				if (eFlickNotice) {
					eFlickNotice.gameObject.SetActive(true);
				}
				break;
					
			case MiniGameDefine.GameType.TYPE_LONG_FEED:
				if (eButton) {
					eButton.gameObject.SetActive(true);
				}
				if (eLongFeedGauge) {
					eLongFeedGauge.gameObject.SetActive(true);
				}
				if (eLongFeedTarget) {
					eLongFeedTarget.gameObject.SetActive(true);
				}
				break;
			}


			// isFirst is false, so the last argument is true, and the period time passed is 0.
			this.eHeader.Init(point, isFirst, priodTime, isCommon, !isFirst);
		}

		/// <summary>
		/// Clears both flags before sending, so CONTINUEWAIT and SCHEDULE_OVER react only to this
		/// reply.
		/// </summary>
		void SendMessageStartDailyTraining()
		{
			this.m_is_continue_message = false;
			this.m_is_schedule_over = false;

			//DailyTraining turnNo更新とdaily_trainingsの取得
			List<MasterVersion> masters = SceneDefine.GetMessageStartDailyTrainingMasterVersions();
			List<int> campaign_schedule_ids = GetCampaignScheduleIds();
			new MessageStartDailyTraining(this.CallbackMessageStartDailyTraining, GameStateManager.mDailyTrainingGameId, masters, campaign_schedule_ids).Send();
		}
		/// <summary>
		/// On success it stores the returned games and refreshes the recorder's campaign ids, which
		/// releases CONTINUEWAIT. The three handled failure codes switch state and return true. Any
		/// other failure returns false and leaves the state in CONTINUEWAIT.
		/// </summary>
		bool CallbackMessageStartDailyTraining(NetworkMessage message)
		{
			MessageStartDailyTraining param = (MessageStartDailyTraining)message;
			if (param.IsSuccess()) {
				this.m_is_continue_message = true;
				MiniGameRecorder.GetInstance().SetDailyTrainingGames(param.DailyTrainingGames);
				MiniGameRecorder.GetInstance().SetCampaignScheduleIds(GetCampaignScheduleIds());
				return true;
			}

			switch(param.ResultCode) {
				case Network.StatusCode.INVALID_REQUEST_BODY:
					//	daily_training_gamesがからっぽ。だから旬は終わっていると判断し、鍋をアップデートする
					this.m_is_schedule_over = true;
					this.m_state = MiniGame.MiniGameManager.State.SCHEDULE_OVER;
					return true;
				// Restarts the flow from the master check.
				case Network.StatusCode.CAMPAIGN_EXPIRED:
					//	daily_plan関連のマスターが古い(メタの条件を満たしていない)
					//	メタのバージョンもあげる必要があるので、マスターチェックから再度やろう
					this.m_state = MiniGame.MiniGameManager.State.MASTER_CHECK;
					return true;
				// Handled the same way as CAMPAIGN_EXPIRED.
				case Network.StatusCode.DAILY_TRAINING_MASTER_NOT_MATCH:
					this.m_state = MiniGame.MiniGameManager.State.MASTER_CHECK;
					return true;
				default:
					//もろもろ失敗。CONTINUEWAITのときにリターンするのでStatuCodeなどを見てのエラーハンドル必要
					break;
			}
			
			return false;
		}

		/// <summary>
		/// Sends the rank as a one-entry map under the recorder's rank key. The game list and
		/// results go as text in the status and also as a result list, together with the stored
		/// transaction key and game id.
		/// </summary>
		void SendMessageSaveDailyTraining()
		{
			this.m_is_result_message = false;

			int rank = MiniGameRecorder.GetInstance().GetRank();

			string rankKey = MiniGameRecorder.GetInstance().GetRankKey();

			Dictionary<string, int> _ranks = new Dictionary<string, int> { {rankKey, rank} };

			DailyTrainingStatus status = new DailyTrainingStatus();
			string _dailyTrainingGames = MiniGameRecorder.GetInstance().GetDailyTrainingGames();
			status.daily_training_games = _dailyTrainingGames;

			string _dailyTrainingResults = MiniGameRecorder.GetInstance().GetDailyTrainingResultsText();
			status.daily_training_results = _dailyTrainingResults;
			List<DailyTrainingResult> dailyTrainingResults = MiniGameRecorder.GetInstance().GetDailyTrainingResults();
			new SaveDailyTrainingMessage(this.CallbackMessageSaveDailyTraining, GameStateManager.mDailyTrainingTransactionKey, GameStateManager.mDailyTrainingGameId, dailyTrainingResults, status, _ranks).Send();
		}

		/// <summary>
		/// The result flag is set first, so MESSAGEWAIT moves on whatever the reply. Only success
		/// with status OK stores the server totals and fills the result panel from them. Any other
		/// reply fills it from the header score and total with a max of 0.
		/// </summary>
		bool CallbackMessageSaveDailyTraining(NetworkMessage message)
		{
			SaveDailyTrainingMessage param = (SaveDailyTrainingMessage)message;
			m_is_result_message = true;
			bool isCommon = false;
			if (param.IsSuccess()) {
				if(param.ResultCode == Network.StatusCode.OK ) {
					GameStateManager.mDailyTrainingTotalPoint = param.TotalPoint;
					GameStateManager.mDailyTrainingMaxPoint = param.MaxPoint;
					eResult.Init(eHeader.Score, param.MaxPoint, param.TotalPoint, false, param.ResultInfo, param.ResultBonus);
					return true;
				}
			} else if ( param.ResultCode == Network.StatusCode.DAILY_TRAINING_CHANGE_DATE ) {
				if(DialogManager.mInstance.IsExistDialogAll == false ) {
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_DAILY_D_SCHEDULEUPDATE"),
                                                                BaseDialog.ButtonType.Ok,
							(Dialog dialog, int result) => {
					        SceneChanger.Instance.GotoPrevScene();
				        });
				}
                GameStateManager.mDailyTrainingGameId = 0;
				isCommon = true;
			}
			eResult.Init(eHeader.Score, 0, eHeader.Total, isCommon, null, null);
			return false;
		}

		void SendMessageMasterCheck()
		{
			// Clears both flags so ProcMasterVersionCheck waits for the new reply.
			this.m_is_master_check = false;
			this.m_is_master_setup = false;

			int masterType = -1;
            if (GameStateManager.mDailyTrainingGameId != 0) {
                masterType = 5;
            }
			Network.MessageGetVersions message = new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[masterType], false);
			message.Send();
		}

		/// <summary>
		/// Returns false for a null or failed reply, leaving m_is_master_check false so the wait
		/// continues. A successful reply without a version list marks the check done but setup not
		/// started.
		/// </summary>
		bool CallbackMessageMasterCheck(NetworkMessage message)
		{
			bool judge = false;
			if(message == null){
				return judge;
			}
			Network.MessageGetVersions param = message as Network.MessageGetVersions;
			if(param != null && param.IsSuccess())
			{
				m_is_master_check = true;
                if(param.mVersionsList != null){
					GameTotalDataManager.mInstance.SetupAll(param.mVersionsList, true, null);
					m_is_master_setup = true;
				}
				else {
					m_is_master_setup = false;
				}
				judge = true;
			}
			return judge;
		}
		
		/// <summary>
		/// In MASTER_CHECK it sends the request and moves to MASTER_CHECK_WAIT. Once a reply has
		/// arrived and no setup was started, it returns to RESULT, where the result panel is polled
		/// again. With setup started, it polls each frame until GameTotalDataManager reports
		/// success, then shows a dialog and parks in END, which Update ignores.
		/// </summary>
		void ProcMasterVersionCheck()
		{
			if (this.m_state == MiniGame.MiniGameManager.State.MASTER_CHECK) {
				//メッセージ送信
				SendMessageMasterCheck();
				//メッセージ送信待ち
				m_state = MiniGame.MiniGameManager.State.MASTER_CHECK_WAIT;
			}
			else if (this.m_is_master_check) {
				//メッセージ受信後の処理
				if(this.m_is_master_setup == false)
				{
					m_state = MiniGame.MiniGameManager.State.RESULT;
				}
				else if(GameTotalDataManager.mInstance.IsSetupSuccess())
				{
					m_is_master_setup = false;
					// When mIsDlAstMaster is set, confirming goes to the title. Otherwise
					// confirming clears the game id and returns to the previous scene.
					if(GameTotalDataManager.mInstance.mIsDlAstMaster)
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), 
						                             BaseDialog.ButtonType.Ok, 
						                             (Dialog dialog, int result)=>{
							if(result == 0){
								GameStateManager.GotoTitle(false);
							}
						});
						m_state = MiniGame.MiniGameManager.State.END;
					}
					else
					{
						var key = String.Empty;
                        if (GameStateManager.mDailyTrainingGameId != 0) {
                            key = "MSG_MASTER_CHECK_DAILY_TRAINING";
                        }
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(key), 
						                             BaseDialog.ButtonType.Ok, 
						                             (Dialog dialog, int result)=>{
							if(result == 0){
                                GameStateManager.mDailyTrainingGameId = 0;
                                SceneChanger.Instance.GotoPrevScene();
							}
						});
						m_state = MiniGame.MiniGameManager.State.END;
					}
				}
			}
		}


		void ProcScheduleOver()
		{
			// The flag and game id are cleared only when the dialog is confirmed; until then the
			// open dialog blocks another one.
			if ((this.m_is_schedule_over == true) &&
				(DialogManager.mInstance.IsExistDialogAll == false)) {
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_DAILY_D_SCHEDULEUPDATE"),
                                                            BaseDialog.ButtonType.Ok,
                                                           (Dialog dialog, int result) => {
					this.m_is_schedule_over = false;
                    GameStateManager.mDailyTrainingGameId = 0;
                    SceneChanger.Instance.GotoPrevScene();
				});
			}
		}

		//******************************************************************
		//ゲームの流れを静的にしておく

		public static void SetCampaignScheduleIds(List<int> campaign_schedule_ids)
		{
			m_campaign_schedule_ids = campaign_schedule_ids;
		}

		public static List<int> GetCampaignScheduleIds()
		{
			return m_campaign_schedule_ids;
		}

		// 鍋にスコア投げるの点数計算
		public int CalcDailyTrainingScore(int score, int combo_bonus, int combo, TrainingCommon.TrainingDefine.Grade evaluation, bool chance_ball, int chance_ball_rate, bool goal = false)
		{
			int _evaluation;
			if ((evaluation > 0) || (goal == true)) {
				_evaluation = (int)evaluation + 1;
			}
			else {
				_evaluation = (int)evaluation;
			}

			int evaluationValue = EVALUATION_TBL[_evaluation];
			int chanceBallValue = CHANCE_BALL_TBL[(chance_ball == true) ? 1 : 0];

			int _score = MiniGameRecorder.GetInstance().CalcScore(score, combo_bonus, combo, evaluationValue, chanceBallValue, chance_ball_rate);

			return _score;
		}

		public float GetCampaignRate()
		{
			return this.m_campaign_rate;
		}
		
		/// <summary>
		/// Losing focus during GAME opens the pause dialog unless already paused; other states are
		/// left alone.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if (this.m_state == State.GAME)
			{
				if (pause && !this.IsPause())
				{
					this.ePause.OnClickPause(true);
				}
			}
		}
	}
}
