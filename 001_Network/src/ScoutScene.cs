/*
 * Runs the scout (gacha) screens as a two-level state machine. Each frame Update calls the handler
 * for m_nowState, and every handler walks through the INIT, MAIN and TERM values of
 * m_internalState. Handlers mostly ask for a screen change by setting m_nextState or m_back, and
 * Update commits the change once the current state has reached TERM; it records the old state in
 * m_prevState and restarts the phase at INIT. Server work goes through a Scout.Messanger whose
 * replies (user gachas, results, transaction key, timers, success flag) the handlers read on later
 * frames. Dialogs report back through the static s_dialogResult, which handlers poll and reset to
 * -1. The rest of the class is cost, ticket and play-count arithmetic, daily-free window checks,
 * result classification and a rare-player review prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

public partial class ScoutScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// Phase within the current State. INIT runs the setup of the state, MAIN repeats while the
	/// state waits for input or a reply, and TERM is the frame on which Update commits a pending
	/// change. NUM equals the number of phases before it.
	/// </summary>
	public enum InternalState
	{
		INIT = 0,
		MAIN = 1,
		TERM = 2,

		NUM = 3
	}

	/// <summary>
	/// Screens handled by Update. NON marks "no state" and is the empty value of m_requestState;
	/// STARTUP is where initialize puts the scene. Order matters: ClickBackButton tests the range
	/// from ACQUISITION up to CANDIDATE, and the TUTORIAL_ block mirrors TOP through RESULT one for
	/// one so ConvertTutorialState and ConvertNormalState can map between them. TUTORIAL_TOP has
	/// the same value as TUTORIAL_HEAD, and TUTORIAL_TAIL is only a bound for range checks.
	/// </summary>
	public enum State
	{
		NON = -2,
		STARTUP = -1,
		TOP = 0,
		DETAIL,
		VERSION_CHECK,
		DAYFREE_CHECK,
		HELD,
		COST,
		RECEIVE,
		ACQUISITION,
		STEP_UP,
		BONUS,
		RESULT,
		RELEASE_CONFIRM,
		GAME_POINT_OVER,
		MEDAL_OVER,
		RELEASE,
		RELEASED,
		RETRY,
		RETRY_GO,
		SEND,
		BOX_RESET,
		ERROR,
		CANDIDATE,
		HISTORY,

		TUTORIAL_HEAD,
		TUTORIAL_TOP = TUTORIAL_HEAD,
		TUTORIAL_DETAIL,
		TUTORIAL_VERSION_CHECK,
		TUTORIAL_DAYFREE_CHECK,
		TUTORIAL_HELD,
		TUTORIAL_COST,
		TUTORIAL_RECEIVE,
		TUTORIAL_ACQUISITION,
		TUTORIAL_STEP_UP,
		TUTORIAL_BONUS,
		TUTORIAL_RESULT,
		TUTORIAL_TAIL,

		NUM
	}

	/// <summary>
	/// Progress markers of the scripted tutorial draw, held in m_TutorialState and moved forward by
	/// the tutorial handlers and their dialog callbacks.
	/// </summary>
	private enum TutorialState {
		Initialize = 0,
		OpenSecretary,
		WaitSecretaty,
		BeginScount,
		WaitScout,
		EndScout,
		WaitTopScene,
	}

	/// <summary>
	/// Campaign type keys, grouped by the numeric code in the field names; this class only declares
	/// them.
	/// </summary>
	public static readonly string[] CAMPAIGN_TYPE_0800_LIST = new string[] { "CAMPAIGN_TYPE_GACHA_CHANCE_UP" };
	public static readonly string[] CAMPAIGN_TYPE_2800_LIST = new string[] { "CAMPAIGN_TYPE_GACHA_TELOP", "CAMPAIGN_TYPE_GACHA_TELOP_LIMIT" };
	
	/// <summary>
	/// Hidden while the acquisition animation plays and while OnEnable reallocates the screen
	/// slots, then shown again.
	/// </summary>
	public GameObject eScoutBackGround;							// ガチャの背景

	/// <summary>
	/// Live clones of the screen prefabs, index-aligned with eScoutObject: slot 0 top, 1 detail, 2
	/// result, 3 candidate, 4 the screen used by HISTORY. OnEnable allocates the array empty,
	/// preprocInternalInit fills one slot per state, and SetActive(false) destroys the clones and
	/// nulls the array. For that reason most accesses check both null and length first.
	/// </summary>
	private Scout.ScoutBase[] m_scoutBase = null;				// ガチャのプレハブ

	/// <summary>
	/// Prefabs assigned in the inspector and cloned into m_scoutBase by index; allScreenDisable
	/// also deactivates these prefab references themselves.
	/// </summary>
	public Scout.ScoutBase[] eScoutObject = new Scout.ScoutBase[5] { null, null, null, null, null };	// ガチャのプレハブ

	/// <summary>
	/// Index into m_messanger.mUserGachas of the gacha being worked on, or -1 for none.
	/// ClickBackButton treats a negative value as a plain return to TOP, and checkSelectedGacha
	/// resets it to -1 when the selected schedule has vanished from a reloaded list.
	/// </summary>
	[NonSerialized]
	public int mGachaId = -1;

	private State m_nowState = State.NON;				// 現在の状態
	private State m_nextState = State.NON;				// 次の状態
	private State m_prevState = State.NON;				// 前の状態
	/// <summary>
	/// Follow-up state queued while another state runs. procSend, procReleased and procCost move to
	/// it when it is not NON and then reset it to NON, so a value set before SEND or
	/// RELEASE_CONFIRM decides where the flow lands afterwards.
	/// </summary>
	private State m_requestState = State.NON;			// 保留状態
	/// <summary>
	/// Snapshot of m_nowState taken when a button starts an action; procError returns here for the
	/// status codes it treats as recoverable.
	/// </summary>
	private State m_beforeState = State.NON;			// 押す前の状態

	/// <summary>
	/// When true, the next TOP, DETAIL or RESULT INIT skips its fade-in (TOP and DETAIL also skip
	/// hiding and re-showing screens) and then clears the flag. initialize sets it, and the TERM
	/// phases of procCost and procCheckDayFree set it after a dialog sent the flow back.
	/// </summary>
	private bool m_skipFadeIn = true;
	private InternalState m_internalState = InternalState.INIT;

	/// <summary>
	/// The UserGacha chosen in ClickScoutButton, kept so checkSelectedGacha can look for its
	/// gacha_schedule_id again after the list is reloaded.
	/// </summary>
	private UserGacha m_SelectedGacha = null;			// 選択したガチャ

	/// <summary>
	/// True while STEP_UP, BONUS or RESULT set up the screen; the cost and daily-free dialogs use
	/// it to choose RESULT rather than DETAIL as the screen to return to.
	/// </summary>
	private bool m_resulted = false;					// 結果を表示したかどうか
	private bool m_back = false;						// 戻るかどうか
	/// <summary>
	/// Set by the paging buttons when a different history page was requested; procHistory rebuilds
	/// slot 4 once and clears it.
	/// </summary>
	private bool m_refresh = false;						// 履歴更新するかどうか
	/// <summary>
	/// Page number most recently asked for; the paging buttons clamp it to the messenger's page
	/// range.
	/// </summary>
	private int m_reqPage = 0;							// リクエストするページ番号
	/// <summary>
	/// Set when the scene fades out towards TOP. Update uses it once to force an instant fade-in if
	/// a base dialog is open while TOP is still in INIT with a request in flight.
	/// </summary>
	private bool m_topFade = false;

	/// <summary>
	/// Set by Update on every commit into TOP. While it is set, preproc skips TOP's screen setup so
	/// procTop INIT can first re-request the gacha list and clear the flag.
	/// </summary>
	private bool m_reqGetPlayGachas = false;			// lbgp リクエストフラグ

	/// <summary>
	/// Upper bound for counts shown on a badge in GetCount, also the amount getCount adds when a
	/// ticket step costs zero tickets.
	/// </summary>
	public readonly int BADGE_MAX_NUMBER = 9999;        // 可能回数バッチ

	/// <summary>
	/// Created in Awake (or in initialize if missing); owns every server request and reply this
	/// scene uses, and its fields are read by the handlers after Update has waited out the
	/// connection.
	/// </summary>
	private Scout.Messanger m_messanger = null;			// ガチャシステムのメッセンジャ

	/// <summary>
	/// Set by timerCheck when the deadline notice is shown, so the notice is not opened again;
	/// procDetail and procResult clear it when the Ok arrives. procResetBox reuses it for its own
	/// one-shot dialog.
	/// </summary>
	private bool m_dialogOpen = false;					// ガチャ中のダイアログを開いているかどうか
	/// <summary>
	/// Static so the static CallBackDialogCommon can write it. -1 means "no answer yet". Handlers
	/// set -1 before opening a dialog and after using an answer, and several TERM branches read -1
	/// as "no dialog was needed, continue" and any other value as "a dialog already chose the way
	/// back".
	/// </summary>
	private static int s_dialogResult = -1;				// ガチャ中のダイアログの結果
	/// <summary>
	/// Set when a COST dialog must end the flow at TOP after Ok, such as the level or play-count
	/// limits.
	/// </summary>
	private bool m_gotoTop = false;						// ガチャ中のダイアログのyes後にトップに戻ってよいかどうか
	/// <summary>
	/// Set when money is short; the Ok of the first notice then opens a Yes/No follow-up, and Yes
	/// there opens the item shop.
	/// </summary>
	private bool m_gotoBfb = false;						// ガチャ中のダイアログのyes後にbfb画面に遷移してよいかどうか
	/// <summary>
	/// Set when TOP finds a pending retry transaction; makes RESULT rebuild and show the result
	/// screen with a fade-in, since the animation path that normally prepares it was not taken.
	/// </summary>
	private bool m_retryResume = false;					// リトライガチャに戻されたあとかどうか
	/// <summary>
	/// Passed on to GetOwnedFootballerData; useTicket and useCurrency set it according to the kind
	/// of payment confirmed.
	/// </summary>
	public bool m_UsedMyTicket = false;					// マイガチャチケット使用しているかどうか
	/// <summary>
	/// Open is set when a multi-result step with bonus items has finished and the bonus view is
	/// still owed; Close is set once that view was dismissed. Open without Close makes RESULT hand
	/// over to BONUS.
	/// </summary>
	private bool m_retryAdditionOpen = false;			// リトライのまとめて排出&おまけ獲得した場合のフラグ
	private bool m_retryAdditionClose = false;			// 上記フラグを経て、おまけ獲得済みのフラグ
	/// <summary>
	/// Set by timerCheck when a step-up deadline passed; the Ok handling in DETAIL and RESULT then
	/// reloads the gacha list and clears it.
	/// </summary>
	private bool m_stepupLimitOver = false;				// ステップアップ制限時刻オーバーのフラグ
	/// <summary>
	/// The review flags below decide which result screen may show the review prompt;
	/// ResetReviewFlag clears all of them at TOP.
	/// </summary>
	private bool m_retryScoutReview = false;			// リトライガチャでのレビュー表示フラグ
	public bool m_elevenScoutReview = false;			// 連続獲得結果画面でのレビュー表示フラグ
	public bool m_additionScoutReview;					// おまけ獲得結果画面でのレビュー表示フラグ
	private bool m_showReviewPrompt = false;			// レビュー表示済みのフラグ

	[NonSerialized]
	public int mElevenNo = 0;							// 11連ガチャで何枚目か
	[NonSerialized]
	public int mElevenCount = 0;						// 11連ガチャで確定した枚数

	/// <summary>
	/// Set when the user confirmed leaving a retry from the result screen; StartReview skips while
	/// it is set and RetryScoutReturn or a back to TOP clears it.
	/// </summary>
	public bool mRetryBack = false;						// １結果リトライ中の結果確認画面から戻るボタン押下フラグ

	[NonSerialized]
	public int mSellNo = 0;								// ガチャの売却対象

	/// <summary>
	/// A jump opens the detail screen of the stored schedule in TOP's MAIN; both it and the scroll
	/// request share m_jumpGachaScheduleId.
	/// </summary>
	private bool m_jumpGacha = false;					// ガチャ詳細にジャンプするかどうか
	private int m_jumpGachaScheduleId = 0;				// ガチャ詳細にジャンプするスケジュールID

	/// <summary>
	/// Like a jump, but only scrolls the top list to the schedule without opening it.
	/// </summary>
	private bool m_scrollGacha = false;					// ガチャ選択後に戻ってきたときにスクロールしさせるかどうか

	/// <summary>
	/// Found in the loaded director scene during ACQUISITION (or in procError for clean-up) and
	/// dropped again in ACQUISITION's TERM.
	/// </summary>
	private ScoutDirectorController m_director = null;	// 演出のコントローラー
	/// <summary>
	/// Sale figures are computed in procReleaseConfirm and read by the overflow checks that follow,
	/// so they must be set before GAME_POINT_OVER runs.
	/// </summary>
	private int m_sellPrice = 0;						// 今回選手売却の売却価格
	private int m_sellMedal = 0;						// 今回選手売却のメダル
	private OwnedFootballerData m_sellPlayerData = null;// 売却対象の選手のデータを退避しておく

	/// <summary>
	/// Set when the director scenes are loaded; procError uses it to end and unload them before
	/// leaving.
	/// </summary>
	private bool m_directorLoad = false;				// 演出が読み込まれているかどうか

	/// <summary>
	/// Set when a draw starts or the animation ends; the next MAIN of DETAIL, STEP_UP, BONUS or
	/// RESULT clears it.
	/// </summary>
	private bool m_fadeWait = false;					// ガチャ開始後フェードインを待っているかどうか
	/// <summary>
	/// Replaced on each ClickScoutButton by callbackMessageGetFriendChatRooms.
	/// </summary>
	public List<string> m_FriendChatRooms = new List<string>();// 所持しているフレンドのチャットルーム一覧

	/// <summary>
	/// Set by preprocInternalInit; on the first MAIN frame preproc turns the header buttons back on
	/// and clears it.
	/// </summary>
	private bool m_requestHeaderEnable;
	/// <summary>
	/// Whether the current draw uses a daily free play; isCostEnough returns true for it, and
	/// PlayGacha is sent with it. procError sets it when the server asks for the free play instead.
	/// </summary>
	public bool m_IsSelectGachaDayFree = false;
	/// <summary>
	/// Which daily free window (1 or 2) was chosen, 0 for none; procCheckDayFree checks that this
	/// window is still open.
	/// </summary>
	public int m_SelectGachaDayFreeIndex = 0;
	/// <summary>
	/// Decided in procCheckDayFree INIT and read in its MAIN: when true, the Ok of the notice
	/// leaves to TOP.
	/// </summary>
	private bool m_isResetDayFree_BackToTop = false;

	/// <summary>
	/// Each property reads its named value from GameConstantDataManager on every access, so they
	/// follow whatever constants are loaded at that moment.
	/// </summary>
	public static int TutorialFiveGachaScheduleId { get { return GameConstantDataManager.Get("TUTORIAL_FIVE_GACHA_SCHEDULE_ID").intValue; } }
	public static int TutorialRetryGachaScheduleId { get { return GameConstantDataManager.Get("TUTORIAL_RETRY_GACHA_SCHEDULE_ID").intValue; } }
	public static int DemoFootballerRarityThreshold { get { return GameConstantDataManager.Get("SCOUT_FOOTBALLER_DEMO_RARITY_THRESHOLD").intValue; } }
	public static int DemoFootballerSpecialThreshold { get { return GameConstantDataManager.Get("SCOUT_FOOTBALLER_DEMO_SPECIALTY_THRESHOLD").intValue; } }
	public static int DemoItemRarityThreshold { get { return GameConstantDataManager.Get("SCOUT_ITEM_DEMO_RARITY_THRESHOLD").intValue; } }
	public static int CostTypeTicket { get { return GameConstantDataManager.Get("COST_TYPE_TICKET").intValue; } }
	public static int CostTypeGamePoint { get { return GameConstantDataManager.Get("COST_TYPE_GAME_POINT").intValue; } }
	public static int CostTypeMoney { get { return GameConstantDataManager.Get("COST_TYPE_MONEY").intValue; } }
	public static int CostTypeMedal { get { return GameConstantDataManager.Get("COST_TYPE_MEDAL").intValue; } }
	public static int TargetTypePcFootballer { get { return GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue; } }
	public static int TargetTypeItem { get { return GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue; } }
	public static int TargetTypeMaxFootballer { get { return GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue; } }
	public static int TargetTypeTitle { get { return GameConstantDataManager.Get("TARGET_TYPE_TITLE").intValue; } }
	public static int TargetTypeFormation { get { return GameConstantDataManager.Get("TARGET_TYPE_FORMATION").intValue; } }
	public static int ItemIdGamePoint { get { return GameConstantDataManager.Get("GAME_POINT_ITEM_ID").intValue; } }
	public static int ItemIdFreeMoney { get { return GameConstantDataManager.Get("FREE_MONEY_ITEM_ID").intValue; } }
	public static int ItemIdTollMoney { get { return GameConstantDataManager.Get("TOLL_MONEY_ITEM_ID").intValue; } }
	public static int ItemIdMedal { get { return GameConstantDataManager.Get("MEDAL_ITEM_ID").intValue; } }
	public static int ItemCategoryCoach { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_COACH").intValue; } }
	public static int ItemCategoryMisanga7 { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MISANGA_7").intValue; } }
	public static int ItemCategoryMisanga6 { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MISANGA_6").intValue; } }
	public static int ItemCategoryMisanga5 { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MISANGA_5").intValue; } }
	public static int ItemCategoryMisanga4 { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MISANGA_4").intValue; } }
	public static int ItemCategoryGamePoint { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_GAME_POINT").intValue; } }
	public static int ItemCategoryFreeMoney { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_FREE_MONEY").intValue; } }
	public static int ItemCategoryTollMoney { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_TOLL_MONEY").intValue; } }
	public static int ItemCategoryMedal { get { return GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_MEDAL").intValue; } }
	public static int ItemCategoryGachaTicket { get { return GameConstantDataManager.Get("GACHA_TICKET_SERIES_ITEM_CATEGORY").intValue; } }
	public static int SpecialtyIdNone { get { return GameConstantDataManager.Get(GameCommonManager.SPECIALTIEY_ID_NONE).intValue; } }
	public static int SpecialtyIdSpecial { get { return GameConstantDataManager.Get(GameCommonManager.SPECIALTIEY_ID_SP).intValue; } }
	public static int AddFootballerToUserFootballer { get { return GameConstantDataManager.Get("ADD_FOOTBALLER_TO_USER_FOOTBALLER").intValue; } }
	public static int AddFootballerToClubHouse { get { return GameConstantDataManager.Get("ADD_FOOTBALLER_TO_CLUB_HOUSE").intValue; } }
	public static int AddFootballerToBox { get { return GameConstantDataManager.Get("ADD_FOOTBALLER_TO_PRESENT_BOX").intValue; } }
	public static int AddFootballerToBox2 { get { return GameConstantDataManager.Get("ADD_FOOTBALLER_TO_PRESENT_BOX2").intValue; } }
	public static int AddFootballerToBox3 { get { return GameConstantDataManager.Get("ADD_FOOTBALLER_TO_PRESENT_BOX3").intValue; } }
	public static int AddItemToStacks { get { return GameConstantDataManager.Get("ADD_ITEM_TO_STAKS").intValue; } }
	public static int AddItemToBox1 { get { return GameConstantDataManager.Get("ADD_ITEM_TO_PRESENT_BOX1").intValue; } }
	public static int AddItemToBox2 { get { return GameConstantDataManager.Get("ADD_ITEM_TO_PRESENT_BOX2").intValue; } }
	public static int AddPoint { get { return GameConstantDataManager.Get("ADD_POINT").intValue; } }
	public static int AddNickName { get { return GameConstantDataManager.Get("ADD_NICKNAME").intValue; } }
	public static int AddFormation { get { return GameConstantDataManager.Get("ADD_FORMATION").intValue; } }
	public static int MaxGamePoint { get { return GameConstantDataManager.Get("MAX_GAME_POINT").intValue; } }
	public static int MaxMoney { get { return GameConstantDataManager.Get("MAX_MONEY").intValue; } }
	public static int MaxMedal { get { return GameConstantDataManager.Get("MAX_MEDAL").intValue; } }
	public static int GachaHistoryNumber { get { return GameConstantDataManager.Get("GACHA_HISTORY_NUMBER").intValue; } }

	public bool mStepupLimitOver
	{
		get { return m_stepupLimitOver; }
		private set { m_stepupLimitOver = value; }
	}

	/// <summary>
	/// True only once RESULT has finished its setup, that is in its MAIN phase, not on its INIT or
	/// TERM frames.
	/// </summary>
	public bool IsScoutResult()
	{
		if (m_nowState == State.RESULT && m_internalState == InternalState.MAIN)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A retry is still possible when a transaction key is open, the retries used (mRetryNum) are
	/// below the schedule's retry_num and the retry timer has time left. mGachaId must index
	/// mUserGachas, since the schedule is looked up first.
	/// </summary>
	public bool IsRetryScout()
	{
		GachaSchedulesData _Schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
		System.TimeSpan limitTime = m_messanger.TimerGetElapsedLimit(true);
		if (_Schedule != null && m_messanger != null && m_messanger.mTransactionKey != null && m_messanger.mRetryNum < _Schedule.retry_num && ( 0 < limitTime.TotalSeconds))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only requests SEND; Update commits it after the current state has gone through TERM.
	/// </summary>
	public void GoToSend()
	{
		m_nextState = State.SEND;
	}

	/// <summary>
	/// Slot 0 holds the top screen; null until preprocInternalInit has created it for TOP.
	/// </summary>
	public Scout.ScoutTop GetScoutTop()
	{
		if (m_scoutBase != null && 0 < m_scoutBase.Length && m_scoutBase[0] != null)
		{
			return m_scoutBase[0].GetComponent<Scout.ScoutTop>();
		}
		return null;
	}

	/// <summary>
	/// Slot 1 holds the detail screen, created on entry to DETAIL.
	/// </summary>
	public Scout.ScoutDetail GetScoutDetail()
	{
		if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
		{
			return m_scoutBase[1].GetComponent<Scout.ScoutDetail>();
		}
		return null;
	}

	/// <summary>
	/// Slot 2 holds the result screen, created after the animation or when a retry is resumed.
	/// </summary>
	public Scout.ScoutResult GetScoutResult()
	{
		if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
		{
			return m_scoutBase[2].GetComponent<Scout.ScoutResult>();
		}
		return null;
	}

	/// <summary>
	/// Registers the scene, starts it hidden and creates the messenger. The jump, scroll and header
	/// flags are cleared after initialize, which does not touch them; so a jump requested later in
	/// OnEnable, before its own initialize call, survives.
	/// </summary>
	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.SCOUT, this);
		ActivateScene(false, false);

        try
        {
            m_messanger = new Scout.Messanger();
            m_messanger.SetScoutScene(this);
        }
        catch (OutOfMemoryException)
        {
            // リカバリ不可能。
        }

		// Puts every state variable at STARTUP with no screens shown.
		initialize();

		m_jumpGacha = false;
		m_jumpGachaScheduleId = 0;
		m_scrollGacha = false;
		m_requestHeaderEnable = false;
	}

	void Start()
	{
		Sound.Play(Sound.BGM.ID_000, true);
	}

	/// <summary>
	/// Destroys the screen clones and this component when the application quits.
	/// </summary>
	void OnApplicationQuit()
	{
		if (m_scoutBase != null)
		{
			for (int i = 0; i < m_scoutBase.Length; i++)
			{
				if (m_scoutBase[i] != null)
				{
					m_scoutBase[i].SetActive(false);
					GameObject.Destroy(m_scoutBase[i].gameObject);
				}
				m_scoutBase[i] = null;
			}
			m_scoutBase = null;
		}
		Destroy(this);
	}

	/// <summary>
	/// Loads any gacha master tables not yet set up, takes one-shot jump and scroll requests from
	/// GameStateManager, reallocates empty screen slots, resets the state machine and starts the
	/// gacha list request. The jump and scroll flags are set before initialize, which leaves them
	/// intact, so TOP's MAIN can act on them.
	/// </summary>
	void OnEnable()
	{
		if (!DataBase.ManagerBase<GachaSchedulesDataManager, GachaSchedulesData>.IsSetup()) {
			DataBase.ManagerBase<GachaSchedulesDataManager, GachaSchedulesData>.Instance.Load(-1);
		}
		if (!DataBase.ManagerBase<GachaStepsDataManager, GachaStepsData>.IsSetup()) {
			DataBase.ManagerBase<GachaStepsDataManager, GachaStepsData>.Instance.Load(-1);
		}
		if (!DataBase.ManagerBase<GachaUnitsDataManager, GachaUnitsData>.IsSetup()) {
			DataBase.ManagerBase<GachaUnitsDataManager, GachaUnitsData>.Instance.Load(-1);
		}
		if (!DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.IsSetup()) {
			DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.Instance.Load(-1);
		}
		if (!DataBase.ManagerBase<ScoutEffectDataManager, ScoutEffectData>.IsSetup()) {
			// The effect table is set up from local data rather than loaded like the other tables.
			DataBase.ManagerBase<ScoutEffectDataManager, ScoutEffectData>.Instance.LocalSetup();
		}

		if (GameStateManager.mGachaJumpScheduleId != 0)
		{
			JumpGachaSchedule(GameStateManager.mGachaJumpScheduleId);
			// Cleared after use so a later enable does not repeat the jump.
			GameStateManager.mGachaJumpScheduleId = 0;
		}
		if (GameStateManager.mGachaScrollScheduleId != 0)
		{
			ScrollGachaSchedule(GameStateManager.mGachaScrollScheduleId);
			GameStateManager.mGachaScrollScheduleId = 0;
		}

		if (eScoutBackGround != null)
		{
			eScoutBackGround.SetActive(false);
		}

		try
		{
			// Fresh, empty slots sized to the prefab list; clones are created per state later.
			m_scoutBase = new Scout.ScoutBase[eScoutObject.Length];
		}
		catch (OutOfMemoryException)
		{
			// リカバリ不可能。
		}

		initialize();

		if (eScoutBackGround != null)
		{
			eScoutBackGround.SetActive(true);
		}

		if (m_messanger != null)
		{
			// The list request runs while STARTUP is current; Update waits for the connection
			// before any handler runs.
			m_messanger.GetPlayGachas();
		}

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);
	}

	/// <summary>
	/// True while the player's team is still being built: not set up, goalkeeper missing, any of
	/// the first ten field players missing, any bench slot missing (checked only when isSubPlayer
	/// says subs exist) or any reserve missing. A null team counts as not loading. Handlers that
	/// send requests wait on this and show the network indicator meanwhile.
	/// </summary>
	private bool isPlayerLoading() {
		TeamManager teamManager = TeamManager.mInstance;
		Team team = teamManager.mPlayerTeam;
		if( team == null ) {
			return false;
		}

		if( !team.TeamSetUp ) {
			return true;
		}
		if( team.mGoalKeeper == null ) {
			return true;
		}
		if( team.mFieldPlayers != null ) {
			// Ten field players are expected, so mFieldPlayers must hold at least ten entries.
			for (int i = 0; i < 10; i++) {
				if (team.mFieldPlayers[i] == null) {
					return true;
				}
			}
		}
		if( isSubPlayer() && team.mSubPlayers != null ) {
			int benchCount = team.GetBenchCount();
			for( int i = 0; i < benchCount; i++ ) {
				if( team.mSubPlayers[i] == null ) {
					return true;
				}
			}
		}
		if( team.mReserves != null ) {
			for( int i = 0; i < team.mReserves.Length; i++ ) {
				if( team.mReserves[i] == null ) {
					return true;
				}
			}
		}

		return false;
	}
	

	// サブプレイヤーが居るかどうか
	private bool isSubPlayer() {
		// Team data 1 counts as having subs only when every sub player id is non-zero; the first 0
		// returns false. Missing team data also returns true.
		TeamData sTeam = GameStateManager.GetTeamData(1);
		// サブプレイヤー
		if (sTeam != null) {
			for (int i = 0; i < sTeam.subPlayers.Length; i++) {
				long subPlayerId = sTeam.subPlayers[i];
				if (subPlayerId == 0) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Runs before the state handler each frame. On INIT frames it builds the screen for the state,
	/// except at TOP while a list reload is pending; on the first MAIN frame after a build it
	/// re-enables the header buttons.
	/// </summary>
	void preproc()
	{
		if (m_nowState == State.TOP && m_reqGetPlayGachas)
		{
			return;
		}

		if (m_internalState == InternalState.INIT)
		{
			preprocInternalInit(m_nowState);
		}
		else if( m_internalState == InternalState.MAIN && m_requestHeaderEnable ) {
			m_requestHeaderEnable = false;
			SetHeaderButtonEnable(true);
		}
	}

	/// <summary>
	/// Switches the header coin/chat buttons, emblem button and gauge together. Disabling also
	/// hides the footer menu; enabling does not bring it back.
	/// </summary>
	public void SetHeaderButtonEnable(bool is_active) {
		MenuCommon menu = MenuCommon.Instance;
		if( menu != null ) {
			menu.SetHeaderCoinChatButtonEnable(is_active, false);
			menu.SetEmblemButtonEnable(is_active, false);
			menu.SetHeaderGaugeEnable(is_active);
			if( !is_active ) {
                menu.DisableFooterMenu();
			}
		}
	}

	/// <summary>
	/// Per-state screen setup on INIT frames: picks the menu type, asks for the header to return,
	/// sets m_resulted, and for most states replaces the state's slot. A replace first destroys
	/// every other slot, then its own old clone, then clones the prefab under this transform.
	/// States reached from a dialog-only state keep the existing screen so its contents are not
	/// lost.
	/// </summary>
	void preprocInternalInit(State nowState)
	{
		MenuCommon menu = MenuCommon.Instance;
		switch (nowState)
		{
		case State.TOP:
			if (menu != null) {
				menu.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);
				menu.SetFooterBtnDisable(false);
			}
			m_requestHeaderEnable = true;
			m_resulted = false;

			// The top screen is rebuilt only when the team is loaded, no list reload is pending
			// and the previous state was not CANDIDATE; the candidate screen is opened on top of
			// the existing top screen, so returning from it keeps that screen.
			if (!isPlayerLoading() && !m_reqGetPlayGachas && m_prevState != State.CANDIDATE)
			{
				// Keeps slot 0 and destroys every other screen.
				destroy (0);

				if (m_scoutBase != null && 0 < m_scoutBase.Length && m_scoutBase[0] != null)
				{
					m_scoutBase[0].SetActive(false);
					GameObject.Destroy(m_scoutBase [0].gameObject);
					m_scoutBase [0] = null;
				}

				//画面を復活
				if (eScoutObject != null && 0 < eScoutObject.Length && eScoutObject[0] != null)
				{
					m_scoutBase[0] = GameObject.Instantiate(eScoutObject[0]) as Scout.ScoutBase;
				}

				if (m_scoutBase != null && 0 < m_scoutBase.Length && m_scoutBase[0] != null)
				{
					m_scoutBase[0].transform.parent = this.transform;
				}
			}

			// Registers the back handler for the freshly built top screen.
			backButtonProc();
			break;
		case State.DETAIL:
			if (menu != null) {
				menu.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			}
			m_requestHeaderEnable = true;
			m_resulted = false;

			// Returning from COST or DAYFREE_CHECK after a dialog keeps the current detail screen
			// instead of rebuilding it.
			if (m_prevState != State.COST && m_prevState != State.DAYFREE_CHECK)
			{
				destroy (1);

				if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
				{
					m_scoutBase[1].SetActive(false);
					GameObject.Destroy(m_scoutBase [1].gameObject);
					m_scoutBase [1] = null;
				}

                if (eScoutObject != null && 1 < eScoutObject.Length && eScoutObject[1] != null)
				{
                    m_scoutBase[1] = GameObject.Instantiate(eScoutObject[1]) as Scout.ScoutBase;
				}

                if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
				{
					m_scoutBase[1].transform.parent = this.transform;
				}
			}

			break;
		case State.ACQUISITION:
			m_resulted = false;
			break;
		case State.STEP_UP:
			if (menu != null) {
				menu.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			}
			m_requestHeaderEnable = true;
			m_resulted = true;
			// Only right after the animation is the result screen rebuilt; entering STEP_UP from
			// elsewhere keeps the current one.
			if (m_prevState == State.ACQUISITION)
			{
				destroy (2);

				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].SetActive(false);
					Destroy(m_scoutBase [2].gameObject);
					m_scoutBase [2] = null;
				}

				if (eScoutObject != null && 2 < eScoutObject.Length && eScoutObject[2] != null)
				{
					m_scoutBase[2] = GameObject.Instantiate(eScoutObject[2]) as Scout.ScoutBase;
				}

				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].transform.parent = this.transform;
				}
			}
			break;
		case State.BONUS:
			if (menu != null) {
				menu.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			}
			m_requestHeaderEnable = true;
			m_resulted = true;
			// Same rule as STEP_UP: the result screen is rebuilt only when coming from
			// ACQUISITION.
			if (m_prevState == State.ACQUISITION)
			{
				destroy (2);

				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].SetActive(false);
					Destroy(m_scoutBase [2].gameObject);
					m_scoutBase [2] = null;
				}

				if (eScoutObject != null && 2 < eScoutObject.Length && eScoutObject[2] != null)
				{
					m_scoutBase[2] = GameObject.Instantiate(eScoutObject[2]) as Scout.ScoutBase;
				}

				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].transform.parent = this.transform;
				}
			}
			break;
		case State.RESULT:
			if (menu != null) {
				menu.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			}
			m_requestHeaderEnable = true;
			m_resulted = true;

			// Rebuilt only when resuming a stored retry from TOP; the normal path reaches RESULT
			// through STEP_UP or BONUS, which already rebuilt slot 2.
			if (m_retryResume && m_prevState != State.COST && m_prevState != State.DAYFREE_CHECK)
			{
				destroy (2);

				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].SetActive(false);
					Destroy(m_scoutBase [2].gameObject);
					m_scoutBase [2] = null;
				}

				if (eScoutObject != null && 2 < eScoutObject.Length && eScoutObject[2] != null)
				{
					m_scoutBase[2] = GameObject.Instantiate(eScoutObject[2]) as Scout.ScoutBase;
				}

				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].transform.parent = this.transform;
				}
			}
			break;
		// Replaces only slot 3 and does not call destroy, so the top screen stays underneath.
		case State.CANDIDATE:
			m_resulted = false;
			if (m_scoutBase != null && 3 < m_scoutBase.Length && m_scoutBase[3] != null)
			{
				m_scoutBase[3].SetActive(false);
				Destroy(m_scoutBase [3].gameObject);
				m_scoutBase [3] = null;
			}

			if (eScoutObject != null && 3 < eScoutObject.Length && eScoutObject[3] != null)
			{
				m_scoutBase[3] = GameObject.Instantiate(eScoutObject[3]) as Scout.ScoutBase;
			}

			if (m_scoutBase != null && 3 < m_scoutBase.Length && m_scoutBase[3] != null)
			{
				m_scoutBase[3].transform.parent = this.transform;
			}
			break;
		case State.HISTORY:
			if (menu != null) {
				menu.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			}
			m_requestHeaderEnable = true;
			m_resulted = false;

			// Keeps slot 4 and removes every other screen before making a fresh history screen.
			destroy (4);
			
			// 前のシーン画面を消す
			if (m_scoutBase != null && 4 < m_scoutBase.Length && m_scoutBase[4] != null)
			{
				m_scoutBase[4].SetActive(false);
				Destroy(m_scoutBase [4].gameObject);
				m_scoutBase [4] = null;
			}

			//画面を出現
			if (eScoutObject != null && 4 < eScoutObject.Length && eScoutObject[4] != null)
			{
				m_scoutBase[4] = GameObject.Instantiate(eScoutObject[4]) as Scout.ScoutBase;
			}

			if (m_scoutBase != null && 4 < m_scoutBase.Length && m_scoutBase[4] != null)
			{
				m_scoutBase[4].transform.parent = this.transform;
			}

			break;
		}
	}

	/// <summary>
	/// Registers the back-button action with BackButtonManager. It returns early while a request is
	/// in flight, outside MAIN, in any tutorial state, and at TOP when a retry resume or
	/// jump/scroll is about to take over. Update calls it every frame. The action does nothing
	/// during ACQUISITION; at TOP it uses the menu's default return, on RESULT it goes to
	/// ClickBackButton when the multi-result panel is open and to OnButtonClickReturn otherwise,
	/// and elsewhere to ClickBackButton.
	/// </summary>
	private void backButtonProc()
	{
		if (m_messanger == null || m_messanger.mConnect)
		{
			return;
		}
		if (m_internalState != InternalState.MAIN)
		{
			return;
		}
		if (m_nowState == State.TOP)
		{
			if (HaveRetryGachaStatus())
			{
				return;
			}
			if (m_jumpGacha || m_scrollGacha)
			{
				return;
			}
		}
		if (State.TUTORIAL_HEAD <= m_nowState && m_nowState <= State.TUTORIAL_TAIL)
		{
			return;
		}

		BackButtonManager.Instance.BackButtonProc(gameObject, () => {
			if (m_nowState != State.ACQUISITION)
			{
				Sound.PlayDecideSE();

				if (m_nowState == State.TOP)
				{
					MenuCommon.Instance.DefaultOnButtonClickReturn();
				}
				else if (m_nowState == State.RESULT && m_scoutBase[2] != null)
				{
					Scout.ScoutResult _scoutResult = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
					if (_scoutResult != null && _scoutResult.eScoutResultEleven != null && _scoutResult.eScoutResultEleven.gameObject.activeSelf)
					{
						ClickBackButton();
					}
					else
					{
						OnButtonClickReturn();
					}
				}
				else
				{
					ClickBackButton();
				}
			}
		});
	}

	/// <summary>
	/// Selects gacha kind and opens its detail screen. Ignored while a header button is in use.
	/// When the second daily free window of that gacha has already ended, it only shows a notice
	/// whose Ok sends the scene back to TOP. Otherwise it disables the header, requests DETAIL,
	/// raises the network indicator (lowered in procDetail INIT) and reloads the friend chat rooms.
	/// </summary>
	public void ClickScoutButton(int kind, bool _is_se = true)
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}

		// 無料ガチャ2の終了時刻を過ぎていたらトップへ戻す
		if(IsDayFreeGacha2DayEndTimeOver(m_messanger.mUserGachas[kind]))
		{
			// The Ok callback runs later; it sets m_back, which Update turns into a fade-out to
			// TOP.
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK38"), BaseDialog.ButtonType.Ok, delegate (Dialog _dialog, int _result)
			{
				mGachaId = kind;
				m_nextState = State.TOP;
				m_back = true;
			}, true);
			if(_is_se)
				Sound.PlayDecideSE();
			return;
		}

		SetHeaderButtonEnable(false);
		m_nextState = State.DETAIL;
		mGachaId = kind;
		m_SelectedGacha = m_messanger.mUserGachas[kind];
		m_fadeWait = true;
		DialogManager.GetInstance().AddNetworkAccess ();
		if (_is_se)
			Sound.PlayDecideSE();
		
		// lgcfr
		if (m_FriendChatRooms != null)
		{
			// Emptied first so the callback's appends build the list from scratch.
			m_FriendChatRooms.Clear();
		}
		new MessageGetFriendChatRooms(callbackMessageGetFriendChatRooms).Send();
	}

	/// <summary>
	/// Appends every room from a successful reply. A missing or failed reply returns false and
	/// leaves the list as cleared by ClickScoutButton.
	/// </summary>
	private bool callbackMessageGetFriendChatRooms(Network.Message _message)
	{
		MessageGetFriendChatRooms _target = (MessageGetFriendChatRooms)_message;
		bool _bSuccess = true;
		if (_target != null && _target.IsSuccess())
		{
			if (_target.m_FriendChatRooms != null && m_FriendChatRooms != null)
			{
				for (int _nChatRoomCount = 0; _nChatRoomCount < _target.m_FriendChatRooms.Count; ++_nChatRoomCount)
				{
					m_FriendChatRooms.Add(_target.m_FriendChatRooms[_nChatRoomCount]);
				}
			}
		}
		else
		{
			_bSuccess = false;
		}

		return _bSuccess;
	}

	/// <summary>
	/// Requests history page 1 and switches to HISTORY; the current state is remembered for error
	/// recovery.
	/// </summary>
	public void ClickHistoriesButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		if (m_messanger != null)
		{
			m_messanger.GachaFootballerHistories(1);
		}

		m_nextState = State.HISTORY;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Moves one page forward, clamped to mMaxPage. Example: mNowPage 3 and mMaxPage 3 give
	/// m_reqPage 3, equal to the current page, so nothing is requested and no refresh happens.
	/// </summary>
	public void ClickNextPageButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		if (m_messanger != null)
		{
			m_reqPage = m_messanger.mNowPage + 1;
			if (m_reqPage > m_messanger.mMaxPage)
			{
				m_reqPage = m_messanger.mMaxPage;
			}

			if (m_reqPage != m_messanger.mNowPage)
			{
				m_messanger.GachaFootballerHistories(m_reqPage);
				m_refresh = true;
			}
		}

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Mirror of ClickNextPageButton, clamped to mMinPage; on the first page nothing is requested.
	/// </summary>
	public void ClickPrevPageButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		if (m_messanger != null)
		{
			m_reqPage = m_messanger.mNowPage - 1;
			if (m_reqPage < m_messanger.mMinPage)
			{
				m_reqPage = m_messanger.mMinPage;
			}

			if (m_reqPage != m_messanger.mNowPage)
			{
				m_messanger.GachaFootballerHistories(m_reqPage);
				m_refresh = true;
			}
		}

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Opens the candidate screen for gacha kind; the network indicator raised here is lowered in
	/// procCandidate INIT.
	/// </summary>
	public void ClickDetailButton(int kind)
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_nextState = State.CANDIDATE;

		mGachaId = kind;

		DialogManager.GetInstance().AddNetworkAccess();
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Release entry used by the result screen for a chosen result; ignored outside RESULT.
	/// </summary>
	public void ClickReleaseButton(int sell_no)
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		if (m_nowState != State.RESULT)
		{
			return;
		}
		SetHeaderButtonEnable(false);

		mSellNo = sell_no;
		ClickReleaseButton();
	}

	/// <summary>
	/// Opens the sale confirmation for result mSellNo. RESULT is queued when more than one result
	/// remains or the retry bonus view is still owed, so procReleased returns there after the sale
	/// instead of falling back to DETAIL.
	/// </summary>
	public void ClickReleaseButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			m_nextState = State.RELEASE_CONFIRM;

			if (m_messanger != null && m_messanger.mGachaResults != null)
			{
				if (m_messanger.mGachaResults.Count > 1 || (m_retryAdditionOpen && !m_retryAdditionClose))
				{
					m_requestState = State.RESULT;
				}
			}
		}

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Accepts the shown result and finishes through SEND, which ends any open retry transaction
	/// with CancelRetryGacha. RESULT is queued when a multi-result draw still has retries left;
	/// otherwise BONUS is queued when the current step has bonus items. With nothing queued,
	/// procSend goes to TOP.
	/// </summary>
	public void ClickOkButton(bool _is_se = true)
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);

			if (m_messanger != null && m_messanger.mOriginalGachaResults != null && m_messanger.mOriginalGachaResults.Count > 1 && m_messanger.mTransactionKey != null && schedule != null && m_messanger.mRetryNum < schedule.retry_num)
			{
				m_requestState = State.RESULT;
			}
			else
			{
				GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);

				if (step != null && step.addition_item_data != null && step.addition_item_data.Count > 0)
				{
					m_requestState = State.BONUS;
				}
			}
		}

		m_nextState = State.SEND;
		if (_is_se)
			Sound.PlayDecideSE();
	}

	/// <summary>
	/// Asks for a retry of the current result; procRetry confirms with the remaining count.
	/// </summary>
	public void ClickRetryButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		m_nextState = State.RETRY;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Leaves the current flow for TOP.
	/// </summary>
	public void ClickQuitButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);
		m_nextState = State.TOP;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Closes the candidate screen; procTop then skips its rebuild because the previous state is
	/// CANDIDATE.
	/// </summary>
	public void ClickCandidateCloseButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		// 不自然な動きだから、ヘッダのボタンのみを無効にして、ふるまいを優先します。
		SetHeaderButtonEnable(false);
		m_nextState = State.TOP;
		Sound.PlayCancelSE();
	}

	/// <summary>
	/// Same transition as the close button, with the decide sound.
	/// </summary>
	public void ClickCandidateOkButton()
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		// 不自然な動きだから、ヘッダのボタンのみを無効にして、ふるまいを優先します。
		SetHeaderButtonEnable(false);
		m_nextState = State.TOP;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Back handling for all states. With no gacha selected it just sets m_back. On RESULT or BONUS
	/// an open multi-result or bonus panel handles back itself. The busy states listed below ignore
	/// back. From ACQUISITION up to CANDIDATE, a retry whose count is used up (mRetryNum at or
	/// above retry_num, key still open) goes through SEND to close the transaction; in practice
	/// only RESULT reaches that test, because every other state in the range returns above.
	/// Everything else sets m_back.
	/// </summary>
	public void ClickBackButton()
	{
		if (mGachaId < 0)
		{
			m_back = true;
		}
		else if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);
			if (m_nowState == State.RESULT || m_nowState == State.BONUS) {

				// 演出後の結果を見せている場合は、表示中の子画面の戻る処理に任せる。
				Scout.ScoutResult _scoutResult = m_scoutBase [2].GetComponent<Scout.ScoutResult> ();
				if (_scoutResult != null) {
					if (_scoutResult.eScoutResultEleven != null && _scoutResult.eScoutResultEleven.gameObject.activeSelf) {
						_scoutResult.eScoutResultEleven.ClickBackOkButton ();
						return;
					}

					if (_scoutResult.eScoutResultAddition != null && _scoutResult.eScoutResultAddition.gameObject.activeSelf) {
						_scoutResult.eScoutResultAddition.ClickBackOkButton ();
						return;
					}
				}

			}

			if(	m_nowState == State.VERSION_CHECK ||
				m_nowState == State.HELD ||
				m_nowState == State.COST ||
				m_nowState == State.RECEIVE ||
				m_nowState == State.ACQUISITION ||
				m_nowState == State.STEP_UP ||
				m_nowState == State.BONUS ||
				m_nowState == State.SEND ||
				m_nowState == State.RELEASE_CONFIRM ||
				m_nowState == State.GAME_POINT_OVER ||
				m_nowState == State.MEDAL_OVER ||
				m_nowState == State.RELEASE ||
				m_nowState == State.RELEASED ||
				m_nowState == State.RETRY ||
				m_nowState == State.RETRY_GO ||
				m_nowState == State.BOX_RESET ||
				m_nowState == State.ERROR) {
				return;
			}

			// Example: retry_num 3 and mRetryNum 3 with a key open send the flow to SEND;
			// mRetryNum 2 sets m_back instead.
			if (m_nowState >= State.ACQUISITION && m_nowState < State.CANDIDATE && schedule != null && step != null &&
				m_messanger != null && m_messanger.mTransactionKey != null && m_messanger.mRetryNum >= schedule.retry_num)
			{
				// リトライ回数
				m_nextState = State.SEND;
			}
			else
			{
				m_back = true;
			}
		}
	}

	/// <summary>
	/// Header return handler that Update installs outside TOP. On RESULT with retries left and a
	/// key open, and not already backing out, it asks for confirmation; a result of 1 accepts the
	/// result through ClickOkButton and marks mRetryBack, any other result clears that flag. Every
	/// other case goes to ClickBackButton.
	/// </summary>
	private void OnButtonClickReturn()
	{
		if (m_nowState == State.HISTORY)
		{
			ClickBackButton();
			return;
		}

		// ５連・９連のリトライ確認
		GachaSchedulesData _Schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
		if (m_nowState == State.RESULT && !mRetryBack && m_messanger.mTransactionKey != null && _Schedule != null && m_messanger.mRetryNum < _Schedule.retry_num)
		{
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change ("MSG_GACHARESULT_D_RETRY_CONFIRM"),
			              BaseDialog.ButtonType.YesNoClose, (Dialog _dialog, int _result) => {
							if (_result == 1)
							{
								ClickOkButton (false);
								mRetryBack = true;
							}
							else
							{
								mRetryBack = false;
							}
						}, true);
		}
		else {
			ClickBackButton();
		}
	}

	/// <summary>
	/// Starts a draw. With continued it goes to SEND first and queues VERSION_CHECK, so an open
	/// retry transaction is closed before the next draw; otherwise it goes straight to
	/// VERSION_CHECK. The multi-result counters restart at 0 either way.
	/// </summary>
	public void GachaStart(bool continued = false)
	{
		if (MenuCommon.Instance.IsHeaderButton())
		{
			return;
		}
		SetHeaderButtonEnable(false);

		m_beforeState = m_nowState;

		if (continued)
		{
			m_nextState = State.SEND;
			m_requestState = State.VERSION_CHECK;
		}
		else
		{
			m_nextState = State.VERSION_CHECK;
		}
		mElevenNo = 0;
		mElevenCount = 0;
	}

	/// <summary>
	/// Stored until TOP's MAIN, which resolves the schedule to an index and opens its detail
	/// screen.
	/// </summary>
	public void JumpGachaSchedule(int schedule_id)
	{
		m_jumpGacha = true;
		m_jumpGachaScheduleId = schedule_id;
	}

	/// <summary>
	/// Stored until TOP's MAIN, which scrolls the top list to the schedule without opening it.
	/// </summary>
	public void ScrollGachaSchedule(int schedule_id)
	{
		m_scrollGacha = true;
		m_jumpGachaScheduleId = schedule_id;
	}

	/// <summary>
	/// Per-frame driver. It installs the header return callback, waits while a fade or request is
	/// running, lets the messenger finish a master download, registers back handling, pushes the
	/// state to TERM when a change is pending, runs preproc and then the state's handler, and
	/// finally commits any pending change.
	/// </summary>
	void Update()
	{
		if (m_internalState <= InternalState.MAIN)
		{
			var _menuCommon = MenuCommon.Instance;
			if( _menuCommon != null ) {
				if( m_nowState == State.TOP ) {
					_menuCommon.SetOnButtonClickReturnCallback( _menuCommon.DefaultOnButtonClickReturn );
				} else {
					_menuCommon.SetOnButtonClickReturnCallback( OnButtonClickReturn );
				}
			}
		}

		// Nothing advances during a fade or an open request, so handlers always see finished
		// replies on the next frame they run.
		if (Fader.Instance.IsFade() || (m_messanger != null && m_messanger.IsConnect()))
		{
			// A base dialog appeared while TOP was still in INIT after a faded return; an instant
			// fade-in makes the dialog visible.
			if (m_messanger != null && m_messanger.IsConnect() && DialogManager.GetInstance().IsExistBaseDialog && m_nowState == ScoutScene.State.TOP &&
				m_internalState == ScoutScene.InternalState.INIT && m_topFade)
			{
				Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0f, true);
				m_topFade = false;
			}
			return;
		}

		//If Userdata is Unload.
		if (m_messanger != null && m_messanger.mMasterDownload)
		{
			// A master download takes over the frame until the messenger clears its flag.
			m_messanger.MasterDownload();
			return;
		}

		backButtonProc();

        // A state that chose another next state during MAIN, or any back request, is moved to TERM
        // before its handler runs, so the handler's TERM branch executes on this same frame.
        if (m_nowState != m_nextState && m_internalState == InternalState.MAIN || m_back)
		{
			m_internalState = InternalState.TERM;
		}

		preproc();

		switch (m_nowState)
		{
		case State.STARTUP:
			procStartup();
			break;
		case State.TOP:
			procTop();
			break;
		case State.DETAIL:
			procDetail();
			break;
		case State.VERSION_CHECK:
			procVersionCheck();
			break;
		case State.DAYFREE_CHECK:
			procCheckDayFree();
			break;
		case State.HELD:
			procHeld();
			break;
		case State.COST:
			procCost();
			break;
		case State.RECEIVE:
			procReceive();
			break;
		case State.ACQUISITION:
			procAcquisition();
			break;
		case State.STEP_UP:
			procStepUp();
			break;
		case State.BONUS:
			procBonus();
			break;
		case State.RESULT:
			procResult();
			break;
		case State.SEND:
			procSend();
			break;
		case State.RELEASE_CONFIRM:
			procReleaseConfirm();
			break;
		case State.GAME_POINT_OVER:
			procGamePointOver();
			break;
		case State.MEDAL_OVER:
			procMedalOver();
			break;
		case State.RELEASE:
			procRelease();
			break;
		case State.RELEASED:
			procReleased();
			break;
		case State.RETRY:
			procRetry();
			break;
		case State.RETRY_GO:
			procRetryGo();
			break;
		case State.BOX_RESET:
			procResetBox();
			break;
		case State.ERROR:
			procError();
			break;
		case State.CANDIDATE:
			procCandidate();
			break;
		case State.HISTORY:
			procHistory();
			break;
		default:
			// Tutorial states go through procTutorial; TUTORIAL_TAIL itself is not dispatched.
			if( State.TUTORIAL_HEAD <= m_nowState && m_nowState < State.TUTORIAL_TAIL ) {
				procTutorial();
			}
			break;
		}

		// Keeps the header off while any change is pending or the state is outside MAIN.
		if (m_nowState != m_nextState || m_internalState != InternalState.MAIN)
		{
			SetHeaderButtonEnable(false);
		}
		
        // Commit point. The condition mirrors the one above but requires TERM, so a next state
        // chosen in INIT or MAIN waits one frame for the TERM branch.
        if (m_nowState != m_nextState && m_internalState == InternalState.TERM || m_back)
		{
			// m_back overrides whatever next state was chosen with TOP, after starting a fade-out.
			if (m_back)
			{
				startFadeOut();
				m_nextState = State.TOP;
				m_back = false;
				m_skipFadeIn = false;
				m_topFade = true;
				mRetryBack = false;
			}

			// Every entry to TOP asks for a fresh gacha list, which procTop INIT requests.
			if (m_nextState == State.TOP)
			{
				m_reqGetPlayGachas = true;
			}
			m_prevState = m_nowState;
			m_nowState = m_nextState;
			m_internalState = InternalState.INIT;
		}
	}

	/// <summary>
	/// Drops the selection when the reloaded list no longer contains the selected schedule, so
	/// later index lookups do not point at a different gacha.
	/// </summary>
	private void checkSelectedGacha()
	{
		if (m_SelectedGacha != null)
		{
			bool _bSelectedGachaIsGone = true;
			foreach(var g in m_messanger.mUserGachas)
			{
				if( g.gacha_schedule_id == m_SelectedGacha.gacha_schedule_id )
				{
					_bSelectedGachaIsGone = false;
					break;
				}
			}

			if( _bSelectedGachaIsGone )
			{
				mGachaId = -1;
				m_SelectedGacha = null;
			}
		}
	}

	/// <summary>
	/// Stays in INIT for one frame, then picks the tutorial head or TOP depending on IsTutorial.
	/// </summary>
	void procStartup()
	{
		switch(m_internalState)
		{
		case InternalState.INIT:
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (IsTutorial)
			{
				m_nextState = State.TUTORIAL_HEAD;
			}
			else
			{
				m_nextState = State.TOP;
			}
			break;
		}
	}

	/// <summary>
	/// Top screen. INIT waits for the team, then either requests the list (first pass after
	/// entering TOP), goes to ERROR on a failed reply, or shows the screen. MAIN resumes a stored
	/// retry or carries out a pending jump or scroll. TERM fades out unless the candidate screen
	/// opens on top.
	/// </summary>
	private void procTop()
	{
		switch(m_internalState)
		{
		case InternalState.INIT:
			// INIT holds here, showing the network indicator once, until the team is built.
			if (isPlayerLoading() && !DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().AddNetworkAccess();
				return;
			}
			else if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}

			// First pass after entering TOP: request the list and stay in INIT; Update skips
			// frames until the reply arrives, and the next pass takes one of the branches below.
			if (m_reqGetPlayGachas)
			{
				if (m_messanger != null)
				{
					m_messanger.GetPlayGachas();
				}
				m_reqGetPlayGachas = false;
			}
			else if( m_messanger != null && !m_messanger.mSuccess ) {
				// ネットワークでハードエラーが起きました。時間をおいて～
				m_internalState = InternalState.TERM;
				// The state is put in TERM directly so ERROR is committed on this frame.
				m_nextState = State.ERROR;
			}
			else
			{
                // After a skipped fade the top screen is already visible, so only the selection is
                // checked.
                if (m_skipFadeIn)
                {
                    m_skipFadeIn = false;
					checkSelectedGacha();
                }
                else
                {
                    // Returning from the candidate screen: the top screen never went away, so
                    // nothing is redone.
                    if (m_prevState == State.CANDIDATE)
                    {
                        m_internalState = InternalState.MAIN;
                        break;
                    }

                    allScreenDisable();
                    startFadeIn();
                    checkSelectedGacha();

					// Returning from history scrolls to the history entry; otherwise to the gacha
					// last selected.
					int _jumpGachaId = m_prevState == State.HISTORY ? Scout.ScoutTop.HISTORY_ID : mGachaId;
					Scout.ScoutTop.SetJumpGachaId(_jumpGachaId);
                    if (m_messanger != null)
                    {
                        // Clears the schedule id stored by a retry resume.
                        m_messanger.mScheduleId = 0;
                    }
                }

				Scout.ScoutTop.ApplyScroll();

				if (m_scoutBase != null && 0 < m_scoutBase.Length && m_scoutBase[0] != null)
				{
					m_scoutBase[0].SetActive(true);

					// Campaign schedule ids are reloaded except when returning from the candidate
					// screen, where they are still current.
					if (m_messanger != null && m_prevState != State.CANDIDATE)
                    {
						m_messanger.GetGachaCampaignScheduleIDs();
                    }
				}

                if (m_scoutBase != null && 0 < m_scoutBase.Length && m_scoutBase[0] != null)
                {
                    Scout.ScoutTop script = m_scoutBase[0].transform.GetComponent<Scout.ScoutTop>();
                    if (script != null)
                    {
                        script.AllButtonEnable();
                    }
                }
				// A fresh visit to the top screen allows the review prompt to be judged again.
				ResetReviewFlag();

				m_internalState = InternalState.MAIN;
			}
			break;
		case InternalState.MAIN:
			if (HaveRetryGachaStatus())
			{
				// リトライ中だった。
				mGachaId = searchGachaId(m_messanger.mRetryGachaStatus.gacha_schedule_id);
				if (m_messanger != null) {
					m_messanger.mScheduleId = m_messanger.mRetryGachaStatus.gacha_schedule_id;
				}

				// The retry belongs to a schedule still in the list: its result count is taken as
				// already shown and the retry deadline timer is restarted.
				if (m_messanger != null && m_messanger.mUserGachas != null && 0 <= mGachaId && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
				{
					GachaSchedulesData _Schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
					if (m_messanger.mGachaResults != null)
					{
						mElevenCount = m_messanger.mGachaResults.Count;
					}
					// Tells RESULT to rebuild the result screen, since no animation prepared it.
					m_retryResume = true;
					m_messanger.TimerSetLimitRetry(m_messanger.mRetryEndTime, _Schedule.time_zone_type);
					m_messanger.TimerStart();
				}
				else
				{
					m_messanger.TimerOff();
				}

				// A resumed retry starts with no bonus view owed.
				m_retryAdditionOpen = false;
				m_retryAdditionClose = false;

				// If the retry's schedule is not in the list, mGachaId is -1 and the scene stays
				// on TOP.
				if (0 <= mGachaId)
				{
					m_nextState = State.RESULT;
				}
			}
			else if (m_jumpGacha || m_scrollGacha)
			{
				// ガチャ画面に飛ばされた
				mGachaId = searchGachaId(m_jumpGachaScheduleId);
				Scout.ScoutTop.SetJumpGachaId(mGachaId);
				// Only a jump opens the detail screen; a scroll or a schedule not found leaves the
				// scene on TOP.
				if (m_jumpGacha && 0 <= mGachaId)
				{
					m_nextState = State.DETAIL;
					DialogManager.GetInstance().AddNetworkAccess();
				}

				m_jumpGacha = false;
				m_scrollGacha = false;
			}
			break;
		case InternalState.TERM:
			// The candidate screen opens over the top screen, so no fade-out and the buttons stay
			// enabled.
			if (m_nextState != State.CANDIDATE) {
				startFadeOut ();
				if (m_scoutBase != null && 0 < m_scoutBase.Length && m_scoutBase [0] != null) {
					m_scoutBase [0].transform.GetComponent<Scout.ScoutTop> ().AllButtonDisable ();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Detail screen of the selected gacha. INIT starts the step-up deadline timer when the gacha
	/// has a step end time, otherwise turns the timer off, and prepares the screen. MAIN handles
	/// the Ok of the deadline notice: a step-up expiry reloads the list, and the timer switches to
	/// the retry deadline if a transaction is open. timerCheck runs on every frame of this state.
	/// </summary>
	private void procDetail()
	{
		GachaSchedulesData schedule = null;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
		}

		switch(m_internalState)
		{
		case InternalState.INIT:
			// Captured before m_prevState is overwritten, so a return from the daily free check
			// still refreshes the free display.
			bool IsSucDayFree = (m_prevState == State.DAYFREE_CHECK);

			m_prevState = State.TOP;
            if (!m_skipFadeIn)
            {
                allScreenDisable();
            }

			// The step-up timer is used only when the gacha has a step end time.
			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null && m_messanger.mUserGachas[mGachaId].step_end_time != null)
			{
				m_messanger.TimerSetLimitStepUp(m_messanger.mUserGachas[mGachaId].step_end_time, schedule.time_zone_type);
				m_messanger.TimerStart();
			}
			else
			{
				m_messanger.TimerOff();
			}

			if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
			{
				Scout.ScoutDetail script = m_scoutBase[1].GetComponent<Scout.ScoutDetail>();
				if (script != null)
				{
					if (!m_skipFadeIn)
					{
						m_scoutBase[1].SetActive(true);
					}

					if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
					{
						if (!m_skipFadeIn)
						{
							script.SetGachaId(mGachaId);
						}

						if (IsSucDayFree)
						{
							script.UpdateDayFree();
						}
						script.Reset();
					}

					if (script.eMaskObject != null)
					{
						script.eMaskObject.SetActive(false);
					}
				}
			}

			// Lowers the indicator raised by ClickScoutButton or a jump.
			if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}

			if (!m_skipFadeIn)
			{
				startFadeIn();
			}
			m_skipFadeIn = false;

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_fadeWait)
			{
				m_fadeWait = false;
			}

			// The deadline notice from timerCheck was confirmed; its effects are applied once and
			// the flags cleared.
			if (m_dialogOpen && s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				m_dialogOpen = false;
				s_dialogResult = -1;
				if( m_stepupLimitOver )
				{
					if (m_messanger != null)
					{
						m_messanger.GetPlayGachas();
					}
					m_stepupLimitOver = false;
				}
				if (m_messanger != null && m_messanger.mTransactionKey != null && schedule != null)
				{
					m_messanger.TimerSetLimitRetry(m_messanger.mRetryEndTime, schedule.time_zone_type);
					m_messanger.TimerStart();
				}
				else if (m_messanger != null)
				{
					m_messanger.TimerOff();
				}
			}

			if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
			{
				Scout.ScoutDetail script = m_scoutBase[1].GetComponent<Scout.ScoutDetail>();
				// Refreshes the count badge every frame so it follows balance changes.
				script.BadgeUpdate();
			}
			break;
		case InternalState.TERM:
			break;
		}

		timerCheck();
	}

	/// <summary>
	/// Masks the detail and result screens against input and asks the server for master versions.
	/// MAIN runs after the reply, because Update waits on the connection, and goes to ERROR on
	/// failure or to DAYFREE_CHECK.
	/// </summary>
	private void procVersionCheck()
	{
		switch(m_internalState)
		{
		case InternalState.INIT:

			if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
			{
				Scout.ScoutDetail script = m_scoutBase[1].GetComponent<Scout.ScoutDetail>();
				if (script != null && script.eMaskObject != null)
				{
					script.eMaskObject.SetActive(true);
				}
			}

			if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
			{
				m_scoutBase[2].SetActive(true);

				Scout.ScoutResult script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
				if (script != null && script.eMaskObject != null)
				{
					script.eMaskObject.SetActive(true);
				}
			}

			if (m_messanger != null)
			{
				m_messanger.GetMasterVersions();
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_messanger != null && !m_messanger.mSuccess) {
				// 演出系CSVのバージョンチェック通信時の通信エラー対応
				m_internalState = InternalState.TERM;
				m_nextState = State.ERROR;
			}
			else {
			m_nextState = State.DAYFREE_CHECK;
			}
			break;
		case InternalState.TERM:
			break;
		}
	}

	/// <summary>
	/// Checks that the chosen daily free window is still open. If it closed, a notice is shown and
	/// its Ok leads to TOP, RESULT or DETAIL; otherwise the flow goes on to HELD. Example: window 2
	/// was chosen and has ended, so Ok goes back to TOP. Window 1 was chosen, no window is open now
	/// and the user was not on a free play, so IsDayFree for index 0 is false and the draw
	/// continues as a paid one.
	/// </summary>
	private void procCheckDayFree()
	{
		switch (m_internalState)
		{
			case InternalState.INIT:
				if (m_SelectGachaDayFreeIndex != 0 && !IsWithinTheTimeOfDayFree(m_messanger.mUserGachas[mGachaId], m_SelectGachaDayFreeIndex))
				{
					int _currentIndex = GetDayFreeIndex(m_messanger.mUserGachas[mGachaId]);
					// Back to TOP when window 1 was chosen but only window 2 is free now and
					// nothing is open, or when window 2 was chosen.
					m_isResetDayFree_BackToTop = m_SelectGachaDayFreeIndex == 1 && IsDayFree(m_messanger.mUserGachas[mGachaId], 2) && _currentIndex == 0;
					if (m_isResetDayFree_BackToTop == false)
					{
						m_isResetDayFree_BackToTop = m_SelectGachaDayFreeIndex == 2;
					}
					if (m_isResetDayFree_BackToTop)
					{
						m_internalState = InternalState.MAIN;
						s_dialogResult = -1;
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK38"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
					}
					else if ((m_IsSelectGachaDayFree == false && IsDayFree(m_messanger.mUserGachas[mGachaId], _currentIndex)) || m_IsSelectGachaDayFree)
					{
						m_internalState = InternalState.MAIN;
						s_dialogResult = -1;
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK38"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
					}
					else
					{
						s_dialogResult = -1;
						// No notice needed: TERM with -1 continues the flow to HELD.
						m_internalState = InternalState.TERM;
					}
				}
				else
				{
					s_dialogResult = -1;
					m_internalState = InternalState.TERM;
				}
				break;
			case InternalState.MAIN:
				// The notice's Ok decides where to return; the return state is committed through
				// TERM, where the non -1 result is cleared.
				if (s_dialogResult == (int)BaseDialog.Result.Ok)
				{
					m_gotoBfb = false;
					if (m_isResetDayFree_BackToTop)
					{
						m_nextState = State.TOP;
						m_back = true;
						m_isResetDayFree_BackToTop = false;
					}
					else if (m_resulted)
					{
						m_nextState = State.RESULT;
						m_gotoTop = false;
					}
					else
					{
						m_nextState = State.DETAIL;
						m_gotoTop = false;
					}
				}
				break;
			case InternalState.TERM:
				// -1 means the check passed without a dialog; any other value means a dialog
				// already chose the return state, so the result is cleared and the next screen
				// skips its fade.
				if (s_dialogResult == -1)
				{
					m_nextState = State.HELD;
				}
				else {
					s_dialogResult = -1;
					m_skipFadeIn = true;
				}
				break;
		}
	}

	/// <summary>
	/// Stops the draw when the schedule is outside its period or cannot be found: a notice is shown
	/// and its Ok sends the game to the title. Otherwise the flow continues to COST. TERM tells the
	/// two cases apart by whether s_dialogResult is still -1.
	/// </summary>
	private void procHeld()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			if (isHeldExit())
			{
				m_internalState = InternalState.MAIN;
				s_dialogResult = -1;
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change ("MSG_GACHA_D_CHECK05"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
			}
			else
			{
				s_dialogResult = -1;
				m_internalState = InternalState.TERM;
			}
			break;
		case InternalState.MAIN:
			if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				m_internalState = InternalState.TERM;
			}
			break;
		case InternalState.TERM:
			if (s_dialogResult == -1)
			{
				m_nextState = State.COST;
			}
			else {
				s_dialogResult = -1;
				GameStateManager.GotoTitle(false, false);
			}
			break;
		}
	}

	/// <summary>
	/// Checks the draw can be paid and asks for confirmation. INIT tests, in order: empty box,
	/// level limit, play-count limit, insufficient funds per cost type, then a daily free play,
	/// then ticket or currency confirmation in the order the user prefers. Each branch opens a
	/// dialog and waits in MAIN. An Ok with a return state or TOP chosen leaves there; an Ok or Yes
	/// on a confirmation reaches TERM with -1 and continues to RECEIVE. No or Close returns to
	/// RESULT or DETAIL.
	/// </summary>
	private void procCost()
	{
		GachaSchedulesData schedule = null;
		GachaStepsData step = null;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);
		}

		UserData userData = GameStateManager.mUserData.mValue;

		switch (m_internalState)
		{
		case InternalState.INIT:
			s_dialogResult = -1;
			m_internalState = InternalState.TERM;
			m_requestState = State.NON;

			// Box gacha with nothing left: notice, then back to the screen the draw came from.
			if (schedule.ex_gacha_type == (int)ExGachaType.BOX && !this.isBoxRemain(mGachaId))
			{
				s_dialogResult = -1;
				m_gotoTop = false;
				if (m_resulted)
				{
					m_requestState = State.RESULT;
					m_prevState = State.RESULT;
				}
				else
				{
					m_requestState = State.DETAIL;
					m_prevState = State.DETAIL;
				}
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK36"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
				m_internalState = InternalState.MAIN;
			}
			else if (schedule != null && step != null && userData != null)
			{
				// A limit_level of 0 disables the check. Example: limit_level 30 with user level
				// 31 is blocked; level 30 is allowed.
				if (schedule.ex_gacha_type == (int)ExGachaType.LIMIT && 0 < schedule.limit_level && schedule.limit_level < userData.level)
				{
					s_dialogResult = -1;
					m_gotoTop = true;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK32", schedule.name, schedule.limit_level), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
					m_internalState = InternalState.MAIN;
				}
				else if (schedule.ex_gacha_type == (int)ExGachaType.LIMIT && 0 < schedule.limit_number && schedule.limit_number <= m_messanger.mUserGachas[mGachaId].play_total)
				{
					s_dialogResult = -1;
					m_gotoTop = true;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK33", schedule.name), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
					m_internalState = InternalState.MAIN;
				}
				else if (!this.isCostEnough(true, true))
				{
					if (schedule.cost_type == CostTypeGamePoint)
					{
						s_dialogResult = -1;
						m_gotoTop = false;
						if (m_resulted)
						{
							m_requestState = State.RESULT;
							m_prevState = State.RESULT;
						}
						else
						{
							m_requestState = State.DETAIL;
							m_prevState = State.DETAIL;
						}
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_SHORTAGE_MONEY"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
						m_internalState = InternalState.MAIN;
					}
					else if (schedule.cost_type == CostTypeMoney)
					{
						s_dialogResult = -1;
						m_gotoBfb = true;
						if (m_resulted)
						{
							m_requestState = State.RESULT;
							m_prevState = State.RESULT;
						}
						else
						{
							m_requestState = State.DETAIL;
							m_prevState = State.DETAIL;
						}
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK01"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
						m_internalState = InternalState.MAIN;
					}
					else if (schedule.cost_type == CostTypeMedal)
					{
						s_dialogResult = -1;
						m_gotoTop = false;
						if (m_resulted)
						{
							m_requestState = State.RESULT;
							m_prevState = State.RESULT;
						}
						else
						{
							m_requestState = State.DETAIL;
							m_prevState = State.DETAIL;
						}
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK35"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
						m_internalState = InternalState.MAIN;
					}
					else if (schedule.ticket_item_category != 0 && m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
					{
						int ticketItemCategory = this.searchGachaTicketId(mGachaId);
						if (ticketItemCategory != -1)
						{
							s_dialogResult = -1;
							m_gotoTop = false;
							if (m_resulted)
							{
								m_requestState = State.RESULT;
								m_prevState = State.RESULT;
							}
							else
							{
								m_requestState = State.DETAIL;
								m_prevState = State.DETAIL;
							}
							DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK04", GetCostName(ticketItemCategory)), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
							m_internalState = InternalState.MAIN;
						}
					}
				}
				else if(m_IsSelectGachaDayFree)
				{
					m_UsedMyTicket = false;
					dispUseDayFreeCostMessage(ref schedule);
					m_internalState = InternalState.MAIN;
				}
				else if (SaveDataManager.Data.m_ScoutUseTicket)
				{
					if (!this.useTicket(ref schedule, ref step))
					{
						this.useCurrency(ref schedule, ref step);
					}
					m_internalState = InternalState.MAIN;
				}
				else {
					if (!this.useCurrency(ref schedule, ref step))
					{
						this.useTicket(ref schedule, ref step);
					}
					m_internalState = InternalState.MAIN;
				}
			}
			break;
		case InternalState.MAIN:
			//Ok
			if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				// First Ok on the money-short notice: ask whether to open the shop, still waiting
				// in MAIN.
				if (m_gotoBfb)
				{
					s_dialogResult = -1;
					m_gotoTop = false;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK02"), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
				}
				else
				{
					if (m_gotoTop)
					{
						// Limit notices end the flow at TOP.
						m_nextState = State.TOP;
					}
					else if (m_requestState != State.NON)
					{
						m_nextState = m_requestState;
						m_requestState = State.NON;
					}
					else
					{
						// Ok on the free-play confirmation: continue the draw.
						s_dialogResult = -1;
						m_internalState = InternalState.TERM;
					}

					m_gotoTop = false;
				}
			}
			//yes
			else if (s_dialogResult == (int)BaseDialog.Result.Yes)
			{
				if (m_gotoBfb)
				{
					// The shop runs on its own; the state goes back to DETAIL or RESULT at once
					// without waiting for it.
					ItemManager.mInstance.ItemShop(ItemShopDialog.DrawType.BELLEVO_POINT, 0, delegate (bool flg)
					{
						if (flg)
						{
							m_gotoBfb = false;
						}
					});

					m_gotoBfb = false;

					if (m_resulted)
					{
						m_nextState = State.RESULT;
						m_gotoTop = false;
					}
					else
					{
						m_nextState = State.DETAIL;
						m_gotoTop = false;
					}
				}
				else {

					// Yes on a payment confirmation: continue the draw.
					s_dialogResult = -1;
					m_internalState = InternalState.TERM;
				}
			}
			else if( s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.No )
			{
				m_gotoBfb = false;

				if (m_resulted)
				{
					m_nextState = State.RESULT;
					m_gotoTop = false;
				}
				else
				{
					m_nextState = State.DETAIL;
					m_gotoTop = false;
				}
			}
			break;
		case InternalState.TERM:
			if (s_dialogResult == -1)
			{
				// -1 means payment was confirmed; any other value means a dialog picked a return
				// state, so the result is cleared and that screen skips its fade.
				m_nextState = State.RECEIVE;
			}
			else {
				s_dialogResult = -1;
				m_skipFadeIn = true;
			}
			break;
		}
	}

	/// <summary>
	/// Sends the draw request. INIT waits for the team, loads the director scenes and sends
	/// PlayGacha with the free-play flag and the ticket preference as 1 or 0. MAIN, after the
	/// reply, goes to ERROR on failure; otherwise it fades out, starts the retry deadline timer
	/// when the reply opened a transaction, and goes to ACQUISITION with the network indicator
	/// raised.
	/// </summary>
	private void procReceive()
	{
		switch(m_internalState)
		{
		case InternalState.INIT:
			// プレイヤーの読み込み中
			if (isPlayerLoading())
			{
				if (!DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().AddNetworkAccess();
				}
				return;
			}
			else if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}

			// The director scenes load while the request is in flight; m_directorLoad tells
			// procError to unload them if the draw fails.
			SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
			SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_A);
			m_directorLoad = true;


			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				m_messanger.PlayGacha(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step, m_IsSelectGachaDayFree, SaveDataManager.Data.m_ScoutUseTicket ? 1 : 0);
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_messanger != null && !m_messanger.mSuccess)
			{
				// 何らかのエラー。
				m_internalState = InternalState.TERM;
				m_nextState = State.ERROR;
			}
			else
			{
				startFadeOut();
				m_internalState = InternalState.TERM;
				if (m_messanger != null && m_messanger.mTransactionKey != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
				{
					GachaSchedulesData _Schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
					if (_Schedule != null)
					{
						m_messanger.TimerSetLimitRetry(m_messanger.mRetryEndTime, _Schedule.time_zone_type);
						m_messanger.TimerStart();
					}
					else
					{
						m_messanger.TimerOff();
					}
				}
				m_nextState = State.ACQUISITION;
				DialogManager.GetInstance().AddNetworkAccess();
			}
			break;
		case InternalState.TERM:
			break;
		}
	}

	/// <summary>
	/// Plays the draw animation. INIT activates the controller scene, looks up the controller and
	/// calls Init with the results and ScoutDirectorCallback, then waits on later frames until
	/// IsInitEnd; only then does it hide the menu, screens, background and indicator. MAIN idles
	/// until the callback moves the phase to TERM. TERM deactivates the controller, restores the
	/// background, sorts the results and goes to STEP_UP.
	/// </summary>
	private void procAcquisition()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			if (!SceneChanger.Instance.IsActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER))
			{
				SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, true);
			}
			if (m_director != null)
			{
				if (!m_director.IsInitEnd())
				{
					// 初期化終了待ち
					break;
				}
			}
			else
			{
				GameObject script = SceneChanger.Instance.GetScene (SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
				if (script != null) {
					m_director = script.GetComponent<ScoutDirectorController>();
					// Init is called only when there is a result at index mElevenNo.
					if (m_director != null && m_messanger != null && m_messanger.mGachaResults != null && mElevenNo < m_messanger.mGachaResults.Count && m_messanger.mGachaResults[mElevenNo] != null)
					{
						m_director.Init(m_messanger.mGachaResults, ScoutDirectorCallback, ScoutDirectorController.Part.A);
					}
					// 初期化開始
					break;
				}
			}

			// scout時はヘッダーフッター非表示
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);

			allScreenDisable();
			if (eScoutBackGround != null)
			{
				eScoutBackGround.SetActive(false);
			}

			if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			// The animation is playing; ScoutDirectorCallback sets TERM directly.
			break;
		case InternalState.TERM:
			SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER, false);
			m_directorLoad = false;
			m_director = null;
			if (eScoutBackGround != null)
			{
				eScoutBackGround.SetActive(true);
			}

			if (m_messanger != null)
			{
				m_messanger.GachaResultSort();
			}
			// A new set of results starts with no bonus view owed.
			m_retryAdditionOpen = false;
			m_retryAdditionClose = false;

			m_nextState = State.STEP_UP;
			m_fadeWait = true;
			break;
		}
	}

	/// <summary>
	/// Step-up handling after a draw. When coming from the animation it shows the result screen
	/// with the multi-result panel hidden. It restarts the deadline timer: step-up end if any, else
	/// the retry deadline, else off. Once all results have been shown it opens the step's text
	/// dialog if there is one; plain gachas go straight on, step-up gachas wait for the dialog's
	/// Ok. TERM always leads to BONUS.
	/// </summary>
	private void procStepUp()
	{
		GachaSchedulesData schedule = null;
		GachaStepsData step = null;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);
		}
		switch (m_internalState)
		{
		case InternalState.INIT:

			if (m_prevState == State.ACQUISITION)
			{
				allScreenDisable();
				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].SetActive(true);

					Scout.ScoutResult script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
					if (script != null)
					{
						script.eScoutResultEleven.SetActive(false);
					}
				}
				if (DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().SubNetworkAccess();
				}
				startFadeIn();
			}

			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				if (m_messanger.mUserGachas[mGachaId].step_end_time != null)
				{
					m_messanger.TimerSetLimitStepUp(m_messanger.mUserGachas[mGachaId].step_end_time, schedule.time_zone_type);
					m_messanger.TimerStart();
				}
				else if (m_messanger.mTransactionKey != null)
				{
					m_messanger.TimerSetLimitRetry(m_messanger.mRetryEndTime, schedule.time_zone_type);
					m_messanger.TimerStart();
				}
				else
				{
					m_messanger.TimerOff();
				}
				// mElevenCount is set from the result count by ScoutDirectorCallback, so this is
				// true once the animation has covered every result.
				if (m_messanger.mGachaResults != null && mElevenCount >= m_messanger.mGachaResults.Count)
				{
					s_dialogResult = -1;
					if (step.text != null)
					{
						DialogManager.mInstance.CallAppliDialogBase(step.GetStepText(), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
					}
					else
					{
						// Without step text BONUS is requested at once; for a step-up gacha MAIN
						// then moves to TERM on the next frame.
						m_nextState = State.BONUS;
					}
					// 規定の回数を連続ガチャしたまたは通常画面の場合
					if (schedule.step_num <= GachaStepsData.PLANE_STEP || (m_messanger != null && m_messanger.mUserGachas[mGachaId] != null && m_messanger.mUserGachas[mGachaId].step <= GachaStepsData.PLANE_STEP))
					{
						if (m_messanger.mTransactionKey != null)
						{
							m_messanger.TimerSetLimitRetry(m_messanger.mRetryEndTime, schedule.time_zone_type);
							m_messanger.TimerStart();
						}
						else
						{
							m_messanger.TimerOff();
						}
						m_internalState = InternalState.TERM;
					}
					else
					{
						m_internalState = InternalState.MAIN;
					}
				}
				else
				{
					m_internalState = InternalState.TERM;
				}
			}
			break;
		case InternalState.MAIN:
			// From here on m_prevState reads TOP, so later checks on the previous state no longer
			// see ACQUISITION.
			m_prevState = State.TOP;

			if (m_fadeWait)
			{
				m_fadeWait = false;
			}
			//Ok
			if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				s_dialogResult = -1;
				m_internalState = InternalState.TERM;
			}
			break;
		case InternalState.TERM:
			m_nextState = State.BONUS;
			break;
		}
	}

	/// <summary>
	/// Bonus items of the step. The step is looked up with m_messanger.mStepId, not the user
	/// gacha's step as in the other handlers. INIT shows the bonus panel when all results have been
	/// shown, no transaction is open and either the step yields one result or a retry bonus view is
	/// owed. A multi-result step with bonus items instead marks the bonus as owed, to be shown from
	/// RESULT. MAIN waits for the bonus panel to close. TERM goes to RESULT, or to DETAIL when no
	/// results remain.
	/// </summary>
	private void procBonus()
	{
		GachaSchedulesData schedule = null;
		GachaStepsData step = null;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mStepId);
		}

		switch (m_internalState)
		{
		case InternalState.INIT:

			if(m_prevState == State.ACQUISITION)
			{
				allScreenDisable();
				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].SetActive(true);

					Scout.ScoutResult script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
					if (script != null)
					{
						script.eScoutResultEleven.SetActive(false);
					}
				}
				if (DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().SubNetworkAccess();
				}
				startFadeIn();
			}

			if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null && schedule != null && step != null &&
				step.addition_item_data != null && step.addition_item_data.Count > 0 &&
				m_messanger.mGachaResults != null && mElevenCount >= m_messanger.mGachaResults.Count && m_messanger.mTransactionKey == null)
			{
				// Example: continue_num 1 with bonus items shows the panel here; continue_num 5
				// sets m_retryAdditionOpen below and RESULT sends the flow back once the
				// multi-result panel is closed.
				if (step.continue_num == 1 || (m_retryAdditionOpen && !m_retryAdditionClose))
				{
					m_scoutBase[2].GetComponent<Scout.ScoutResult>().eScoutResultAddition.SetActive(true);
					m_additionScoutReview = true;
					m_internalState = InternalState.MAIN;
					break;
				}
			}
			if (step != null && step.continue_num > 1 && step.addition_item_data != null && step.addition_item_data.Count > 0 &&
				!m_retryAdditionOpen && m_messanger.mTransactionKey == null)
			{
				m_retryAdditionOpen = true;
			}
			m_internalState = InternalState.TERM;
			break;
		case InternalState.MAIN:
			m_prevState = State.TOP;

			if (m_fadeWait)
			{
				m_fadeWait = false;
			}

			if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
			{
				if (!m_scoutBase[2].GetComponent<Scout.ScoutResult>().eScoutResultAddition.gameObject.activeSelf)
				{
					// Closing the owed bonus panel marks it as seen so RESULT does not send the
					// flow back again.
					if (m_retryAdditionOpen)
					{
						m_retryAdditionClose = true;
					}

					m_internalState = InternalState.TERM;
				}
			}
			break;
		case InternalState.TERM:
			m_nextState = State.RESULT;

			Scout.ScoutResult _scoutResult = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
			// No results left (all sold): the result screen has nothing to show, so the flow
			// returns to the detail screen.
			if (m_messanger != null && m_messanger.mGachaResults.Count == 0)
			{
				startFadeOut();
				m_nextState = State.DETAIL;
				DialogManager.GetInstance().AddNetworkAccess();
			}
			// Because MAIN sets m_prevState to TOP, this panel is only shown when INIT went
			// straight to TERM.
			if ((m_prevState == State.STEP_UP || m_prevState == State.BONUS) && _scoutResult != null && m_messanger != null && m_messanger.mOriginalGachaResults != null && m_messanger.mOriginalGachaResults.Count > 1)
			{
				_scoutResult.eScoutResultEleven.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// Result screen. INIT points the sale at the current result, finishes a retry resume, shows
	/// the multi-result panel when arriving from STEP_UP or BONUS with several original results and
	/// no bonus already seen, removes the mask and judges the review prompt. MAIN sends the flow to
	/// BONUS once the multi-result panel is closed and a bonus is owed, handles the deadline
	/// notice's Ok and refreshes the badge. timerCheck runs every frame.
	/// </summary>
	private void procResult()
	{
		Scout.ScoutResult script = null;

		GachaStepsData step = null;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);
		}

		switch (m_internalState)
		{
		case InternalState.INIT:
			mSellNo = mElevenNo;

			if (m_retryResume)
			{
				allScreenDisable();
				if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
				{
					m_scoutBase[2].SetActive(true);
				}

				m_retryResume = false;

				if (DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().SubNetworkAccess();
				}

				startFadeIn();
			}

			script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();

			if (script != null)
			{
				if (m_prevState == State.STEP_UP || m_prevState == State.BONUS)
				{
					if (m_messanger != null && m_messanger.mOriginalGachaResults != null && m_messanger.mOriginalGachaResults.Count > 1 && !m_retryAdditionClose)
					{
						script.eScoutResultEleven.SetActive(true);
					}
				}

				if (script.eMaskObject != null)
				{
					script.eMaskObject.SetActive(false);
				}

				if (m_prevState == State.DAYFREE_CHECK)
				{
					script.UpdateDayFree();
				}
			}
			if (m_skipFadeIn)
			{
				m_skipFadeIn = false;
			}

			// Judged with all flags false: the normal result case of StartReview.
			StartReview (false, false, false);
			m_prevState = State.TOP;
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_fadeWait)
			{
				m_fadeWait = false;
			}

			script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();

			// An owed bonus view is shown only after the multi-result panel has been closed.
			if (m_retryAdditionOpen && !m_retryAdditionClose && (script != null && !script.eScoutResultEleven.gameObject.activeSelf))
			{
				m_nextState = State.BONUS;
			}
			if (m_dialogOpen && s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				m_dialogOpen = false;
				s_dialogResult = -1;
				if (m_stepupLimitOver)
				{
					if (m_messanger != null)
					{
						m_messanger.GetPlayGachas();
					}
					m_stepupLimitOver = false;
				}
				// The retry deadline passed with a transaction open: the transaction is closed
				// through SEND, queuing RESULT with the bonus owed when all results were shown and
				// the step has bonus items.
				if (m_messanger != null && m_messanger.mTransactionKey != null)
				{
					m_messanger.TimerOff();
					if (step != null && step.addition_item_data != null && step.addition_item_data.Count > 0)
					{
						if (m_messanger.mGachaResults != null && mElevenCount >= m_messanger.mGachaResults.Count)
						{
							m_retryAdditionOpen = true;
							m_requestState = State.RESULT;
						}
					}
					m_nextState = State.SEND;
				}
				if (m_messanger != null)
				{
					m_messanger.TimerOff();
				}
			}

			if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
			{
				script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
				script.BadgeUpdate();
			}
			break;
		case InternalState.TERM:
			break;
		}

		timerCheck();
	}

	/// <summary>
	/// Finishes an open retry transaction and decides where to go next. INIT masks the screens and,
	/// when a transaction key exists, waits for the team and sends CancelRetryGacha. MAIN runs
	/// after the reply and only moves to TERM. TERM turns the timer back to the step-up deadline if
	/// there is one, then goes to the queued state, refreshing the result screen first for RESULT
	/// or BONUS, or fades out to TOP when nothing is queued.
	/// </summary>
	private void procSend()
	{
		GachaSchedulesData schedule = null;
		GachaStepsData step = null;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);
		}

		Scout.ScoutResult _scoutResult;

		switch (m_internalState)
		{
		case InternalState.INIT:
			if (m_scoutBase != null && 1 < m_scoutBase.Length && m_scoutBase[1] != null)
			{
				Scout.ScoutDetail script = m_scoutBase[1].GetComponent<Scout.ScoutDetail>();
				if (script != null && script.eMaskObject != null)
				{
					script.eMaskObject.SetActive(true);
				}
			}

			if (m_scoutBase != null && 2 < m_scoutBase.Length && m_scoutBase[2] != null)
			{
				m_scoutBase[2].SetActive(true);

				_scoutResult = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
				if (_scoutResult != null && _scoutResult.eMaskObject != null)
				{
					_scoutResult.eMaskObject.SetActive(true);
				}
			}
			if (m_messanger.mTransactionKey != null)
			{
				if (isPlayerLoading())
				{
					if (!DialogManager.GetInstance().IsNetworkAccess)
					{
						DialogManager.GetInstance().AddNetworkAccess();
					}
					return;
				}
				else if (DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().SubNetworkAccess();
				}

				if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
				{
					m_messanger.CancelRetryGacha(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
					// Lets StartReview treat the next call as the end of a retry draw.
					m_retryScoutReview = true;
				}
			}
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			m_internalState = InternalState.TERM;
			break;
		case InternalState.TERM:
			m_messanger.TimerOff();
			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null && m_messanger.mUserGachas[mGachaId].step_end_time != null && schedule != null)
			{
				m_messanger.TimerSetLimitStepUp(m_messanger.mUserGachas[mGachaId].step_end_time, schedule.time_zone_type);
				m_messanger.TimerStart();
			}
			if (m_requestState != State.NON)
			{
				if (m_requestState == State.RESULT || m_requestState == State.BONUS)
				{
					_scoutResult = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
					if (_scoutResult != null)
					{
						_scoutResult.Refresh();

						if (m_requestState == State.RESULT && schedule != null && step != null && step.addition_item_data != null && step.addition_item_data.Count > 0)
						{
							// The transaction has now closed with all results shown, so the bonus
							// view becomes owed.
							if (m_messanger.mGachaResults != null && mElevenCount >= m_messanger.mGachaResults.Count && m_messanger.mTransactionKey == null)
							{
								m_retryAdditionOpen = true;
							}
						}
					}
				}
				m_nextState = m_requestState;
				m_requestState = State.NON;
			}
			else
			{
				startFadeOut();
				// Judged as the end of a retry draw before leaving to TOP.
				StartReview (true, false, false);
				m_nextState = State.TOP;
				m_topFade = true;
			}
			break;
		}
	}

	/// <summary>
	/// Confirms selling result mSellNo. For a footballer it builds owned data, works out the price
	/// and medal, and shows either a "cannot sell" notice or a Yes/No dialog with the figures and
	/// the name of the split item. An item result, or a footballer whose data cannot be built,
	/// returns to RESULT at once. Yes goes on to GAME_POINT_OVER; No, Close or Ok go back to
	/// RESULT.
	/// </summary>
	private void procReleaseConfirm()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			m_sellPrice = 0;
			m_sellMedal = 0;
			s_dialogResult = -1;
			if (m_messanger != null && m_messanger.mGachaResults != null && mSellNo < m_messanger.mGachaResults.Count && m_messanger.mGachaResults[mSellNo] != null)
			{
				m_sellPlayerData = null;
				if (IsCategoryFootballer(m_messanger.mGachaResults[mSellNo].target_type))
				{
					m_sellPlayerData = GetOwnedFootballerData(m_messanger.mGachaResults[mSellNo], m_UsedMyTicket);
					if (m_sellPlayerData != null)
					{
						m_sellPrice = getPlayerSellPrice(ref m_sellPlayerData);
						m_sellMedal = getPlayerSellMedal(ref m_sellPlayerData);
                        bool bMoneyMax = GameStateManager.IsMoneyMax();
                        UserData userData = GameStateManager.mUserData.mValue;
						if (m_sellPlayerData.pcData.other_can_sell == 0)
						{
							DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHARESULT_D_CHECK18", m_sellPlayerData.commonData.name, m_sellPlayerData.commonData.playing_year), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
						}
						else
						{
							string key = TextDataManager.Change ("MSG_GACHARESULT_D_WITH_SPILIT");
							ItemData spilitItem = ProfileWindow.GetSpilitItemData(m_sellPlayerData.commonData);
							string spilitItemName = (spilitItem == null) ? string.Empty : spilitItem.name;
							// With a medal payout the price and medal are both shown; otherwise
							// the price is placed in the formatted suffix instead.
							if (m_sellMedal > 0) {
								DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHARESULT_D_CHECK16", m_sellPlayerData.commonData.name, m_sellPlayerData.commonData.playing_year, m_sellPlayerData.level, m_sellPrice, string.Format(key, m_sellMedal, spilitItemName)), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
							} else {
								DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change ("MSG_GACHARESULT_D_CHECK08", m_sellPlayerData.commonData.name, m_sellPlayerData.commonData.playing_year, m_sellPlayerData.level, string.Format(key, m_sellPrice, spilitItemName)),
								              BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
							}
						}
					}
					else
					{
						m_nextState = State.RESULT;
					}
				}
				else if(m_messanger.mGachaResults[mSellNo].target_type == TargetTypeItem)
				{
					m_nextState = State.RESULT;
				}
			}
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//yes
			if (s_dialogResult == (int)BaseDialog.Result.Yes)
			{
				s_dialogResult = -1;
				m_nextState = State.GAME_POINT_OVER;
			}
			//no・cancel
			else if (s_dialogResult == (int)BaseDialog.Result.No || s_dialogResult == (int)BaseDialog.Result.Close)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			//ok
			else if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			break;
		case InternalState.TERM:
			break;
		}
	}

	/// <summary>
	/// Warns when the sale would push game points over MaxGamePoint; the message switches to the
	/// combined key when medals would also overflow. Example: game_point 990, price 20,
	/// MaxGamePoint 1000 gives 1010, so the warning opens. Yes goes straight to RELEASE, skipping
	/// the separate medal check; no overflow goes to MEDAL_OVER.
	/// </summary>
	private void procGamePointOver()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			s_dialogResult = -1;
			UserData userData = GameStateManager.mUserData.mValue;
			if (userData != null && userData.game_point + m_sellPrice > ScoutScene.MaxGamePoint)
			{
				string key = "MSG_COMMON_D_LIMITOVER03";
				if (userData.medal + m_sellMedal > ScoutScene.MaxMedal) {
					key = "MSG_COMMON_D_LIMITOVER04";
				}
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(key), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
			}
			else
			{
				m_nextState = State.MEDAL_OVER;
			}
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//yes
			if (s_dialogResult == (int)BaseDialog.Result.Yes)
			{
				s_dialogResult = -1;
				m_nextState = State.RELEASE;
			}
			//no
			else if (s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.No)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			//ok
			else if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			break;
		case InternalState.TERM:
			break;
		}
	}

	/// <summary>
	/// Warns when the sale would push medals over MaxMedal. Yes or no overflow continues to
	/// RELEASE; No, Close or Ok return to RESULT.
	/// </summary>
	private void procMedalOver()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			s_dialogResult = -1;
			UserData userData = GameStateManager.mUserData.mValue;
			if (userData != null && userData.medal + m_sellMedal > ScoutScene.MaxMedal)
			{
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_LIMITOVER02"), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
			}
			else
			{
				m_nextState = State.RELEASE;
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//yes
			if (s_dialogResult == (int)BaseDialog.Result.Yes)
			{
				s_dialogResult = -1;
				m_nextState = State.RELEASE;
			}
			//no
			else if (s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.No)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			//ok
			else if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			break;
		case InternalState.TERM:
			break;
		}
	}



	/// <summary>
	/// Sends the sale once the team is built. SellItem receives a reference to a local copy of the
	/// list entry. MAIN runs after the reply and goes to ERROR on failure or to RELEASED.
	/// </summary>
	private void procRelease()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			if (isPlayerLoading())
			{
				if (!DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().AddNetworkAccess();
				}
				return;
			}
			else if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}
			if (m_messanger != null && m_messanger.mGachaResults != null && mSellNo < m_messanger.mGachaResults.Count && m_messanger.mGachaResults[mSellNo] != null)
			{
				GachaResult gachaResult = m_messanger.mGachaResults[mSellNo];
				m_messanger.SellItem(ref gachaResult);
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_messanger != null && !m_messanger.mSuccess)
			{
				// 何かエラー
				m_internalState = InternalState.TERM;
				m_nextState = State.ERROR;
			}
			else
			{
				m_nextState = State.RELEASED;
			}
			break;
		case InternalState.TERM:
			break;
		}
	}

	/// <summary>
	/// Confirms the sale, then routes. With RESULT queued, the sold entry is removed and the result
	/// screen refreshed if results remain, or BONUS follows when none remain but a bonus view is
	/// owed. Another queued state is entered directly. Otherwise the scene fades out to DETAIL.
	/// </summary>
	private void procReleased()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			s_dialogResult = -1;
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change ("MSG_GACHARESULT_D_CHECK09"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//ok
			if (s_dialogResult == (int)BaseDialog.Result.Ok)
			{
				s_dialogResult = -1;
				m_internalState = InternalState.TERM;
			}
			break;
		case InternalState.TERM:
			if (m_requestState != State.NON)
			{
				if (m_messanger != null)
				{
					m_messanger.GachaResultRemoveAt(mSellNo);
				}

				if (m_requestState == State.RESULT)
				{
					Scout.ScoutResult script = m_scoutBase[2].GetComponent<Scout.ScoutResult>();
					if (m_messanger != null && m_messanger.mGachaResults.Count > 0)
					{
						if (script != null)
						{
							script.Refresh();
						}

						m_nextState = m_requestState;
						m_requestState = State.NON;
						break;
					}
					else if (m_messanger != null && m_messanger.mGachaResults.Count == 0 && m_retryAdditionOpen && !m_retryAdditionClose)
					{
						if (script != null)
						{
							script.Refresh();
							script.eScoutResultEleven.SetActive(false);
						}

						m_nextState = State.BONUS;
						break;
					}
				}
				else
				{
					m_nextState = m_requestState;
					m_requestState = State.NON;
					break;
				}

			}

			startFadeOut();
			m_nextState = State.DETAIL;
			DialogManager.GetInstance().AddNetworkAccess();
			break;
		}
	}

	/// <summary>
	/// Asks whether to retry the current result, showing the retries left. Example: retry_num 3 and
	/// mRetryNum 1 show 2. The result is resolved into footballer or item data first; if that fails
	/// the flow returns to RESULT. Yes goes to RETRY_GO only while the retry timer still has time;
	/// otherwise, and on No or Close, back to RESULT.
	/// </summary>
	private void procRetry()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			s_dialogResult = -1;
			int retryNum = 0;
			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
				if(schedule != null)
				{
					retryNum = schedule.retry_num - m_messanger.mRetryNum;
				}

				if (m_messanger.mGachaResults != null && mElevenNo < m_messanger.mGachaResults.Count && m_messanger.mGachaResults[mElevenNo] != null)
				{
					if (IsCategoryFootballer(m_messanger.mGachaResults[mElevenNo].target_type))
					{
						OwnedFootballerData data = GetOwnedFootballerData(m_messanger.mGachaResults[mElevenNo], m_UsedMyTicket);
						if (data != null)
						{
							DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change ("MSG_GACHA_D_CHECK10", retryNum), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
							// The footballer data is built only to check that the result resolves;
							// its references are dropped right after.
							data.pcData = null;
							data.commonData = null;
							data.dynamicData = null;
							data.levelData = null;
							data = null;
						} else {
							// なにかまちがっていた
							m_nextState = State.RESULT;
						}
					}
					else if (m_messanger.mGachaResults[mElevenNo].target_type ==TargetTypeItem)
					{
						ItemData data = GetItemData(m_messanger.mGachaResults[mElevenNo]);
						if (data != null)
						{
							DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change ("MSG_GACHA_D_CHECK10", retryNum), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
							data = null;
						} else {
							// なにかまちがっていた
							m_nextState = State.RESULT;
						}
					}
				}
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//yes
			if (s_dialogResult == (int)BaseDialog.Result.Yes)
			{
				s_dialogResult = -1;
				if (m_messanger != null && m_messanger.mTimer != null)
				{
					if (m_messanger.TimerGetElapsedLimit(true).TotalSeconds <= 0)
					{
						// リトライ制限時刻を超えている
						m_nextState = State.RESULT;
					}
					else
					{
						m_nextState = State.RETRY_GO;
					}
				}
				else
				{
					// 異常
					m_nextState = State.RESULT;
				}
			}
			//no ・cancel
			else if (s_dialogResult == (int)BaseDialog.Result.No || s_dialogResult == (int)BaseDialog.Result.Close)
			{
				s_dialogResult = -1;
				m_nextState = State.RESULT;
			}
			break;
		case InternalState.TERM:
			break;
		}
	}

	/// <summary>
	/// Repeats the draw for a retry. INIT waits for the team and sends PlayGacha without the
	/// free-play flag. MAIN after the reply goes to ERROR on failure, or fades out, restarts the
	/// shown-result count and loads the director scenes. TERM restarts the retry deadline timer and
	/// goes to ACQUISITION with the network indicator raised.
	/// </summary>
	private void procRetryGo()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			// プレイヤーのリロード中
			if (isPlayerLoading())
			{
				if (!DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().AddNetworkAccess();
				}
				return;
			}
			else if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}

			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				m_messanger.PlayGacha(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step, false, SaveDataManager.Data.m_ScoutUseTicket ? 1 : 0);
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_messanger != null && !m_messanger.mSuccess)
			{
				// ガチャに関わるなんらかのエラー
				m_internalState = InternalState.TERM;
				m_nextState = State.ERROR;
			}
			else
			{
				startFadeOut();
				mElevenCount = 0;
				SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
				SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.SCOUT_DIRECTOR_A);
				m_directorLoad = true;
				m_internalState = InternalState.TERM;
			}
			break;
		case InternalState.TERM:
			if (m_messanger != null && m_messanger.mTransactionKey != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				GachaSchedulesData _Schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
				if (_Schedule != null)
				{
					m_messanger.TimerSetLimitRetry(m_messanger.mRetryEndTime, _Schedule.time_zone_type);
					m_messanger.TimerStart();
				}
				else
				{
					m_messanger.TimerOff();
				}
			}
			m_nextState = State.ACQUISITION;
			DialogManager.GetInstance().AddNetworkAccess();
			break;
		}
	}

	/// <summary>
	/// Candidate screen opened over the top screen: INIT shows slot 3 for the selected gacha and
	/// lowers the indicator from ClickDetailButton, MAIN waits for its buttons, and TERM hides it
	/// again.
	/// </summary>
	private void procCandidate()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
		if (m_scoutBase != null && 3 < m_scoutBase.Length && m_scoutBase[3] != null)
		{
			m_scoutBase[3].SetActive(true);
			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				m_scoutBase[3].GetComponent<Scout.ScoutCandidate>().SetGachaId(mGachaId);
			}
		}
			if (DialogManager.GetInstance().IsNetworkAccess)
			{
				DialogManager.GetInstance().SubNetworkAccess();
			}
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			break;
		case InternalState.TERM:
			if (m_scoutBase != null && 3 < m_scoutBase.Length && m_scoutBase[3] != null)
			{
				m_scoutBase[3].SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// History screen. MAIN rebuilds slot 4 when a page change was requested; since Update waits on
	/// the connection, the new page has arrived by then and the fresh clone reads it. TERM always
	/// returns to TOP.
	/// </summary>
	private void procHistory()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
            allScreenDisable();

			if (m_scoutBase != null && 4 < m_scoutBase.Length && m_scoutBase[4] != null)
			{
				m_scoutBase[4].SetActive(true);
			}

			if (m_messanger != null)
			{
				m_reqPage = m_messanger.mNowPage;
			}

			startFadeIn();
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//更新処理開始
			if (m_refresh)
			{
				if (m_scoutBase != null && 4 < m_scoutBase.Length && m_scoutBase[4] != null)
				{
					m_scoutBase[4].SetActive(false);
					GameObject.Destroy(m_scoutBase [4].gameObject);
					m_scoutBase [4] = null;

					// Frees what the destroyed history screen held before the new clone loads.
					Resources.UnloadUnusedAssets();
				}

				if (eScoutObject != null && 4 < eScoutObject.Length && eScoutObject[4] != null)
				{
					m_scoutBase[4] = GameObject.Instantiate(eScoutObject[4]) as Scout.ScoutBase;
				}

				if (m_scoutBase != null && 4 < m_scoutBase.Length && m_scoutBase[4] != null)
				{
					m_scoutBase[4].transform.parent = this.transform;
					m_scoutBase[4].SetActive(true);
				}

				if (m_messanger != null)
				{
					m_reqPage = m_messanger.mNowPage;
				}

				m_refresh = false;
			}
			break;
		case InternalState.TERM:
			m_nextState = State.TOP;
			break;
		}
	}

	/// <summary>
	/// Resets a box gacha on the server, then shows one confirmation (m_dialogOpen keeps it from
	/// opening twice) and returns to TOP after Ok; a failed reply goes to ERROR.
	/// </summary>
	private void procResetBox()
	{
		switch (m_internalState)
		{
		case InternalState.INIT:
			if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
			{
				m_messanger.ResetBoxGacha(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			}

			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			if (m_messanger != null && !m_messanger.mSuccess)
			{
				// 何らかのエラー。
				m_internalState = InternalState.TERM;
				m_nextState = State.ERROR;
			}
			else
			{
				if (m_dialogOpen )
				{
					if (s_dialogResult == (int)BaseDialog.Result.Ok)
					{
						m_dialogOpen = false;
						s_dialogResult = -1;
						m_internalState = InternalState.TERM;
					}
				}
				else
				{
					m_dialogOpen = true;
					s_dialogResult = -1;
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK12"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
				}
			}
			break;
		case InternalState.TERM:
			m_nextState = State.TOP;
			break;
		}
	}

	/// <summary>
	/// Handles a failed request. This state does not open the error dialog itself; MAIN waits for
	/// any dialog answer or the messenger's error-close flag. TERM ends and unloads the director
	/// scenes if they were loaded, then chooses by status code: back to the title, back to the
	/// state before the action, to the TOP scene, to the sell list or shop, or a retry as a free
	/// play.
	/// </summary>
	private void procError()
	{
		SceneChanger sceneChanger = SceneChanger.Instance;

		StatusCode statusCode = StatusCode.UNKNOWN_ERROR;
		if (m_messanger != null)
		{
			statusCode = m_messanger.mStatusCode;
		}

		switch (m_internalState)
		{
		case InternalState.INIT:
			// Draw errors outside TOP and CANDIDATE happen after a fade-out, so the scene fades
			// back in.
			if (m_messanger.mCommand == Scout.NetworkCommand.PLAY_GACHA) {
				if (m_prevState != State.TOP && m_prevState != State.CANDIDATE) {
				startFadeIn();
			}
			}
			m_internalState = InternalState.MAIN;
			break;
		case InternalState.MAIN:
			//yes・no・cancel・ok
			if (s_dialogResult == (int)BaseDialog.Result.Yes || s_dialogResult == (int)BaseDialog.Result.No || s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.Ok || (m_messanger != null && m_messanger.mErrDialogClose))
			{
				m_internalState = InternalState.TERM;
			}
			break;
		case InternalState.TERM:
			if (m_directorLoad)
			{
				// Neither director scene has finished loading yet; TERM tries again next frame.
				if (!sceneChanger.IsLoaded(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER) && !sceneChanger.IsLoaded(SceneChanger.SceneName.SCOUT_DIRECTOR_A))
				{
					break;
				}

				if (m_director == null)
				{
					GameObject script = sceneChanger.GetScene (SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
					if (script != null)
					{
						m_director = script.GetComponent<ScoutDirectorController>();
					}
				}

				if (m_director != null)
				{
					m_director.End();
				}
				sceneChanger.DeleteScene(SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER);
				sceneChanger.DeleteScene(SceneChanger.SceneName.SCOUT_DIRECTOR_A);

				m_directorLoad = false;
			}

			switch (statusCode)
			{
			// Malformed requests or missing footballers send the game to the title.
			case StatusCode.INVALID_REQUEST_PARAMETER:
			case StatusCode.INVALID_REQUEST_BODY:
			case StatusCode.USER_FOOTBALLER_NOT_FOUND:
				GameStateManager.GotoTitle(false, false);
				break;
			// Recoverable shortages and limits: go back to the state that was current when the
			// action started.
			case StatusCode.USER_ITEM_NOT_FOUND:
			case StatusCode.NOT_ENOUGH_MEDAL:
			case StatusCode.GACHA_UPPER_LIMIT_LEVEL:
			case StatusCode.GACHA_UPPER_LIMIT_TIME_STEP:
			case StatusCode.GACHA_UPPER_LIMIT_NUMBER:
			case StatusCode.GACHA_UPPER_LIMIT_NUMBER_RETRY:
			case StatusCode.GIFT_NOT_FOUND:
			case StatusCode.ITEM_CANNOT_SELL:
			case StatusCode.ITEM_CANNOT_SELL_ON_TRADE:
			case StatusCode.LIMIT_GAME_POINT:
			case StatusCode.ITEM_CANNOT_SELL_ON_DECK:
			case StatusCode.ITEM_CANNOT_SELL_ON_ABROAD:
			case Network.StatusCode.NOT_ENOUGH_ITEM_COUNT:
				m_nextState = m_beforeState;
				break;
			// Expired campaigns, gachas or transactions: reload through the TOP scene.
			case StatusCode.CAMPAIGN_EXPIRED:
			case StatusCode.TRANSACTION_NOT_FOUND:
			case StatusCode.TRANSACTION_ALREADY_COMMITTED:
			case StatusCode.INVALID_TRANSACTION_STATE:
			case StatusCode.INVALID_TRANSACTION_PARAM:
			case StatusCode.GACHA_EXPIRED:
			case StatusCode.GACHA_EXPIRED_RETRY:
			case StatusCode.GACHA_BOX_NON_RESERT_ERROR:
			case StatusCode.GACHA_NOT_TO_USE_FREE:
			case StatusCode.GACHA_MASTER_NOT_MATCH:
				sceneChanger.SceneChange(SceneChanger.SceneName.TOP, true);
				break;
			case StatusCode.NOT_ENOUGH_GAME_POINT:
				// Yes opens the player sell list; No or Close go back to the earlier state.
				if (s_dialogResult == (int)BaseDialog.Result.Yes)
				{
					sceneChanger.SceneChange(SceneChanger.SceneName.PLAYER_SELL_LIST, true);
				}
				else if( s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.No )
				{
					m_nextState = m_beforeState;
				}
				break;
			case StatusCode.NOT_ENOUGH_MONEY:
				if (s_dialogResult == (int)BaseDialog.Result.Yes)
				{
					ItemManager.mInstance.ItemShop(ItemShopDialog.DrawType.BELLEVO_POINT, 0, delegate (bool flg)
					{
					});

					m_nextState = m_beforeState;
				}
				else if( s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.No )
				{
					m_nextState = m_beforeState;
				}
				break;
			// The retry deadline passed on the server: back to the top screen.
			case StatusCode.GACHA_UPPER_LIMIT_TIME_RETRY:
				m_nextState = State.TOP;
				break;
			case StatusCode.GACHA_NOT_TO_USE_PAY:
				// The server requires the free play: Yes repeats the request as a free play, No or
				// Close reload through TOP.
				if (s_dialogResult == (int)BaseDialog.Result.Yes)
				{
					m_IsSelectGachaDayFree = true;
					m_nextState = State.RECEIVE;
				}
				else if (s_dialogResult == (int)BaseDialog.Result.Close || s_dialogResult == (int)BaseDialog.Result.No)
				{
					sceneChanger.SceneChange(SceneChanger.SceneName.TOP, true);
				}
				break;
			default:
				GameStateManager.GotoTitle(false, false);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Shows one deadline notice when the messenger timer has run out: the retry deadline text when
	/// a transaction is open, or the step-up text for a step-up gacha, which also sets
	/// m_stepupLimitOver. Any open base dialog is closed first. m_dialogOpen stays set until DETAIL
	/// or RESULT see the Ok, so the notice opens only once.
	/// </summary>
	private void timerCheck()
	{
		if (!m_dialogOpen)
		{
			if (m_messanger != null && m_messanger.mTimer != null)
			{
				if (m_messanger.TimerGetElapsedLimit(true).TotalSeconds <= 0)
				{
					m_dialogOpen = true;
					DialogManager.mInstance.DestroyDialog(DialogManager.CallType.Base);
					s_dialogResult = -1;
					if (m_messanger.mTransactionKey != null)
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK13"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
					}
					else if (m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null && m_messanger.mUserGachas[mGachaId].step > GachaStepsData.PLANE_STEP)
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHARESULT_D_CHECK21"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
						m_stepupLimitOver = true;
					}
				}
			}
		}
	}
	/// <summary>
	/// Both fades take 0.25 s; while either runs, Update pauses the state machine.
	/// </summary>
	private void startFadeIn()
	{
		Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
	}

	private void startFadeOut()
	{
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
	}

	/// <summary>
	/// A stored retry exists when the messenger holds both a transaction key and a retry status.
	/// </summary>
	private bool HaveRetryGachaStatus()
	{
		if (m_messanger != null &&
			m_messanger.mTransactionKey != null &&
			m_messanger.mRetryGachaStatus != null) return true;
		else return false;
	}

	/// <summary>
	/// Resets the messenger and the state machine to STARTUP with INIT phase, clears the draw,
	/// dialog, retry and review flags, and hides every screen. The jump and scroll requests, the
	/// free-play choice, the selection and m_showReviewPrompt are left as they are.
	/// </summary>
	private void initialize()
	{
		if (m_messanger == null)
        {
            try
            {
                m_messanger = new Scout.Messanger();
            }
            catch (OutOfMemoryException)
            {
                // リカバリ不可能。
            }
		}
        if (m_messanger != null)
        {
            m_messanger.Reset();
        }

		m_nowState = State.STARTUP;
		m_nextState = State.STARTUP;
		m_prevState = State.STARTUP;
		m_requestState = State.NON;

		m_internalState = InternalState.INIT;
		m_skipFadeIn = true;
		m_resulted = false;
		m_back = false;
		m_refresh = false;
		m_reqPage = 0;
		m_reqGetPlayGachas = false;
		m_dialogOpen = false;
		s_dialogResult = -1;
		m_gotoTop = false;
		m_retryResume = false;
		m_retryAdditionOpen = false;
		m_retryAdditionClose = false;
		mElevenNo = 0;
		mElevenCount = 0;
		m_UsedMyTicket = false;
		m_stepupLimitOver = false;
		m_retryScoutReview = false;
		m_elevenScoutReview = false;
		m_additionScoutReview = false;

        mRetryBack = false;
        allScreenDisable();
	}

	/// <summary>
	/// Hiding the scene destroys every screen clone and nulls the slot array, so OnEnable must
	/// allocate a new one. It also hides the background, resets the five gacha master managers that
	/// OnEnable loads, clears the chat rooms and sale data, and unloads unused assets.
	/// </summary>
	public override void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
		if (!active)
		{
			if (m_scoutBase != null)
			{
				for (int i = 0; i < m_scoutBase.Length; i++)
				{
					if (m_scoutBase[i] != null)
					{
						m_scoutBase[i].SetActive(false);
						GameObject.Destroy(m_scoutBase[i].gameObject);
					}
					m_scoutBase [i] = null;
				}
			}
			m_scoutBase = null;
			eScoutBackGround.SetActive(false);

			if (DataBase.ManagerBase<ScoutEffectDataManager, ScoutEffectData>.IsExistInstance) {
				DataBase.ManagerBase<ScoutEffectDataManager, ScoutEffectData>.Instance.Reset ();
			}
            if (DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.IsExistInstance) {
                DataBase.ManagerBase<MaxFootballerDataManager, MaxFootballerData>.Instance.Reset();
            }
            if (DataBase.ManagerBase<GachaUnitsDataManager, GachaUnitsData>.IsExistInstance) {
                DataBase.ManagerBase<GachaUnitsDataManager, GachaUnitsData>.Instance.Reset();
            }
            if (DataBase.ManagerBase<GachaStepsDataManager, GachaStepsData>.IsExistInstance) {
                DataBase.ManagerBase<GachaStepsDataManager, GachaStepsData>.Instance.Reset();
            }
            if (DataBase.ManagerBase<GachaSchedulesDataManager, GachaSchedulesData>.IsExistInstance) {
                DataBase.ManagerBase<GachaSchedulesDataManager, GachaSchedulesData>.Instance.Reset();
            }

            if (m_FriendChatRooms != null) 
            {
                m_FriendChatRooms.Clear();
            }

            if (m_sellPlayerData != null) 
            {
                m_sellPlayerData.pcData = null;
                m_sellPlayerData.commonData = null;
                m_sellPlayerData.dynamicData = null;
                m_sellPlayerData.levelData = null;
                m_sellPlayerData = null;
            }
            Resources.UnloadUnusedAssets();
		}
	}

	public Scout.Messanger GetMessanger()
	{
		return m_messanger;
	}

	/// <summary>
	/// Deactivates every screen clone and every prefab reference, then unloads unused assets; the
	/// clones stay allocated.
	/// </summary>
	private void allScreenDisable()
	{
		if (m_scoutBase != null)
		{
			for (int i = 0; i < m_scoutBase.Length; i++)
			{
				if (m_scoutBase[i] != null)
				{
					m_scoutBase[i].SetActive(false);
				}
			}
		}
		if (eScoutObject != null)
		{
			for (int i = 0; i < eScoutObject.Length; i++)
			{
				if (eScoutObject[i] != null)
				{
					eScoutObject[i].SetActive(false);
				}
			}
		}
		Resources.UnloadUnusedAssets();
	}


	/// <summary>
	/// Destroys every screen clone except slot scene_no and nulls those slots.
	/// </summary>
	private void destroy(int scene_no)
	{
		if (m_scoutBase != null)
		{
			for (int i = 0; i < m_scoutBase.Length; i++)
			{
				if (m_scoutBase[i] != null && scene_no != i)
				{
					m_scoutBase[i].SetActive(false);
					GameObject.Destroy(m_scoutBase [i].gameObject);
					m_scoutBase [i] = null;
				}
			}
		}
	}

	// ガチャの期限切れハンドリング
	private bool isHeldExit()
	{
		// No valid selection or no schedule is treated as expired.
		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null)
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			if (schedule != null)
			{
				return !GameStateManager.IsWithinTheTime(schedule.time_zone_type, schedule.start_at, schedule.end_at);
			}
		}
		return true;
	}

	// ガチャの残りがあるか確認します
	private bool isBoxRemain(int id)
	{
		// Compares the total of all rarity amounts with the total drawn. Example: amounts adding
		// up to 50 and 50 drawn give false. IsBoxGachaRemaining compares rarity by rarity instead.
		if (m_messanger != null && m_messanger.mUserGachas != null && id < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[id] != null)
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[id].gacha_schedule_id);
			if (schedule != null)
			{
				int rareNum = schedule.rare7s_amount + schedule.rare7_amount + schedule.rare6_amount + schedule.rare5_amount + schedule.rare4_amount + schedule.rare3_amount + schedule.rare2_amount + schedule.rare1_amount;
				int boxNum = m_messanger.mUserGachas[id].rare7s_num + m_messanger.mUserGachas[id].rare7_num + m_messanger.mUserGachas[id].rare6_num + m_messanger.mUserGachas[id].rare5_num + m_messanger.mUserGachas[id].rare4_num + m_messanger.mUserGachas[id].rare3_num + m_messanger.mUserGachas[id].rare2_num + m_messanger.mUserGachas[id].rare1_num;

				return rareNum - boxNum > 0;
			}
		}
		return false;
	}

	// 費用に足りているかどうか
	private bool isCostEnough(bool ticket = true, bool cost = true)
	{
		bool enough = false;

		if (m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null  )
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id);
			GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);

			if (schedule != null && step != null)
			{
				if (m_IsSelectGachaDayFree)
				{
					return true;
				}

				if (ticket && schedule.ticket_item_category != 0)
				{
					if (step.ticket_value == 0)
					{
						enough = true;
					}
					else
					{
						enough = GetTicketNum(schedule.ticket_item_category) / step.ticket_value > 0 ? true : false;
					}
				}

				if (enough)
				{
					return enough;
				}

				if (cost)
				{
					UserData userData = GameStateManager.mUserData.mValue;
					if (userData != null)
					{
						if (schedule.cost_type == CostTypeGamePoint)
						{
							if (step.cost_value == 0)
							{
								enough = true;
							}
							else
							{
								enough = userData.game_point / step.cost_value > 0 ? true : false;
							}
						}
						else if (schedule.cost_type == CostTypeMoney)
						{
							if (step.cost_value == 0)
							{
								enough = true;
							}
							else
							{
								enough = (userData.free_money + userData.toll_money) / step.cost_value > 0 ? true : false;
							}
						}
						else if (schedule.cost_type == CostTypeMedal)
						{
							if (step.cost_value == 0)
							{
								enough = true;
							}
							else
							{
								enough = userData.medal / step.cost_value > 0 ? true : false;
							}
						}
					}
				}
			}
		}

		return enough;
	}

	// ガチャチケットアイテムカテゴリの種類の取得
	public int GetTicketCategoryNum(int category_id)
	{
		int ticketNum = 0;

		if (m_messanger != null && m_messanger.mUserTickets != null)
		{
			for (int i = 0; i < m_messanger.mUserTickets.Count; i++)
			{
				ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(m_messanger.mUserTickets[i].item_id);
				if (item != null)
				{
					if ((int)item.category == category_id)
					{
						ticketNum++;
					}
				}
			}
		}

		return ticketNum;
	}

	// ガチャチケットアイテムカテゴリIDの個数の取得
	public int GetTicketNum(int category_id)
	{
		int ticketNum = 0;
		for (int i = 0; i < m_messanger.mUserTickets.Count; i++)
		{
			ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(m_messanger.mUserTickets[i].item_id);
			if (item != null)
			{
				if ((int)item.category == category_id)
				{
					ticketNum += m_messanger.mUserTickets[i].cnt;
				}
			}
		}

		return ticketNum;
	}

	// マイガチャチケットの個数の取得
	public int GetMyTicketNum(int category_id)
	{
		int ticketNum = 0;

		if (m_messanger != null && m_messanger.mUserTickets != null)
		{
			for (int i = 0; i < m_messanger.mUserTickets.Count; i++)
			{
				ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(m_messanger.mUserTickets[i].item_id);
				if (item != null)
				{
					if ((int)item.category == category_id && item.is_my_gacha_ticket != 0)
					{
						ticketNum += m_messanger.mUserTickets[i].cnt;
					}
				}
			}
		}

		return ticketNum;
	}

	// 通貨の個数の取得
	public int GetCostNum(int cost_type)
	{
		int costNum = 0;
		UserData userData = GameStateManager.mUserData.mValue;
		if (userData != null)
		{
			if (cost_type == CostTypeGamePoint)
			{
				costNum = userData.game_point;
			}
			else if (cost_type == CostTypeMoney)
			{
				costNum = userData.free_money + userData.toll_money;
			}
			else if (cost_type == CostTypeMedal)
			{
				costNum = userData.medal;
			}
		}

		return costNum;
	}

	// ガチャIDの取得
	private int searchGachaId(int gacha_schedule_id)
	{
		if (m_messanger != null && m_messanger.mUserGachas != null)
		{
			for (int i = 0; i < m_messanger.mUserGachas.Count; i++)
			{
				if (m_messanger.mUserGachas[i].gacha_schedule_id == gacha_schedule_id)
				{
					return i;
				}
			}
		}

		return -1;
	}

	// ガチャチケットアイテムカテゴリIDの取得
	private int searchGachaTicketId(int id)
	{
		if (m_messanger != null && m_messanger.mUserGachas != null && id < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[id] != null)
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[id].gacha_schedule_id);
			GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[id].gacha_schedule_id, m_messanger.mUserGachas[id].step);
			if (schedule != null && step != null && schedule.ticket_item_category != 0)
			{
				return schedule.ticket_item_category;
			}
		}
		return -1;
	}

	// ガチャチケットカテゴリからマイガチャチケットのIDを取得
	private int searchMyGachaTicketItemId(int category_id)
	{
		List<ItemData> itemList = ItemDataManager.GetItemListFromCategoryID((ItemCategoryId)category_id);
		if (itemList != null)
		{
			for (int i = 0; i < itemList.Count; i++)
			{
				if (itemList[i] != null && (int)itemList[i].category == category_id && itemList[i].is_my_gacha_ticket != 0)
				{
					for (int j = 0; m_messanger != null && m_messanger.mUserTickets != null && j < m_messanger.mUserTickets.Count; j++)
					{
						if (itemList[i].id == m_messanger.mUserTickets[j].item_id && 0 < m_messanger.mUserTickets[j].cnt)
						{
							return m_messanger.mUserTickets[j].item_id;
						}
					}
				}
			}
			itemList = null;
		}

		return -1;
	}

	// ガチャチケットカテゴリから世界観チケットのIDを取得
	private int searchGachaTicketItemId(int category_id)
	{
		List<ItemData> itemList = ItemDataManager.GetItemListFromCategoryID((ItemCategoryId)category_id);
		if (itemList != null)
		{
			for (int i = 0; i < itemList.Count; i++)
			{
				if (itemList[i] != null && (int)itemList[i].category == category_id && itemList[i].is_my_gacha_ticket == 0)
				{
					for (int j = 0; m_messanger != null && m_messanger.mUserTickets != null && j < m_messanger.mUserTickets.Count; j++)
					{
						if (itemList[i].id == m_messanger.mUserTickets[j].item_id && 0 < m_messanger.mUserTickets[j].cnt)
						{
							return m_messanger.mUserTickets[j].item_id;
						}
					}
				}
			}
			itemList = null;
		}

		return -1;
	}

    /// <summary>
    /// Shared callback for every dialog here. It only stores the result, so one answer at a time
    /// can be tracked, and handlers must reset it before opening the next dialog.
    /// </summary>
    public static void CallBackDialogCommon(Dialog _dialog, int _result) {
		s_dialogResult = _result;
	}

	/// <summary>
	/// Called when the animation ends: marks every result as shown and moves ACQUISITION to TERM
	/// directly, which the next Update commits to STEP_UP.
	/// </summary>
	public void ScoutDirectorCallback()
	{
		if (m_messanger.mGachaResults != null)
		{
			mElevenCount = m_messanger.mGachaResults.Count;
		}

		m_internalState = InternalState.TERM;
	}

	// ガチャに入手できる対象が残っているかどうか
	public bool IsBoxGachaRemaining(int gacha_id)
	{
		// True when any rarity still has fewer drawn than its amount.
		if (m_messanger != null && m_messanger.mUserGachas != null && gacha_id < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[gacha_id] != null)
		{
			GachaSchedulesData schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(m_messanger.mUserGachas[gacha_id].gacha_schedule_id);
			if (schedule != null && (
				schedule.rare7s_amount > m_messanger.mUserGachas[gacha_id].rare7s_num || schedule.rare7_amount > m_messanger.mUserGachas[gacha_id].rare7_num || schedule.rare6_amount > m_messanger.mUserGachas[gacha_id].rare6_num ||
				schedule.rare5_amount > m_messanger.mUserGachas[gacha_id].rare5_num || schedule.rare4_amount > m_messanger.mUserGachas[gacha_id].rare4_num || schedule.rare3_amount > m_messanger.mUserGachas[gacha_id].rare3_num ||
				schedule.rare2_amount > m_messanger.mUserGachas[gacha_id].rare2_num || schedule.rare1_amount > m_messanger.mUserGachas[gacha_id].rare1_num))
			{
				return true;
			}
		}

		return false;
	}

	// 可能回数
	public int GetCount(int index, bool is_day_free, bool badge, out bool isStepup)
	{
		isStepup = false;

		if (m_messanger == null || m_messanger.mUserGachas == null) return 0;
		if (index < 0 || index >= m_messanger.mUserGachas.Count) return 0;

		UserGacha userGacha = m_messanger.mUserGachas[index];
		if (userGacha == null) return 0;

		GachaSchedulesData gachaSchedules = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(userGacha.gacha_schedule_id);
		if (gachaSchedules == null) return 0;

		isStepup = gachaSchedules.step_num > GachaStepsData.PLANE_STEP;

		int count;
		if (isStepup) {
			count = this.getStepupCount(userGacha, gachaSchedules);
		} else {
			count = this.getCount(userGacha, gachaSchedules);
		}

		if (is_day_free)
		{
			count++;
		}
		if (gachaSchedules.limit_number <= count && gachaSchedules.limit_number != 0)
		{
			count = gachaSchedules.limit_number - userGacha.play_total;
			if (count < 0)
			{
				count = 0;
			}
		}

		if (badge && count > BADGE_MAX_NUMBER)
		{
			count = BADGE_MAX_NUMBER;
		}

		return count;
	}

	/// <summary>
	/// Affordable draws of a plain step: tickets and currency are counted separately and added.
	/// Example: 7 tickets at 3 per draw give 2, and 1000 points at 300 give 3, so 5. A ticket price
	/// of 0 adds BADGE_MAX_NUMBER. Currency counts only when the step has a positive price.
	/// </summary>
	private int getCount(UserGacha gacha, GachaSchedulesData gachaSchedules)
	{
		GachaStepsData step = GachaStepsDataManager.GetGachaStepsDataWithGroupId(gachaSchedules.id, GachaStepsData.PLANE_STEP);
		long count = 0;

		if (gachaSchedules.ticket_item_category != 0)
		{
			int ticketNum = this.GetTicketNum(gachaSchedules.ticket_item_category);

			if (ticketNum >= step.ticket_value)
			{
				if (step.ticket_value > 0)
				{
					count += ticketNum / step.ticket_value;
				}
				else
				{
					count += BADGE_MAX_NUMBER;
				}
			}
		}

		UserData userData = GameStateManager.mUserData.mValue;
		if (userData != null && step.cost_value > 0)
		{
			int cost = 0;
			if (gachaSchedules.cost_type == CostTypeGamePoint)
			{
				cost = userData.game_point;
			}
			else if (gachaSchedules.cost_type == CostTypeMoney)
			{
				cost = userData.free_money + userData.toll_money;
			}
			else if (gachaSchedules.cost_type == CostTypeMedal)
			{
				cost = userData.medal;
			}

			if (cost >= step.cost_value)
			{
				if (step.cost_value > 0)
				{
					count += cost / step.cost_value;
				}
				else
				{
					count += BADGE_MAX_NUMBER;
				}
			}
		}

		return (int)count;
	}

	/// <summary>
	/// Affordable draws of a step-up gacha. From the current step to the last, each step is paid by
	/// ticket and by currency wherever the balance allows, and each payment counts once. If the
	/// last step was paid, looping schedules repeat the last step, others repeat whole cycles and
	/// then a partial pass from step 1. Example: prices 100, 200, 300, balance 1000, step 1: the
	/// first pass pays all three (3, 400 left); a cycle costs 600 so none fits, and the partial
	/// pass pays 100 and 200, giving 5. A looping schedule instead adds 400 / 300 = 1, giving 4.
	/// </summary>
	private int getStepupCount(UserGacha gacha, GachaSchedulesData gachaSchedules)
	{
		// ステップアップのガチャの可能回数判定
		int ticket = 0;
		int cost = 0;

		if (gachaSchedules.ticket_item_category != 0)
		{
			ticket = this.GetTicketNum(gachaSchedules.ticket_item_category);
		}

		UserData userData = GameStateManager.mUserData.mValue;
		if (userData != null)
		{
			if (gachaSchedules.cost_type == CostTypeGamePoint)
			{
				cost = userData.game_point;
			}
			else if (gachaSchedules.cost_type == CostTypeMoney)
			{
				cost = userData.free_money + userData.toll_money;
			}
			else if (gachaSchedules.cost_type == CostTypeMedal)
			{
				cost = userData.medal;
			}
		}


		GachaStepsData[] step = new GachaStepsData[gachaSchedules.step_num];
		int totalTicket = 0;
		int totalCost = 0;
		for (int i = 0; i < step.Length; i++)
		{
			step[i] = GachaStepsDataManager.GetGachaStepsDataWithGroupId(gachaSchedules.id, (i + 1));

			if (step[i] != null)
			{
				totalTicket += step[i].ticket_value;
				totalCost += step[i].cost_value;
			}
		}

		long successNum = 0;
		int stepId = -1;
		GachaStepsData targetStep = null;

		// Starts at the user's current step; steps are numbered from 1, and 0 or below starts at
		// the first step.
		for (int i = gacha.step <= 0 ? 0 : gacha.step - 1; i < step.Length; i++)
		{
			targetStep = step[i];

			if (targetStep != null)
			{
				if (targetStep.ticket_value > 0 && ticket >= targetStep.ticket_value)
				{
					ticket -= targetStep.ticket_value;
					stepId = i;
					successNum++;
				}

				if (targetStep.cost_value > 0 && cost >= targetStep.cost_value)
				{
					cost -= targetStep.cost_value;
					stepId = i;
					successNum++;
				}
			}
		}

		// Nothing payable, or the pass stopped before the last step: the count so far is final.
		if (successNum == 0)
		{
			return 0;
		}
		else if (stepId != step.Length - 1)
		{
			return (int)successNum;
		}
		else if (gachaSchedules.ex_gacha_type == (int)ExGachaType.STEPUP_LOOP)
		{
			if (targetStep != null)
			{
				if (targetStep.ticket_value > 0 && totalTicket > 0 && ticket >= targetStep.ticket_value)
				{
					int loopNum = ticket / targetStep.ticket_value;
					ticket -= targetStep.ticket_value * loopNum;
					successNum += loopNum;
				}

				if (targetStep.cost_value > 0 && totalCost > 0 && cost >= targetStep.cost_value)
				{
					int loopNum = cost / targetStep.cost_value;
					cost -= targetStep.cost_value * loopNum;
					successNum += loopNum;
				}
			}
		}
		else
		{
			if (totalTicket > 0 && ticket >= totalTicket)
			{
				int loopNum = ticket / totalTicket;
				ticket -= totalTicket * loopNum;
				successNum += step.Length * loopNum;
			}
			if (totalCost > 0 && cost >= totalCost)
			{
				int loopNum = cost / totalCost;
				cost -= totalCost * loopNum;
				successNum += step.Length * loopNum;
			}
			for (int i = 0; i < step.Length; i++)
			{
				targetStep = step[i];
				if (targetStep != null)
				{
					if (targetStep.ticket_value > 0 && ticket >= targetStep.ticket_value)
					{
						ticket -= targetStep.ticket_value;
						successNum++;
					}

					if (targetStep.cost_value > 0 && cost >= targetStep.cost_value)
					{
						cost -= targetStep.cost_value;
						successNum++;
					}
				}
			}
		}
		return (int)successNum;
	}

	#region status-addition
	/// <summary>現在のシーンのステートを返す。</summary>
	/// <returns>現在のステート。</returns>
	public State GetNowState() { return m_nowState; }
	/// <summary>現在のシーンの内部ステートを返す。</summary>
	/// <returns>現在の内部ステート。</returns>
	public InternalState GetInternalState() { return m_internalState; }
	#endregion

	// 選手の売却価格
	private int getPlayerSellPrice(ref OwnedFootballerData player)
	{
		int price = 0;
		if (player != null)
		{
			if (player.pcData != null)
			{
				price = player.pcData.other_sell_price;
			}
			if (player.level > 1 && player.commonData != null)
			{
				FootballerLevelData levelData = FootballerLevelDataManager.Get(player.commonData.rarity_id, player.level);
				if (levelData != null)
				{
					price += levelData.add_sell_price;
				}
			}
		}
		return price;
	}

	// 選手の売却メダル
	private int getPlayerSellMedal(ref OwnedFootballerData player)
	{
		int medal = 0;
		if (player != null && player.pcData != null)
		{
			medal = player.pcData.other_sell_medal;
		}
		return medal;
	}

	// アイテムの売却価格
	private int getItemSellPrice(ref ItemData item, int count)
	{
		int price = 0;
		if (item != null)
		{
			price = item.sell_price * count;
		}
		return price;
	}

	// アイテムの売却メダル
	private int getItemSellMedal(ref ItemData item, int count)
	{
		int medal = 0;
		if (item != null)
		{
			medal = 0;
		}
		return medal;
	}

	// 世界観チケットかどうか
	private bool useTicket(ref GachaSchedulesData schedule, ref GachaStepsData step)
	{
		ItemData itemData = null;
		int cost = 0;
		int my_ticket_num = 0;
		bool is_use = false;

		if (schedule.ticket_item_category != 0)
		{
			int ticketCategoryNum = this.GetTicketCategoryNum(schedule.ticket_item_category);
			int itemCount = ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)schedule.ticket_item_category);
			if (ticketCategoryNum >= 1)
			{
				if (!this.isCostEnough(true, false))
				{
					//持っていないこととします。
					ticketCategoryNum = 0;
				}
			}
			my_ticket_num = this.GetTicketNum(schedule.ticket_item_category);
			cost = step.ticket_value;
			if (ticketCategoryNum > 1 || (ticketCategoryNum == 1 && itemCount > 1))
			{
				s_dialogResult = -1;
			}

			//マイガチャチケット使用
			int itemId = this.searchMyGachaTicketItemId(schedule.ticket_item_category);
			if (itemId == -1)
			{
				// 世界観ガチャチケット使用
				itemId = this.searchGachaTicketItemId(schedule.ticket_item_category);
			}

			if (itemId != -1)
			{
				itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemId);
			}

			if (itemData != null && my_ticket_num >= cost)
			{
				if (itemData.is_my_gacha_ticket == 0)
				{
					m_UsedMyTicket = false;
				}
				else {
					m_UsedMyTicket = true;
				}

				if (itemCount > 1)
				{
					this.dispUseMultiCostMessage(ref schedule, ref itemData, cost);
				}
				else {
					this.dispUseSingleCostMessage(ref schedule, ref itemData, cost, my_ticket_num);
				}

				is_use = true;
			}
		}

		itemData = null;

		return is_use;
	}

	// 通貨を消費かどうか
	private bool useCurrency(ref GachaSchedulesData schedule, ref GachaStepsData step)
	{
		ItemData itemData = null;
		int cost = 0;
		int now_cost = 0;
		bool is_use = false;

		if (schedule.cost_type == CostTypeGamePoint)
		{
			itemData = GetCostItemData(ItemCategoryGamePoint);
			now_cost = this.GetCostNum(schedule.cost_type);
		}
		else if (schedule.cost_type == CostTypeMoney)
		{
			itemData = GetCostItemData(ItemCategoryTollMoney);
			now_cost = this.GetCostNum(schedule.cost_type);
		}
		else if (schedule.cost_type == CostTypeMedal)
		{
			itemData = GetCostItemData(ItemCategoryMedal);
			now_cost = this.GetCostNum(schedule.cost_type);
		}

		cost = step.cost_value;

		if (itemData != null && now_cost >= cost)
		{
			this.dispUseSingleCostMessage(ref schedule, ref itemData, cost, now_cost);
			is_use = true;
			m_UsedMyTicket = false;
		}

		itemData = null;

		return is_use;
	}

	// チケット・通貨を消費してガチャを回します。
	private void dispUseSingleCostMessage(ref GachaSchedulesData schedule, ref ItemData itemData, int cost, int now_cost)
	{
        if (schedule != null && itemData != null)
        {
            bool is_tutorial = IsTutorial;

            string mygachaMessage = string.Empty;
            if (itemData.is_my_gacha_ticket != 0)
            {
                mygachaMessage = TextDataManager.Change("MSG_GACHA_D_CHECK31", itemData.name);
            }

            s_dialogResult = -1;

            int required_number = cost;
            int remaining_number = now_cost - required_number;

            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK18", itemData.name, schedule.name, required_number, now_cost, remaining_number, mygachaMessage),
                BaseDialog.ButtonType.YesNoClose, delegate(Dialog _dialog, int _result)
            {
                CallBackDialogCommon(_dialog, _result);
            }, true, null, is_tutorial);
        }
	}

	// チケット・通貨を複数消費してガチャを回します。
	private void dispUseMultiCostMessage(ref GachaSchedulesData schedule, ref ItemData itemData, int cost)
	{
        if (schedule != null && itemData != null)
        {
            string mygachaMessage = string.Empty;
            if (itemData.is_my_gacha_ticket != 0)
            {
                mygachaMessage = TextDataManager.Change("MSG_GACHA_D_CHECK31", itemData.name);
            }

            ItemData normalItemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)schedule.ticket_item_category, false);
            ItemData myItemData = ItemDataManager.GetItemFromCategoryID((ItemCategoryId)schedule.ticket_item_category, true);
            if (normalItemData != null && myItemData != null)
            {
                s_dialogResult = -1;

                int my_has_number = this.GetMyTicketNum(schedule.ticket_item_category);
                int normal_has_number = this.GetTicketNum(schedule.ticket_item_category) - my_has_number;

                int my_required_number;
                if (cost > my_has_number)
                {
                    my_required_number = my_has_number;
                }
                else
                {
                    my_required_number = cost;
                }

                int normal_required_number = cost - my_required_number;

                int my_remaining_number = my_has_number - my_required_number;
                int normal_remaining_number = normal_has_number - normal_required_number;

                if (my_required_number > 0 && normal_required_number > 0)
                {
                    // チケットを２種類使用するのでダイアログを表示
                    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK18_TICKET", cost, schedule.name, myItemData.name, my_required_number,
                        my_has_number, my_remaining_number, normalItemData.name, normal_required_number, normal_has_number, normal_remaining_number, mygachaMessage),
                        BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
                }
                else if (my_required_number > 0)
                {
                    this.dispUseSingleCostMessage(ref schedule, ref myItemData, cost, my_has_number);
                }
                else if (normal_required_number > 0)
                {
                    this.dispUseSingleCostMessage(ref schedule, ref normalItemData, cost, normal_has_number);
                }
            }

            myItemData = null;
            normalItemData = null;
        }
	}

    /// <summary>
    /// 無料ガチャの消費確認メッセージ
    /// </summary>
    private void dispUseDayFreeCostMessage(ref GachaSchedulesData schedule)
    {
        if (schedule != null)
        {
            s_dialogResult = -1;

            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GACHA_D_CHECK37"), BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);
        }
    }

	#region Review

	/// <summary>
	/// Decides once per top-screen visit whether to show the review prompt after rare footballers.
	/// The flags tell it which screen is calling: the end of a retry, the multi-result panel or the
	/// bonus panel; all false means the normal result. Many paths return early and leave the check
	/// open for a later call; once the checks pass, every result with rarity 7 or higher is
	/// counted, the best one chosen, the count added to save data and the prompt started.
	/// m_showReviewPrompt is set only after that point.
	/// </summary>
	public void StartReview( bool isRetryGacha, bool isElevenGacha, bool isAddition )
	{
		if( m_showReviewPrompt ) return;
		if( mRetryBack ) 		
            return;

		bool _isTapWait = false;

		if( m_messanger != null && m_messanger.mUserGachas != null && mGachaId < m_messanger.mUserGachas.Count && m_messanger.mUserGachas[mGachaId] != null )
		{
			GachaSchedulesData _Schedule = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId( m_messanger.mUserGachas[mGachaId].gacha_schedule_id );
			GachaStepsData _Steps        = GachaStepsDataManager.GetGachaStepsDataWithGroupId( m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step );

			if( _Schedule == null || _Steps == null ) 
            {
                return;
            }
			// IsElevenGacha is whether this step is a multi-result draw with at least one result
			// that is not an item; isElevenGacha is the caller's flag.
			bool IsElevenGacha = _Steps.IsElevenGacha() && !IsGachaResultAllItem(m_messanger.mOriginalGachaResults);

			switch((ExGachaType)_Schedule.ex_gacha_type)
			{
				case ExGachaType.NORMAL:
				case ExGachaType.BOX:
				case ExGachaType.STEPUP_LOOP:
				case ExGachaType.STEPUP:
				case ExGachaType.LIMIT:
				{
					// Non-retry types never prompt from SEND.
					if( isRetryGacha )
                    {
                        return;
                    }
					else if (m_prevState == State.BONUS || isAddition || isElevenGacha)
					{
						// A multi-result step judged from the plain result screen is only marked;
						// the prompt waits for the multi-result or bonus panel.
						if (!isElevenGacha && IsElevenGacha)
						{
							m_elevenScoutReview = true;
							if (!isAddition)
                            {
                                return;
                            }
						}

						// 連続獲得のみの終了
						if (isElevenGacha)
						{
							if (_Steps.addition_item_data != null && _Steps.addition_item_data.Count > 0)
                            {
                                return;
                            }
							if (m_elevenScoutReview)
                            {
                                _isTapWait = false;
                            }
							else
                            {
                                return;
                            }
						}
						// おまけ獲得のみの終了
						else if (isAddition)
						{
							if (m_additionScoutReview)
                            {
                                _isTapWait  = false;
                            }
							else
                            {
                                return;
                            }
						}
						// 通常結果取得
						else
						{
							_isTapWait = true;
						}
					}
					else
					{
						return;
					}
				}break;
				// Retry type: prompt at the end of a retry, or, once the transaction has closed,
				// from the panel that closes the flow.
				case ExGachaType.RETRY:
				{
					if( isRetryGacha && m_retryScoutReview )
					{
						_isTapWait	= false;
					}
					else if( IsElevenGacha )
					{
						if( _Steps.addition_item_data == null || _Steps.addition_item_data.Count <= 0 )
						{
							m_elevenScoutReview = true;
						}
						// リトライ回数消化終了時
						if( m_messanger.mTransactionKey == null )
						{
							// 連続獲得結果
							if( isElevenGacha && m_elevenScoutReview )
                            {
                                _isTapWait  = false;
                            }
							// おまけ獲得結果
							else if( isAddition && m_additionScoutReview )
                            {
                                _isTapWait  = false;
                            }
							else
                            {
                                return;
                            }
						}
						else
                        {
                            return;
                        }
					}
					else if( m_messanger.mTransactionKey == null )
					{
						if( m_additionScoutReview )
						{
							if( isAddition )
                            {
                                _isTapWait = false;
                            }
							else
                            {
                                return;
                            }
						}
						else
                        {
                            _isTapWait = true;
                        }
					}
					else
                    {
                        return;
                    }
				}break;
			}

			int _nPlayerId = -1;
			int _nPlayerNum = 0;
			// レア度7以上の選手を数える
			if( m_messanger.mGachaResults != null )
			{
				for( int _num = 0; _num < m_messanger.mGachaResults.Count; ++_num )
				{
					var _result = m_messanger.mGachaResults[_num];
					if( _result != null )
					{
						PcFootballerData _player = null;
						if( _result.target_type == TargetTypePcFootballer )
						{
							_player = PcFootballerDataManager.Get(_result.target_value);
						}
						else if( _result.target_type == TargetTypeMaxFootballer )
						{
							MaxFootballerData _data = MaxFootballerDataManager.Get(_result.target_value);
							if( _data != null )
							{
								_player = PcFootballerDataManager.Get(_data.pc_footballer_id);
							}
						}

						if( _player != null && _player.rarity_id >= 7 )
						{
							_nPlayerId = CheckReviewTargetPlayer(_nPlayerId,_player.id);
							_nPlayerNum++;
						}
					}
				}
			}
			if( _nPlayerNum > 0 )
			{
				// The count is added to save data before the prompt is shown.
				ReviewPrompt<BelleVoReviewPrompt>.s_Instance.CheckVersion();
				SaveDataManager.Data.m_RarePlayerScoutNum += _nPlayerNum;
				SaveDataManager.Save();

				StartCoroutine(showReviewPrompt( _nPlayerNum, _nPlayerId, _isTapWait ));
			}

			// 一度判定したら、以降は判定しない
			m_showReviewPrompt = true;
		}
	}

	/// <summary>
	/// Called on each TOP setup so the next draw can prompt again.
	/// </summary>
	public void ResetReviewFlag()
	{
		m_retryScoutReview = false;
		m_elevenScoutReview = false;
		m_additionScoutReview = false;
		m_showReviewPrompt = false;
	}

	/// <summary>
	/// Shows the prompt and keeps the coroutine alive until its dialog closes.
	/// </summary>
	IEnumerator showReviewPrompt(int getNum, int playerID, bool tapWait)
	{
		ReviewPrompt<BelleVoReviewPrompt>.s_Instance.ShowReviewPrompt(BelleVoReviewPrompt.ReviewEventKind.SCOUT_RESULT,tapWait,getNum,playerID);
		// ダイアログが閉じるまで待機
		while(ReviewPrompt<BelleVoReviewPrompt>.s_Instance.IsExistDialog)
        {
            yield return null;
        }
	}

	/// <summary>
	/// Picks the footballer to show: higher rarity wins, then the lower specialty seq, then the
	/// lower id; ids of 0 or below mean "none yet". Example: (-1, 42) returns 42, as on the first
	/// counted result.
	/// </summary>
	private int CheckReviewTargetPlayer( int playerID1, int playerID2 )
	{
		if( playerID1 <= 0 && playerID2 <= 0 )	return playerID1;
		else if( playerID1 <= 0 ) return playerID2;
		else if( playerID2 <= 0 ) return playerID1;

		PcFootballerData data1 = PcFootballerDataManager.Get(playerID1);
		PcFootballerData data2 = PcFootballerDataManager.Get(playerID2);
		// レアリティが高い方を返す
		if( data1.rarity_id < data2.rarity_id ) return playerID2;
		else if( data1.rarity_id > data2.rarity_id ) return playerID1;

		// 特殊技能も同様
		int seq1 = PcFootballerSpecialtiesDataManager.Get(data1.other_pc_footballers_specialty_id).seq;
		int seq2 = PcFootballerSpecialtiesDataManager.Get(data2.other_pc_footballers_specialty_id).seq;
		if( seq1 > seq2 ) return playerID2;
		else if( seq1 < seq2 ) return playerID1;

		// 同じであればIDの小さい方
		if( playerID1 > playerID2 ) return playerID2;
		else if( playerID1 < playerID2 ) return playerID1;
		
		// 同じなのでどっちでもよい
		return playerID1;
	}

	/// <summary>
	/// リトライガチャの終了
	/// </summary>
	public bool RetryScoutReturn()
	{
		if (mRetryBack)
		{
			if (m_nowState != State.BONUS && m_messanger != null)
			{
				GachaStepsData _Steps = GachaStepsDataManager.GetGachaStepsDataWithGroupId(m_messanger.mUserGachas[mGachaId].gacha_schedule_id, m_messanger.mUserGachas[mGachaId].step);
				if (_Steps != null && _Steps.addition_item_data != null && _Steps.addition_item_data.Count > 0)
				{
					return false;
				}
			}

			m_nextState = State.TOP;
			m_back = true;
			mRetryBack = false;
			return true;
		}

		return false;

	}
	#endregion

	#region DayFree

	// 現在有効な無料ガチャの番号
	public int GetDayFreeIndex(UserGacha user_gacha)
	{
		if (user_gacha != null)
		{
			string startAt, endAt;
			if (user_gacha.day_free1 != null)
			{
				startAt = user_gacha.day_free1.start_at;
				endAt = user_gacha.day_free1.end_at;
				if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt))
				{
					if (GameStateManager.IsWithinTheTime(0, startAt, endAt))
					{
						return 1;
					}
				}
				else
				{
					return 0;
				}
			}
			if (user_gacha.day_free2 != null)
			{
				startAt = user_gacha.day_free2.start_at;
				endAt = user_gacha.day_free2.end_at;
				if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt) && GameStateManager.IsWithinTheTime(0, startAt, endAt))
				{
					return 2;
				}
			}
		}
		return 0;
	}

	// 指定した無料ガチャの期間内かどうか
	public bool IsWithinTheTimeOfDayFree(UserGacha user_gacha, int index)
	{
		if (user_gacha != null)
		{
			string startAt, endAt;
			if (index == 1 && user_gacha.day_free1 != null)
			{
				startAt = user_gacha.day_free1.start_at;
				endAt = user_gacha.day_free1.end_at;
				if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt))
				{
					return GameStateManager.IsWithinTheTime(0, startAt, endAt);
				}
			}
			if (index == 2 && user_gacha.day_free2 != null)
			{
				startAt = user_gacha.day_free2.start_at;
				endAt = user_gacha.day_free2.end_at;
				if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt))
				{
					return GameStateManager.IsWithinTheTime(0, startAt, endAt);
				}
			}
		}
		return false;
	}

	// 指定した無料ガチャが無料かどうか
	public bool IsDayFree(UserGacha user_gacha, int index)
	{
		if (user_gacha != null)
		{
			bool isFree;
			string startAt, endAt;
			if (index == 1)
			{
				if (user_gacha.day_free1 != null)
				{
					isFree = user_gacha.day_free1.is_free != 0;
					startAt = user_gacha.day_free1.start_at;
					endAt = user_gacha.day_free1.end_at;
					if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt))
					{
						return isFree;
					}
				}
			}
			else if (index == 2 && user_gacha.day_free2 != null)
			{
				isFree = user_gacha.day_free2.is_free != 0;
				startAt = user_gacha.day_free2.start_at;
				endAt = user_gacha.day_free2.end_at;
				if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt))
				{
					return isFree;
				}
			}
		}
		return false;
	}

	// 無料ガチャの終了時刻・次回時刻の文言
	public string GetDayFreeGachaTime(UserGacha user_gacha, bool is_day_free, int index)
	{
		if (user_gacha != null)
		{
			if (index == 1)
			{
				if (is_day_free)
				{
					if (user_gacha.day_free1 != null && !string.IsNullOrEmpty(user_gacha.day_free1.end_at))
					{
						DateTime endTime = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(user_gacha.day_free1.end_at));
						string ymd = endTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NOT_YEAR));
						string hms = endTime.ToString(GameCommonManager.GetHMS(true));
						return TextDataManager.Change("MSG_GACHA_DAY_FREE_END_TIME", ymd, hms);
					}
				}
				else if (user_gacha.day_free2 != null && !string.IsNullOrEmpty(user_gacha.day_free2.start_at))
				{
					DateTime startTime = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(user_gacha.day_free2.start_at));
					string ymd = startTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NOT_YEAR));
					string hms = startTime.ToString(GameCommonManager.GetHMS(true));
					return TextDataManager.Change("MSG_GACHA_DAY_FREE_NEXT_TIME", ymd, hms);
				}
			}
			if (index == 2)
			{
				if (is_day_free)
				{
					if (user_gacha.day_free2 != null && !string.IsNullOrEmpty(user_gacha.day_free2.end_at))
					{
						DateTime endTime = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(user_gacha.day_free2.end_at));
						string ymd = endTime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NOT_YEAR));
						string hms = endTime.ToString(GameCommonManager.GetHMS(true));
						return TextDataManager.Change("MSG_GACHA_DAY_FREE_END_TIME", ymd, hms);
					}
				}
				else
				{
					return string.Empty;
				}
			}
		}
		return string.Empty;
	}

	// 無料ガチャ2の終了時刻を過ぎているかどうか
	public bool IsDayFreeGacha2DayEndTimeOver(UserGacha user_gacha)
	{
		if (user_gacha != null && user_gacha.day_free2 != null)
		{
			string startAt = user_gacha.day_free2.start_at;
			string endAt = user_gacha.day_free2.end_at;
			if (!string.IsNullOrEmpty(startAt) && !string.IsNullOrEmpty(endAt))
			{
				DateTime endTime;
				if (endAt != null && DateTime.TryParse(endAt, out endTime))
				{
					DateTime endTimeUtc = GameStateManager.ConvertTimeToUTCZero(0, endTime);
					DateTime now = GameStateManager.GetCurrentTime();
					if (now > endTimeUtc)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	#endregion

	#region Category

	/// <summary>
	/// Money covers both free and paid money categories.
	/// </summary>
	public static bool IsCategoryMoney(int category)
	{
		return category == ItemCategoryFreeMoney || category == ItemCategoryTollMoney;
	}

	public static bool IsCategoryMoney(ref ItemData item_data)
	{
		if (item_data != null)
		{
			int category = (int)item_data.category;
			return category == ItemCategoryFreeMoney || category == ItemCategoryTollMoney;
		}
		return false;
	}

	public static bool IsCategoryGamePoint(int category)
	{
		return category == ItemCategoryGamePoint;
	}

	public static bool IsCategoryGamePoint(ref ItemData item_data)
	{
		if (item_data != null)
		{
			int category = (int)item_data.category;
			return category == ItemCategoryGamePoint;
		}
		return false;
	}

	public static bool IsCategoryMedal(int category)
	{
		return category == ItemCategoryMedal;
	}

	public static bool IsCategoryMedal(ref ItemData item_data)
	{
		if (item_data != null)
		{
			int category = (int)item_data.category;
			return category == ItemCategoryMedal;
		}
		return false;
	}

	public static bool IsCategoryCoach(ref ItemData item_data)
	{
		if (item_data != null)
		{
			int category = (int)item_data.category;
			return category == ItemCategoryCoach;
		}
		return false;
	}

	/// <summary>
	/// Any of the four Misanga categories counts.
	/// </summary>
	public static bool IsCategoryTrainer(ref ItemData item_data)
	{
		if (item_data != null)
		{
			int category = (int)item_data.category;
			return category == ItemCategoryMisanga7 || category == ItemCategoryMisanga6 || category == ItemCategoryMisanga5 || category == ItemCategoryMisanga4;
		}
		return false;
	}

	public static bool IsCategoryItem(int target_type)
	{
		if (target_type == TargetTypeItem)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Both PC footballers and max footballers count as footballers.
	/// </summary>
	public static bool IsCategoryFootballer(int target_type)
	{
		if (target_type == TargetTypePcFootballer || target_type == TargetTypeMaxFootballer)
		{
			return true;
		}
		return false;
	}

	#endregion

	#region Cost

	/// <summary>
	/// Item shown for a cost category. Money maps to the paid money item. Otherwise the first item
	/// of the category is taken, then replaced by any later item that is not a my-gacha ticket.
	/// Example: [my, normal, my] give normal; [my, my] give the first.
	/// </summary>
	public static ItemData GetCostItemData(int item_category)
	{
		ItemData itemData = null;
		if (IsCategoryMoney(item_category))
		{
			return DataBase.ManagerBase<ItemDataManager, ItemData>.Get(ItemIdTollMoney);
		}
		if (ItemDataManager.GetItemCountFromCategoryID((ItemCategoryId)item_category) > 0)
		{
			List<ItemData> itemList = ItemDataManager.GetItemListFromCategoryID((ItemCategoryId)item_category);
			if (itemList != null)
			{
				for (int i = 0; i < itemList.Count; i++)
				{
					if (itemData == null)
					{
						itemData = itemList[i];
					}
					else if (itemList[i].is_my_gacha_ticket == 0)
					{
						itemData = itemList[i];
					}
				}
			}
			itemList = null;
		}
		return itemData;
	}

	public static ItemData GetCostItemData(ref ItemData item_data)
	{
		if (item_data != null)
		{
			return GetCostItemData((int)item_data.category);
		}
		return null;
	}

	/// <summary>
	/// Money uses a fixed category name instead of an item name.
	/// </summary>
	public static string GetCostName(int item_category)
	{
		if (IsCategoryMoney(item_category))
		{
			return TextDataManager.Change("MSG_COMMON_T_CATEGORY4");
		}
		ItemData itemData = GetCostItemData(item_category);
		if (itemData != null)
		{
			return itemData.name;
		}
		return string.Empty;
	}

	public static string GetCostName(ref ItemData item_data)
	{
		if (item_data != null)
		{
			return GetCostName((int)item_data.category);
		}
		return string.Empty;
	}

	/// <summary>
	/// Icon of the paid money item for money, otherwise of the item chosen by GetCostItemData.
	/// </summary>
	public static Texture GetCostIcon(int item_category)
	{
		ItemData itemData = null;
		if (IsCategoryMoney(item_category))
		{
			itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(ItemIdTollMoney);
			if (itemData != null)
			{
				return itemData.LoadIcon();
			}
		}
		itemData = GetCostItemData(item_category);
		if (itemData != null)
		{
			return itemData.LoadIcon();
		}
		return null;
	}

	public static Texture GetCostIcon(ref ItemData item_data)
	{
		if (item_data != null)
		{
			return GetCostIcon((int)item_data.category);
		}
		return null;
	}

	#endregion

	#region GachaResult

	/// <summary>
	/// Entries with the two present-box result codes are skipped; null or empty lists give false.
	/// Example: [footballer, box-routed item] is true.
	/// </summary>
	public static bool IsGachaResultAllPlayer(List<GachaResult> gacha_results)
	{
		if (gacha_results != null && gacha_results.Count > 0)
		{
			for (int i = 0; i < gacha_results.Count; i++)
			{
				if (gacha_results[i].gacha_result != AddFootballerToBox3 && gacha_results[i].gacha_result != AddItemToBox2 && !IsCategoryFootballer(gacha_results[i].target_type))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule as IsGachaResultAllPlayer for items.
	/// </summary>
	public static bool IsGachaResultAllItem(List<GachaResult> gacha_results)
	{
		if (gacha_results != null && gacha_results.Count > 0)
		{
			for (int i = 0; i < gacha_results.Count; i++)
			{
				if (gacha_results[i].gacha_result != AddFootballerToBox3 && gacha_results[i].gacha_result != AddItemToBox2 && !IsCategoryItem(gacha_results[i].target_type))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// True once both a footballer and an item were found among the entries not routed to the
	/// present box.
	/// </summary>
	public static bool IsGachaResultMixture(List<GachaResult> gacha_results)
	{
		if (gacha_results != null && gacha_results.Count > 0)
		{
			bool hasPlayer = false;
			bool hasItem = false;
			for (int i = 0; i < gacha_results.Count; i++)
			{
				if (gacha_results[i].gacha_result != AddFootballerToBox3 && gacha_results[i].gacha_result != AddItemToBox2)
				{
					if (IsCategoryFootballer(gacha_results[i].target_type))
					{
						hasPlayer = true;
					}
					else if (IsCategoryItem(gacha_results[i].target_type))
					{
						hasItem = true;
					}
					if (hasPlayer && hasItem)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Footballers that did not go to the present box.
	/// </summary>
	public static int GetGachaResultPlayerCount(List<GachaResult> gacha_results)
	{
		int count = 0;
		if (gacha_results != null)
		{
			for (int i = 0; i < gacha_results.Count; i++)
			{
				if (gacha_results[i].gacha_result != AddFootballerToBox3 && gacha_results[i].gacha_result != AddItemToBox2 && IsCategoryFootballer(gacha_results[i].target_type))
				{
					count++;
				}
			}
		}
		return count;
	}

	public static int GetGachaResultItemCount(List<GachaResult> gacha_results)
	{
		int count = 0;
		if (gacha_results != null)
		{
			for (int i = 0; i < gacha_results.Count; i++)
			{
				if (gacha_results[i].gacha_result != AddFootballerToBox3 && gacha_results[i].gacha_result != AddItemToBox2 && IsCategoryItem(gacha_results[i].target_type))
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Label for where a result was delivered. Item stack and item box 1 give an empty string, and
	/// unknown codes give null.
	/// </summary>
	public static string GetPayeeText(int gacha_result)
	{
		if (gacha_result == AddFootballerToUserFootballer)
		{
			return TextDataManager.Change("MSG_COMMON_B_RESERVE");
		}
		if (gacha_result == AddFootballerToClubHouse)
		{
			return TextDataManager.Change("MSG_COMMON_B_CLUBHOUSE");
		}
		if (gacha_result == AddFootballerToBox || gacha_result == AddFootballerToBox2)
		{
			return TextDataManager.Change("MSG_COMMON_T_PRESENTBOX");
		}
		if (gacha_result == AddItemToStacks)
		{
			return string.Empty;
		}
		if (gacha_result == AddItemToBox1)
		{
			return string.Empty;
		}
		return null;
	}

	/// <summary>
	/// Builds transient owned-footballer data with id 0 for the current user from the result; a
	/// my-gacha ticket or a free play is passed on as one flag.
	/// </summary>
	public static OwnedFootballerData GetOwnedFootballerData(GachaResult result, bool my_ticket, bool is_day_free = false)
	{
		OwnedFootballerData data = null;
		int userId = 0;
		if (GameStateManager.mUserData.mValue != null)
		{
			userId = GameStateManager.mUserData.mValue.user_id;
		}
		if (result != null && IsCategoryFootballer(result.target_type))
		{
			try
			{
				data = new OwnedFootballerData(0L, userId, OwnedFootballerType.Pc, result.target_value);
			}
			catch (OutOfMemoryException)
			{
				// リカバリ不可能。
			}
			if (data != null)
			{
				data.SetupUserGachaResult(result, my_ticket || is_day_free);
			}
		}
		return data;
	}

	public static ItemData GetItemData(GachaResult result)
	{
		ItemData data = null;
		if (result != null && IsCategoryItem(result.target_type))
		{
			data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(result.target_value);
		}
		return data;
	}

	/// <summary>
	/// True when the specialty ranks at or before the threshold specialty by seq.
	/// </summary>
	public static bool IsDemoFootballerSpecial(int speciality_id)
	{
		PcFootballerSpecialtiesData specialty = DataBase.ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.Get(speciality_id);
		PcFootballerSpecialtiesData threshold = DataBase.ManagerBase<PcFootballerSpecialtiesDataManager, PcFootballerSpecialtiesData>.Get(DemoFootballerSpecialThreshold);
		if (specialty != null && threshold != null)
		{
			return specialty.seq <= threshold.seq;
		}
		return false;
	}

	#endregion
}
