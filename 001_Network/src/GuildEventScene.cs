/*
 * Drives the guild cup screens as a two-level state machine on a Unity scene object. Each frame
 * Update picks the return-button handler, waits while a fade or a Messanger request is running,
 * and then calls the proc_ handler for m_now_state. That handler works through the INIT, MAIN and
 * TERM phases. Click callbacks and handlers only write m_next_state; Update then moves the current
 * handler into TERM, runs that step once, and starts the next state at INIT. Static fields carry
 * data into the match scene and back. GoToMatch fills them, and OnEnable reads mGoToMatch and
 * mFinishMatch to resume at MATCHING or USER.
 */
using UnityEngine;
using GuildCup;


//ギルドイベント
public class GuildEventScene : SceneBaseInMenuCommon {
	/// <summary>
	/// Panel objects that the states switch on and off; all_screen_off null-checks each one, so an
	/// unassigned reference is tolerated there but not in the proc_ handlers.
	/// </summary>
	public GuildCupMenu eGuildCupMenu;
	public GuildCupHistory eGuildCupHistory;
	public GuildCupReward eGuildCupReward;
	public GuildMain eGuildMain;
	public GuildUser eGuildUser;
	public GuildCupRanking eGuildRanking;
	public GuildMatching eGuildMatching;
	public WebView eWebView;

	//	状態名
	private enum STATE {
		/// <summary>
		/// Order matters: Update treats every state up to and including MENU as top level (default
		/// return button) and every later state as a sub-screen that returns through
		/// OnButtonClickReturn, so inserting a member before MENU changes that split.
		/// </summary>
		IDLE,
		GET_GUILD,
		GET_GUILD_CUP_INFO,
		GUILD_GUILD_CHANGE,
		GUILD_FREE_NOTICE,
		GUILD_FIRED_NOTICE,
		GUILD_INTERVAL_NOTICE,
		GUILD_POINT_SHORTAGE_NOTICE,
		RESULT,
		MENU,
		HISTORY,
		GET_HISTORY,
		MAIN,
		USER,
		RANKING,
		GET_SEARCH,
		SEARCH,
		GET_MATCHING,
		MATCHING,
		WEBVIEW,
		NUM
	}

	/// <summary>
	/// Selects which cup's results GET_HISTORY and MAIN use; ONE_BEFORE and TWO_BEFORE index 0 and
	/// 1 of the past schedule id list.
	/// </summary>
	public enum GUILD_CUP {
		CURRENT,
		ONE_BEFORE,
		TWO_BEFORE
	}

	//	内部状態名
	private enum INTERNAL_STATE {
		/// <summary>
		/// INIT runs once on entry, MAIN is polled every frame until m_next_state differs, and TERM
		/// runs when leaving, after which Update switches states and resets to INIT.
		/// </summary>
		INIT,
		MAIN,
		TERM,
		NUM
	}

	//	状態
	private STATE m_now_state;
	/// <summary>
	/// Written by handlers, click callbacks and public entry points; the switch itself happens only
	/// in Update after the current state's TERM step.
	/// </summary>
	private STATE m_next_state;
	private STATE m_prev_state;	
	/// <summary>
	/// Only OnEnable sets this (to USER after a finished match); GET_GUILD_CUP_INFO jumps here once
	/// the guild data has been reloaded.
	/// </summary>
	private STATE m_request_state;	//要求状態
	private INTERNAL_STATE	m_internal_state;
	private GUILD_CUP m_guildCup;
	/// <summary>
	/// Index into mMessanger.mGuildRankings, set with m_search_schedule_id by GoToSearch and read
	/// by GET_SEARCH and SEARCH.
	/// </summary>
	private int m_search_no;
	private int m_search_schedule_id;
	private Messanger m_essanger;
	/// <summary>
	/// Static because the static CallBackDialogCommon writes it; each notice state sets it to -1
	/// before opening its dialog and waits for 0.
	/// </summary>
	private static int m_dialog_result;
	/// <summary>
	/// Controls whether MENU fades in on entry; proc_menu sets it to true after its first entry, so
	/// only the first MENU after a plain OnEnable skips the fade-in.
	/// </summary>
	private bool m_menu_flag;

	public GUILD_CUP mGuildCup {
		get { return m_guildCup; }
		private set { m_guildCup = value; }
	}

	public Messanger mMessanger {
		get { return m_essanger; }
		private set { m_essanger = value; }
	}

