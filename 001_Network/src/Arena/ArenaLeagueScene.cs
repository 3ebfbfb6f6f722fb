/*
 * Builds and drives the arena menu screen, which shows either a league panel or a ranking panel
 * depending on the player's arena class, and routes its buttons to matches, formation editing,
 * scouting, rankings and reward dialogs. All displayed data is read from the shared arena info
 * response held by ArenaDataManager's messenger, so init only fills the UI (through initAfterSend
 * and initUI) once HasArenaInfo is true, and the menu canvas is shown only when that fill
 * succeeds. List-style sections (entry awards, regulations, field effects, today's results) clone
 * a hidden template into pooled lists that grow but never shrink, then hide every row and show
 * only the rows needed. After init, afterInit runs a sequence of checks: last entry awards dialog,
 * then last ranking awards scene, then first-time tutorial dialogs. Every button handler first
 * asks canProcess, so nothing runs while a dialog is open, a scene change is under way or the
 * messenger is connecting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Arena
{
	// アリーナリーグシーン
	public class ArenaLeagueScene : SceneBaseInMenuCommon
	{
		/// <summary>
		/// Number of entry award slots initLeagueAwards keeps in each award list; the list is
		/// topped up to this count once and then reused.
		/// </summary>
		public static int MAX_SHOW_TOP_ENTRY_AWARD = 3;
		/// <summary>
		/// Cap for the scout badge number; a count above it is shown with the "over" message
		/// formatted with this value, so 150 badges display as the over text with 99.
		/// </summary>
		public static int MAX_DISPLAY_SCOUT_BADGE = 99;

		/// <summary>
		/// Root of the menu UI; kept hidden from init until initUI succeeds in initAfterSend.
		/// </summary>
		[SerializeField] private GameObject e_canvasMenu = null;
		[SerializeField] private GameObject e_headerUI = null;
		[SerializeField] private RawImage e_rankingDetailBanner = null;
		[SerializeField] private GameObject e_leagueHeaderUI = null;
		[SerializeField] private Text e_leagueRankingDetailText = null;
		[SerializeField] private GameObject e_rankingHeaderUI = null;
		[SerializeField] private Text e_rankingDetailText = null;
		[SerializeField] private Text e_rankingDetailButtonText = null;
		[SerializeField] private GameObject e_sideUI = null;
		[SerializeField] private Text e_rankingListButtonText = null;
		[SerializeField] private Text e_matchRecordButtonText = null;
		[SerializeField] private Text e_editStartersButtonText = null;
		[SerializeField] private Text e_practiceMatchButtonText = null;
		[SerializeField] private Text e_arenaScoutButtonText = null;
		[SerializeField] private GameObject e_arenaScoutBadgeWindow = null;
		[SerializeField] private Text e_arenaScoutBadgeWindowText = null;
		[SerializeField] private GameObject e_leagueUI = null;
		[SerializeField] private Text e_leagueTitleText = null;
		[SerializeField] private Text e_arenaTicketText = null;
		[SerializeField] private RawImage e_leagueClassImage = null;
		[SerializeField] private Text e_leagueMatchCostText = null;
		[SerializeField] private Transform e_leagueAwardListTrans = null;
		[SerializeField] private Text e_leagueAwardsTitleText = null;
		[SerializeField] private ArenaEntryAward e_leagueAwardBase = null;
		[SerializeField] private Text e_rewardListButtonText = null;
		[SerializeField] private Slider e_leaguePointGauge = null;
		[SerializeField] private Text e_leaguePointText = null;
		[SerializeField] private Text e_leaguePointStatusText = null;
		[SerializeField] private Text e_promotionTitleText = null;
		[SerializeField] private Text e_promotionStatusTitleText = null;
		[SerializeField] private Text e_promotionStatusText = null;
		[SerializeField] private Text e_promotionFormationText = null;
		[SerializeField] private LockButton e_lockPromotionMatchButton = null;
		[SerializeField] private Text e_promotionMatchCostText = null;
		[SerializeField] private GameObject e_rankingUI = null;
		[SerializeField] private Text e_rankingTitleText = null;
		[SerializeField] private Text e_rankingPeriodText = null;
		[SerializeField] private Text e_rankingNotOpenText = null;
		[SerializeField] private Text e_rankingArenaTicketText = null;
		[SerializeField] private RawImage e_rankingClassImage = null;
		[SerializeField] private Text e_rankingText = null;
		[SerializeField] private Text e_rankingRecordText = null;
		[SerializeField] private Text e_rankingSubRecordText = null;
		[SerializeField] private Text e_rankingRegulationTitleText = null;
		[SerializeField] private Transform e_rankingRegulationListTrans = null;
		[SerializeField] private Text e_rankingRegulationTextBase = null;
		[SerializeField] private Text e_rankingFieldEffectTitleText = null;
		[SerializeField] private Transform e_rankingFieldEffectListTrans = null;
		[SerializeField] private Text e_rankingFieldEffectTextBase = null;
		[SerializeField] private Text e_rankingTodayResultNotOpenText = null;
		[SerializeField] private Text e_rankingTodayResultTitleText = null;
		[SerializeField] private GameObject e_rankingTodayResult = null;
		[SerializeField] private Transform e_rankingTodayResultListTrans = null;
		[SerializeField] private ArenaMatchResultItem e_todayMatchResultItemBase = null;
		[SerializeField] private Transform e_rankingTodayResultTextRoot = null;
		[SerializeField] private Text e_rankingTodayResultText = null;
		[SerializeField] private Text e_rankingTodayMatch = null;
		[SerializeField] private Transform e_rankingAwardListTrans = null;
		[SerializeField] private Text e_rankingAwardsTitleText = null;
		[SerializeField] private ArenaEntryAward e_rankingAwardBase = null;
		[SerializeField] private Text e_rankingRewardListButtonText = null;
		[SerializeField] private Text e_rankingMatchCostText = null;

		/// <summary>
		/// Texture cache handed by ref to ArenaClassesDataManager.LoadClassImage; replaced with a
		/// fresh dictionary on every init.
		/// </summary>
		private Dictionary<int, Texture> m_classTextureDict = null;
		/// <summary>
		/// Pool of cloned award slots for the league panel, created lazily on first use and reused
		/// on later fills.
		/// </summary>
		private List<ArenaEntryAward> m_leagueAwardList = null;
		/// <summary>
		/// Same kind of pool as the league list, but parented under the ranking panel's award list.
		/// </summary>
		private List<ArenaEntryAward> m_rankingAwardList = null;
		/// <summary>
		/// Pooled regulation rows; grown to the largest count ever needed, with surplus rows left
		/// hidden.
		/// </summary>
		private List<Text> m_rankingRegulationTextList = null;
		/// <summary>
		/// Pooled field effect rows, managed the same way as the regulation rows.
		/// </summary>
		private List<Text> m_rankingFieldEffectTextList = null;
		/// <summary>
		/// Pooled daily result slots, sized to MAX_RANKING_MATCH_PER_DAY on the first fill.
		/// </summary>
		private List<ArenaMatchResultItem> m_todayMatchResultItemList = null;

		//----------------------------------------------------------------------------
		#region プロパティ

		public int MAX_RANKING_MATCH_PER_DAY { get { GameConstantData gameConstData = GameConstantDataManager.Get("MAX_ARENA_RANKING_MATCH_PER_DAY"); if (gameConstData != null) { return gameConstData.intValue; } return 0; } }

		#endregion

		//----------------------------------------------------------------------------
		#region 基本処理

		//--------
		// Callback
		//--------

		// Awake処理
		private void Awake()
		{
			// シーンの登録
			SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ARENA_LEAGUE, this);
			// Registered with the scene changer first, then deactivated with both arguments false
			// before any init has run.
			ActivateScene(false, false);
		}
		// アップデート
		private void Update()
		{
			// Back-button handling is skipped while any dialog is open, so the back key does not
			// act on the scene underneath a dialog.
			if (DialogManager.mInstance.IsExistDialogAll == false)
			{
				// Passes this scene's GameObject to the back button manager, which decides the
				// back action each frame there is no dialog.
				BackButtonManager.Instance.BackButtonProc(this.gameObject);
			}
		}
		// 初期化
		override protected void init()
		{
			// Base init runs before the menu type, BGM and messenger reset below.
			base.init();

			// UI系の初期化
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
            // Starts the menu BGM; the second argument is passed as true.
            Sound.Play(Sound.BGM.ID_000, true);

			// 結果格納用情報のリセット
			ArenaDataManager.Instance.mMessenger.Reset();

			// テクスチャの初期化
			m_classTextureDict = new Dictionary<int, Texture>();

			// Clears the shared arena match type so no earlier selection remains when this screen
			// opens.
			GameStateManager.mArenaMatchType = GameStateManager.ArenaMatchType.None;

			// メニューUIを非表示
			e_canvasMenu.SetActive( false );

			// Without arena info, init ends here with the menu canvas hidden; within this class
			// initAfterSend is reached only from the else branch.
			if( ArenaDataManager.HasArenaInfo() == false ){
				// Infoを待っている場合はここで終了
			}else{
				// Fills the UI and reveals the canvas when the info is already available.
				initAfterSend();
			}
		}

		// 初期化後
		override protected void afterInit()
		{
			// The award and tutorial check chain starts only after base afterInit has completed.
			base.afterInit();

			// Starts the chain checkLastEntryAwards, then checkLastRankingAwards, then
			// checkSimpleTutorials, where each step hands over to the next.
			checkAwards();
		}

		//--------
		// Private
		//--------

		// UIの初期化
		private bool initUI()
		{
			// 段位情報が完成するまで待つ
			if( ArenaDataManager.HasArenaInfo() == false ){
				// A false result keeps the canvas hidden in initAfterSend.
				return false;
			}

			// 結果の参照
			Messenger.ResponseArenaInfo responseArenaInfo = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo;

			// リーグ(or ランキング)の初期化
			if( ArenaDataManager.IsRankingClass() == false ){
				// A non-ranking class fills the league panel and a ranking class fills the ranking
				// panel; each method switches its own header and body on and the other pair off.
				bool result = initLeagueUI();
				// If the panel cannot be filled, the header, banner and side menu below are not
				// touched at all.
				if(result == false){ return false; }
			}else{
				bool result = initRankingUI();
				if(result == false){ return false; }
			}

			// ヘッダーUIの表示
			if(e_headerUI != null){ e_headerUI.SetActive(true); }
			// 詳細バナー
			initRankingDetailBanner();
			// The ranking detail button label is set for both panel types, since the button serves
			// both (see OnClickButtonRankingDetail).
			if(e_rankingDetailButtonText != null){ e_rankingDetailButtonText.text = TextDataManager.Change("MSG_ARENA_B_RANKING_DETAIL"); }

			// サイドメニューUIの表示
			if(e_sideUI != null){ e_sideUI.SetActive(true); }
			// Side menu button labels are all resolved through text keys.
			if(e_rankingListButtonText != null){ e_rankingListButtonText.text = TextDataManager.Change("MSG_ARENA_B_RANKING"); }
			if(e_matchRecordButtonText != null){ e_matchRecordButtonText.text = TextDataManager.Change("MSG_ARENA_B_MATCH_RECORD"); }
			if(e_editStartersButtonText != null){ e_editStartersButtonText.text = TextDataManager.Change("MSG_ARENA_B_EDIT_STARTERS"); }
			if(e_practiceMatchButtonText != null){ e_practiceMatchButtonText.text = TextDataManager.Change("MSG_ARENA_B_PRACTICE_MATCH"); }
			if(e_arenaScoutButtonText != null){ e_arenaScoutButtonText.text = TextDataManager.Change("MSG_ARENA_B_ARENA_SCOUT"); }
			// The badge window is hidden for a count of 0 or less; for example, 42 shows the
			// normal badge text with 42, and 150 shows the over text with MAX_DISPLAY_SCOUT_BADGE.
			if(e_arenaScoutBadgeWindow != null)
			{
				if( responseArenaInfo.m_ScoutBadgeCount <= 0 )
				{
					e_arenaScoutBadgeWindow.SetActive(false);
				}
				else
				{
					if( responseArenaInfo.m_ScoutBadgeCount > MAX_DISPLAY_SCOUT_BADGE )
					{
						if(e_arenaScoutBadgeWindowText != null){ e_arenaScoutBadgeWindowText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_BADGE_SCOUT_OVER"), MAX_DISPLAY_SCOUT_BADGE); }
					}
					else
					{
						if(e_arenaScoutBadgeWindowText != null){ e_arenaScoutBadgeWindowText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_BADGE_SCOUT"), responseArenaInfo.m_ScoutBadgeCount); }
					}
					
					// Shown only after its text has been set for a positive count.
					e_arenaScoutBadgeWindow.SetActive(true);
				}
			}

			return true;
		}

		// リーグUIの初期化
		private bool initLeagueUI()
		{
			// ヘッダー
			if(e_leagueHeaderUI != null){ e_leagueHeaderUI.SetActive(true); }
			// Panels are switched before the info check, so the league panels stay active even
			// when the method returns false.
			if(e_rankingHeaderUI != null){ e_rankingHeaderUI.SetActive(false); }
			// メニューUI
			if(e_leagueUI != null){ e_leagueUI.SetActive(true); }
			if(e_rankingUI != null){ e_rankingUI.SetActive(false); }

			// アリーナ情報が取得されるまで待つ
			if( ArenaDataManager.HasArenaInfo() == false ){
				return false;
			}

			// 結果の参照
			Messenger.ResponseArenaInfo responseArenaInfo = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo;
			// Class data supplies need_point and the promotion opponent; without it the method
			// returns false and the canvas stays hidden.
			ArenaClassData arenaClassData = ArenaDataManager.GetArenaClassData();
			if( arenaClassData == null ){
				return false;
			}

			// Title and ticket text follow; the ticket text shows the held ticket count against
			// the MAX_ARENA_TICKET constant.
			if(e_leagueTitleText != null){ e_leagueTitleText.text = TextDataManager.Change("MSG_ARENA_T_LEAGUE_MATCH"); }

			// アリーナチケット
			if(e_arenaTicketText != null){ e_arenaTicketText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_HAVE_TICKETS"), ArenaDataManager.Instance.mArenaTicket, GameConstantDataManager.Get("MAX_ARENA_TICKET").intValue); }

			// クラスの画像
			initClassImage(e_leagueClassImage);

			// リーグ戦参加に必要なチケットの表示
			if(e_leagueMatchCostText != null){
				// A positive ticket cost is formatted into the cost message; otherwise the bare
				// number is shown, for example "0".
				if( ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.League) > 0 ){
					e_leagueMatchCostText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_LEAGUE_MATCH_TICKETS"), ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.League));
				}else{
					e_leagueMatchCostText.text = ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.League).ToString();
				}
			}

			// リーグ報酬の初期化
			initLeagueAwards(e_leagueAwardsTitleText, e_leagueAwardListTrans, e_leagueAwardBase, ref m_leagueAwardList);
			// The award title and slots are filled by initLeagueAwards using the league-side
			// template and pool.
			if(e_rewardListButtonText != null){ e_rewardListButtonText.text = TextDataManager.Change("MSG_ARENA_B_REWARD_LIST"); }

			// リーグポイントの取得
			if(e_leaguePointGauge != null){ e_leaguePointGauge.value = (arenaClassData.need_point <= 0) ? 0f : ((float)responseArenaInfo.m_LeaguePoint / (float)arenaClassData.need_point); }
			// The gauge above is LeaguePoint divided by need_point, for example 30 of 120 gives
			// 0.25; a need_point of 0 or less gives 0, avoiding a division by zero.
			if(e_leaguePointText != null){ e_leaguePointText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_HAVE_LEAGUE_POINTS"), responseArenaInfo.m_LeaguePoint); }

			if(e_promotionTitleText != null){ e_promotionTitleText.text = TextDataManager.Change("MSG_ARENA_T_PROMOTION_MATCH"); }
			if(e_promotionStatusTitleText != null){ e_promotionStatusTitleText.text = TextDataManager.Change("MSG_ARENA_T_OPPONENT_INFO"); }
			// At the top class there is no promotion: the status text is emptied, the promotion
			// button is locked, and opponent lines show a hyphen placeholder.
			if( ArenaDataManager.IsTopClass() == true ){ // 現在最上位クラスのときの表示
				if(e_leaguePointStatusText != null){ e_leaguePointStatusText.text = string.Empty; }
				if(e_lockPromotionMatchButton != null){ e_lockPromotionMatchButton.mLocked = true; }
				if(e_promotionStatusText != null){ e_promotionStatusText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_TEAMPOWERVALUE"), TextDataManager.Change("MST_ARENA_T_HYPHEN")); }
				if(e_promotionFormationText != null){ e_promotionFormationText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_FORMATION_INFO"), TextDataManager.Change("MST_ARENA_T_HYPHEN")); }
			}else{
				// Below the top class the button unlocks only when a promotion match can be
				// entered; otherwise the remaining points needed are shown and the button stays
				// locked.
				if( ArenaDataManager.CanEntryPromotionMatch() == true ){ // 昇格戦参加可能のときの表示
					if(e_leaguePointStatusText != null){ e_leaguePointStatusText.text = TextDataManager.Change("MSG_ARENA_T_PROMOTION_AVAILABLE"); }
					if(e_lockPromotionMatchButton != null){ e_lockPromotionMatchButton.mLocked = false; }
				}else{ // 昇格戦参加不可能のとき
					if(e_leaguePointStatusText != null){ e_leaguePointStatusText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_PROMOTION_REMAINING_POINTS"), ArenaDataManager.GetPromotionNeedPoint()); }
					if(e_lockPromotionMatchButton != null){ e_lockPromotionMatchButton.mLocked = true; }
				}

				// 昇格cpu情報の初期化
				Opponent promotionOppoment = ArenaClassesDataManager.GetOpponent(arenaClassData, ArenaClassesDataManager.ArenaNpcType.Promotion, arenaClassData.promotion_opponent_id);
				// The displayed team power comes from the class data's display value, not from the
				// opponent object, but it is shown only when the opponent lookup succeeded.
				if(e_promotionStatusText != null){
					if(promotionOppoment != null){
						e_promotionStatusText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_TEAMPOWERVALUE"), arenaClassData.display_promotion_opponent_club_power);
					}else{
						e_promotionStatusText.text = string.Empty;
					}
				}
				// The formation name is derived from the promotion opponent; without an opponent
				// the line is empty.
				if(e_promotionFormationText != null){
					if(promotionOppoment != null){
						e_promotionFormationText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_FORMATION_INFO"), ArenaUtility.GetFormationName(promotionOppoment));
					}else{
						e_promotionFormationText.text = string.Empty;
					}
				}
			}
			// 昇格戦参加に必要なチケットの表示
			if(e_promotionMatchCostText != null){
				// Same positive-or-bare-number rule as the league cost, applied to the promotion
				// match cost.
				if( ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.Promotion) > 0 ){
					e_promotionMatchCostText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_PROMOTION_MATCH_TICKETS"), ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.Promotion));
				}else{
					e_promotionMatchCostText.text = ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.Promotion).ToString();
				}
			}

			// ランキング詳細告知
			if(e_leagueRankingDetailText != null){
				// A level of 0 or less hides the ranking unlock notice; otherwise the level is
				// formatted into the unlock message.
				int most_rank_level = ArenaClassesDataManager.GetCanEntryRankingLevel();
				if(most_rank_level <= 0){
					e_leagueRankingDetailText.text = string.Empty;
				}else{
					e_leagueRankingDetailText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_UNLOCK_IN_RANK"), most_rank_level);
				}
			}

			return true;
		}

		// ランキングUIの初期化
		private bool initRankingUI()
		{
			// ヘッダー
			if(e_leagueHeaderUI != null){ e_leagueHeaderUI.SetActive(false); }
			// Mirror of the league switch: the ranking header and body are shown and the league
			// pair is hidden, before the info check.
			if(e_rankingHeaderUI != null){ e_rankingHeaderUI.SetActive(true); }
			// メニューUI
			if(e_leagueUI != null){ e_leagueUI.SetActive(false); }
			if(e_rankingUI != null){ e_rankingUI.SetActive(true); }

			// アリーナ情報が取得されるまで待つ
			if( ArenaDataManager.HasArenaInfo() == false ){
				return false;
			}

			// 結果の参照
			Messenger.ResponseArenaInfo responseArenaInfo = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo;

			// ランキング情報取得
			int rankingId = 0;
			// The schedule id is the current ranking while one is open, otherwise the next ranking
			// if one exists, and otherwise stays 0.
			if( ArenaDataManager.IsOpenRanking() == true ){
				rankingId = responseArenaInfo.m_CurrentRankingId;
			}else if( ArenaDataManager.HasNextRanking() == true ){
				rankingId =responseArenaInfo.m_NextRankingId;
			}
			ArenaRankingScheduleData rankingScheduleData = null;
			// The schedule lookup only happens for a positive id; with no schedule the panel shows
			// the "not open" message and empty title and period.
			if(rankingId > 0){
				rankingScheduleData = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Get(rankingId);
			}

			// ランキング情報表示
			if(rankingScheduleData != null){
				if(e_rankingTitleText != null){ e_rankingTitleText.text = rankingScheduleData.name; }
				// The period runs from the first day's start to the end, both converted to local
				// time strings.
				if(e_rankingPeriodText != null){ e_rankingPeriodText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_PERIOD"), ArenaUtility.GetLocalDateTimeString(rankingScheduleData.day1_start_at), ArenaUtility.GetLocalDateTimeString(rankingScheduleData.end_at)); }
				if(e_rankingNotOpenText != null){ e_rankingNotOpenText.text = string.Empty; }
			}else{
				if(e_rankingTitleText != null){ e_rankingTitleText.text = string.Empty; }
				if(e_rankingPeriodText != null){ e_rankingPeriodText.text = string.Empty; }
				if(e_rankingNotOpenText != null){ e_rankingNotOpenText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_NOT_OPEN"); }
			}

			// Rank and record lines use live values only while a ranking is open; a rank of 0 or
			// less is treated as no data yet.
			if( ArenaDataManager.IsOpenRanking() == true ){
				if(e_rankingText != null){ 
					if(responseArenaInfo.m_CurrentRank > 0){
						e_rankingText.text = GameCommonManager.GetRankString(responseArenaInfo.m_CurrentRank);
					}else{
						e_rankingText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_NO_DATA");
					}
				}
				if(e_rankingRecordText != null){
					if(responseArenaInfo.m_CurrentRankingMatchResult != null){
						if(responseArenaInfo.m_CurrentRank > 0){
							// Arguments go in the order win, draw, lose, the same order
							// createTodayResultMessage uses for this key.
							e_rankingRecordText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_MATCH_RESULT"), responseArenaInfo.m_CurrentRankingMatchResult.win, responseArenaInfo.m_CurrentRankingMatchResult.draw, responseArenaInfo.m_CurrentRankingMatchResult.lose);
						}else{
							e_rankingRecordText.text = TextDataManager.Change("MSG_ARENA_T_MATCH_RESULT_NO_DATA");
						}
					}else{
						// A missing match result object empties the line instead of showing the
						// no-data message.
						e_rankingRecordText.text = string.Empty;
					}
				}
				if(e_rankingSubRecordText != null){
					if(responseArenaInfo.m_CurrentRankingMatchResult != null){
						if(responseArenaInfo.m_CurrentRank > 0){
							// The goal difference is rendered through
							// ArenaUtility.GetGoalDiffText, followed by total goals.
							e_rankingSubRecordText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_GOAL_RECORD"), ArenaUtility.GetGoalDiffText(responseArenaInfo.m_CurrentRankingMatchResult.goal_diff), responseArenaInfo.m_CurrentRankingMatchResult.total_goal);
						}else{
							e_rankingSubRecordText.text = TextDataManager.Change("MSG_ARENA_T_GOAL_RECORD_NO_DATA");
						}
					}else{
						e_rankingSubRecordText.text = string.Empty;
					}
				}
			}else{
				// With no ranking open, all three lines show their no-data messages regardless of
				// any stored values.
				if(e_rankingText != null){ e_rankingText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_NO_DATA");}
				if(e_rankingRecordText != null){ e_rankingRecordText.text = TextDataManager.Change("MSG_ARENA_T_MATCH_RESULT_NO_DATA");}
				if(e_rankingSubRecordText != null){ e_rankingSubRecordText.text = TextDataManager.Change("MSG_ARENA_T_GOAL_RECORD_NO_DATA");}
			}

			// アリーナチケット
			if(e_rankingArenaTicketText != null){ e_rankingArenaTicketText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_HAVE_TICKETS"), ArenaDataManager.Instance.mArenaTicket, GameConstantDataManager.Get("MAX_ARENA_TICKET").intValue); }

			// 本日の結果
			initTodayResult();

			// クラスの画像
			initClassImage(e_rankingClassImage);

			// リーグ報酬の初期化
			initLeagueAwards(e_rankingAwardsTitleText, e_rankingAwardListTrans, e_rankingAwardBase, ref m_rankingAwardList);
			// Ranking-side award pool and template are used here, separate from the league pool.
			if(e_rankingRewardListButtonText != null){ e_rankingRewardListButtonText.text = TextDataManager.Change("MSG_ARENA_B_REWARD_LIST"); }

			// 適用レギュレーション
			initRankingRegulation();
			// フィールド効果
			initRankingFieldEffect();

			// リーグ戦参加に必要なチケットの表示
			if(e_rankingMatchCostText != null){
				// The cost shown matches what the ranking match button does: the ranking cost when
				// the player can enter a ranking match, otherwise the league cost as a fallback.
				int match_cost = 0;
				if(ArenaDataManager.CanEntryRankingMatch()){
					match_cost = ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.Ranking);
				}else{
					match_cost = ArenaDataManager.GetRequiredArenaTicket(GameStateManager.ArenaMatchType.League);
				}
				if( match_cost > 0 ){
					// Positive cost is formatted; 0 or less is shown as the bare number.
					e_rankingMatchCostText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_RANKING_MATCH_TICKETS"), match_cost);
				}else{
					e_rankingMatchCostText.text = match_cost.ToString();
				}
			}

			// ランキング詳細告知
			if(e_rankingDetailText != null){
				// Same unlock level as the league notice, but formatted with the limited variant
				// of the message.
				int most_rank_level = ArenaClassesDataManager.GetCanEntryRankingLevel();
				if(most_rank_level <= 0){
					e_rankingDetailText.text = string.Empty;
				}else{
					e_rankingDetailText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_UNLOCK_IN_RANK_LIMITED"), most_rank_level);
				}
			}

			return true;
		}

		// 送受信後の初期化
		private void initAfterSend()
		{
			// Returning early here leaves the canvas hidden.
			if( ArenaDataManager.HasArenaInfo() == false ){
				return;
			}

			// UIの初期化
			bool result = initUI();
			// Only a fully successful initUI reveals the menu canvas.
			if(result == true){
				e_canvasMenu.SetActive( true );
			}
		}

		// 詳細バナーの初期化
		private void initRankingDetailBanner()
		{
			// Without a banner target nothing is done; otherwise the banner is hidden first and is
			// shown again only when a texture loads.
			if(e_rankingDetailBanner == null){ return; }

			e_rankingDetailBanner.gameObject.SetActive(false);
			if( ArenaDataManager.HasArenaInfo() == false ){ return; }
			Messenger.ResponseArenaInfo responseArenaInfo = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo;

			// 表示情報の取得
			ArenaBannerTypesData.Type bannerType = ArenaBannerTypesData.Type.NONE;
			// A league class keeps the NONE banner type; a ranking class picks open, entry period,
			// or not-open, checked in that order.
			if( ArenaDataManager.IsRankingClass() == true ){
				if( ArenaDataManager.IsOpenRanking() == true ){
					// ランキング開催中
					bannerType = ArenaBannerTypesData.Type.RANKING_DETAIL_OPEN;
				}else if(ArenaDataManager.IsNextRankingEntryPeriod() == true){
					// ランキングエントリー期間中
					bannerType = ArenaBannerTypesData.Type.RANKING_DETAIL_ENTRY_PERIOD;
				}else{
					// ランキング開催休止
					bannerType = ArenaBannerTypesData.Type.RANKING_DETAIL_NOT_OPEN;
				}
			}

			// バナーデータの取得
			ArenaBannerTypesData bannerData = ArenaBannerTypesDataManager.GetBannerDataByType(responseArenaInfo.m_Class, bannerType);
			// Banner data is looked up by the player's class together with the chosen type; a
			// missing entry or icon texture leaves the banner hidden.
			if(bannerData == null){ return; }
			Texture iconTex = bannerData.LoadIcon();
			if(iconTex == null){ return; }

			e_rankingDetailBanner.texture = iconTex;
			e_rankingDetailBanner.gameObject.SetActive(true);
		}

		// クラスの画像の初期化
		private void initClassImage(RawImage class_image)
		{
			// The image is hidden first and only reactivated when a class texture is loaded
			// through the shared cache.
			if(class_image == null){ return; }

			class_image.gameObject.SetActive(false);
			if( ArenaDataManager.HasArenaInfo() == false ){ return; }

			class_image.texture = ArenaClassesDataManager.LoadClassImage(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_Class, ref m_classTextureDict);
			if(class_image.texture == null){ return; }

			class_image.gameObject.SetActive(true);
		}

		// ランクエントリー報酬一覧の初期化
		private void initLeagueAwards(Text awards_title_text, Transform award_list_trans, ArenaEntryAward award_base, ref List<ArenaEntryAward> award_list)
		{
			if(ArenaDataManager.HasArenaInfo() == false){ return; }

			// The title is set before the list checks, so it appears even when the list target or
			// template is missing.
			if(awards_title_text != null){ awards_title_text.text = TextDataManager.Change("MSG_ARENA_T_ENTRY_REWARD"); }

			if(award_list_trans == null){ return; }
			// ベースがなかったら生成しない
			if(award_base == null){ return; }
			// The template itself is hidden so only clones appear in the list.
			award_base.CachedG.SetActive(false);

			if(ArenaDataManager.HasArenaInfo() == false){ return; }
			ArenaClassData arenaClassData = ArenaDataManager.GetArenaClassData();
			if(arenaClassData == null){ return; }

			// リストの生成
			if(award_list == null){
				award_list = new List<ArenaEntryAward>();
			}
			// 必要な枠を生成しておく
			for(int i=award_list.Count; i<MAX_SHOW_TOP_ENTRY_AWARD; i++)
			{
				// Clones the template until the list holds MAX_SHOW_TOP_ENTRY_AWARD slots, for
				// example 3 clones on the first call and none afterwards.
				ArenaEntryAward entryAward = Instantiate(award_base) as ArenaEntryAward;
				entryAward.CachedT.SetParent(award_list_trans, false);
				award_list.Add(entryAward);
			}
			// All slots are hidden before filling, so slots from an earlier fill do not linger.
			for(int i=0; i<award_list.Count; i++)
			{
				award_list[i].CachedG.SetActive(false);
			}

			// クラスに応じた報酬いちらんの取得
			List<ArenaClassAwardsData> arenaClassAwards = ArenaClassesDataManager.GetShowTopArenaClassAwards(ArenaDataManager.Instance.mResponseArenaInfo.m_Class);
			// With no award list for the class, all slots stay hidden.
			if(arenaClassAwards == null){ return; }
			// 取得した報酬に応じて表示
			for(int i=0; i<award_list.Count; i++)
			{
				// Slots beyond the number of awards stay hidden; for example, 2 awards with 3
				// slots leaves the third slot off.
				if(arenaClassAwards.Count <= i){ continue; }
				bool result = award_list[i].SetParam(arenaClassAwards[i]);
				// A slot becomes visible only when SetParam accepts the award data.
				if(result == true){ award_list[i].CachedG.SetActive(true); }
			}
		}

		// ランキング適用レギュレーションの初期化
		private void initRankingRegulation()
		{
			// Both the list parent and the row template are required; the template is then hidden
			// so only clones are displayed.
			if(e_rankingRegulationListTrans == null){ return; }
			if(e_rankingRegulationTextBase == null){ return; }
			e_rankingRegulationTextBase.gameObject.SetActive(false);

			if(ArenaDataManager.HasArenaInfo() == false){ return; }
			Messenger.ResponseArenaInfo responseArenaInfo = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo;

			// ランキング情報取得
			int rankingId = 0;
			if( ArenaDataManager.IsOpenRanking() == true ){
				if(e_rankingRegulationTitleText != null){ e_rankingRegulationTitleText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_REGULATION_TITLE"); }
				// The title switches to the "next ranking" wording only when regulations come from
				// an upcoming ranking instead of an open one.
				rankingId = responseArenaInfo.m_CurrentRankingId;
			}else if( ArenaDataManager.HasNextRanking() == true ){
				if(e_rankingRegulationTitleText != null){ e_rankingRegulationTitleText.text = TextDataManager.Change("MSG_ARENA_T_NEXT_RANKING_REGULATION_TITLE"); }
				rankingId = responseArenaInfo.m_NextRankingId;
			}else{
				if(e_rankingRegulationTitleText != null){ e_rankingRegulationTitleText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_REGULATION_TITLE"); }
			}
			// The rankingId is 0 when no ranking is open or upcoming; if the lookup yields no
			// schedule, the list falls through to the no-regulation line.
			ArenaRankingScheduleData rankingScheduleData = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Get(rankingId);
			
			// 表示リストの取得
			List<string> regulationTextList = new List<string>();
			if(rankingScheduleData != null){
				// Each limit adds a line only when it is positive; for example, a rarity max of 5
				// with zero totals produces one line.
				if(rankingScheduleData.pitch_limit_rarity_max > 0){ regulationTextList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_RARITY_MAX"), rankingScheduleData.pitch_limit_rarity_max)); }
				if(rankingScheduleData.pitch_limit_total_rarity_max > 0){ regulationTextList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_TOTAL_RARITY_MAX"), rankingScheduleData.pitch_limit_total_rarity_max)); }
				if(rankingScheduleData.pitch_limit_total_weight_max > 0){ regulationTextList.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_REGULATION_LIMIT_TOTAL_WEIGHT_MAX"), rankingScheduleData.pitch_limit_total_weight_max)); }
			}
			// The placeholder guarantees at least one row is shown.
			if(regulationTextList.Count <= 0){ regulationTextList.Add(TextDataManager.Change("MSG_ARENA_T_NO_REGULATION")); }

			// リストの生成
			if(m_rankingRegulationTextList == null){
				m_rankingRegulationTextList = new List<Text>();
			}
			// 必要な枠を生成しておく
			for(int i=m_rankingRegulationTextList.Count; i<regulationTextList.Count; i++)
			{
				// The row pool grows to the number of lines needed; it is never trimmed.
				Text entryRankingRegulationText = Instantiate(e_rankingRegulationTextBase) as Text;
				entryRankingRegulationText.transform.SetParent(e_rankingRegulationListTrans, false);
				m_rankingRegulationTextList.Add(entryRankingRegulationText);
			}
			
			// 全部非表示にしてから必要な分だけ表示する
			for(int i=0; i<m_rankingRegulationTextList.Count; i++)
			{
				// Each row is hidden, and only the first rows that have a line are refilled and
				// shown.
				m_rankingRegulationTextList[i].gameObject.SetActive(false);
				if(regulationTextList.Count <= i){ continue; }
				m_rankingRegulationTextList[i].text = regulationTextList[i];
				m_rankingRegulationTextList[i].gameObject.SetActive(true);
			}
		}

		// ランキングフィールド効果の初期化
		private void initRankingFieldEffect()
		{
			// Same structure as the regulation list: require parent and template, hide the
			// template, pick the current-or-next ranking id, pool rows, and show only the needed
			// ones.
			if(e_rankingFieldEffectListTrans == null){ return; }
			if(e_rankingFieldEffectTextBase == null){ return; }
			e_rankingFieldEffectTextBase.gameObject.SetActive(false);

			if(ArenaDataManager.HasArenaInfo() == false){ return; }

			// ランキング情報取得
			int rankingId = 0;
			if( ArenaDataManager.IsOpenRanking() == true ){
				if(e_rankingFieldEffectTitleText != null){ e_rankingFieldEffectTitleText.text = TextDataManager.Change("MSG_ARENA_T_FIELD_EFFECT_TITLE"); }
				rankingId = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingId;
			}else if( ArenaDataManager.HasNextRanking() == true ){
				if(e_rankingFieldEffectTitleText != null){ e_rankingFieldEffectTitleText.text = TextDataManager.Change("MSG_ARENA_T_NEXT_FIELD_EFFECT_TITLE"); }
				rankingId =ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_NextRankingId;
			}else{
				if(e_rankingFieldEffectTitleText != null){ e_rankingFieldEffectTitleText.text = TextDataManager.Change("MSG_ARENA_T_FIELD_EFFECT_TITLE"); }
			}

			// 表示リストの取得
			List<string> fieldEffectTextList = ArenaUtility.GetFieldEffectTextListByRankingId(rankingId);
			// A null text list is treated as empty, which then yields the single "no field effect"
			// row.
			if(fieldEffectTextList == null){ fieldEffectTextList = new List<string>(); }
			if(fieldEffectTextList.Count <= 0){ fieldEffectTextList.Add(TextDataManager.Change("MSG_ARENA_T_NO_FIELD_EFFECT")); }

			// リストの生成
			if(m_rankingFieldEffectTextList == null){
				m_rankingFieldEffectTextList = new List<Text>();
			}
			// 必要な枠を生成しておく
			for(int i=m_rankingFieldEffectTextList.Count; i<fieldEffectTextList.Count; i++)
			{
				// Clones are parented with worldPositionStays false so they take the list's
				// layout.
				Text entryRankingFieldEffectText = Instantiate(e_rankingFieldEffectTextBase) as Text;
				entryRankingFieldEffectText.transform.SetParent(e_rankingFieldEffectListTrans, false);
				m_rankingFieldEffectTextList.Add(entryRankingFieldEffectText);
			}

			// 全部非表示にしてから必要な分だけ表示する
			for(int i=0; i<m_rankingFieldEffectTextList.Count; i++)
			{
				m_rankingFieldEffectTextList[i].gameObject.SetActive(false);
				if(fieldEffectTextList.Count <= i){ continue; }
				m_rankingFieldEffectTextList[i].text = fieldEffectTextList[i];
				m_rankingFieldEffectTextList[i].gameObject.SetActive(true);
			}
		}

		// 本日の結果の初期化
		private void initTodayResult()
		{
			// The daily results appear only while a ranking is open; otherwise a notice about the
			// next ranking start is shown instead.
			if( ArenaDataManager.HasArenaInfo() == false ){
				return;
			}

			if( ArenaDataManager.IsOpenRanking() == true ){
				if(e_rankingTodayResultNotOpenText != null){ e_rankingTodayResultNotOpenText.gameObject.SetActive(false); }
				if(e_rankingTodayResultTitleText != null){ e_rankingTodayResultTitleText.text = TextDataManager.Change("MSG_ARENA_T_TODAY_RESULT_TITLE"); }
				if(e_rankingTodayResult != null){ e_rankingTodayResult.SetActive(true); }

				// リストの初期化
				if(e_todayMatchResultItemBase == null){ return; }
				// Template hidden so only pooled clones appear.
				e_todayMatchResultItemBase.CachedG.SetActive(false);

				if(m_todayMatchResultItemList == null){
					m_todayMatchResultItemList = new List<ArenaMatchResultItem>();
				}
				// Slot count follows the MAX_ARENA_RANKING_MATCH_PER_DAY constant; when that
				// constant is missing the property returns 0 and no slots are created.
				for(int i=m_todayMatchResultItemList.Count; i<MAX_RANKING_MATCH_PER_DAY; i++)
				{
					ArenaMatchResultItem resultItem = Instantiate(e_todayMatchResultItemBase) as ArenaMatchResultItem;
					resultItem.CachedT.SetParent(e_rankingTodayResultListTrans, false);
					m_todayMatchResultItemList.Add(resultItem);
				}
				for(int i=0; i<m_todayMatchResultItemList.Count; i++)
				{
					m_todayMatchResultItemList[i].CachedG.SetActive(false);
				}

				// 結果の取得
				List<int> matchResultList = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingTodayMatchResults;
				// A null result list leaves every slot hidden and skips the summary texts below.
				if(matchResultList == null){ return; }
				for(int i=0; i<m_todayMatchResultItemList.Count; i++)
				{
					bool result = false;
					// Slots past the recorded results get the no-result state; for example, with 5
					// slots and results for 2 matches, 3 slots show no result.
					if(matchResultList.Count <= i){
						result = m_todayMatchResultItemList[i].SetNoResult();
					}else{
						result = m_todayMatchResultItemList[i].SetResult(matchResultList[i]);
					}
					// A slot is shown only when its setter returns true.
					if(result == true){ m_todayMatchResultItemList[i].CachedG.SetActive(true); }
				}

				// 試合結果テキストの表示
				if(e_rankingTodayResultText != null && e_rankingTodayResultTextRoot != null){
					// Counter array indexed by the match result value.
					int[] resultCount = new int[3];
					// Each recorded result is used directly as an index into a three-slot array,
					// so every value must fall in 0 to 2, which must match the WIN, LOSE and DRAW
					// values of ArenaMatchResultItem.MatchResult; any other value throws. Results
					// past MAX_RANKING_MATCH_PER_DAY are not counted.
					for(int i=0; i<matchResultList.Count && i<MAX_RANKING_MATCH_PER_DAY; i++){
						resultCount[matchResultList[i]]++;
					}
					// Counts are passed as win, lose, draw; createTodayResultMessage reorders them
					// for the message.
					e_rankingTodayResultText.text = createTodayResultMessage(resultCount[(int)ArenaMatchResultItem.MatchResult.WIN], resultCount[(int)ArenaMatchResultItem.MatchResult.LOSE], resultCount[(int)ArenaMatchResultItem.MatchResult.DRAW]);
					// The first argument is the number of counted matches, for example 3 for
					// results [WIN, WIN, LOSE], and the second is the daily maximum.
					e_rankingTodayMatch.text = string.Format(TextDataManager.Change("MSG_ARENA_T_TODAY_REMAINING_GAMES"), resultCount[(int)ArenaMatchResultItem.MatchResult.WIN] + resultCount[(int)ArenaMatchResultItem.MatchResult.LOSE] + resultCount[(int)ArenaMatchResultItem.MatchResult.DRAW], MAX_RANKING_MATCH_PER_DAY);
				}
			}else{
				// While no ranking is open, the notice shows the next ranking's first-day start in
				// local time, or nothing when there is no next schedule.
				if(e_rankingTodayResultNotOpenText != null){
					e_rankingTodayResultNotOpenText.gameObject.SetActive(true);
					if( ArenaDataManager.HasNextRanking() == true ){
						ArenaRankingScheduleData nextRankingScheduleData = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Get(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_NextRankingId);
						if(nextRankingScheduleData != null){
							e_rankingTodayResultNotOpenText.text = string.Format(TextDataManager.Change("MSG_ARENA_T_TODAY_RESULT_NOT_OPEN"), ArenaUtility.GetLocalDateTimeString(nextRankingScheduleData.day1_start_at));
						}else{
							e_rankingTodayResultNotOpenText.text = string.Empty;
						}
					}else{
						e_rankingTodayResultNotOpenText.text = string.Empty;
					}
				}
				if(e_rankingTodayResultTitleText != null){ e_rankingTodayResultTitleText.text = string.Empty; }
				// The result panel and its title are cleared so stale daily results are not shown.
				if(e_rankingTodayResult != null){ e_rankingTodayResult.SetActive(false); }
			}
		}

		// 本日の結果メッセージの作成
		private string createTodayResultMessage(int win, int lose, int draw)
		{
			// Arguments are reordered to win, draw, lose to match the MSG_ARENA_T_MATCH_RESULT
			// layout also used in initRankingUI.
			return string.Format(TextDataManager.Change("MSG_ARENA_T_MATCH_RESULT"), win, draw, lose);
		}

		//--------
		// Button
		//--------

		// ボタン：遊び方
		public void OnClickButtonHowToPlay()
		{
			// The guide group follows the current class type, the same split used for the panels.
			if(!canProcess()){ return; }

			SimpleTutorial.Define.SimpleTutorialGroup groupId;
			if( ArenaDataManager.IsRankingClass() == false ){
				groupId = SimpleTutorial.Define.SimpleTutorialGroup.ARENA_CLASS_MATCH_GUIDE;
			}else{
				groupId = SimpleTutorial.Define.SimpleTutorialGroup.ARENA_RANKING_GUIDE;
			}

			// 通常攻略デイアログ
			DialogManager.mInstance.CallSimpleTutorialDialog(groupId, (Dialog dialog, int result) =>
			{
				// 処理なし
			});
		}

		// ボタン：ランキング一覧
		public void OnClickButtonRankingList()
		{
			if(!canProcess()){ return; }
			// Plays the decide sound before leaving for the ranking list scene.
			Sound.PlayDecideSE();

			ArenaUtility.SceneChangeArenaRanking();
		}

		// ボタン：通常マッチ開始
		public void OnClickButtonLeagueMatch()
		{
			if(!canProcess()){ return; }
			// Match entry is requested before the decide sound plays.
			arenaMatch(GameStateManager.ArenaMatchType.League);
			Sound.PlayDecideSE();
		}

		// ボタン：スタメン編集
		public void OnClickButtonEditStarters()
		{
			if(!canProcess()){ return; }
			Sound.PlayDecideSE();
			// Sets the shared game mode to Arena before switching to the formation scene.
			GameStateManager.mGameMode = GameStateManager.GameMode.Arena;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FORMATION, true);
		}

		// ボタン：アリーナスカウト
		public void OnClickButtonArenaScout()
		{
			if(!canProcess()){ return; }
			Sound.PlayDecideSE();

			ArenaUtility.SceneChangeArenaScout();
		}

		// ボタン：リーグ報酬一覧表示
		public void OnClickButtonRewardList()
		{
			if(!canProcess()){ return; }
			Sound.PlayDecideSE();

			// Opens the league reward dialog through the shared helper also used by the ranking
			// detail button.
			showLeagueReward();
		}

		// ボタン：練習試合開始
		public void OnClickButtonPracticeMatch()
		{
			if(!canProcess()){ return; }
			arenaMatch(GameStateManager.ArenaMatchType.Practice);
			Sound.PlayDecideSE();
		}

		// ボタン：対戦成績
		public void OnClickButtonMatchRecord()
		{
			if(!canProcess()){ return; }
			ArenaUtility.SceneChangeArenaMatchHistories();
			Sound.PlayDecideSE();
		}

		// ボタン：ランキング詳細
		public void OnClickButtonRankingDetail()
		{
			// League players get the reward dialog; ranking players get a ranking detail dialog,
			// but only once the schedule data manager is ready and arena info exists.
			if(!canProcess()){ return; }
			Sound.PlayDecideSE();

			if( ArenaDataManager.IsRankingClass() == false ){
				// ランキングとして参戦してない場合
				showLeagueReward();
			}else{
				// ランキングとして参戦してた場合
				if( DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.GetInstance().IsReady == false ){ return; }
				if( ArenaDataManager.HasArenaInfo() == false ){ return; }
				Messenger.ResponseArenaInfo responseArenaInfo = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo;

				// ランキング情報取得
				int rankingId = 0;
				if( ArenaDataManager.IsOpenRanking() == true ){
					rankingId = responseArenaInfo.m_CurrentRankingId;
				}else if( ArenaDataManager.HasNextRanking() == true ){
					rankingId = responseArenaInfo.m_NextRankingId;
				}

				// ランキング開催前はダイアログのみ
				if(rankingId <= 0){
					// With no open or upcoming ranking (id 0), only a plain OK dialog is shown.
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ARENA_D_RANKING_NOT_OPEN"), BaseDialog.ButtonType.Ok, null);
				}else{
					// Opens the detail dialog for the chosen current-or-next ranking id; its close
					// callback does nothing.
					DialogManager.mInstance.CallArenaRankingDetailDialog(rankingId, (Dialog dialog, int result) =>
				    {
						// 処理なし
					});
				}
			}
		}

		// ボタン：昇格戦開始
		public void OnClickButtonPromotionMatch()
		{
			if(!canProcess()){ return; }
			// Entry uses the Promotion match type; whether the button can be pressed is governed
			// by its lock state set in initLeagueUI.
			arenaMatch(GameStateManager.ArenaMatchType.Promotion);
			Sound.PlayDecideSE();
		}

		// ボタン：ランキング戦開始
		public void OnClickButtonRankingMatch()
		{
			if(!canProcess()){ return; }
			// Players who cannot enter a ranking match are sent into a league match instead,
			// matching the cost shown by initRankingUI.
			if( ArenaDataManager.CanEntryRankingMatch() == true ){
				// ランキングマッチ
				arenaMatch(GameStateManager.ArenaMatchType.Ranking);
			}else{
				// ランキング参加資格が無かったらリーグの対戦相手と試合させてあげる
				arenaMatch(GameStateManager.ArenaMatchType.League);
			}
			Sound.PlayDecideSE();
		}

		//--------
		// Other
		//--------

		// 処理できるかどうかの判定
		private bool canProcess()
		{
			// Blocks all button actions while a dialog is open, a scene change is running, or the
			// messenger is connected, preventing overlapping requests and transitions.
			if( DialogManager.mInstance.IsExistDialogAll == true || SceneChanger.Instance.IsSceneChanging == true || ArenaDataManager.Instance.mMessenger.IsConnect() == true ){
				return false;
			}else{
				return true;
			}
		}

		// 各種報酬の判定
		private void checkAwards()
		{
			// Entry point of the post-init chain; each step decides whether to show something and
			// then calls the next.
			checkLastEntryAwards();
		}

		// 直近のエントリー結果確認
		private void checkLastEntryAwards()
		{
			// Continuation shared by every path out of this check.
			System.Action nextCheck = () =>
			{
				checkLastRankingAwards();
			};
			// No last entry awards, or an id of 0 or less, skips straight to the ranking award
			// check.
			if(ArenaDataManager.HasLastEntryAwards() == false || ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastEntryAwards.id <= 0){
				nextCheck();
				return;
			}

			// Marks the entry awards as read on the server for this id; the chain continues only
			// when the save succeeds, so a failed save stops further checks.
			System.Action already_read_action = () =>
			{
				// 「あとで見る」でも読み込み済み
				ArenaDataManager.Instance.mMessenger.SaveArenaInfoAlreadyRead((int)Messenger.ResponseArenaInfoAwardsHolderType.LAST_ENTRY_AWARDS, ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastEntryAwards.id, (msg)=>{
					if(msg.IsSucceed == true){
						nextCheck();
					}
				});
			};

			// アイテム報酬一覧の取得
			AwardPanel.ITEM_PARAM[] last_entry_award_item_params = BelleVoUtility.GetItemParams(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastEntryAwards.award_items);
			// When the awards contain no items, they are marked read immediately without a dialog.
			if(last_entry_award_item_params == null || last_entry_award_item_params.Length <= 0){
				// アイテム報酬は無い場合
				already_read_action();
				return;
			}

			// 前回のエントリー報酬表示
			DialogManager.mInstance.CallAwardDialog(
				TextDataManager.Change("MSG_MATCH_RESULT_T_DROPAWARD_01"),
				TextDataManager.Change("MSG_ARENA_D_PRESENT_LAST_ENTRY_AWARDS"),
				last_entry_award_item_params,
				(dialog, result) =>{
					// Any dialog result, including a "later" choice, marks the awards as read.
					already_read_action();
				}
			);
		}

		// 直近のランキング結果確認
		private void checkLastRankingAwards()
		{
			// Without pending ranking awards, the chain moves on to the tutorial checks; otherwise
			// it loads the reward scene, and this class does not call the tutorial check on that
			// path.
			if(ArenaDataManager.HasLastRankingAwards() == false || ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_LastRankingAwards.id <= 0){
				checkSimpleTutorials();
				return;
			}

			// 報酬シーンのロード開始
			StartCoroutine( awardSceneLoad() );
		}

		// 報酬シーンのロード
		private IEnumerator awardSceneLoad()
		{
			// 報酬シーンの読み込みを開始
			SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.ARENA_REWARD);

			// 報酬シーンがロードされるまで待つ
			while(!SceneChanger.Instance.IsLoaded(SceneChanger.SceneName.ARENA_REWARD)){
				// Waits one frame per loop until the reward scene reports it is loaded.
				yield return 0;
			}

			// 報酬シーンの表示を開始する
			SceneChanger.Instance.SceneSetActive(SceneChanger.SceneName.ARENA_REWARD, true);
			// The reward scene is activated only after loading completes.
			yield return true;
		}

		// 簡易攻略の確認
		private void checkSimpleTutorials()
		{
			// もしランキングとして参戦していて、且つランキングの簡易告知が済んでなかったら表示する
			if( SaveDataManager.Data.m_TutorialEventData.GetFirstFlag("arena_ranking_guide_end") == false && ArenaDataManager.IsRankingClass() == true && DialogManager.mInstance.IsExistDialogAll == false ){
				DialogManager.mInstance.CallSimpleTutorialDialog(SimpleTutorial.Define.SimpleTutorialGroup.ARENA_RANKING_GUIDE, (Dialog Dialog, int result) => 
				{
					if(result != (int)BaseDialog.ButtonType.Ok){ return; }
					// The flag is saved only when the dialog closes with OK, so another result
					// shows the guide again next time.
					SaveDataManager.Data.m_TutorialEventData.SetFirstFlag("arena_ranking_guide_end");
				});
			}else if( SaveDataManager.Data.m_TutorialEventData.GetFirstFlag("arena_class_guide_end") == false && DialogManager.mInstance.IsExistDialogAll == false ){
				// 今回はリーグとして参戦していて、且つリーグの簡易告知が済んでなかったら表示する
				if( ArenaDataManager.IsNeedArenaClassGuideClass() == true ){
					// The league guide is shown only for classes that need it; other classes get
					// the flag set directly at 973 so the check is not repeated.
					DialogManager.mInstance.CallSimpleTutorialDialog(SimpleTutorial.Define.SimpleTutorialGroup.ARENA_CLASS_MATCH_GUIDE, (Dialog Dialog, int result) => 
					{
						if(result != (int)BaseDialog.ButtonType.Ok){ return; }
						SaveDataManager.Data.m_TutorialEventData.SetFirstFlag("arena_class_guide_end");
					});
				}else{
					SaveDataManager.Data.m_TutorialEventData.SetFirstFlag("arena_class_guide_end");
				}
			}
		}

		// アリーナ戦開始処理
		private void arenaMatch(GameStateManager.ArenaMatchType arena_match_type)
		{
			// All match buttons go through this single entry call with their match type.
			ArenaUtility.EntryArenaMatch(arena_match_type);
		}

		// ダイアログ：リーグ報酬表示
		private void showLeagueReward()
		{
			// Shared reward dialog with a callback that does nothing on close.
			ArenaUtility.ShowLeagueRewardDialog((Dialog dialog, int result) =>
			{
				// 処理なし
			});
		}

		#endregion
	}
}