	/// <summary>
	/// These static fields outlive this component's enable/disable cycle, so values set before
	/// switching to the match scene are still there when this scene comes back.
	/// </summary>
	private static bool m_goToMatch;
	public static bool mGoToMatch {
		get { return m_goToMatch; }
		set { m_goToMatch = value; }
	}

	/// <summary>
	/// Read by OnEnable and GET_GUILD_CUP_INFO to resume at m_request_state; GoToMatch and every
	/// handled GET_GUILD_CUP_INFO outcome set it back to false.
	/// </summary>
	private static bool m_finishMatch;
	public static bool mFinishMatch {
		get { return m_finishMatch; }
		set { m_finishMatch = value; }
	}

	private static Opponent m_opponent;
	public static Opponent mOpponent {
		get { return m_opponent; }
		private set { m_opponent = value; }
	}

	private static FieldGuildUniformItems m_opponentFieldGuildUniformItems;
	public static FieldGuildUniformItems mOpponentFieldGuildUniformItems {
		get { return m_opponentFieldGuildUniformItems; }
		set { m_opponentFieldGuildUniformItems = value; }
	}

	private static KeeperGuildUniformItems m_opponentKeeperGuildUniformItems;
	public static KeeperGuildUniformItems mOpponentKeeperGuildUniformItems {
		get { return m_opponentKeeperGuildUniformItems; }
		set { m_opponentKeeperGuildUniformItems = value; }
	}

	private static FieldGuildUniformItems m_fieldGuildUniformItems;
	public static FieldGuildUniformItems mFieldGuildUniformItems {
		get { return m_fieldGuildUniformItems; }
		set { m_fieldGuildUniformItems = value; }
	}

	private static KeeperGuildUniformItems m_keeperGuildUniformItems;
	public static KeeperGuildUniformItems mKeeperGuildUniformItems {
		get { return m_keeperGuildUniformItems; }
		set { m_keeperGuildUniformItems = value; }
	}

	/// <summary>
	/// Nullable so a missing ranking can be told apart from rank 0; GoToMatch uses 0 for
	/// mWeekMaxPoint when there is no user result.
	/// </summary>
	private static int? m_weekMaxPoint;
	public static int? mWeekMaxPoint {
		get { return m_weekMaxPoint; }
		private set { m_weekMaxPoint = value; }
	}

	private static int? m_opponentWeekMaxPoint;
	public static int? mOpponentWeekMaxPoint  {
		get { return m_opponentWeekMaxPoint; }
		private set { m_opponentWeekMaxPoint = value; }
	}

	private static int? m_guildRanking;
	public static int? mGuildRanking {
		get { return m_guildRanking; }
		private set { m_guildRanking = value; }
	}

	private static int? m_opponentGuildRanking;
	public static int? mOpponentGuildRanking {
		get { return m_opponentGuildRanking; }
		private set { m_opponentGuildRanking = value; }
	}

	private static int m_guildCupDay;
	public static int mGuildCupDay {
		get { return m_guildCupDay; }
		private set { m_guildCupDay = value; }
	}

	private static int m_matchCount;
	public static int mMatchCount {
		get { return m_matchCount; }
		private set { m_matchCount = value; }
	}

	/// <summary>
	/// Only overwritten when a current schedule id exists, so without one it keeps the value from
	/// an earlier GoToMatch.
	/// </summary>
	private static GuildCupSchedulesData m_schedule;
	public static GuildCupSchedulesData mSchedule {
		get { return m_schedule; }
		private set { m_schedule = value; }
	}

	private static string m_transactionKey;
	public static string mTransactionKey {
		get { return m_transactionKey; }
		private set { m_transactionKey = value; }
	}

	void Awake()
	{
		// Registers with SceneChanger and deactivates itself at once, so this scene starts hidden
		// until it is activated.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.GUILD_EVENT, this);

		this.ActivateScene(false,false);//自分を止めて

		// One Messanger per component lifetime; it is created here rather than in OnEnable, so
		// fetched data survives deactivation.
		mMessanger = new Messanger();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	//	アプリケーション終了
	void OnApplicationQuit()
	{
		Destroy(this);
	}

	void OnEnable() {
		
		//	状態
		m_now_state = STATE.IDLE;
		m_next_state = STATE.IDLE;
		m_prev_state = STATE.IDLE;
		all_screen_off();

		// These masters are loaded only when empty, and SetActive(false) resets them, so each
		// activation reloads them once.
		if (MaxFootballerDataManager.Count == 0) {
			MaxFootballerDataManager.Instance.Load ();
		}
		if (GuildCupPraiseTextsDataManager.Count == 0) {
			GuildCupPraiseTextsDataManager.Instance.Load();
		}
		if (NickNameDataManager.Count == 0) {
			NickNameDataManager.Instance.Load();
		}

		// Every entry starts by fetching the guild first; IDLE only lasts until Update's first
		// switch.
		m_next_state = STATE.GET_GUILD;
		m_internal_state = INTERNAL_STATE.INIT;
		
		mGuildCup = GUILD_CUP.CURRENT;

		m_menu_flag = false;

		// Coming back after GoToMatch: if the match has finished, the guild data is fetched again
		// and then USER is shown; otherwise the data fetch is skipped and MATCHING is entered
		// next.
		if (mGoToMatch) {
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			if (mFinishMatch) {
				m_request_state = STATE.USER;	
			} else {
				m_next_state = STATE.MATCHING;
			}
			mGoToMatch = false;
			m_menu_flag = true;
		}

	}

	/// <summary>
	/// When hiding, also closes every panel and resets the three data managers loaded in OnEnable,
	/// each only if an instance exists.
	/// </summary>
	public override void SetActive(bool active) {
		gameObject.SetActive(active);

		if (!active) {
			all_screen_off();
			
			if (NickNameDataManager.IsExistInstance) {
				NickNameDataManager.Instance.Reset();
			}
			
			if (GuildCupPraiseTextsDataManager.IsExistInstance) {
				GuildCupPraiseTextsDataManager.Instance.Reset();
			}

			if (MaxFootballerDataManager.IsExistInstance) {
				MaxFootballerDataManager.Instance.Reset();
			}
		}
	}

	/// <summary>
	/// m_prev_state is overwritten by most screens' INIT step, so it names a fixed parent rather
	/// than the last state visited; for example, SEARCH always returns to RANKING.
	/// </summary>
	public void OnButtonClickReturn() {
		m_next_state = m_prev_state;
		Sound.PlayCancelSE();	
	}

	// Update is called once per frame
	void Update () {
		//通信を行う場合、ページ遷移を確実に阻止する必要があります。

		if (m_internal_state == INTERNAL_STATE.INIT || m_internal_state == INTERNAL_STATE.MAIN) {
			// Re-registered every frame so the menu's return button follows the current state;
			// after a switch, the new state's handler takes over on the next frame.
			if (m_now_state <= STATE.MENU) {
				MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(MenuCommon.Instance.DefaultOnButtonClickReturn));
			} else {
				MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickReturn));
			}
		}

		//ギルド通信中はページ遷移を不可能にする
		
		if(Fader.Instance.IsFade()||mMessanger.IsConnect()) return;
		//通信が終了するまでは遷移させません
		//ページ遷移阻止はここまで
		
		if (mMessanger.mMasterDownload) {
			// While the master download flag is set, the state machine pauses and only the
			// download runs each frame.
			mMessanger.MasterDownload();
			return;
		}

		// Routes the device back button to the same OnButtonClickReturn used by the menu button.
		BackButtonManager.Instance.BackButtonProc(this.gameObject, new BackButtonManager.Callback(OnButtonClickReturn));

		//	状態の更新
		if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.MAIN) {
			// A pending change is noticed only during MAIN, so a state is never left before its
			// INIT step has run.
			m_internal_state = INTERNAL_STATE.TERM;
		}
		switch(m_now_state) {
		case STATE.IDLE:
			proc_idle();
			break;
		case STATE.GET_GUILD:
			proc_get_guild();
			break;
		case STATE.GET_GUILD_CUP_INFO:
			proc_get_guild_cup_info();
			break;
		case STATE.GUILD_GUILD_CHANGE:
			proc_guild_change_notice();
			break;
		case STATE.GUILD_FREE_NOTICE:
			proc_guild_free_notice();
			break;
		case STATE.GUILD_FIRED_NOTICE:
			proc_guild_fired_notice();
			break;
		case STATE.GUILD_INTERVAL_NOTICE:
			proc_guild_interval_notice();
			break;
		case STATE.GUILD_POINT_SHORTAGE_NOTICE:
			proc_guild_point_shortage_notice();
			break;
		case STATE.RESULT:
			proc_result();
			break;
		case STATE.MENU:
			proc_menu();
			break;
		case STATE.HISTORY:
			proc_history();
			break;
		case STATE.GET_HISTORY:
			proc_get_history();
			break;
		case STATE.MAIN:
			proc_main();
			break;
		case STATE.USER:
			proc_user();
			break;
		case STATE.RANKING:
			proc_ranking();
			break;
		case STATE.GET_SEARCH:
			proc_get_search();
			break;
		case STATE.SEARCH:
			proc_search();
			break;
		case STATE.GET_MATCHING:
			proc_get_matching();
			break;
		case STATE.MATCHING:
			proc_matching();
			break;
		case STATE.WEBVIEW:
			proc_webview();
			break;
		}
		// Example: after OnEnable, the first frame runs IDLE INIT (now MAIN); on the second frame
		// the pending GET_GUILD moves IDLE to TERM, its TERM step runs, and the swap makes
		// GET_GUILD start at INIT on the third frame.
		if(m_now_state != m_next_state && m_internal_state == INTERNAL_STATE.TERM) {
			m_prev_state = m_now_state;
			m_now_state = m_next_state;
			m_internal_state = INTERNAL_STATE.INIT;
		}
	}

	void proc_idle() {
		switch(m_internal_state) {
		case INTERNAL_STATE.INIT:
			// IDLE does nothing but wait, since OnEnable has already queued the next state.
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			BackButtonManager.Instance.BackButtonProc(this.gameObject);
			break;

		case INTERNAL_STATE.TERM:
			break;
		}
	}

	void proc_get_guild() {
		switch(m_internal_state) {
		case INTERNAL_STATE.INIT:
			// Starts the request; Update's connection guard keeps MAIN from running until it has
			// finished.
			mMessanger.GetGuild();
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			// Any other status that is not flagged as "not belonging" leaves m_next_state
			// unchanged, so this check repeats every frame.
			if (mMessanger.mStatusCode == Network.StatusCode.NONE) {
				m_next_state = STATE.GET_GUILD_CUP_INFO;
			
			} else if (mMessanger.mNotBelong) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			break;
		}
	}

	void proc_get_guild_cup_info() {
		switch(m_internal_state) {
		case INTERNAL_STATE.INIT:
			mMessanger.GetGuildCupInfo();                                              
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
		
		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.NONE) {
				// Priority order: finished cup results first, then resuming after a match, then
				// the normal menu.
				if (mMessanger.mFinishedGuildCupResults != null) {
					m_next_state = STATE.RESULT;
					m_menu_flag = true;
				
				} else if (mFinishMatch) {
					m_next_state = m_request_state;
					m_menu_flag = true;

				} else {
					m_next_state = STATE.MENU;
				}
				mFinishMatch = false;

			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
				mFinishMatch = false;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
				mFinishMatch = false;
			}
			break;

		case INTERNAL_STATE.TERM:
			break;
		}
	}

	void proc_guild_change_notice() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			// Reset before opening the dialog so a 0 left over from an earlier dialog cannot end
			// this one at once.
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPBEFORE4")), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (m_dialog_result == 0) {
				// Only the phase changes here, not m_next_state, so Update never swaps; the TERM
				// step runs again on every later frame that passes the guard.
				m_internal_state = INTERNAL_STATE.TERM;
			}
			break;

		case INTERNAL_STATE.TERM:
			gotoAppliTop();
			break;
		}
	}

	void proc_guild_free_notice()
	{
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPBEFORE1")), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
			
		case INTERNAL_STATE.MAIN:
			if (m_dialog_result == 0) {
				m_internal_state = INTERNAL_STATE.TERM;
			}
			break;
			
		case INTERNAL_STATE.TERM:
			gotoAppliTop();
			break;
		}
	}

	void proc_guild_fired_notice() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILD_D_GUILDTOP1"), SaveDataManager.Data.m_FiredGuildName), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (m_dialog_result == 0) {
				// Cleared and saved once the player confirms, so later not-belonging cases show
				// the free notice instead.
				SaveDataManager.Data.m_FiredGuildName = null;
				SaveDataManager.Save();
				m_internal_state = INTERNAL_STATE.TERM;
			}
			break;

		case INTERNAL_STATE.TERM:
			gotoAppliTop();
			break;
		}
	}


	void proc_guild_interval_notice()
	{
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			// A null current schedule id is treated as 0 for the day lookup.
			int scheduleId = mMessanger.mCurrentGuildCupScheduleId ?? 0;
			// The +1 turns the returned value into the number shown; for example, a returned 2 is
			// displayed as 3.
			int guildCupDay = mMessanger.GetGuildCupDay(scheduleId) + 1;

			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_GUILDCUP_D_INTERVAL"), guildCupDay.ToString()), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (m_dialog_result == 0) {
				// Returns to MAIN, whose panel was left visible by proc_main's TERM step; MAIN's
				// INIT then fades in again and re-initializes the panel.
				m_next_state = STATE.MAIN;
			}
			break;

		case INTERNAL_STATE.TERM:
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			break;
		}
	}

	void proc_guild_point_shortage_notice()
	{
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			m_dialog_result = -1;
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN3"), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (m_dialog_result == 0) {
				// Goes back to USER, whose panel stayed active behind this dialog.
				m_next_state = STATE.USER;
			}
			break;

		case INTERNAL_STATE.TERM:
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			break;
		}
	}

	void proc_result() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			eGuildCupReward.gameObject.SetActive(true);
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			// RESULT has no exit of its own; it ends only when a caller changes m_next_state, for
			// example through GoToMenu.
			break;

		case INTERNAL_STATE.TERM:
			eGuildCupReward.gameObject.SetActive(false);
			eGuildCupReward.Exit();
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			break;
		}
	}

	void proc_menu() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);
			// See m_menu_flag: the first entry relies on the screen not being faded out already.
			if (m_menu_flag) {
				Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			}
			m_menu_flag = true;
			eGuildCupMenu.gameObject.SetActive(true);
			eGuildCupMenu.Init(click_current, click_histories);
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			// The same status routing is repeated in each screen's MAIN phase, so a failure from a
			// request made by a panel moves to the matching notice.
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			eGuildCupMenu.gameObject.SetActive(false);
			// Fading out is skipped for notice states, so the dialog appears without a fade over
			// the current screen.
			if (!(m_next_state == STATE.GUILD_INTERVAL_NOTICE 
			      || m_next_state == STATE.GUILD_FIRED_NOTICE
			      || m_next_state == STATE.GUILD_FREE_NOTICE)) {
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);			
			}
			break;
		}
	}
	
	void proc_history() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);		
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			// Pinned so that returning from history, or from a past cup's MAIN through HISTORY,
			// leads back to MENU.
			m_prev_state = STATE.MENU;
			eGuildCupHistory.gameObject.SetActive(true);
			eGuildCupHistory.Init(click_history_left, click_history_right);
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			// When moving to GET_HISTORY, the panel stays visible during the fetch; GET_HISTORY's
			// TERM step hides it and fades out.
			if (m_next_state == STATE.MENU) {
				eGuildCupHistory.gameObject.SetActive(false);
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			}
			break;
		}
	}

	void proc_get_history() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:	
			// Falls back to the current schedule when the requested past cup does not exist; for
			// example, with past ids [12, 9], TWO_BEFORE uses 9, but with only [12] it uses the
			// current id.
			m_search_schedule_id = mMessanger.mCurrentGuildCupScheduleId ?? 0;
			if (mGuildCup == GUILD_CUP.ONE_BEFORE && mMessanger.mPastGuildCupScheduleIds.Count > 0) {
				m_search_schedule_id = mMessanger.mPastGuildCupScheduleIds[0];
			
			} else if (mGuildCup == GUILD_CUP.TWO_BEFORE && mMessanger.mPastGuildCupScheduleIds.Count > 1) {
				m_search_schedule_id = mMessanger.mPastGuildCupScheduleIds[1];
			}
			mMessanger.GetGuildCupResults(GameStateManager.mUserData.mValue.guild_id, m_search_schedule_id); 
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
			
		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.NONE) {
				m_next_state = STATE.MAIN;
			}
			break;
			
		case INTERNAL_STATE.TERM:
			// Closes the history panel that proc_history left open for the fetch.
			eGuildCupHistory.gameObject.SetActive(false);
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			break;
		}
	}

	void proc_main() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			eGuildMain.gameObject.SetActive(true);
			// m_prev_state set here also overrides the value from the swap, so returning after an
			// interval notice or a fetch state still reaches MENU or HISTORY.
			switch(mGuildCup) {
			case GUILD_CUP.CURRENT:
				m_prev_state = STATE.MENU;
				eGuildMain.Init(mMessanger.mGuild, mMessanger.mCurrentGuildCupResult, false, false, 0);
				break;
			case GUILD_CUP.ONE_BEFORE:
				m_prev_state = STATE.HISTORY;
				eGuildMain.Init(mMessanger.mGuild, mMessanger.mGuildCupResult, false, true, 0);
				break;
			case GUILD_CUP.TWO_BEFORE:
				m_prev_state = STATE.HISTORY;
				eGuildMain.Init(mMessanger.mGuild, mMessanger.mGuildCupResult, false, true, 1);
				break;
			}
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			// For the interval notice, the main panel stays up behind the dialog and is not
			// cleared.
			if (m_next_state != STATE.GUILD_INTERVAL_NOTICE) {
				eGuildMain.gameObject.SetActive(false);
				eGuildMain.Clear();
			}
			if (!(m_next_state == STATE.GUILD_INTERVAL_NOTICE 
			    || m_next_state == STATE.GUILD_FIRED_NOTICE
			    || m_next_state == STATE.GUILD_FREE_NOTICE)) {
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);			
			}
			break;
		}
	}

	void proc_user() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			eGuildUser.gameObject.SetActive(true);
			eGuildUser.Init();
			m_prev_state = STATE.MAIN;
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			// The panel stays active for the point-shortage dialog and for the matching fetch;
			// GET_MATCHING's TERM step hides it later unless it returns to USER.
			if (m_next_state != STATE.GUILD_POINT_SHORTAGE_NOTICE && m_next_state != STATE.GET_MATCHING) {
				eGuildUser.gameObject.SetActive(false);
			}
			// The point-shortage notice is not in this list, so the screen still fades out even
			// though the panel stays active.
			if (!(m_next_state == STATE.GUILD_INTERVAL_NOTICE 
			      || m_next_state == STATE.GUILD_FIRED_NOTICE
			      || m_next_state == STATE.GUILD_FREE_NOTICE
			      || m_next_state == STATE.GET_MATCHING)) {
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);	
			}
			break;
		}
	}

	void proc_ranking() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			eGuildRanking.gameObject.SetActive(true);
			// Return from ranking goes to MAIN; the menu type set by the previous screen is left
			// as it is.
			m_prev_state = STATE.MAIN;
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			eGuildRanking.gameObject.SetActive(false);
			if (!(m_next_state == STATE.GUILD_INTERVAL_NOTICE 
			      || m_next_state == STATE.GUILD_FIRED_NOTICE
			      || m_next_state == STATE.GUILD_FREE_NOTICE)) {
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);	
			}
			break;
		}
	}

	void proc_get_search() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:	
			// m_search_no must be a valid index into mGuildRankings; it and the schedule id come
			// from GoToSearch.
			mMessanger.GetGuildCupResults(mMessanger.mGuildRankings[m_search_no].guild.guild_id, m_search_schedule_id); 
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
			
		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.NONE) {
				m_next_state = STATE.SEARCH;
			}
			break;
			
		case INTERNAL_STATE.TERM:
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			break;
		}
	}

	void proc_search() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			m_prev_state = STATE.RANKING;
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			eGuildMain.gameObject.SetActive(true);
			// Shows another guild's results on the same panel as MAIN; the third argument is true
			// only here.
			eGuildMain.Init(mMessanger.mGuildRankings[m_search_no].guild, mMessanger.mGuildCupResult, true, false, 0);
			m_internal_state = INTERNAL_STATE.MAIN;
			break;

		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;

		case INTERNAL_STATE.TERM:
			eGuildMain.gameObject.SetActive(false);
			eGuildMain.Clear();
			if (!(m_next_state == STATE.GUILD_INTERVAL_NOTICE 
			      || m_next_state == STATE.GUILD_FIRED_NOTICE
			      || m_next_state == STATE.GUILD_FREE_NOTICE)) {
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);			
			}
			break;
		}
	}

	void proc_get_matching() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:	
			mMessanger.GetGuildCupMatchOpponent(); 
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
			
		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.NONE) {
				m_next_state = STATE.MATCHING;

			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_OPEN) {
				m_next_state = STATE.USER;
			
			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_DAY_NOT_MATCH) {
				m_next_state = STATE.USER;

			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_UPPER_LIMIT_TODAY_MATCH) {
				m_next_state = STATE.USER;
			}
			break;
			
		case INTERNAL_STATE.TERM:
			// Refused outcomes (not open, wrong day, daily limit) return to USER with its panel
			// kept; success hides it before MATCHING.
			if (m_next_state != STATE.USER) {
				eGuildUser.gameObject.SetActive(false);
			}
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			break;
		}
	}

	void proc_matching() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			eGuildMatching.gameObject.SetActive(true);
			eGuildMatching.Init();
			// mGoToMatch is cleared both here and in OnEnable; GoToMatch sets it again just before
			// the scene change.
			m_prev_state = STATE.USER;
			mGoToMatch = false;
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
			
		case INTERNAL_STATE.MAIN:
			if (mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN) {
				m_next_state = STATE.GUILD_GUILD_CHANGE;

			} else if (mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG) {
				if (SaveDataManager.Data.m_FiredGuildName != null) {
					m_next_state = STATE.GUILD_FIRED_NOTICE;
				} else {
					m_next_state = STATE.GUILD_FREE_NOTICE;
				}
			}
			break;
			
		case INTERNAL_STATE.TERM:
			eGuildMatching.gameObject.SetActive(false);
			if (!(m_next_state == STATE.GUILD_INTERVAL_NOTICE 
			      || m_next_state == STATE.GUILD_FIRED_NOTICE
			      || m_next_state == STATE.GUILD_FREE_NOTICE)) {
				Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);			
			}
			break;
		}
	}

	void proc_webview() {
		switch (m_internal_state) {
		case INTERNAL_STATE.INIT:
			// The web view stays open until another state is requested; its MAIN phase does
			// nothing.
			eWebView.gameObject.SetActive(true);
			m_internal_state = INTERNAL_STATE.MAIN;
			break;
			
		case INTERNAL_STATE.MAIN:
			break;
			
		case INTERNAL_STATE.TERM:
			eWebView.gameObject.SetActive(false);
			break;
		}
	}

	void click_current() {
		mGuildCup = GUILD_CUP.CURRENT;
		m_next_state = STATE.MAIN;	
		Sound.PlayDecideSE();
	}

	void click_histories() {
		m_next_state = STATE.HISTORY;	
		Sound.PlayDecideSE();
	}

	void click_history_left() {
		mGuildCup = GUILD_CUP.ONE_BEFORE;
		m_next_state = STATE.GET_HISTORY;	
		Sound.PlayDecideSE();
	}

	void click_history_right() {
		mGuildCup = GUILD_CUP.TWO_BEFORE;
		m_next_state = STATE.GET_HISTORY;	
		Sound.PlayDecideSE();
	}

	public void ClickCupInfo() {

		string info = "Webビュー";

		// Without a current schedule id or schedule data, the dialog shows the initial text; each
		// of the seven day ranges is parsed with DateTime.Parse, so an unreadable value throws
		// FormatException before the dialog opens.
		if (mMessanger.mCurrentGuildCupScheduleId != null) {
			GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(mMessanger.mCurrentGuildCupScheduleId ?? 0);
			if (data != null) {
				info = string.Format(@"
<color=red>{0}</color>

<color=yellow>１日目</color>
{1}
～{2}
<color=yellow>２日目</color>
{3}
～{4}
<color=yellow>３日目</color>
{5}
～{6}
<color=yellow>４日目</color>
{7}
～{8}
<color=yellow>５日目</color>
{9}
～{10}
<color=yellow>６日目</color>
{11}
～{12}
<color=yellow>最終日</color>
{13}
～{14}", data.name,
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_1_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_1_end_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_2_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_2_end_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_3_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_3_end_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_4_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_4_end_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_5_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_5_end_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_6_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_6_end_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_7_start_at)).ToString(GameCommonManager.GetYMDHMS()),
				                     GameStateManager.GetTimeZoneTypeTime(1, System.DateTime.Parse(data.day_7_end_at)).ToString(GameCommonManager.GetYMDHMS())
				                     );
			}
		}
		// Uses the shared callback, so it writes m_dialog_result without a reset to -1 first.
		DialogManager.mInstance.CallAppliDialogBase(info, BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
		Sound.PlayDecideSE();
	}

	public void ClickLobby() {
		// The click sound plays even when the scene change is disabled.
		if(!GameStateManager.DISABLE_UNION_FLG) {
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.GUILD, true);	
		}
		
		Sound.PlayDecideSE();
	}

	public void ClickRanking() {
		m_next_state = STATE.RANKING;	
		Sound.PlayDecideSE();
	}

	public void ClickGetReady() {
		int scheduleId = mMessanger.mCurrentGuildCupScheduleId ?? 0;
		// A null schedule id is checked as 0; when the interval is active, the notice is shown
		// instead of USER.
		if (!mMessanger.GetGuildCupInterval(scheduleId)) {
			m_next_state = STATE.USER;
		} else {
			m_next_state = STATE.GUILD_INTERVAL_NOTICE;
		}
		Sound.PlayDecideSE();
	}


	public void ClickAward() {
		DialogManager.mInstance.CallAppliDialogBase("Webビュー", BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
		Sound.PlayDecideSE();
	}

	public void ClickNextGame() {
		// GET_MATCHING runs only when is_cost_check passes; otherwise the shortage notice appears
		// over the user panel.
		if (is_cost_check()) {
			m_next_state = STATE.GET_MATCHING;
		} else {	
			m_next_state = STATE.GUILD_POINT_SHORTAGE_NOTICE;
		}
		Sound.PlayDecideSE();
	}

	public void GoToMenu() {
		m_next_state = STATE.MENU;	
	}

	/// <summary>
	/// Stores the ranking index and schedule that GET_SEARCH requests and SEARCH displays.
	/// </summary>
	public void GoToSearch(int search_no, int schedule_id) {
		m_search_no = search_no;
		m_search_schedule_id = schedule_id;
		m_next_state = STATE.GET_SEARCH;
	}

	public void GoToMatch() {
		int scheduleId = mMessanger.mCurrentGuildCupScheduleId ?? 0;
		mGoToMatch = true;
		mFinishMatch = false;
		
		mOpponent = mMessanger.mOpponent;
		
		// Snapshot for the match scene; with no user cup result the points become 0 rather than
		// null.
		mWeekMaxPoint = mMessanger.mCurrentUserGuildCupResult != null ? mMessanger.mCurrentUserGuildCupResult.week_max_point : 0;
		mOpponentWeekMaxPoint = mMessanger.mOpponentWeekMaxPoint;

		// Null when there is no current cup result, so the match scene can tell "no ranking" apart
		// from a number.
		mGuildRanking = mMessanger.mCurrentGuildCupResult == null ? (int?)null : mMessanger.mCurrentGuildCupResult.guild_ranking;	
		// Null when there is no opponent, no other_user, or a guild_id of 0.
		mOpponentGuildRanking = 
			( mMessanger.mOpponent == null || 
			 mMessanger.mOpponent.other_user == null || 
			 mMessanger.mOpponent.other_user.guild_id == 0 ) ? (int?)null : mMessanger.mOpponentGuildRanking;

		mGuildCupDay = mMessanger.GetGuildCupDay(scheduleId);
		// The match about to start is counted; for example, 2 matches already played gives 3.
		mMatchCount = mMessanger.GetMatchCount() + 1;

		// Unwrapping with ?? 0 follows the null check, so 0 is never looked up here.
		if (mMessanger.mCurrentGuildCupScheduleId != null) {
			mSchedule = GuildCupSchedulesDataManager.Get(mMessanger.mCurrentGuildCupScheduleId ?? 0);
		}
		mTransactionKey = mMessanger.mTransactionKey;

		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
		// The game mode is set after SceneChange has been called, in this order.
		GameStateManager.mGameMode = GameStateManager.GameMode.Guild;
	}

	void all_screen_off() {
		// Null checks allow this to run from OnEnable and SetActive(false) even if a panel is not
		// assigned.
		if (eGuildCupMenu != null) {
			eGuildCupMenu.gameObject.SetActive(false);
		}
		if (eGuildCupHistory != null) {
			eGuildCupHistory.gameObject.SetActive(false);
		}
		if (eGuildCupReward != null) {
			eGuildCupReward.gameObject.SetActive(false);
		}
		if (eGuildMain != null) {
			eGuildMain.gameObject.SetActive(false);
		}
		if (eGuildUser != null) {
			eGuildUser.gameObject.SetActive(false);
		}
		if (eGuildRanking != null) {
			eGuildRanking.gameObject.SetActive(false);
		}
		if (eGuildMatching != null) {
			eGuildMatching.gameObject.SetActive(false);
		}
		if (eWebView != null) {
			eWebView.gameObject.SetActive(false);
		}
	}

	bool is_cost_check() {
		// True only when a current schedule exists, its data is found, and guild_point is at least
		// guild_point_cost; for example, with a cost of 30, 30 points pass and 29 do not.
		if (mMessanger.mCurrentGuildCupScheduleId != null) {
			GuildCupSchedulesData scheduleData = GuildCupSchedulesDataManager.Get(mMessanger.mCurrentGuildCupScheduleId ?? 0);
			if (scheduleData != null && GameStateManager.mUserData.mValue.guild_point >= scheduleData.guild_point_cost) {
				return true;
			}	
		}
		return false;
	}

	void gotoAppliTop()
	{
		// The three notice states end here by using the menu's default return action.
		MenuCommon.Instance.DefaultOnButtonClickReturn();
	}

	static public void CallBackDialogCommon(Dialog _dialog, int _result)
	{
		// Shared by every dialog in this class; the notice states treat a result of 0 as
		// confirmation.
		m_dialog_result = _result;
	}
}
