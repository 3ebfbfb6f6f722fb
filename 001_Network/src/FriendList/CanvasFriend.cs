/*
 * Drives the friend screen as a MonoBehaviour whose Update calls one handler per frame, chosen by
 * the single m_state field. Public button, toggle and per-user window handlers act only while
 * m_state is NONE: they record a target user and set a start state, the start handler sends a
 * network message or opens a sub-window and moves to a wait state, and a callback or polling
 * handler later returns to NONE. Regular lists go from m_userInfoListOrigin through filtering and
 * sorting into m_userInfoListDisp, and a coroutine fills a fixed pool of window objects for the
 * current page. The social friend tab instead logs in through FacebookManager, refreshes the
 * access token and asks the server for one page at a time, filling a separate window pool, with
 * callbackSnsFriend handling every social reply. Init must run before use; Uninit destroys the
 * window pools and search panels, and ends pending icon downloads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Network;
using FriendList;

namespace FriendList
{
	public class CanvasFriend : MonoBehaviour
	{
		//==========================================================================
		// メンバ定義
		//==========================================================================

		/*********************************************/
		//ステータス
		/*********************************************/
		private static int DEFAULT_ONE_PAGE_DISP_MAX = 0;
		/// <summary>
		/// Passed to Init and stored by setMode; it picks the visible toggles, the title and notice
		/// texts, the help page, the search panel type and whether an initial friend list fetch
		/// runs.
		/// </summary>
		public enum Mode
		{
			FRIENDS = 0,	// フレンド
			TRADE,			// トレード
			FRIENDLY_MATCH,	// フレンドリーマッチ
		}

		/// <summary>
		/// Each value maps to one handler in Update's switch. NONE means idle, and every public
		/// entry point checks it, so a second tap during a request is ignored. Some wait states
		/// have an empty or missing handler because a network or dialog callback moves m_state on
		/// instead of polling.
		/// </summary>
		private enum State
		{
			NONE,	// なし
			PROPOSE_FRIEND_START,	// 友達申請開始
			PROPOSE_FRIEND_WAIT,	// 友達申請完了待ち
			ACCEPT_FRIEND_START,	// 友達承認開始
			ACCEPT_FRIEND_WAIT,		// 友達承認完了待ち
			DECLINE_FRIEND_START,	// 友達却下開始
			DECLINE_FRIEND_WAIT,	// 友達却下完了待ち
			WITHDRAW_FRIEND_START,	// 友達取り消し開始
			WITHDRAW_FRIEND_WAIT,	// 友達取り消し完了待ち
			SEARCH_SETTING_START,	// 検索条件設定開始
			SEARCH_SETTING_WAIT,	// 検索条件設定完了待ち
			GET_CANDIDATES_LIST_START,	// 検索結果リスト取得開始
			GET_CANDIDATES_LIST_WAIT,	// 検索結果リスト取得完了待ち
			GET_FRIEND_LIST_START,	// 友達リスト取得開始
			GET_FRIEND_LIST_WAIT,	// 友達リスト取得完了待ち
			GET_ONE_SIDE_LIST_START,	// 承認リスト取得開始
			GET_ONE_SIDE_LIST_WAIT,		// 承認リスト取得完了待ち
			SORT_SETTING_START,	// 並べ替え設定開始
			SORT_SETTING_WAIT,	// 並べ替え設定完了待ち
			FRIEND_PLAYER_SETTING_START,	// フレンド選手設定開始
			FRIEND_PLAYER_SETTING_WAIT,		// フレンド選手設定完了待ち
			HELPER_SETTING_START,	// ヘルパー選手設定開始
			HELPER_SETTING_WAIT,	// ヘルパー選手設定完了待ち
			PROFILE_WINDOW_OPEN,	// プロフィールウインドウ起動
			PROFILE_WINDOW_WAIT,	// プロフィールウインドウ起動待ち
			DIALOG_WAIT,			// ダイアログ待ち
			CHANGE_PAGE_WAIT,		// ページ送り待ち

			TRADE_NOTIFY_CHECK,	// トレード通知表示チェック
			GET_TRADE_START,	// トレード取得開始
			GET_TRADE_WAIT,		// トレード取得待ち
			GET_FRIEND_MATCH_OPPONENT_START,	// フレンドマッチ対戦相手取得開始
			GET_FRIEND_MATCH_OPPONENT_WAIT,		// フレンドマッチ対戦相手取得待ち

			/////////////////////////////////
			//SNSフレンド用
			/////////////////////////////////
			SNS_FRIEND_RESET_LOGIN_START,			// SNSFriendReset　ログイン開始
			SNS_FRIEND_LOGIN_START,					// ログイン開始
			SNS_FRIEND_LOGIN_CHECK,					// ログイン中チェック
			SNS_FRIEND_LOGIN_WAIT,					// ログイン待ち
			SNS_FRIEND_REFRESH_WAIT,				// 認証更新待ち
			SNS_FRIEND_CONNECT_WAIT,				// SNSフレンド通信待ち
			GET_SNS_FRIEND_LIST_START,				// SNSフレンドリスト取得開始
			GET_SNS_FRIEND_LIST_WAIT,				// SNSフレンドリスト取得待ち
			GET_SNS_FRIEND_LIST_ICON_WAIT,			// SNSフレンドアイコン表示待ち
			GET_SNS_FRIEND_REWARD_MAIN,				// SNS報酬メイン
			GET_SNS_FRIEND_REWARD_DIALOG,			// SNS報酬ダイアログ待ち
			GET_SNS_FRIEND_PAGE_CHECK,				// ページ数チェック
			GET_SNS_FRIEND_LIST_END,				// SNSフレンドリスト取得終了

			SNS_FRIEND_CANCEL,						// SNSフレンド通信キャンセル
			SNS_FRIEND_CANCEL_DIALOG_OK,			// SNSフレンド通信キャンセルダイアログ
			SNS_FRIEND_CANCEL_DIALOG_OK_WAIT,		// SNSフレンド通信キャンセルダイアログ待ち
			SNS_FRIEND_FAILURE,						// SNSフレンド通信通信失敗
			SNS_FRIEND_DIALOG_OK,					// SNSフレンド通信失敗ダイアログ
			SNS_FRIEND_DIALOG_OK_WAIT,				// SNSフレンド通信失敗ダイアログ待ち
			SNS_FRIEND_RESET,						// SNSフレンド通信リセット

			SNS_FRIEND_REQUEST_START,				// SNSフレンド申請開始
			SNS_FRIEND_REQUEST_START_WAIT,			// SNSフレンド申請開始待ち
			SNS_FRIEND_REQUEST_CANCEL,				// SNSフレンド申請キャンセル
			SNS_FRIEND_REQUEST_FAILURE,				// SNSフレンド申請失敗
			SNS_FRIEND_REQUEST_DIALOG_OK,			// SNSフレンド申請失敗ダイアログ
			SNS_FRIEND_REQUEST_DIALOG_OK_WAIT,		// SNSフレンド申請失敗ダイアログ待ち
			SNS_FRIEND_REQUEST_RESET,				// SNSフレンド申請リセット

			SNS_FRIEND_AWARD_LIST_START,			// SNSフレンド報酬リスト取得開始
			SNS_FRIEND_AWARD_LIST_WAIT,				// SNSフレンド報酬リスト取得待ち
			SNS_FRIEND_AWARD_LIST_MAIN,				// SNSフレンド報酬表示メイン

			SNS_FRIEND_LIST_DISP_START,				// SNSフレンドリスト表示切り替えログイン開始
			SNS_FRIEND_LIST_DISP_WAIT,				// SNSフレンドリスト表示切り替えログイン待ち
			SNS_FRIEND_REFRESH_DISP_WAIT,			// SNSフレンド認証更新待ち
			SNS_FRIEND_CONNECT_DISP_WAIT,			// SNSフレンド通信待ち

			SNS_FRIEND_FAILURE_RETURN,				// SNSフレンド通信通信失敗
			SNS_FRIEND_DIALOG_RETURN_OK,			// SNSフレンド通信失敗ダイアログ
			SNS_FRIEND_DIALOG_RETURN_OK_WAIT,		// SNSフレンド通信失敗ダイアログ待ち
			SNS_FRIEND_LIST_RESTART,				// SNSフレンド登録リセット

			SNS_PROPOSE_FRIEND_START,				// SNSフレンド申請確認ダイアログ
			SNS_PROPOSE_FRIEND_WAIT,				// SNSフレンド申請確認待ち
			SNS_PROPOSE_FRIEND_LOGIN_WAIT,			// SNSフレンド申請ログイン待ち
			SNS_PROPOSE_FRIEND_REFRESH_WAIT,		// SNSフレンド申請認証更新待ち
			SNS_PROPOSE_FRIEND_CONNECT_WAIT,		// SNSフレンド申請通信待ち
			SNS_PROPOSE_FRIEND_SUCCESS,				// SNSフレンド申請成功ダイアログ
			SNS_PROPOSE_FRIEND_SUCCESS_WAIT,		// SNSフレンド申請成功ダイアログ待ち

			SNS_PROFILE_WINDOW_OPEN,				// SNSプロフィールウインドウ起動
			SNS_CLUBINFO_PROPOSE_FRIEND_START,		// SNSフレンド申請開始（クラブ情報）
		}

		/// <summary>
		/// FRIENDLY_MATCH and FREE_MATCH reuse the values 0 and 1, so in friendly match mode the
		/// same toggle slots as FRIEND_LIST and FRIEND_SEARCH are used, and checks against
		/// FRIEND_LIST or FRIEND_SEARCH also match them. NUM (4) sizes the inspector arrays and
		/// doubles as the "no toggle" marker.
		/// </summary>
		private enum ToggleType
		{
			FRIEND_LIST = 0,	// フレンドリスト
			FRIEND_SEARCH,		// フレンド検索
			APPLICATION_APPROVAL,	// 申請承認
			SNS_FRIEND_LIST,	// SNSフレンドリスト
			NUM,
			FRIENDLY_MATCH = 0,		// フレンドマッチ
			FREE_MATCH,				// フリーマッチ
		}

		/// <summary>
		/// Tells SNSFriendRefreshWait which request to send once the access token has been
		/// refreshed: the list login, a display switch for one friend, or a friend proposal.
		/// </summary>
		private enum SnsNetMode
		{
			SNSMODE_FRIEND_LIST = 0,		// SNSフレンドリスト取得
			SNSMODE_FRIEND_DISP,			// SNSリスト表示切り替え
			SNSMODE_FRIEND_PROPOSE,			// SNSフレンド申請
		}

		/// <summary>
		/// The numeric value (1 or 2) is cast to int and sent as the first filter argument of the
		/// social friend list request in stateGetSnsFriendListStart.
		/// </summary>
		private enum SnsDispSwitchMode
		{
			SNSDISPMODE_DISP_ON = 1,	// 表示候補を表示する
			SNSDISPMODE_DISP_ALL,		// 表示候補を表示しない
		}

		/*********************************************/
		//内部使用データ
		/*********************************************/
		private Mode m_mode = Mode.FRIENDS;
		/// <summary>
		/// Read by Update every frame and by every public handler; anything that writes it outside
		/// the state handlers (callbacks, dialog lambdas) changes which handler runs next frame.
		/// </summary>
		private State m_state = State.NONE;

		private FriendSearchSet m_searchSet = null;

		/// <summary>
		/// Pool of m_onePageDispMax windows, built once by buildUserWindowList and reused for every
		/// page; entries past the users on the page are hidden, not destroyed.
		/// </summary>
		private List<FriendImageWindow> m_userWindowList = new List<FriendImageWindow>();

		/// <summary>
		/// Unfiltered source list. setUserInfoListOrigin takes over the caller's list object as is,
		/// so callers pass a fresh list each time.
		/// </summary>
		private List<OtherUser> m_userInfoListOrigin = new List<OtherUser>();
		/// <summary>
		/// Rebuilt from the origin by updateUserInfoListDisp after each change; paging and window
		/// filling read only this list.
		/// </summary>
		private List<OtherUser> m_userInfoListDisp = new List<OtherUser>();

		/// <summary>
		/// Handle of the running page fill coroutine, kept so a new fill can stop an unfinished one
		/// before it writes stale users into the pool.
		/// </summary>
		private Coroutine m_updateUserWindowListRoutine = null;

		/// <summary>
		/// One-based page index. For the social tab it also gives the server offset, and for
		/// regular lists it is clamped to getNumPage when the list shrinks.
		/// </summary>
		private int m_currentPage = 1;

		private SearchSetting m_searchSetting = new SearchSetting();
		private FilterSetting m_filterSetting = new FilterSetting();
		private SortSetting m_sortSetting = new SortSetting();

		/// <summary>
		/// Sizes both window pools and the server page range. Awake sets it again before Init
		/// builds the pools, so the pools and paging always agree.
		/// </summary>
		private int m_onePageDispMax = 30;

		private ToggleType m_currentToggleType = ToggleType.NUM;
		/// <summary>
		/// Saved by setCurrentToggleType so a cancelled search panel can put the previous toggle
		/// back.
		/// </summary>
		private ToggleType m_oldToggleType = ToggleType.NUM;

		private CanvasTrade m_canvasTrade = null;
		private TradeNotify m_tradeNotify = null;

		/// <summary>
		/// Set by the per-user handlers just before they pick a start state; the start, wait and
		/// callback steps all act on this one user.
		/// </summary>
		private OtherUser m_targetUser = new OtherUser();

		/// <summary>
		/// Message shown by the next stateSnsFriendDialog; each failure, cancel or success state
		/// fills it before moving to a dialog state.
		/// </summary>
		private string m_resultString = string.Empty;

		/***************************/
		//SNSフレンド用
		/***************************/
		private List<SnsFriendImageWindow> m_snsUserWindowList = new List<SnsFriendImageWindow>();
		/// <summary>
		/// Icon downloaders for the social friends on the current page, one per window index;
		/// stateGetSnsFriendIconWait waits until none is still busy.
		/// </summary>
		private List<SnsFriendWeb> m_snsSnsIconList = new List<SnsFriendWeb>();
		private SnsFriend m_snsTargetUser = new SnsFriend();
		/// <summary>
		/// Shared mask canvas, loaded from Resources on the first social request and shown while a
		/// login or request is pending, then destroyed when the flow ends.
		/// </summary>
		private static GameObject s_snsprefab = null;
		/// <summary>
		/// Item textures keyed by item id, shared by all instances; see loadItemTexture and
		/// ClearItemTextureCache.
		/// </summary>
		private static Dictionary<int, UnityEngine.Texture > s_snsIconTexCache = null;

		private SnsFriendWeb m_snsFW = null;
		/// <summary>
		/// Sent to the server by the display switch request: SNSFriendPanelNoDisp stores 0 when its
		/// flag is true and 1 when it is false.
		/// </summary>
		private int m_snsFriendDispFlag = 0;
		private SnsDispSwitchMode m_snsDispFlag = SnsDispSwitchMode.SNSDISPMODE_DISP_ON;
		/// <summary>
		/// Total social friend count reported by the server, used by getNumPage while the social
		/// tab is active.
		/// </summary>
		private int m_snsFriendMax = 0;
		private int m_snsFriendRegister = 0;
		/// <summary>
		/// Number of award dialogs still to show. It starts at the award count from the list reply
		/// and counts down as each dialog is closed.
		/// </summary>
		private int m_snsFriendAwardCount = 0;
		private FriendSearchSet m_snsSearchSet = null;

		private List<SnsAwardImageWindow> m_snsAwardItemWindowList = new List<SnsAwardImageWindow>();
		private List<SnsFriendAward> m_SnsFriendAwardList = new List<SnsFriendAward>();
		private static GameObject s_snsAwardPrefab = null;
		private static GameObject s_snsAwardWindow = null;
		private static GameObject s_snsAwardObject = null;
		private static GameObject s_snsAwardCloseBtn = null;
		private static GameObject s_snsAwardScrollBar = null;
		private GameObject m_snsAwardTitleText = null;
		private GameObject m_snsAwardSubTitleText = null;

		/// <summary>
		/// Friendship value of the user at the moment the social profile opened;
		/// stateProfileWindowWait compares it to the value after closing to decide whether the page
		/// must be fetched again.
		/// </summary>
		private int m_snsProfileFriendship = 0;
		/// <summary>
		/// Filter and sort values for the social list request. They start at 1 and are replaced
		/// from the social sort panel in stateSortSettingWait.
		/// </summary>
		private int m_sns_filter_value = 1;
		private int m_sns_sort_type = 1;
		private int m_sns_sort_value = 1;

		private static ScrollRect s_snsScrollRect = null;
		/// <summary>
		/// False while a scroll reset coroutine is pending. stateGetSnsFriendRewardMain and
		/// OnButtonSnsFriendAwardClose wait for it to become true before they act.
		/// </summary>
		private static bool s_snsScrollRectFlag = false;

		private int m_snsFriendCount = 0;	// SNSフレンド数
		/// <summary>
		/// When non-zero, SNSFriendListVreset keeps the current scroll position instead of jumping
		/// to the top; it is set before refreshes that follow an action on one friend.
		/// </summary>
		private int m_snsFriendCountBuffer = 0;	// スクロールバー位置を変更するフレンド数
		/// <summary>
		/// Added to e_ViewObject only while the social tab is active, so its layout sizes the
		/// content; the regular tab sets the height by hand instead.
		/// </summary>
		private ContentSizeFitter m_snsContensFitter = null;
		/// <summary>
		/// Set to true by a dialog callback; the matching wait state polls it to move on after the
		/// user closes the dialog.
		/// </summary>
		private bool m_fbDialogWaitFlag = false;

		/// <summary>
		/// All four arrays are indexed by ToggleType and must hold NUM (4) entries in the
		/// inspector.
		/// </summary>
		public GameObject[] e_ToggleObjects = new GameObject[(int)ToggleType.NUM];
		public Text[] e_ToggleTexts = new Text[(int)ToggleType.NUM];
		public Toggle[] e_Toggles = new Toggle[(int)ToggleType.NUM];
		public LabelToggle[] e_LabelToggles = new LabelToggle[(int)ToggleType.NUM];

		//==========================================================================
		// ビルダー設計用メンバ
		//==========================================================================
		public GameObject e_SearchSetPrefab = null;
		public HelpOpenButton e_HelpOpenButton = null;

		public GameObject e_ViewObject = null;
		public RectTransform e_ViewObjectRectTrans = null;
		public GridLayoutGroup e_ViewObjectLayout = null;

		public GameObject e_UserWindow = null;

		public GameObject e_NotFoundMsg = null;                     // 「該当するフレンドが見つかりませんでした」

		public GameObject e_ButtonPageNext = null;	// 次
		public GameObject e_ButtonPagePrev = null;	// 前

		public GameObject e_ScrollBarObject = null;	// スクロールバー自体の表示に使う
		public ScrollRect e_ScrollRect = null;

		public RectTransform e_ScrollAreaRectTrans = null;

		public Text e_TextTitle = null;	// タイトル
		public CampaignTelopScroll e_CampaignTelop = null;	// テロップ用テキスト
		public GameObject e_ObjTelopArea = null;	// テロップ用テキスト用のエリアオブジェクト

		public GameObject e_ObjFriendPlayerButton = null;	// フレンド選手設定ボタン
		public GameObject e_ObjFriendPlayerButtonLockIcon = null;	// フレンド選手設定ボタン ロックアイコン
		public Text e_TextFriendPlayerButton = null;	// フレンド選手設定ボタンテキスト
		public GameObject e_ObjDispatchPlayerButton = null;	// ヘルパー派遣選手設定ボタン
		public GameObject e_ObjDispatchPlayerButtonLockIcon = null;	// ヘルパー派遣選手設定ボタン ロックアイコン
		public Text e_TextDispatchPlayerButton = null;	// フレンド選手設定ボタンテキスト

		public GameObject e_ObjSortButton = null;	// 並べ替えボタン本体
		public Text e_TextObjSortButton = null;	// 並べ替えボタンテキスト
		public GameObject e_SortingFilteringObj = null;	// 並べ替え、フィルタリング中オブジェクト
		public Text e_TextWindowTitle = null;	// ウインドウタイトル

		public GameObject e_ObjSearchButton = null;	// 検索ボタン

		public GameObject e_InvitedNumBox = null;   // 承認待ちバッチ
		public Text e_TextInvitedNum = null;

		public GameObject e_ObjFriendNumber = null;	// フレンド数オブジェクト
		public Text e_TextFriendNumTitle = null;	// フレンド数タイトルテキスト
		public Text e_TextFriendNum = null;		// フレンド数テキスト
		public Text e_TextPage = null;	// ページテキスト
		public Text e_TextPageSlash = null;	// ページテキストのスラッシュ
		public Text e_TextPageMax = null;	// ページテキストの最大値

		public Text e_TextNotFoundMsg = null;	// 見つからない際のテキスト

		/***************************/
		//SNSフレンド用
		/***************************/
		public LabelToggle e_SnsShareToggle = null;   // SNSフレンドシェア用トグル
		public GameObject e_SnsRenewalBtn = null;	// SNSフレンドリスト更新ボタン
		public GameObject e_SnsDispSwitchBtn = null;	// SNSフレンドリスト表示、非表示ボタン
		public GameObject e_SnsAwardDispBtn = null;	// SNS報酬表示ボタン

		public GameObject e_snsImageWindow = null;	// SNSフレンドイメージウィンドウオブジェクト

		public Text e_TextSnsFriendNum = null;	// SNSフレンド数テキスト
		public GameObject e_SnsDispSwitchOn = null;	// SNSフレンドリスト表示ON
		public GameObject e_SnsDispSwitchOff = null;	// SNSフレンドリスト表示OFF
		public LabelToggle e_TextSnsDispSwitchOn = null;	// SNSフレンドリスト表示ON名前をテキストに挿入するためのオブジェクト
		public LabelToggle e_TextSnsDispSwitchOff = null;	// SNSフレンドリスト表示OFF名前をテキストに挿入するためのオブジェクト

		public GameObject e_SnsSearchSetPrefab = null;
		public Text e_SnsShareToggleText = null;   // SNSフレンドシェア用トグル

		public TradeScene e_tradeScene = null;	// トレードシーン

		//==========================================================================
		// Unity標準メンバ
		//==========================================================================
		private void Awake()
		{
			// The badge starts hidden; updateInvitedNum shows it only in FRIENDS mode with at
			// least one invitation.
			this.e_InvitedNumBox.SetActive( false );
			// Set before Init calls buildUserWindowList, because the pool size and every page
			// calculation read this value.
			m_onePageDispMax = 30;

			// FB初期化
			FacebookManager.Instance.FBMInit();
		}

		/// <summary>
		/// Re-applies localized button labels each time the object is enabled, before any list is
		/// shown.
		/// </summary>
		private void OnEnable()
		{
			if( this.e_TextFriendNumTitle != null ){
				this.e_TextFriendNumTitle.text = TextDataManager.Change( "MSG_FRIENDSHIP_T_FRIENDNUM" );
			}
			if( this.e_TextFriendPlayerButton != null ){
				this.e_TextFriendPlayerButton.text = TextDataManager.Change( "MSG_COMMON_B_FRIENDPLAYER" );
			}
			if( this.e_TextDispatchPlayerButton != null ){
				this.e_TextDispatchPlayerButton.text = TextDataManager.Change( "MSG_COMMON_B_DISPATCHPLAYERSETTING" );
			}
			if( this.e_TextPageSlash != null ){
				this.e_TextPageSlash.text = TextDataManager.Change( "MSG_COMMON_T_PARTITION4FRACTION" );
			}
			/***************************/
			//SNSフレンド用
			/***************************/
			// Init hides these buttons before the screen is enabled: their labels are found while hidden.
			//SNSリスト表示切り替え
			if (this.e_SnsDispSwitchBtn != null)
			{
				Text buttonText = this.e_SnsDispSwitchBtn.GetComponentInChildren<Text>(true);
				buttonText.text = TextDataManager.Change("MSG_SNS_FRIEND_LIST_02");
			}
			//SNSリスト更新
			if ( this.e_SnsRenewalBtn != null )
			{
				Text buttonText = this.e_SnsRenewalBtn.GetComponentInChildren<Text>(true);
				buttonText.text = TextDataManager.Change("MSG_SNS_FRIEND_LIST_03");
			}
			//SNS報酬表示ボタン
			if (this.e_SnsAwardDispBtn != null)
			{
				Text buttonText = this.e_SnsAwardDispBtn.GetComponentInChildren<Text>(true);
				buttonText.text = TextDataManager.Change("MSG_SNS_REWARD_BTN");
			}
			//フレンド表示切り替えON
			if ( this.e_TextSnsDispSwitchOn != null )
			{
				// These label lookups use the default child search, which includes the object
				// itself but skips inactive children, unlike the three buttons above.
				Text buttonText = this.e_TextSnsDispSwitchOn.GetComponentInChildren<Text>();
				buttonText.text = TextDataManager.Change("MSG_SETTINGS_B_01");
			}
			//フレンド表示切り替えOFF
			if ( this.e_TextSnsDispSwitchOff != null )
			{
				Text buttonText = this.e_TextSnsDispSwitchOff.GetComponentInChildren<Text>();
				buttonText.text = TextDataManager.Change("MSG_SETTINGS_B_02");
			}
		}

		private void Update()
		{
			// Only the handler for the current state runs, once per frame; a handler that changes
			// m_state makes the next handler run on the following frame.
			switch( m_state ){
			case State.PROPOSE_FRIEND_START:		stateProposeFriendStart();		break;
			case State.PROPOSE_FRIEND_WAIT:		stateProposeFriendWait();		break;
			case State.ACCEPT_FRIEND_START:		stateAcceptFriendStart();		break;
			case State.ACCEPT_FRIEND_WAIT:			stateAcceptFriendWait();		break;
			case State.DECLINE_FRIEND_START:		stateDeclineFriendStart();		break;
			case State.DECLINE_FRIEND_WAIT:		stateDeclineFriendWait();		break;
			case State.WITHDRAW_FRIEND_START:		stateWithdrawFriendStart();		break;
			case State.WITHDRAW_FRIEND_WAIT:		stateWithdrawFriendWait();		break;
			case State.SEARCH_SETTING_START:			stateSearchSettingStart();			break;
			case State.SEARCH_SETTING_WAIT:			stateSearchSettingWait();			break;
			case State.GET_CANDIDATES_LIST_START:		stateGetCandidatesListStart();		break;
			case State.GET_CANDIDATES_LIST_WAIT:		stateGetCandidatesListWait();		break;
			case State.GET_FRIEND_LIST_START:		stateGetFriendListStart();		break;
			case State.GET_FRIEND_LIST_WAIT:		stateGetFriendListWait();		break;
			case State.GET_ONE_SIDE_LIST_START:	stateGetOneSideListStart();	break;
			case State.GET_ONE_SIDE_LIST_WAIT:		stateGetOneSideListWait();	break;
			case State.SORT_SETTING_START:		stateSortSettingStart();		break;
			case State.SORT_SETTING_WAIT:			stateSortSettingWait();		break;
			case State.FRIEND_PLAYER_SETTING_START:	stateFriendPlayerSettingStart();	break;
			case State.FRIEND_PLAYER_SETTING_WAIT:		stateFriendPlayerSettingWait();		break;
			case State.HELPER_SETTING_START:	stateHelperSettingStart();	break;
			case State.HELPER_SETTING_WAIT:		stateHelperSettingWait();	break;
			case State.PROFILE_WINDOW_OPEN:		stateProfileWindowOpen();	break;
			case State.PROFILE_WINDOW_WAIT:		stateProfileWindowWait();	break;
			case State.DIALOG_WAIT:				stateDialogWait();			break;
			case State.CHANGE_PAGE_WAIT:		stateChangePageWait();		break;

			case State.TRADE_NOTIFY_CHECK:			stateTradeNotifyCheck();		break;
			case State.GET_TRADE_START:				stateGetTradeStart();			break;
			case State.GET_TRADE_WAIT:				stateGetTradeWait();			break;
			case State.GET_FRIEND_MATCH_OPPONENT_START:	stateGetFriendMatchOpponentStart();	break;
			case State.GET_FRIEND_MATCH_OPPONENT_WAIT:	stateGetFriendMatchOpponentWait();	break;

			/***************************/
			//SNSフレンド用
			/***************************/
			case State.SNS_FRIEND_RESET_LOGIN_START:	stateSnsFriendResetLoginStart();		break;
			case State.SNS_FRIEND_LOGIN_START:			stateSnsFriendLoginStart();				break;
			case State.SNS_FRIEND_LOGIN_CHECK:			stateSnsFriendLoginStartCheck();		break;
			case State.SNS_FRIEND_LOGIN_WAIT:			stateSnsFriendLoginWait();				break;
			case State.SNS_FRIEND_REFRESH_WAIT:			stateSnsFriendRefreshWait();			break;
			// Left by callbackSnsFriend when the social login reply arrives.
			case State.SNS_FRIEND_CONNECT_WAIT:			break;
			case State.GET_SNS_FRIEND_LIST_START:		stateGetSnsFriendListStart();			break;
			// Left by callbackSnsFriend once the page of social friends has been received.
			case State.GET_SNS_FRIEND_LIST_WAIT:		break;
			case State.GET_SNS_FRIEND_LIST_ICON_WAIT:	stateGetSnsFriendIconWait();			break;
			case State.GET_SNS_FRIEND_REWARD_MAIN:		stateGetSnsFriendRewardMain();			break;
			// Left by the award dialog callback in SNSFriendAwardDialog.
			case State.GET_SNS_FRIEND_REWARD_DIALOG:	break;
			case State.GET_SNS_FRIEND_PAGE_CHECK:		stateGetSnsFriendPageCheck();			break;
			case State.GET_SNS_FRIEND_LIST_END:			stateGetSnsFriendListEnd();				break;

			case State.SNS_FRIEND_CANCEL:				stateSnsFriendCancel();					break;
			case State.SNS_FRIEND_CANCEL_DIALOG_OK:		stateSnsFriendDialog(State.SNS_FRIEND_CANCEL_DIALOG_OK_WAIT);		break;
			case State.SNS_FRIEND_CANCEL_DIALOG_OK_WAIT:	stateSnsFriendCancelDialogWait();		break;
			case State.SNS_FRIEND_FAILURE:				stateSnsFriendFailure();				break;
			case State.SNS_FRIEND_DIALOG_OK:			stateSnsFriendDialog(State.SNS_FRIEND_DIALOG_OK_WAIT);				break;
			case State.SNS_FRIEND_DIALOG_OK_WAIT:		stateSnsFriendDialogWait(State.SNS_FRIEND_RESET);					break;
			case State.SNS_FRIEND_RESET:				stateSnsFriendReset();					break;

			case State.SNS_FRIEND_REQUEST_START:			stateSnsFriendShareStart();				break;
			case State.SNS_FRIEND_REQUEST_START_WAIT:		stateSnsFriendShareWait();				break;
			case State.SNS_FRIEND_REQUEST_CANCEL:			stateSnsFriendShareCancel();			break;
			case State.SNS_FRIEND_REQUEST_FAILURE:			stateSnsFriendShareFailure();			break;
			case State.SNS_FRIEND_REQUEST_DIALOG_OK:		stateSnsFriendDialog(State.SNS_FRIEND_REQUEST_DIALOG_OK_WAIT);		break;
			case State.SNS_FRIEND_REQUEST_DIALOG_OK_WAIT:	stateSnsFriendDialogWait(State.SNS_FRIEND_REQUEST_RESET);			break;
			case State.SNS_FRIEND_REQUEST_RESET:			stateSnsFriendShareReset();				break;

			case State.SNS_FRIEND_AWARD_LIST_START:	stateGetSnsFriendAwardListStart();		break;
			// Left by callbackSnsFriend when the award list arrives; AWARD_LIST_MAIN is left by
			// OnButtonSnsFriendAwardClose.
			case State.SNS_FRIEND_AWARD_LIST_WAIT:	break;
			case State.SNS_FRIEND_AWARD_LIST_MAIN:	break;

			case State.SNS_FRIEND_LIST_DISP_START:	stateSnsFriendDispLoginStart();			break;
			case State.SNS_FRIEND_LIST_DISP_WAIT:	stateSnsFriendDispLoginWait();			break;
			case State.SNS_FRIEND_REFRESH_DISP_WAIT:	stateSnsFriendDispRefreshWait();		break;
			case State.SNS_FRIEND_CONNECT_DISP_WAIT:	break;
			case State.SNS_FRIEND_FAILURE_RETURN:		stateSnsFriendFailureReturn();			break;
			case State.SNS_FRIEND_DIALOG_RETURN_OK:		stateSnsFriendDialog(State.SNS_FRIEND_DIALOG_RETURN_OK_WAIT);		break;
			case State.SNS_FRIEND_DIALOG_RETURN_OK_WAIT:	stateSnsFriendDialogWait(State.SNS_FRIEND_LIST_RESTART);			break;
			case State.SNS_FRIEND_LIST_RESTART:		stateSnsFriendRestart();				break;

			case State.SNS_PROPOSE_FRIEND_START:		stateSnsProposeFriendStart();			break;
			case State.SNS_PROPOSE_FRIEND_WAIT:			stateSnsProposeFriendWait();			break;
			case State.SNS_PROPOSE_FRIEND_LOGIN_WAIT:	stateSnsProposeFriendLoginWait();		break;
			case State.SNS_PROPOSE_FRIEND_REFRESH_WAIT:	stateSnsProposeFriendRefreshWait();		break;
			// Left by callbackSnsFriend when the proposal reply arrives.
			case State.SNS_PROPOSE_FRIEND_CONNECT_WAIT:	break;
			case State.SNS_PROPOSE_FRIEND_SUCCESS:		stateSnsFriendDialog(State.SNS_PROPOSE_FRIEND_SUCCESS_WAIT);		break;
			case State.SNS_PROPOSE_FRIEND_SUCCESS_WAIT:	stateSnsFriendDialogWait(State.GET_SNS_FRIEND_LIST_START);			break;

			case State.SNS_PROFILE_WINDOW_OPEN:		stateSnsProfileWindowOpen();			break;
			}
		}

		//==========================================================================
		// 公開メンバ
		//==========================================================================
		public void Init( Mode mode, TradeNotify trade_notify = null )
		{
			// Activated first so the list refresh inside setMode can start its coroutine;
			// updateUserWindowList starts it only while the object is active in the hierarchy.
			this.gameObject.SetActive( true );

			initDisplay();

			// The pools and search panels are built before setMode because setMode clears the list
			// and redraws through them. buildSearchSet checks m_mode before setMode updates it, so
			// that check sees the mode from the previous Init (FRIENDS on first use);
			// stateSortSettingStart creates the social panel later if it is still missing.
			buildUserWindowList();
			buildSearchSet();

			m_tradeNotify = trade_notify;

			// setMode fills the toggles and texts and sets the first state, so the initial fetch
			// starts on the next Update.
			setMode( mode );
		}

		public void Uninit()
		{
			// Panels and pools are destroyed before deactivation; SNSFriendListNetworkEndAll also
			// stops and destroys the icon downloaders still listed.
			destroySearchSet();

			destroyUserWindowList();

	        /***************************/
    	    //SNSフレンド用
	        /***************************/
			// SNS報酬一覧削除
			SNSFriendAwardDelete();

			// SNSワンフレーズ毎削除
			SNSFriendImageWindowDelete();

			// SNSフレンドリスト通信終了
			SNSFriendListNetworkEndAll();

			this.gameObject.SetActive( false );
		}

		public void SetCanvasTrade( CanvasTrade canvas_trade )
		{
			m_canvasTrade = canvas_trade;
		}

		/// <summary>
		/// Each Friend contributes its other_user; a null list gives an empty one. The scroll
		/// position is not kept, so the view goes back to the top.
		/// </summary>
		public void SetFriendList( List<Friend> friend_list )
		{
			List<OtherUser> list = new List<OtherUser>();
			list.Clear();

			if( friend_list != null )
			{
				// フレンド
				foreach( Friend friend in friend_list )
				{
					list.Add( friend.other_user );
				}
			}

			setUserInfoListOrigin( list, false );
		}

		//==========================================================================
		// 内部メンバ
		//==========================================================================
		private void buildUserWindowList()
		{
			// The template itself stays hidden; only its clones are shown. Windows are built only
			// while the pool is empty, so a repeated Init reuses the existing pool.
			e_UserWindow.gameObject.SetActive( false );
			if( m_userWindowList.Count == 0 ){
				for( int i = 0; i < m_onePageDispMax; i++ ){
					GameObject button_parent_object = GameObject.Instantiate( e_UserWindow ) as GameObject;
					button_parent_object.transform.SetParent( e_ViewObject.transform, false );
					button_parent_object.SetActive( false );
					m_userWindowList.Add( button_parent_object.GetComponent<FriendImageWindow>() );
					m_userWindowList[i].SetCanvasFriend( this );
				}
			}
		}

		private void destroyUserWindowList()
		{
			// Clones are found by the default name Unity gives instances of the template, so
			// renaming the template object would leave them in place. Object.Destroy takes effect
			// at the end of the frame.
			foreach( Transform transform in e_ViewObject.transform )
			{
				if( transform.name == "ImageWindow(Clone)" )
				{
					Object.Destroy( transform.gameObject );
				}
			}
			// Textures are released through each window before the references are dropped.
			for(int i=0; i<m_userWindowList.Count; i++ )
			{
				m_userWindowList[i].DestroyTexture();
			}
			m_userWindowList.Clear();
		}

		private void buildSearchSet()
		{
			if( m_searchSet == null ){
				GameObject obj = Object.Instantiate( e_SearchSetPrefab ) as GameObject;
				// The panel is parented to this canvas's parent, so it sits beside the friend
				// screen rather than inside its scroll view.
				obj.transform.SetParent( base.gameObject.transform.parent, false );
				m_searchSet = obj.GetComponent<FriendSearchSet>();
				m_searchSet.SetActive( false );
			}

	        /***************************/
    	    //SNSフレンド用
	        /***************************/
			if ((m_snsSearchSet == null)&&(this.m_mode == Mode.FRIENDS))
			{
				GameObject obj = Object.Instantiate(e_SnsSearchSetPrefab) as GameObject;
				obj.transform.SetParent(base.gameObject.transform.parent, false);
				m_snsSearchSet = obj.GetComponent<FriendSearchSet>();
				m_snsSearchSet.SetActive(false);
			}
		}

		private void destroySearchSet()
		{
			if( m_searchSet != null )
			{
				Object.Destroy( m_searchSet.gameObject );
				m_searchSet = null;
			}

	        /***************************/
    	    //SNSフレンド用
	        /***************************/
			if( m_snsSearchSet != null )
			{
				Object.Destroy( m_snsSearchSet.gameObject );
				m_snsSearchSet = null;
			}
		}

		/// <summary>
		/// Blanks the page and count texts and hides the page buttons and the notice until the
		/// first list arrives, then scrolls to the top.
		/// </summary>
		private void initDisplay()
		{
			this.e_TextFriendNum.text = string.Empty;
			this.e_TextPage.text = string.Empty;
			this.e_TextPageMax.text = string.Empty;
			this.e_ButtonPageNext.SetActive( false );
			this.e_ButtonPagePrev.SetActive( false );
			this.e_NotFoundMsg.SetActive( false );
			/***************************/
			//SNSフレンド用
			/***************************/
			this.e_TextSnsFriendNum.text = string.Empty;
			e_ScrollRect.verticalNormalizedPosition = 1.0f;
		}

		private void setMode( Mode mode )
		{
			m_mode = mode;

			// Clearing first also hides the social buttons and windows and redraws an empty page,
			// so nothing from the previous mode stays visible while the new fetch runs.
			setUserInfoListOrigin( new List<OtherUser>() );

			string telopText = string.Empty;	// テロップ
			string titleText = string.Empty;	// タイトル
			bool currentTelopAlive = true;	// テロップがあるかどうか

			m_currentToggleType = ToggleType.NUM;
			m_oldToggleType = ToggleType.NUM;
			// Flags indexed by ToggleType; friendly match mode sets indices 0 and 1 through its
			// aliased values, and any toggle left false is hidden below.
			bool[] toggleActiveObjFlagArray = new bool[(int)ToggleType.NUM];
			ToggleType firstToggleTypeWhenInit = ToggleType.NUM;
			bool currentLockPlayerButtonActive = false;
			bool currentDispatchPlayerButtonActive = false;
			bool currentFriendNumActive = false;
			bool currentFriendNumTitleActive = false;

			switch( m_mode )
			{
			case Mode.FRIENDS:
				currentTelopAlive = false;
				toggleActiveObjFlagArray[(int)ToggleType.FRIEND_LIST] = true;
				toggleActiveObjFlagArray[(int)ToggleType.FRIEND_SEARCH] = true;
				toggleActiveObjFlagArray[(int)ToggleType.APPLICATION_APPROVAL] = true;
				toggleActiveObjFlagArray[(int)ToggleType.SNS_FRIEND_LIST] = true;
				currentLockPlayerButtonActive = true;
				currentDispatchPlayerButtonActive = true;
				currentFriendNumActive = true;
				currentFriendNumTitleActive = true;
				this.e_ToggleTexts[(int)ToggleType.FRIEND_LIST].text = TextDataManager.Change( "MSG_COMMON_B_FRIENDLIST" );
				this.e_ToggleTexts[(int)ToggleType.FRIEND_SEARCH].text = TextDataManager.Change( "MSG_FRIENDSHIP_B_FRIENDSEARCH" );
				this.e_ToggleTexts[(int)ToggleType.APPLICATION_APPROVAL].text = TextDataManager.Change( "MSG_FRIENDSHIP_B_FRIENDAGREEMENT" );
				if (this.e_SnsShareToggle != null)
				{
					this.e_SnsShareToggle.OnSetActive(true);
				}
				if (this.e_SnsRenewalBtn != null)
				{
					this.e_SnsRenewalBtn.SetActive(false);
				}
				if (this.e_SnsAwardDispBtn != null)
				{
					this.e_SnsAwardDispBtn.SetActive(false);
				}
				// SNS報酬一覧作成
				SNSFriendAwardSet();

				// SNSワンフレーズ毎作成
				SNSFriendImageWindowSetup();

				this.e_ToggleTexts[(int)ToggleType.SNS_FRIEND_LIST].text = TextDataManager.Change("MSG_SNS_FRIEND_LIST_01");
				this.e_SnsShareToggleText.text = TextDataManager.Change("MSG_SNS_FREQUEST_BTN");
				// A news entry for a friend proposal opens the approval tab and fetches pending
				// requests. The entry type is reset to NORMAL so a later visit opens the friend
				// list.
				if( GameStateManager.s_FriendSceneEntryType == GameStateManager.FriendSceneEntryType.NEWS_FRIEND_PROPOSE )
				{
					firstToggleTypeWhenInit = ToggleType.APPLICATION_APPROVAL;
					m_state = State.GET_ONE_SIDE_LIST_START;
				}
				else
				{
					firstToggleTypeWhenInit = ToggleType.FRIEND_LIST;
					m_state = State.GET_FRIEND_LIST_START;
				}
				GameStateManager.s_FriendSceneEntryType = GameStateManager.FriendSceneEntryType.NORMAL;
				break;
			case Mode.TRADE:
				titleText = TextDataManager.Change( "MSG_FRIENDSHIP_T_FRIENDNUM2" );
				telopText = TextFormatter.Format( TextDataManager.Change( "MSG_TRADE_T_TRADETARGETGUID" ), new object[]{ GameConstantDataManager.Get( "PRESENT_LIMIT_LOGIN_DAY" ).intValue } );
				toggleActiveObjFlagArray[(int)ToggleType.FRIEND_LIST] = true;
				toggleActiveObjFlagArray[(int)ToggleType.FRIEND_SEARCH] = true;
				currentFriendNumActive = true;
				this.e_ToggleTexts[(int)ToggleType.FRIEND_LIST].text = TextDataManager.Change( "MSG_COMMON_B_FRIENDLIST" );
				this.e_ToggleTexts[(int)ToggleType.FRIEND_SEARCH].text = TextDataManager.Change( "MSG_TRADE_B_USERSEARCH" );
				firstToggleTypeWhenInit = ToggleType.FRIEND_LIST;
				// Trade mode starts idle with an empty list; a fetch starts when a toggle handler
				// sets a state.
				m_state = State.NONE;
				break;
			case Mode.FRIENDLY_MATCH:
				titleText = TextDataManager.Change( "MSG_FRIENDSHIP_T_USERLIST" );
				telopText = TextDataManager.Change( "MSG_FRIENDSHIP_T_MATCHINGTARGETGUID" );
				toggleActiveObjFlagArray[(int)ToggleType.FRIENDLY_MATCH] = true;
				toggleActiveObjFlagArray[(int)ToggleType.FREE_MATCH] = true;
				currentLockPlayerButtonActive = true;
				currentDispatchPlayerButtonActive = true;
				this.e_ToggleTexts[(int)ToggleType.FRIENDLY_MATCH].text = TextDataManager.Change( "MSG_FRIENDSHIP_B_FRIENDLYMATCH" );
				this.e_ToggleTexts[(int)ToggleType.FREE_MATCH].text = TextDataManager.Change( "MSG_FRIENDSHIP_B_FREEMATCH" );
				firstToggleTypeWhenInit = ToggleType.FRIEND_LIST;
				m_state = State.GET_FRIEND_LIST_START;
				break;
			}

			if( this.e_ObjTelopArea != null )
			{
				this.e_ObjTelopArea.SetActive( currentTelopAlive );
			}
			if( this.e_CampaignTelop != null )
			{
				this.e_CampaignTelop.AllClear();
				if( currentTelopAlive )
				{
					this.e_CampaignTelop.AddString( telopText );
					this.e_CampaignTelop.startTelop( 0 );
				}
			}
			if( this.e_TextObjSortButton != null )
			{
				this.e_TextObjSortButton.text = titleText;
			}
			if( this.e_TextWindowTitle != null )
			{
				this.e_TextWindowTitle.text = titleText;
			}
			// The toggle is selected before the loop hides the unused toggle objects, so the
			// titles and notice text match the first tab.
			setCurrentToggleType( firstToggleTypeWhenInit );
			for( int toggleNum = 0; toggleNum < (int)ToggleType.NUM; toggleNum++ )
			{
				this.e_ToggleObjects[toggleNum].SetActive( toggleActiveObjFlagArray[toggleNum] );
			}
			if( this.e_ObjFriendPlayerButton != null )
			{
				this.e_ObjFriendPlayerButton.SetActive( currentLockPlayerButtonActive );
			}
			if( this.e_ObjFriendPlayerButtonLockIcon != null )
			{
				// Both lock icons query the lock state again each time, matching
				// isLockPlayerButton.
				this.e_ObjFriendPlayerButtonLockIcon.SetActive( isLockPlayerButton() );
			}
			if( this.e_ObjDispatchPlayerButton != null )
			{
				this.e_ObjDispatchPlayerButton.SetActive( currentDispatchPlayerButtonActive );
			}
			if( this.e_ObjDispatchPlayerButtonLockIcon != null )
			{
				this.e_ObjDispatchPlayerButtonLockIcon.SetActive( isLockPlayerButton() );
			}
			if( this.e_ObjFriendNumber != null )
			{
				this.e_ObjFriendNumber.SetActive( currentFriendNumActive );
			}
			if( this.e_TextFriendNumTitle != null )
			{
				this.e_TextFriendNumTitle.gameObject.SetActive( currentFriendNumTitleActive );
			}
			/***************************/
			//SNSフレンド用
			/***************************/
			if (this.e_TextSnsFriendNum != null)
			{
				this.e_TextSnsFriendNum.gameObject.SetActive( false );
			}
		}

		public void OnButtonClickHelp()
		{
			// Ignored while any request or sub-window is in progress.
			if ( m_state != State.NONE ) {
				return;
			}

			int helpPageIndex = 114;

			// Each mode maps to its own help page; an unlisted mode keeps the initial value.
			switch( m_mode )
			{
			case Mode.FRIENDS:
				helpPageIndex = 114;
				break;
			case Mode.FRIENDLY_MATCH:
				helpPageIndex = 14;
				break;
			case Mode.TRADE:
				helpPageIndex = 122;
				break;
			default:
				break;
			}

			if( this.e_HelpOpenButton != null )
			{
				this.e_HelpOpenButton.OnClick( helpPageIndex );
			}
		}

		public void OnButtonClickFriendPlayer()
		{
			if ( m_state != State.NONE ) {
				return;
			}

			// Returns when MenuCommon reports a header button in use; otherwise the header coin
			// and chat buttons are disabled until this flow ends.
			if ( MenuCommon.Instance.IsHeaderButton() ) {
				return;
			}
			MenuCommon.Instance.SetHeaderCoinChatButtonEnable( false, false );

			// ★ロックされていたら不可
			if ( isLockPlayerButton() )
			{
				string dialogText = UnlockContentStageManager.GetUnlockConditionText( UnlockContentStageManager.UnlockStage.FINAL );
				DialogManager.mInstance.CallAppliDialogBase( dialogText, BaseDialog.ButtonType.Ok, ( Dialog dialog, int result ) =>
				{
					MenuCommon.Instance.SetHeaderCoinChatButtonEnable( true );
				} );
				return;
			}

			Sound.PlayDecideSE();
			// Loading starts here; stateFriendPlayerSettingStart polls until the scene is loaded
			// and then opens it.
			RentalPlayer.SceneLoad();
			m_state = State.FRIEND_PLAYER_SETTING_START;
		}

		public void OnButtonClickDispatchPlayer()
		{
			if ( m_state != State.NONE ) {
				return;
			}

			if ( MenuCommon.Instance.IsHeaderButton() ) {
				return;
			}
			MenuCommon.Instance.SetHeaderCoinChatButtonEnable( false, false );

			// ★ロックされていたら不可
			if ( isLockPlayerButton() )
			{
				string dialogText = UnlockContentStageManager.GetUnlockConditionText( UnlockContentStageManager.UnlockStage.FINAL );
				DialogManager.mInstance.CallAppliDialogBase( dialogText, BaseDialog.ButtonType.Ok, ( Dialog dialog, int result ) =>
				{
					MenuCommon.Instance.SetHeaderCoinChatButtonEnable( true );
				} );
				return;
			}

			Sound.PlayDecideSE();
			// Same flow as the friend player button, but the rental scene opens on its helper
			// window.
			RentalPlayer.SceneLoad();
			m_state = State.HELPER_SETTING_START;
		}

		public void OnButtonClickSort()
		{
			if ( m_state != State.NONE ) {
				return;
			}

			Sound.PlayDecideSE();

			m_state = State.SORT_SETTING_START;
		}
		public void OnButtonClickSearch()
		{
			if ( m_state != State.NONE ) {
				return;
			}

			Sound.PlayDecideSE();

			// Switching the toggle here records the previous tab, which stateSearchSettingWait
			// restores if the search is cancelled.
			setCurrentToggleType( ToggleType.FRIEND_SEARCH );

			m_state = State.SEARCH_SETTING_START;
		}

		public void OnButtonClickPageNext()
		{
			if ( m_state != State.NONE ) {
				return;
			}

			Sound.PlayDecideSE();

			// Example: 65 users at 30 per page give 3 pages, so from page 3 nothing happens and no
			// state is set.
			if ( m_currentPage < this.getNumPage() ){
				m_currentPage++;

				// The social tab holds only one page from the server, so a page change logs in
				// again and fetches it; other tabs already hold the whole list and only redraw
				// locally.
				if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					m_state = State.SNS_FRIEND_RESET_LOGIN_START;
				}
				else
				{
					m_state = State.CHANGE_PAGE_WAIT;
				}
			}
		}

		public void OnButtonClickPagePrev()
		{
			if ( m_state != State.NONE ) {
				return;
			}

			Sound.PlayDecideSE();

			// Page 1 is the floor; on the social tab the new page is fetched from the server as
			// with Next.
			if ( m_currentPage > 1 ){
				m_currentPage--;

				if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					m_state = State.SNS_FRIEND_RESET_LOGIN_START;
				}
				else
				{
					m_state = State.CHANGE_PAGE_WAIT;
				}
			}
		}

		public void OnToggleValueChangedFriendList()
		{
			// Acts only when this toggle turned on while idle; UpdateView below runs on every
			// change, including when the toggle turns off.
			if ( this.e_Toggles[(int)ToggleType.FRIEND_LIST].isOn && m_state == State.NONE ) {
				Sound.PlayDecideSE();
				setCurrentToggleType( ToggleType.FRIEND_LIST );
				switch( m_mode )
				{
				case Mode.FRIENDS:
					// Switches the count display back from the social count to the regular friend
					// count.
					if ( this.e_TextFriendNumTitle != null ) {
						this.e_TextFriendNumTitle.gameObject.SetActive( true );
					}
					if ( this.e_TextFriendNum != null ) {
						this.e_TextFriendNum.gameObject.SetActive( true );
					}
					if ( this.e_TextSnsFriendNum != null ) {
						this.e_TextSnsFriendNum.gameObject.SetActive( false );
					}
					m_state = State.GET_FRIEND_LIST_START;
					break;
				case Mode.TRADE:
					m_state = State.GET_FRIEND_LIST_START;
					// In trade mode the sort button label doubles as the friend count title and is
					// cleared on the search tab.
					if( this.e_TextObjSortButton != null ) {
						this.e_TextObjSortButton.text = TextDataManager.Change( "MSG_FRIENDSHIP_T_FRIENDNUM2" );
					}
					if( this.e_ObjFriendNumber != null ) {
						this.e_ObjFriendNumber.SetActive( true );
					}
					break;
				case Mode.FRIENDLY_MATCH:
					m_state = State.GET_FRIEND_LIST_START;
					break;
				}
			}
			if( this.e_LabelToggles[(int)ToggleType.FRIEND_LIST] != null ) {
				this.e_LabelToggles[(int)ToggleType.FRIEND_LIST].UpdateView();
			}
		}

		public void OnToggleValueChangedFriendSearch()
		{
			// Opening the search panel is deferred to stateSearchSettingStart; the list refreshes
			// only after a decided search.
			if ( this.e_Toggles[(int)ToggleType.FRIEND_SEARCH].isOn && m_state == State.NONE ) {
				Sound.PlayDecideSE();
				setCurrentToggleType( ToggleType.FRIEND_SEARCH );
				switch( m_mode )
				{
				case Mode.FRIENDS:
					m_state = State.SEARCH_SETTING_START;
					break;
				case Mode.TRADE:
					m_state = State.SEARCH_SETTING_START;
					if( this.e_TextObjSortButton != null ) {
						this.e_TextObjSortButton.text = string.Empty;
					}
					if( this.e_ObjFriendNumber != null ) {
						this.e_ObjFriendNumber.SetActive( false );
					}
					break;
				case Mode.FRIENDLY_MATCH:
					m_state = State.SEARCH_SETTING_START;
					break;
				}
			}
			if( this.e_LabelToggles[(int)ToggleType.FRIEND_SEARCH] != null ) {
				this.e_LabelToggles[(int)ToggleType.FRIEND_SEARCH].UpdateView();
			}
		}

		public void OnToggleValueChangedApplicationApproval()
		{
			if ( this.e_Toggles[(int)ToggleType.APPLICATION_APPROVAL].isOn && m_state == State.NONE ) {
				Sound.PlayDecideSE();
				setCurrentToggleType( ToggleType.APPLICATION_APPROVAL );

				// Only FRIENDS mode fetches the pending request list; in other modes the toggle
				// changes but no request is sent.
				switch( m_mode )
				{
				case Mode.FRIENDS:
					m_state = State.GET_ONE_SIDE_LIST_START;
					break;
				}
			}
			if( this.e_LabelToggles[(int)ToggleType.APPLICATION_APPROVAL] != null ) {
				this.e_LabelToggles[(int)ToggleType.APPLICATION_APPROVAL].UpdateView();
			}
		}

		/// <summary>
		/// The following handlers share one pattern: store the target, pick a start state, and let
		/// Update do the work next frame; taps during another request are dropped.
		/// </summary>
		public void DispProfileFriendship( OtherUser user_info )
		{
			if (m_state != State.NONE) {
				return;
			}

			m_targetUser = user_info;
			m_state = State.PROFILE_WINDOW_OPEN;
		}

		public void ApplicationFriendship( OtherUser user_info )
		{
			if ( m_state != State.NONE ) {
				return;
			}

			m_targetUser = user_info;
			m_state = State.PROPOSE_FRIEND_START;
		}

		public void ApprovalFriendship( OtherUser user_info )
		{
			if ( m_state != State.NONE ) {
				return;
			}

			m_targetUser = user_info;
			m_state = State.ACCEPT_FRIEND_START;
		}

		public void DenialFriendship( OtherUser user_info )
		{
			if ( m_state != State.NONE ) {
				return;
			}

			m_targetUser = user_info;
			m_state = State.DECLINE_FRIEND_START;
		}

		public void CancelFriendship( OtherUser user_info )
		{
			if ( m_state != State.NONE ) {
				return;
			}

			m_targetUser = user_info;
			m_state = State.WITHDRAW_FRIEND_START;
		}

		public void CompetitionFriendship( OtherUser user_info )
		{
			if ( m_state != State.NONE ) {
				return;
			}

			m_targetUser = user_info;
			m_state = State.GET_FRIEND_MATCH_OPPONENT_START;
		}

		public void TradeFriendship( OtherUser user_info )
		{
			if ( m_state != State.NONE ) {
				return;
			}

			m_targetUser = user_info;
			// Both login day checks must pass; otherwise the state stays NONE and no trade is
			// requested.
			if( TradeUtil.CheckMyTotalLoginDay( true ) && TradeUtil.CheckTotalLoginDay( m_targetUser, true ) )
			{
				m_state = State.GET_TRADE_START;
			}
		}

		private void setUserInfoListOrigin( List<OtherUser> list, bool isFixScrollPosition = false )
		{
	        /***************************/
    	    //SNSフレンド用
	        /***************************/
			if (this.e_SnsRenewalBtn != null)
			{
				this.e_SnsRenewalBtn.SetActive(false);
			}
			if (this.e_SnsDispSwitchBtn != null)
			{
				this.e_SnsDispSwitchBtn.SetActive(false);
			}
			if (this.e_SnsAwardDispBtn != null)
			{
				this.e_SnsAwardDispBtn.SetActive(false);
			}
			// SNSワンフレーズ毎ディスプレイOFF
			SNSFriendImageWindowDisp(false);

			// Clearing empties the previous list object before the reference is replaced with the
			// caller's list.
			m_userInfoListOrigin.Clear();
			m_userInfoListOrigin = list;

			// Filtering and sorting are reset on every replacement, so a new search or fetch
			// always starts unfiltered.
			m_filterSetting = new FilterSetting();
			m_sortSetting = new SortSetting();

			// The old position is restored only when the caller asks for it and the page did not
			// change. Example: accepting a request on page 2 that leaves 45 users keeps page 2 and
			// the scroll offset, while a drop to 28 users moves to page 1 and scrolls to the top.
			Vector2 old_pos = this.e_ViewObjectRectTrans.anchoredPosition;
			int old_current_page = m_currentPage;
			updateUserInfoListDisp( true );
			if( isFixScrollPosition && m_currentPage == old_current_page )
			{
				this.e_ViewObjectRectTrans.anchoredPosition = old_pos;
				this.e_ScrollRect.verticalNormalizedPosition = Mathf.Clamp01( this.e_ScrollRect.verticalNormalizedPosition );
			}
		}

		private void removeUserInfoListOrigin( OtherUser user_info )
		{
			// Removes the first entry List.Remove matches, then redraws with the same rule as
			// setUserInfoListOrigin but always keeps the scroll when the page is unchanged.
			m_userInfoListOrigin.Remove( user_info );
			Vector2 old_pos = this.e_ViewObjectRectTrans.anchoredPosition;
			int old_current_page = m_currentPage;
			updateUserInfoListDisp( true );
			if( m_currentPage == old_current_page )
			{
				this.e_ViewObjectRectTrans.anchoredPosition = old_pos;
				this.e_ScrollRect.verticalNormalizedPosition = Mathf.Clamp01( this.e_ScrollRect.verticalNormalizedPosition );
			}
		}

		private void updateUserInfoListDisp( bool is_fix_index = false )
		{
			m_userInfoListDisp.Clear();

			// ディープコピー
			m_userInfoListDisp = new List<OtherUser>( m_userInfoListOrigin );

			OtherUserUtil.FilterList( m_userInfoListDisp, m_filterSetting );
			OtherUserUtil.SortList( m_userInfoListDisp, m_sortSetting );

			// The filtering marker follows the filter type only; sorting alone does not show it.
			this.e_SortingFilteringObj.SetActive( !( m_filterSetting.m_Type == FilterSetting.Type.NONE ) );

			// With is_fix_index the page is clamped: 61 users on page 3 drop to 60, getNumPage
			// becomes 2, so page 2 is shown. Without it the view goes back to page 1.
			m_currentPage = ( is_fix_index ) ? Mathf.Min( m_currentPage, getNumPage() ) : 1;

			updateUserWindowList();
		}

		private void updateUserWindowList()
		{
			// Regular tabs redraw through the coroutine; the social tab fills its own windows in
			// SNSFriendListSetup, so here it only stops a pending fill, updates counts and hides
			// the regular windows.
			if (m_currentToggleType != ToggleType.SNS_FRIEND_LIST)
			{
				if( m_updateUserWindowListRoutine != null )
				{
					StopCoroutine( m_updateUserWindowListRoutine );
				}
				if( base.gameObject.activeInHierarchy )
				{
					m_updateUserWindowListRoutine = StartCoroutine( updateUserWindowListRoutine() );
				}
			}
			else
			{
				if( m_updateUserWindowListRoutine != null )
				{
					StopCoroutine( m_updateUserWindowListRoutine );
				}

				// SNSフレンド数表示更新
				updateSnsFriendNum();

				// 申請数表示更新
				updateInvitedNum();

				updateSortSearchButton();

				for( int windowNum = 0; windowNum < m_onePageDispMax; windowNum++ )
				{
					m_userWindowList[windowNum].gameObject.SetActive( false );
				}
			}
		}

		private IEnumerator updateUserWindowListRoutine()
		{
			// Zero-based index of the first user on the page: page 3 at 30 per page starts at 60.
			int startIndex = ( ( m_currentPage - 1 ) * m_onePageDispMax );
			int numUserInPage = this.getNumUserInPage();

			bool scroll_flag = true;

			// Example: 3 users, cell height 100 and spacing 10 give 3 * 110 - 10 = 320, plus top
			// and bottom padding.
			float height = numUserInPage * ( e_ViewObjectLayout.cellSize.y + e_ViewObjectLayout.spacing.y ) - e_ViewObjectLayout.spacing.y;  // 外セルの枠も含め、セル間のマージンを加えた値
			height += e_ViewObjectLayout.padding.top + e_ViewObjectLayout.padding.bottom;

			// 全フレンドが一面に収まる時は、スクロールしない
			if( height <= this.e_ScrollAreaRectTrans.sizeDelta.y ) {
				scroll_flag = false;
				height = this.e_ScrollAreaRectTrans.sizeDelta.y;
			}

			this.e_ViewObjectRectTrans.sizeDelta = new Vector2( this.e_ViewObjectRectTrans.sizeDelta.x, height );
			setEnableScroll( scroll_flag );

			bool notFoundMsgFlag = numUserInPage == 0;
			this.e_NotFoundMsg.SetActive( notFoundMsgFlag );

			// Counts, badge and buttons are updated before windows are filled so the header is
			// right even while the fill spreads over frames.
			updatePage();
			updateFriendNum();
			updateInvitedNum();

			updateSortSearchButton();

			// 先頭にスクロールバーを持っていくようスクロール位置を変更
			this.e_ScrollRect.verticalNormalizedPosition = 1.0f;

			// 全ウインドウを一時オフにする
			for( int windowNum = 0; windowNum < m_onePageDispMax; windowNum++ )
			{
				m_userWindowList[windowNum].gameObject.SetActive( false );
			}

			// windowNum stays 0, so i >= windowNum holds on every pass and the loop yields after
			// each window: the page fills one window per frame.
			for( int windowNum = 0, i = 0; i < m_onePageDispMax; i++ )
			{
				m_userWindowList[i].SetMode( m_mode );
				if( i < numUserInPage )
				{
					int listNum = ( startIndex + i );
					// The index check guards against a list that shrank after the page was chosen;
					// a window in range but without data is still shown with its previous user.
					if( listNum >= 0 && listNum < m_userInfoListDisp.Count )
					{
						m_userWindowList[i].SetUserData( m_userInfoListDisp[listNum] );
					}
					m_userWindowList[i].gameObject.SetActive( true );
				}
				else
				{
					m_userWindowList[i].gameObject.SetActive( false );
				}
				if( i >= windowNum )
				{
					yield return null;
				}
			}

			// Cleared at the end so updateUserWindowList does not stop a finished coroutine.
			m_updateUserWindowListRoutine = null;
		}

		private int getNumPage()
		{
			int numPage = 0;

			// SNSフレンドリストの場合
			if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
			{
				// Social paging uses the server's total: 65 friends at 30 per page give 2 full
				// pages plus a remainder, so 3 pages; 0 friends still gives 1 page.
				numPage = this.m_snsFriendMax / this.m_onePageDispMax;
				if (this.m_snsFriendMax % this.m_onePageDispMax > 0)
				{
					numPage++;
				}
				if (numPage <= 0)
				{
					numPage = 1;
				}
			}
			else
			{
				// Regular paging uses the filtered list: 60 users give exactly 2 pages, and an
				// empty list gives 1 page so "page 1 of 1" is shown.
				numPage = this.m_userInfoListDisp.Count / this.m_onePageDispMax;
				if (this.m_userInfoListDisp.Count % this.m_onePageDispMax > 0 || numPage == 0)
				{
					numPage++;
				}
			}

			return numPage;
		}

		private int getNumUserInPage()
		{
			int numUserInPage = 0;
			if( m_userInfoListDisp.Count > 0 )
			{
				// Every page but the last holds a full page; the last holds the remainder.
				// Example: 65 users on page 3 give 5, while 60 users on page 2 give remainder 0
				// and so a full 30.
				numUserInPage = this.m_onePageDispMax;

				if( m_currentPage == getNumPage() )
				{
					int lastPageHaveUserNum = ( m_userInfoListDisp.Count % m_onePageDispMax );
					if( lastPageHaveUserNum > 0 )
					{
						numUserInPage = lastPageHaveUserNum;
					}
				}
			}
			return numUserInPage;
		}

		private void setEnableScroll( bool enable )
		{
			this.e_ScrollBarObject.SetActive( enable );
		}

		private void setCurrentToggleType( ToggleType type )
		{
			m_oldToggleType = m_currentToggleType;
			m_currentToggleType = type;
			// Exactly one toggle is turned on. Setting isOn may raise the toggles' change events,
			// whose handlers return early unless the screen is idle.
			for( int i = 0; i < (int)ToggleType.NUM; i++ )
			{
				this.e_Toggles[i].isOn = ( type == (ToggleType)i );
			}

			updateTitleText();
			updateNotFoundMsgText();
			// The content size fitter is added or removed here, so it always follows the active
			// tab.
			SNSFriendFitter();
		}

		private void updatePage()
		{
			int maxPage = getNumPage();
			this.e_TextPage.text = TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_PAGENUM01" ), new object[]{ m_currentPage } );
			this.e_TextPageMax.text = TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_PAGENUM02" ), new object[]{ maxPage } );
			// Next shows only below the last page and Prev only above page 1.
			this.e_ButtonPageNext.SetActive( m_currentPage < maxPage );
			this.e_ButtonPagePrev.SetActive( m_currentPage > 1 );
		}

		private void updateFriendNum()
		{
			int friendNum = 0;
			int max = 0;
			bool filteringFlag = !( m_filterSetting.m_Type == FilterSetting.Type.NONE );
			UserData userData = GameStateManager.mUserData.mValue;
			if( userData != null ) {
				// While filtered, the text shows matched users out of all friends in yellow;
				// otherwise friends out of the club level limit in white. Example: 12 of 40
				// friends match, so "12/40" in yellow.
				friendNum = ( filteringFlag ) ? ( m_userInfoListDisp.Count ) : ( userData.friend_count );
				max = ( filteringFlag ) ? ( userData.friend_count ) : ( userData.clubLevelData.friend_cnt_max );
			}
			this.e_TextFriendNum.text = TextFormatter.Format( TextDataManager.Change( "MSG_CLUBINFO_T_FRIENDNOWNUM" ), new object[]{ friendNum, max } );
			this.e_TextFriendNum.color = ( filteringFlag ) ? Color.yellow : Color.white;
		}

		private void updateInvitedNum()
		{
			int invitedNum = 0;
			UserData userData = GameStateManager.mUserData.mValue;
			if( userData != null ) {
			    invitedNum = userData.friend_invited_count;
			}
			this.e_TextInvitedNum.text =  TextFormatter.Format( TextDataManager.Change( "MSG_FRIENDSHIP_T_FRIENDENTRYBADGE" ), new object[]{ invitedNum } );
			// The badge shows only in FRIENDS mode and only with at least one pending invitation,
			// even though its text is updated in every mode.
			bool pointActive = invitedNum > 0 && m_mode == Mode.FRIENDS;
			this.e_InvitedNumBox.SetActive( pointActive );
		}

		private void updateSortSearchButton()
		{
			bool isObjSearchButtonActive = false;
			bool isObjSortButtonActive = true;
			// Only the free match search tab swaps the sort button for the search button, and the
			// window title then takes the sort button's place.
			if( m_mode == Mode.FRIENDLY_MATCH && m_currentToggleType == ToggleType.FRIEND_SEARCH )
			{
				isObjSearchButtonActive = true;
				isObjSortButtonActive = false;
			}

			if( this.e_ObjSearchButton != null )
			{
				this.e_ObjSearchButton.SetActive( isObjSearchButtonActive );
			}
			if( this.e_ObjSortButton != null )
			{
				this.e_ObjSortButton.SetActive( isObjSortButtonActive );
			}
			if( this.e_TextWindowTitle != null )
			{
				this.e_TextWindowTitle.gameObject.SetActive( !isObjSortButtonActive );
			}
		}

		private bool isLockPlayerButton()
		{
			// ★カップ閲覧ロック状態は保持せず都度チェックにする。
			// プロトコール更新時などにうまく対応できないため
			return BelleVoUtility.IsLockedCup();
		}

		private void updateTitleText()
		{
			string titleText = string.Empty;
			switch( m_mode )
			{
			case Mode.FRIENDS:	titleText = TextDataManager.Change( "MSG_FRIENDSHIP_T_TITLE" );	break;
			case Mode.FRIENDLY_MATCH:
				if( m_currentToggleType == ToggleType.FRIEND_SEARCH ) {
					titleText = TextDataManager.Change( "MSG_TRADE_T_TITLE_FREEMATCH" );
				}
				else {
					titleText = TextDataManager.Change( "MSG_TRADE_T_TITLE_FRIENDLYMATCH" );
				}
				break;
			case Mode.TRADE:	titleText = TextDataManager.Change( "MSG_TRADE_T_TITLE_PLAYER" );	break;
			}
			if( this.e_TextTitle != null ) {
				this.e_TextTitle.text = titleText;
			}
		}

		private void updateNotFoundMsgText()
		{
			string notFoundMsgText = string.Empty;
			switch( m_mode )
			{
			case Mode.FRIENDS:
				if( m_currentToggleType == ToggleType.FRIEND_LIST ) {
					notFoundMsgText = TextDataManager.Change( "MSG_FRIENDSHIP_T_NOFRIEND" );
				}
				else if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					notFoundMsgText = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_03");
				}
				else {
					notFoundMsgText = TextDataManager.Change( "MSG_FRIENDSHIP_T_NOSEARCH02" );
				}
				break;
			case Mode.FRIENDLY_MATCH:
				if( m_currentToggleType == ToggleType.FRIEND_LIST ) {
					notFoundMsgText = TextDataManager.Change( "MSG_FRIENDSHIP_T_NOFRIEND" );
				}
				else {
					notFoundMsgText = TextDataManager.Change( "MSG_FRIENDSHIP_T_NOSEARCH01" );
				}
				break;
			case Mode.TRADE:
				if( m_currentToggleType == ToggleType.FRIEND_LIST ) {
					notFoundMsgText = TextDataManager.Change( "MSG_FRIENDSHIP_T_NOFRIEND" );
				}
				else {
					notFoundMsgText = TextDataManager.Change( "MSG_FRIENDSHIP_T_NOSEARCH02" );
				}
				break;
			}
			if( this.e_TextNotFoundMsg != null ) {
				this.e_TextNotFoundMsg.text = notFoundMsgText;
			}
		}

		/// <summary>
		/// If the proposal cannot start, the screen goes straight back to idle.
		/// </summary>
		private void stateProposeFriendStart()
		{
			if( FriendshipApplicationProcess.StartPropose( m_targetUser ) )
			{
				m_state = State.PROPOSE_FRIEND_WAIT;
			}
			else
			{
				m_state = State.NONE;
			}
		}

		private void stateProposeFriendWait()
		{
			// Polled each frame until the request process finishes.
			if( FriendshipApplicationProcess.IsBusy() )
			{
				return;
			}
			MessageProposeFriendships msg = FriendshipApplicationProcess.GetResultPropose();
			// A successful proposal on the social tab starts a fresh social login and list fetch
			// instead of editing the local list; elsewhere the proposed user is removed from the
			// shown candidates. A failure leaves the list as it was.
			if( msg != null && msg.IsSuccess() ){
				// SNSフレンド登録成功すると終了
				if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					m_state = State.SNS_FRIEND_LOGIN_START;
					return;
				}

				removeUserInfoListOrigin( m_targetUser );
			}
			m_state = State.NONE;
		}

		private void stateAcceptFriendStart()
		{
			if( FriendshipApplicationProcess.StartAccept( m_targetUser ) )
			{
				m_state = State.ACCEPT_FRIEND_WAIT;
			}
			else
			{
				m_state = State.NONE;
			}
		}

		private void stateAcceptFriendWait()
		{
			if( FriendshipApplicationProcess.IsBusy() )
			{
				return;
			}
			MessageAcceptFriendshipProposals msg = FriendshipApplicationProcess.GetResultAccept();
			// A null result just returns to idle without touching the list.
			if( msg != null )
			{
				if( msg.IsSuccess() )
				{
					// On success the server returns both request lists, which replace the shown
					// list with the scroll position kept.
					List<OtherUser> list = new List<OtherUser>();
					// 申請しているフレンド候補
					foreach( Friend friend in msg.mInviting )
					{
						list.Add( friend.other_user );
					}
					// 申請を受け取っているフレンド候補
					foreach( Friend friend in msg.mInvited )
					{
						list.Add( friend.other_user );
					}
					setUserInfoListOrigin( list, true );
				}
				else
				{
					switch( msg.procResult )
					{
					// These two codes mean the target's request no longer stands, so only that
					// user is dropped; other errors keep the list.
					case Network.StatusCode.ALREADY_FRIEND:			// フレンド登録済み
					case Network.StatusCode.INCONSISTENT:			// 申請情報が変更になっている
						removeUserInfoListOrigin( m_targetUser );
						break;
					default:
						// それ以外はリストは更新しない
						break;
					}
				}
			}
			m_state = State.NONE;
		}

		private void stateDeclineFriendStart()
		{
			if( FriendshipApplicationProcess.StartDecline( m_targetUser ) )
			{
				m_state = State.DECLINE_FRIEND_WAIT;
			}
			else
			{
				m_state = State.NONE;
			}
		}

		// フレンド候補削除専用 拒否後更新
		private void stateDeclineFriendWait()
		{
			if( FriendshipApplicationProcess.IsBusy() )
			{
				return;
			}
			// Uses the same result handling as the accept flow: success replaces the list from the
			// reply, and the two listed error codes drop only the target.
			MessageDeclineFriendshipProposals msg = FriendshipApplicationProcess.GetResultDecline();
			if( msg != null )
			{
				if( msg.IsSuccess() )
				{
					List<OtherUser> list = new List<OtherUser>();
					// 申請しているフレンド候補
					foreach( Friend friend in msg.mInviting )
					{
						list.Add( friend.other_user );
					}
					// 申請を受け取っているフレンド候補
					foreach( Friend friend in msg.mInvited )
					{
						list.Add( friend.other_user );
					}
					setUserInfoListOrigin( list, true );
				}
				else
				{
					switch( msg.procResult )
					{
					case Network.StatusCode.ALREADY_FRIEND:			// フレンド登録済み
					case Network.StatusCode.INCONSISTENT:			// 申請情報が変更になっている
						removeUserInfoListOrigin( m_targetUser );
						break;
					default:
						// それ以外はリストは更新しない
						break;
					}
				}
			}
			m_state = State.NONE;
		}

		private void stateWithdrawFriendStart()
		{
			if( FriendshipApplicationProcess.StartWithdraw( m_targetUser ) )
			{
				m_state = State.WITHDRAW_FRIEND_WAIT;
			}
			else
			{
				m_state = State.NONE;
			}
		}

		private void stateWithdrawFriendWait()
		{
			if( FriendshipApplicationProcess.IsBusy() )
			{
				return;
			}
			// Withdrawing follows the same rebuild and removal rules as accepting and declining.
			MessageWithdrawFriendshipProposals msg = FriendshipApplicationProcess.GetResultWithdraw();
			if( msg != null )
			{
				if( msg.IsSuccess() )
				{
					List<OtherUser> list = new List<OtherUser>();
					// 申請しているフレンド候補
					foreach( Friend friend in msg.mInviting )
					{
						list.Add( friend.other_user );
					}
					// 申請を受け取っているフレンド候補
					foreach( Friend friend in msg.mInvited )
					{
						list.Add( friend.other_user );
					}
					setUserInfoListOrigin( list, true );
				}
				else
				{
					switch( msg.procResult )
					{
					case Network.StatusCode.ALREADY_FRIEND:			// フレンド登録済み
					case Network.StatusCode.INCONSISTENT:			// 申請情報が変更になっている
						removeUserInfoListOrigin( m_targetUser );
						break;
					default:
						// それ以外はリストは更新しない
						break;
					}
				}
			}
			m_state = State.NONE;
		}

		private void stateSearchSettingStart()
		{
			FriendSearchSet.Mode searchMode = FriendSearchSet.Mode.SEARCH;
			FriendSearchSet.Type searchType = FriendSearchSet.Type.FRIEND;
			switch( m_mode )
			{
			case Mode.FRIENDS:
				// On the social tab the shared panel opens in social sort mode.
				if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					searchMode = FriendSearchSet.Mode.SNS_SORT;
				}

				searchType = FriendSearchSet.Type.FRIEND;
				break;
			case Mode.FRIENDLY_MATCH:
				searchType = FriendSearchSet.Type.FRIENDLY_MATCH;
				break;
			case Mode.TRADE:
				searchType = FriendSearchSet.Type.TRADE;
				break;
			}
			m_searchSet.SetMode( searchMode, searchType );
			m_searchSet.SetActive( true );
			m_state = State.SEARCH_SETTING_WAIT;
		}
		private void stateSearchSettingWait()
		{
			if( m_searchSet.IsEndSetting() )
			{
				if( m_searchSet.IsDecided() )
				{
					// On the social tab nothing is read here and m_state is not changed.
					if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
					{
						// SNS検索セット機能はここにはない
					}
					else
					{
						SearchSetting setting = new SearchSetting();

						m_searchSet.GetResultSearch( setting );

						switch( setting.m_Type )
						{
						// ID検索の場合桁数足りない場合通信しない
						case SearchSetting.Type.INVITATION_ID:
							// An invitation ID of the wrong length is not sent: the list is
							// emptied and a notice is shown, and callbackDialogCommon returns the
							// screen to idle when it closes.
							if( setting.m_Value.Length != GameConstantDataManager.Get("INVITATION_ID_DIGITS").intValue )
							{
								// ID検索で桁数足りない場合表示なし
								List<OtherUser> list = new List<OtherUser>();
								setUserInfoListOrigin( list );
								DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_COMMON_D_USERID" ), BaseDialog.ButtonType.Ok, new Dialog.Callback( callbackDialogCommon ) );
								m_state = State.DIALOG_WAIT;
							}
							else
							{
								m_searchSetting = setting;
								m_state = State.GET_CANDIDATES_LIST_START;
							}
							break;
						case SearchSetting.Type.CLUB_LEVEL:
							int level = 0;
							// A value that does not parse becomes 0. Any level outside the master
							// data range empties the list without a request; for example 0 is
							// rejected when the minimum level is 1.
							int.TryParse( setting.m_Value, out level );
							if( level > ClubLevelDataManager.Instance.LevelMax || level < ClubLevelDataManager.Instance.LevelMin )
							{
								// 存在しない値を入力された場合
								List<OtherUser> list = new List<OtherUser>();
								setUserInfoListOrigin( list, false );
								m_state = State.NONE;
							}
							else
							{
								// 存在する値を入力した場合
								m_searchSetting = setting;
								m_state = State.GET_CANDIDATES_LIST_START;
							}
							break;
						default:
							m_searchSetting = setting;
							m_state = State.GET_CANDIDATES_LIST_START;
							break;
						}
					}
				}
				else
				{
					// キャンセルした場合は元のトグルに戻す
					setCurrentToggleType( m_oldToggleType );
					m_state = State.NONE;
				}

				m_searchSet.SetActive( false );
			}
		}

		private void stateGetCandidatesListStart()
		{
			// The reply goes to callbackMessageGetFriendCandidates, which leaves
			// GET_CANDIDATES_LIST_WAIT.
			MessageGetFriendCandidates msg = new MessageGetFriendCandidates( callbackMessageGetFriendCandidates, GameConstantDataManager.Get("SEARCH_FRIEND_LIST_NUMBER").intValue, (int)m_searchSetting.m_Type, m_searchSetting.m_Value );
			msg.Send();
			m_state = State.GET_CANDIDATES_LIST_WAIT;
		}
		private void stateGetCandidatesListWait()
		{
		}

		private void stateGetFriendListStart()
		{
			// The friend list and the request list use the same message;
			// callbackMessageGetFriendships picks which lists to keep from the wait state set
			// here.
			MessageGetFriendships msg = new MessageGetFriendships( callbackMessageGetFriendships );
			msg.Send();
			m_state = State.GET_FRIEND_LIST_WAIT;
		}
		private void stateGetFriendListWait()
		{
		}

		private void stateGetOneSideListStart()
		{
			MessageGetFriendships msg = new MessageGetFriendships( callbackMessageGetFriendships );
			msg.Send();
			m_state = State.GET_ONE_SIDE_LIST_WAIT;
		}

		private void stateGetOneSideListWait()
		{
		}

		private void stateSortSettingStart()
		{
			FriendSearchSet.Mode sortMode = FriendSearchSet.Mode.SORT;
			FriendSearchSet.Type sortType = FriendSearchSet.Type.FRIEND;
			switch( m_mode )
			{
			case Mode.FRIENDS:
				if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					sortMode = FriendSearchSet.Mode.SNS_SORT;
				}

				sortType = FriendSearchSet.Type.FRIEND;
				break;
			case Mode.FRIENDLY_MATCH:
				sortType = FriendSearchSet.Type.FRIENDLY_MATCH;
				break;
			case Mode.TRADE:
				sortType = FriendSearchSet.Type.TRADE;
				break;
			}
			// The social sort panel is created here if Init did not create it, and left active;
			// stateSortSettingWait hides it.
			if (sortMode == FriendSearchSet.Mode.SNS_SORT)
			{
				if (m_snsSearchSet == null)
				{
					GameObject obj = Object.Instantiate(e_SnsSearchSetPrefab) as GameObject;
					obj.transform.SetParent(base.gameObject.transform.parent, false);
					m_snsSearchSet = obj.GetComponent<FriendSearchSet>();
				}
				m_snsSearchSet.SetMode(sortMode, sortType);
				m_snsSearchSet.SetActive(true);
			}
			else
			{
				m_searchSet.SetMode( sortMode, sortType );
				m_searchSet.SetActive( true );
			}
			m_state = State.SORT_SETTING_WAIT;
		}
		private void stateSortSettingWait()
		{
			if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
			{
				if (m_snsSearchSet.IsEndSetting())
				{
					if (m_snsSearchSet.IsDecided())
					{
						// The three values are stored for the next list request, and a new social
						// login starts so the sorted page is fetched from the server.
						m_sns_filter_value = this.m_snsSearchSet.GetSnsResultSort();
						m_sns_sort_type = this.m_snsSearchSet.GetSnsResultSortType();
						m_sns_sort_value = this.m_snsSearchSet.GetSnsResultSortValue();

						this.m_snsSearchSet.SetActive(false);
						this.m_state = State.SNS_FRIEND_LOGIN_START;
					}
					else
					{
						this.m_snsSearchSet.SetActive(false);
						this.m_state = State.NONE;
					}
				}
			}
			else
			{
				if( m_searchSet.IsEndSetting() )
				{
					if( m_searchSet.IsDecided() )
					{
						// The panel writes its choices into the sort and filter settings, and the
						// list is rebuilt from page 1.
						m_searchSet.GetResultSort( m_sortSetting, m_filterSetting );
						updateUserInfoListDisp();
						m_searchSet.GetResultSort( m_sortSetting, m_filterSetting );
						this.e_SortingFilteringObj.SetActive( !( m_filterSetting.m_Type == FilterSetting.Type.NONE ) );
						updateUserInfoListDisp();
					}
					m_searchSet.SetActive( false );
					m_state = State.NONE;
				}
			}
		}

		private void stateFriendPlayerSettingStart()
		{
			// Polled each frame until RentalPlayer reports the scene loaded; the state does not
			// advance before that.
			if( RentalPlayer.IsLoaded() )
			{
				RentalPlayer.SceneSetActive( true );
				RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.FRIEND, true );
				m_state = State.FRIEND_PLAYER_SETTING_WAIT;
			}
		}

		private void stateFriendPlayerSettingWait()
		{
			// The header buttons disabled by the button handler are re-enabled once the rental
			// window closes.
			if( !RentalPlayer.IsActive() )
			{
				MenuCommon.Instance.SetHeaderCoinChatButtonEnable( true );
				m_state = State.NONE;
			}
		}

		private void stateHelperSettingStart()
		{
			if( RentalPlayer.IsLoaded() )
			{
				RentalPlayer.SceneSetActive( true );
				RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.HELPER, true );
				m_state = State.HELPER_SETTING_WAIT;
			}
		}

		private void stateHelperSettingWait()
		{
			if( !RentalPlayer.IsActive() )
			{
				MenuCommon.Instance.SetHeaderCoinChatButtonEnable( true );
				m_state = State.NONE;
			}
		}

		private void stateProfileWindowOpen()
		{
			// クラブ情報を生成しプロフィール表示
			ClubInformation.CreateInstance();
			if( ClubInformation.IsInstance )
			{
				ClubInformation.Instance.SetActive( true );
				ClubInformation.Instance.SetOtherClubInfo( m_targetUser );
				// The regular profile opens with its social section off; stateSnsProfileWindowOpen
				// turns it on for social friends.
				ClubInformation.Instance.SNSClubInfoSnsSet(false);
			}
			m_state = State.PROFILE_WINDOW_WAIT;
		}

		private void stateProfileWindowWait()
		{
			// プロフィールウインドウが起動している時は待ち
			if( ClubInformation.IsInstance && ClubInformation.Instance.gameObject.activeSelf ){
				return;
			}

			bool isUserInfoRemoveListOrigin = false;
			if( m_mode == Mode.FRIENDLY_MATCH )
			{
				if( m_currentToggleType == ToggleType.FRIEND_LIST ) {
					// Friendly match friend tab: the user is removed once the friendship is NG; on
					// the search tab, once it is anything but NG.
					isUserInfoRemoveListOrigin = ( m_targetUser.friendship == (int)OtherUser.Friendship.NG );
				}
				else if( m_currentToggleType == ToggleType.FRIEND_SEARCH ) {
					isUserInfoRemoveListOrigin = ( m_targetUser.friendship != (int)OtherUser.Friendship.NG );
				}
			}
			else
			{
				if (m_currentToggleType == ToggleType.FRIEND_LIST)
				{
					// Friend list tab: the user is removed when no longer a FRIEND, for example
					// after the profile window ended the friendship.
					isUserInfoRemoveListOrigin = (m_targetUser.friendship != (int)OtherUser.Friendship.FRIEND);
				}
				else if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
				{
					// If the friendship changed while the profile was open, the current social
					// page is fetched again with the scroll position kept instead of editing the
					// list locally.
					if (this.m_snsProfileFriendship != m_targetUser.friendship)
					{
						this.m_snsFriendCountBuffer = m_snsFriendCount;
						m_state = State.GET_SNS_FRIEND_LIST_START;
						return;
					}
					isUserInfoRemoveListOrigin = (m_targetUser.friendship != (int)OtherUser.Friendship.NG );
				}
				else if( m_currentToggleType == ToggleType.FRIEND_SEARCH ) {
					isUserInfoRemoveListOrigin = ( m_targetUser.friendship != (int)OtherUser.Friendship.NG );
				}
			}
			// フレンド状態に変更があった場合、リストから外す
			if( isUserInfoRemoveListOrigin ) {
				removeUserInfoListOrigin( m_targetUser );
			}
			m_state = State.NONE;
		}

		private void stateDialogWait()
		{
		}

		private void stateChangePageWait()
		{
			// Redraws the page chosen by the page buttons and turns off the loading circle.
			updateUserWindowList();
			GameStateManager.GetInstance().SetLoadingCircle( false, true );
			m_state = State.NONE;
		}

		private void stateTradeNotifyCheck()
		{
			// Shows the stored trade notice once, then clears it and the target so it is not shown
			// again.
			TradeUtil.DispNotify( m_tradeNotify );
			m_tradeNotify = null;

			m_targetUser = new OtherUser();

			m_state = State.NONE;
		}

		private void stateGetTradeStart()
		{
			// The reply goes to callbackMessageGetTrade, which leaves GET_TRADE_WAIT.
			new MessageGetTrade( callbackMessageGetTrade, m_targetUser.user_id ).Send();
			m_state = State.GET_TRADE_WAIT;
		}

		private void stateGetTradeWait()
		{
		}

		private void stateGetFriendMatchOpponentStart()
		{
			// The reply goes to callbackMessageGetFriendMatchOpponent.
			MessageGetFriendMatchOpponent msg = new MessageGetFriendMatchOpponent( m_targetUser.user_id, callbackMessageGetFriendMatchOpponent );
			msg.Send();
			m_state = State.GET_FRIEND_MATCH_OPPONENT_WAIT;
		}

		private void stateGetFriendMatchOpponentWait()
		{
		}

		/// <summary>
		/// Closing the notice ends DIALOG_WAIT.
		/// </summary>
		private void callbackDialogCommon( Dialog dialog, int result )
		{
			m_state = State.NONE;
		}

		private bool callbackMessageGetFriendCandidates( Message message )
		{
			MessageGetFriendCandidates msg = (MessageGetFriendCandidates)message;

			bool result = msg.IsSuccess();

			// A failed search still replaces the list with an empty one, so old results disappear
			// and the not-found notice shows. The returned flag goes back to the message layer.
			List<OtherUser> friendCandidates = new List<OtherUser>();
			// 検索成功時のみ候補リストを作成する
			if( result )
			{
				// フレンド候補
				foreach( OtherUser friendCandidate in msg.mFriendCandidates )
				{
					friendCandidates.Add( friendCandidate );
				}
			}

			// ユーザ情報リストに設定
			setUserInfoListOrigin( friendCandidates );

			m_state = State.NONE;

			return result;
		}

		private bool callbackMessageGetFriendships( Message message )
		{
			MessageGetFriendships msg = (MessageGetFriendships)message;

			bool result = msg.IsSuccess();

			List<OtherUser> list = new List<OtherUser>();
			list.Clear();
			if( result )
			{
				// The wait state tells which fetch this reply answers. Friendly match friend lists
				// include friends and both request directions; other modes keep friends only; the
				// request tab keeps both directions.
				switch( m_state )
				{
				case State.GET_FRIEND_LIST_WAIT:
					if( m_mode == Mode.FRIENDLY_MATCH )
					{
						// フレンド
						foreach( Friend friend in msg.mFriends )
						{
							list.Add( friend.other_user );
						}
						// フレンド候補
						foreach( Friend friend in msg.mInviting )
						{
							list.Add( friend.other_user );
						}
						// 申請を受け取っているフレンド候補
						foreach( Friend friend in msg.mInvited )
						{
							list.Add( friend.other_user );
						}
					}
					else
					{
						// フレンド
						foreach( Friend friend in msg.mFriends )
						{
							list.Add( friend.other_user );
						}
					}
					break;
				case State.GET_ONE_SIDE_LIST_WAIT:
					// フレンド候補
					foreach( Friend friend in msg.mInviting )
					{
						list.Add( friend.other_user );
					}
					// 申請を受け取っているフレンド候補
					foreach( Friend friend in msg.mInvited )
					{
						list.Add( friend.other_user );
					}
					break;
				default:
					break;
				}
			}

			// ユーザ情報リストに設定
			setUserInfoListOrigin( list );

			// Any other state, or a failed reply, gives an empty list and idle.
			m_state = State.NONE;

			return result;
		}

		public void ReturnFromTrade()
		{
			// Registered as the header return action when the trade canvas opens: it closes the
			// trade view and reloads the trade scene.
			m_canvasTrade.Close();
			e_tradeScene.Reload();
		}

		private bool callbackMessageGetTrade( Message message )
		{
			MessageGetTrade msg = (MessageGetTrade)message;
			bool result = true;
			string text = string.Empty;
			if( msg.IsSuccess() )
			{
				// On success the owned footballers and the edited team are refreshed from the
				// reply before the trade view opens.
				GameStateManager.OwnedFootballerDataReSetup( msg.mUserFootballers );

				TeamManager team_manager = TeamManager.mInstance;
				team_manager.mEditTeam.Reload();
				team_manager.RemovePlayerReserves( team_manager.mEditTeam.mReserves, true );

				if (m_canvasTrade != null)
				{
					int item_total_num = TradeUtil.CalcItemTotalNum(msg.mUserItemStacks);
					// An existing trade opens as is; otherwise a new trade with the target user
					// opens. The friend canvas is then hidden. With no trade canvas set, nothing
					// opens.
					if (msg.mTrade != null)
					{
						m_canvasTrade.Open(item_total_num, msg.mTradeNotify, msg.mTrade);
						MenuCommon.Instance.SetOnButtonClickReturnCallback(ReturnFromTrade);
					}
					else
					{
						m_canvasTrade.Open(item_total_num, msg.mTradeNotify, m_targetUser);
						MenuCommon.Instance.SetOnButtonClickReturnCallback(ReturnFromTrade);
					}
					base.gameObject.SetActive(false);
				}
			}
			else
			{
				switch( msg.procResult )
				{
				// These two codes get their own dialogs and count as handled; the first also
				// closes club info and goes to the top scene. Any other error returns false to the
				// message layer.
				case Network.StatusCode.PUBLISHER_NOT_MATCH:
					text = TextFormatter.Format( TextDataManager.Change("MSG_ERROR_81"), new object[]{ (int)msg.procResult } );
					DialogManager.mInstance.CallAppliDialogError(text, BaseDialog.ButtonType.Ok, (dialog, ret) => {
						ClubInformation.Close();
						SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
					}, msg.procResult );
					break;
				case Network.StatusCode.TRADE_ALREADY_OTHER_USER:
					text = TextFormatter.Format( TextDataManager.Change( "MSG_TRADE_D_TRADEFAIL" ), new object[]{ m_targetUser.club_name } );
					DialogManager.mInstance.CallAppliDialogBase( text, BaseDialog.ButtonType.Ok, null );
					break;
				default:
					result = false;
					break;
				}
			}


			m_state = State.NONE;

			return result;
		}

		private bool callbackMessageGetFriendMatchOpponent( Message message )
		{
			MessageGetFriendMatchOpponent msg = (MessageGetFriendMatchOpponent)message;

			bool result = msg.IsSuccess();

			if( result )
			{
				// The friend tab starts a friend match and the other tab a free match; the
				// opponent data is stored for the match scene before the scene changes.
				GameStateManager.mGameMode = GameStateManager.GameMode.FriendlyMatch;
				if( m_currentToggleType == ToggleType.FRIEND_LIST ) {
					GameStateManager.mIsFriendlyMatchType = GameStateManager.FriendlyMatchType.Friend;
				}
				else {
					GameStateManager.mIsFriendlyMatchType = GameStateManager.FriendlyMatchType.Free;
				}

				MatchSceneData.GetInstance().m_FriendlyMatchOpponentData = new OpponentData( msg.mOpponent.other_user.GetConvertUserData(), msg.mOpponent.user_team, msg.mOpponent.user_footballers );
				MatchSceneData.GetInstance().m_OpponentOtherUser = msg.mOpponent.other_user;

				SceneChanger.Instance.SceneChange( SceneChanger.SceneName.MATCH, true );
			}
			else if( msg.procResult == Network.StatusCode.USER_NOT_FOUND )
			{
				// フレンドリーマッチ対戦相手不在はここに来ない仕様だがエラー判定ミスを防ぐための保険
				return false;
			}

			m_state = State.NONE;

			return result;
		}

		/***************************/
		//SNSフレンド用
		/***************************/
		public void OnToggleValueChangedSnsFriendList()
		{
			// Starting the social tab always begins with a fresh social login; the sound plays
			// only once the sound data is loaded.
			if ((this.e_Toggles[(int)ToggleType.SNS_FRIEND_LIST].isOn)&&(m_state == State.NONE))
			{
				if (Sound.mIsSoundLoad)
				{
					Sound.PlayDecideSE();
				}

				setCurrentToggleType(ToggleType.SNS_FRIEND_LIST);

				m_state = State.SNS_FRIEND_LOGIN_START;
			}
			if (this.e_LabelToggles[(int)ToggleType.SNS_FRIEND_LIST] != null)
			{
				this.e_LabelToggles[(int)ToggleType.SNS_FRIEND_LIST].UpdateView();
			}
		}
		public void OnToggleValueChangedSnsFriendShare()
		{
			// Unlike the tab toggles, this does not check isOn, so any change while idle starts a
			// share; stateSnsFriendShareReset turns the toggle off afterwards.
			if (m_state == State.NONE)
			{
				if (Sound.mIsSoundLoad)
				{
					Sound.PlayDecideSE();
				}

				m_state = State.SNS_FRIEND_REQUEST_START;
				if (e_SnsShareToggle != null)
				{
					e_SnsShareToggle.UpdateView();
				}
			}
		}
		public void OnButtonSnsFriendAwardDisp()
		{
			if (m_state == State.NONE)
			{
				if (Sound.mIsSoundLoad)
				{
					Sound.PlayDecideSE();
				}

				// The award list needs its canvas from SNSFriendAwardSet; without it the tap does
				// nothing.
				if (s_snsAwardPrefab != null)
				{
					m_state = State.SNS_FRIEND_AWARD_LIST_START;
				}
			}
		}

		public void OnButtonSnsFriendAwardClose()
		{
			// Closing works only while the list is shown and its scroll reset has finished; the
			// item windows are destroyed and the canvas hidden.
			if ((m_state == State.SNS_FRIEND_AWARD_LIST_MAIN)&&(s_snsScrollRectFlag == true))
			{
				if (Sound.mIsSoundLoad)
				{
					Sound.PlayDecideSE();
				}

				SNSFriendListDelete();
				if (s_snsAwardPrefab != null)
				{
					s_snsAwardPrefab.SetActive(false);
				}
				m_state = State.NONE;
			}
		}

		public void OnButtonSnsFriendRenewal()
		{
			if (m_state == State.NONE)
			{
				// SE再生
				if (Sound.mIsSoundLoad)
				{
					Sound.PlayDecideSE();
				}

				// Refreshing goes back to page 1 and logs in again.
				m_currentPage = 1;
				m_state = State.SNS_FRIEND_LOGIN_START;
			}
		}

		public void OnButtonSnsFriendDisplayOnOff()
		{
			// nodisp is true when the "on" toggle is on. The flag switches only when it disagrees
			// with the toggle: with DISP_ON and the toggle off it becomes DISP_ALL, with DISP_ALL
			// and the toggle on it becomes DISP_ON; then page 1 is fetched again.
			bool nodisp = SNSNoDispToggleGet();
			if (m_state == State.NONE)
			{
				if (m_snsDispFlag == SnsDispSwitchMode.SNSDISPMODE_DISP_ON)
				{
					if (nodisp == false)
					{
						// SE再生
						if (Sound.mIsSoundLoad)
						{
							Sound.PlayDecideSE();
						}

						m_snsDispFlag = SnsDispSwitchMode.SNSDISPMODE_DISP_ALL;
						SNSFriendDisplaySwitch();

						m_currentPage = 1;
						updateResetPage();

						m_state = State.SNS_FRIEND_LOGIN_START;
					}
				}
				else if (m_snsDispFlag == SnsDispSwitchMode.SNSDISPMODE_DISP_ALL)
				{
					if (nodisp == true)
					{
						// SE再生
						if (Sound.mIsSoundLoad)
						{
							Sound.PlayDecideSE();
						}

						m_snsDispFlag = SnsDispSwitchMode.SNSDISPMODE_DISP_ON;
						SNSFriendDisplaySwitch();

						m_currentPage = 1;
						updateResetPage();

						m_state = State.SNS_FRIEND_LOGIN_START;
					}
				}
			}
		}

		private bool SNSNoDispToggleGet()
		{
			bool nodisp = false;
			if (this.e_SnsDispSwitchOn != null)
			{
				Toggle sns_toggle = e_SnsDispSwitchOn.GetComponent<Toggle>();
				if (sns_toggle != null)
				{
					if (sns_toggle.isOn == true)
					{
						nodisp = true;
					}
				}
			}
			return nodisp;
		}

		private void stateSnsProfileWindowOpen()
		{
			// クラブ情報を生成しプロフィール表示
			ClubInformation.CreateInstance();
			if( ClubInformation.IsInstance )
			{
				ClubInformation.Instance.SetActive( true );
				ClubInformation.Instance.SetOtherClubInfo( m_targetUser );
				// Only social friends on the social tab get the social section and their social
				// data; the shared PROFILE_WINDOW_WAIT then handles the close.
				if ((m_mode == Mode.FRIENDS )&&( m_currentToggleType == ToggleType.SNS_FRIEND_LIST ))
				{
					ClubInformation.Instance.SNSClubInfoSnsSet(true);
					ClubInformation.Instance.SNSClubInfoUserDataSet(m_snsTargetUser);
				}
				else
				{
					ClubInformation.Instance.SNSClubInfoSnsSet(false);
				}
			}
			// The mask is destroyed before the profile opens.
			SNSSnsFriendMaskDelete();
			m_state = State.PROFILE_WINDOW_WAIT;
		}

		public void SNSDispProfileFriendship( OtherUser user_info, SnsFriend sns_user_info )
		{
			if (m_state != State.NONE) {
				return;
			}

			m_targetUser = user_info;
			m_snsTargetUser = sns_user_info;
			// The friendship at opening time is kept so stateProfileWindowWait can tell whether it
			// changed.
			m_snsProfileFriendship = m_targetUser.friendship;
			m_state = State.SNS_PROFILE_WINDOW_OPEN;
		}

		// フレンドリストフィター
		private void SNSFriendFitter()
		{
			if (m_currentToggleType == ToggleType.SNS_FRIEND_LIST)
			{
				if (m_snsContensFitter == null)
				{
					// Added once and reused; leaving the social tab destroys it so the regular
					// tab's manual height applies.
					m_snsContensFitter = this.e_ViewObject.AddComponent<ContentSizeFitter>();
					m_snsContensFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
				}
			}
			else
			{
				if (m_snsContensFitter != null)
				{
					Object.Destroy(e_ViewObject.GetComponent<ContentSizeFitter>());
					m_snsContensFitter = null;
				}
			}
		}

		// SNS用マスク
		private void SNSSnsFriendMaskSet(bool flag)
		{
			// Does nothing until a social flow has loaded the mask.
			if (s_snsprefab != null)
			{
				s_snsprefab.SetActive(flag);
			}
		}

		private void SNSSnsFriendMaskDelete()
		{
			if (s_snsprefab != null)
			{
				Object.Destroy(s_snsprefab);
				s_snsprefab = null;
			}
		}

		// SNSフレンドリストクリアー
		private void SNSSnsFriendListClear()
		{
			// Going through setUserInfoListOrigin also hides the social buttons and windows and
			// redraws the regular page empty.
			List<OtherUser> list = new List<OtherUser>();
			list.Clear();

			setUserInfoListOrigin( list );
		}

		// SNSフレンドリスト更新開始
		private void stateSnsFriendResetLoginStart()
		{
			if (s_snsprefab == null)
			{
				s_snsprefab = Object.Instantiate( Resources.Load( "Common/SnsConnect/SnsMask_Canvas") ) as GameObject;
			}

			// Clearing the list clamps m_currentPage again, so the page chosen by the page buttons
			// is saved and restored around it.
			int nowpage = this.m_currentPage;
			this.SNSSnsFriendListClear();
			this.m_currentPage = nowpage;

			// Skips SNS_FRIEND_LOGIN_CHECK and moves straight to the login wait.
			SNSFriendLoginStart(State.SNS_FRIEND_LOGIN_WAIT);
		}

		// SNSフレンドリスト取得開始
		private void stateSnsFriendLoginStart()
		{
			if (s_snsprefab == null)
			{
				s_snsprefab = Object.Instantiate( Resources.Load( "Common/SnsConnect/SnsMask_Canvas") ) as GameObject;
			}
			this.SNSSnsFriendListClear();
			this.m_state = State.SNS_FRIEND_LOGIN_CHECK;
		}

		// SNSフレンドログイン開始
		private void stateSnsFriendLoginStartCheck()
		{
			SNSFriendLoginStart(State.SNS_FRIEND_LOGIN_WAIT);
		}

		// SNSフレンドログイン開始
		private void SNSFriendLoginStart(State _state)
		{
			this.m_state = _state;

			// Logging out first forces a fresh login with the two permissions; the mask blocks
			// input while the login runs.
			FacebookManager.Instance.FBMLogout();
			List<string> permissionsList = new List<string>();		// 要求する権限
			permissionsList.Add("public_profile");
			permissionsList.Add("user_friends");
			FacebookManager.Instance.FBMLogin(permissionsList);

			SNSSnsFriendMaskSet(true);
		}

		// SNSフレンドログイン待ち
		private void stateSnsFriendLoginWait()
		{
			SNSFriendLoginWait(State.SNS_FRIEND_REFRESH_WAIT, State.SNS_FRIEND_CANCEL, State.SNS_FRIEND_FAILURE);
		}

		// SNSフレンドログイン待ち
		private void SNSFriendLoginWait(State _state1, State _state2, State _state3)
		{
			// Nothing happens until the login reports finished. A true result from
			// FBMLoginErrorCheck leads to the token refresh; otherwise a cancel plays the cancel
			// sound and goes to _state2, and anything else goes to _state3.
			if (FacebookManager.Instance.FBMLoginFinishCheck() == true)
			{
				if (FacebookManager.Instance.FBMLoginErrorCheck() == true)
				{
					this.m_state = _state1;
					FacebookManager.Instance.FBMAccessTokenRefresh();
				}
				else
				{
					if (FacebookManager.Instance.FBMLoginCancelCheck() == true)
					{
						if (Sound.mIsSoundLoad)
						{
							Sound.PlayCancelSE();
						}

						this.m_state = _state2;
					}
					else
					{
						this.m_state = _state3;
					}
				}
			}
		}

		// SNS認証更新待ち
		private void stateSnsFriendRefreshWait()
		{
			SNSFriendRefreshWait(SnsNetMode.SNSMODE_FRIEND_LIST, State.SNS_FRIEND_CONNECT_WAIT, State.SNS_FRIEND_FAILURE);
		}

		// SNS認証更新待ち
		private void SNSFriendRefreshWait(SnsNetMode _mode, State _state1, State _state2)
		{
			// After the refresh finishes, a logged-in session moves to the connect wait, hides the
			// mask and sends the request for this mode; a missing session goes to the failure
			// state.
			if (FacebookManager.Instance.FBMAccessTokenRefreshCheck() == true)
			{
				if (FacebookManager.Instance.FBMLoginCheck() == true)
				{
					this.m_state = _state1;
					SNSSnsFriendMaskSet(false);

					int result = 1;
					string token = FacebookManager.Instance.FBMAccessTokenRefreshGet();

					// The list login resets the buffer so the new page scrolls to the top; the
					// display switch and proposal keep the current count so the page keeps its
					// scroll position.
					m_snsFriendCountBuffer = 0;
					switch (_mode)
					{
						case SnsNetMode.SNSMODE_FRIEND_LIST:
							new MessageSocialUserInfo(callbackSnsFriend, result, token).Send();
							break;
						case SnsNetMode.SNSMODE_FRIEND_DISP:
							m_snsFriendCountBuffer = m_snsFriendCount;
							new MessageSetDispSocialFriends(callbackSnsFriend, result, token, result, m_snsTargetUser.social_data.id, m_snsFriendDispFlag).Send();
							break;
						case SnsNetMode.SNSMODE_FRIEND_PROPOSE:
							m_snsFriendCountBuffer = m_snsFriendCount;
							new MessageProposeSocialFriendships(callbackSnsFriend, result, token, m_snsTargetUser.user_id).Send();
							break;
					}
				}
				else
				{
					this.m_state = _state2;
				}
			}
		}

		private void stateGetSnsFriendListStart()
		{
			this.m_state = State.GET_SNS_FRIEND_LIST_WAIT;
			// The request asks for one page: page 3 at 30 per page sends offset 60 and range 30;
			// page values below 1 are sent as offset 0.
			int result = (int)this.m_snsDispFlag;
			int filter_value = this.m_sns_filter_value;
			int sort_type = this.m_sns_sort_type;
			int sort_value = this.m_sns_sort_value;
			int page = this.m_currentPage - 1;
			if (page < 0)
			{
				page = 0;
			}
			int range = m_onePageDispMax;
			int version = 1;
			string token = FacebookManager.Instance.FBMAccessTokenRefreshGet();
			new MessageGetSocialFriendShips(callbackSnsFriend, version, token, result, filter_value, sort_type, sort_value, page*range, range).Send();
		}

		private void stateGetSnsFriendIconWait()
		{
			// Waits until every icon downloader for the page reports it is no longer busy.
			if (SNSFriendListNetworkEndCheck() == true)
			{
				// SNSフレンドリストイメージ表示
				this.m_state = State.GET_SNS_FRIEND_REWARD_MAIN;
				StartCoroutine(SNSFriendListIconSetup());
			}
		}

		private void stateGetSnsFriendRewardMain()
		{
			// Waits for the list scroll reset, then shows one award dialog at a time while awards
			// remain, and shows the mask again before the page check.
			if (s_snsScrollRectFlag == true)
			{
				if (this.m_snsFriendAwardCount > 0)
				{
					this.m_state = State.GET_SNS_FRIEND_REWARD_DIALOG;
					SNSFriendAwardDialog();
				}
				else
				{
					SNSSnsFriendMaskSet(true);
					this.m_state = State.GET_SNS_FRIEND_PAGE_CHECK;
				}
			}
		}

		private void stateGetSnsFriendPageCheck()
		{
			this.m_state = State.GET_SNS_FRIEND_LIST_END;
			// An empty page that is neither the first nor the last page steps back one page and
			// fetches again, clearing the page display and the registered count while it does.
			if ((this.m_snsFriendCount == 0)&&(this.m_currentPage > 1)&&(this.m_currentPage != getNumPage()))
			{
				this.m_currentPage--;
				this.m_state = State.GET_SNS_FRIEND_LIST_START;
				updateResetPage();

				this.m_snsFriendRegister = 0;
				updateSnsFriendNum();
			}
		}

		private void stateGetSnsFriendListEnd()
		{
			// Hides and destroys the mask and returns to idle; this ends every successful social
			// flow.
			SNSSnsFriendMaskSet(false);
			SNSSnsFriendMaskDelete();
			this.m_state = State.NONE;
		}

		private void stateSnsFriendCancel()
		{
			// A cancelled login resets paging and counts and shows the cancel message; it then
			// takes the same dialog path as a failure.
			updateNotFoundMsgText();
			m_currentPage = 1;
			m_snsFriendMax = 0;
			updateResetPage();

			this.m_snsFriendRegister = 0;
			updateSnsFriendNum();

			this.m_state = State.SNS_FRIEND_DIALOG_OK;
			this.m_resultString = TextDataManager.Change("MSG_SNSLINK_D_02");
		}

		private void stateSnsFriendCancelDialogWait()
		{
			// After the dialog closes, the list is cleared and a new login starts.
			if (m_fbDialogWaitFlag == true)
			{
				SNSSnsFriendListClear();
				SNSSnsFriendMaskSet(false);

				this.m_state = State.SNS_FRIEND_LOGIN_START;
			}
		}

		private void stateSnsFriendFailure()
		{
			// Paging is reset to a single empty page before the error dialog, so nothing from the
			// last page stays visible.
			updateNotFoundMsgText();
			m_currentPage = 1;
			m_snsFriendMax = 0;
			updateResetPage();

			this.m_snsFriendRegister = 0;
			updateSnsFriendNum();

			this.m_state = State.SNS_FRIEND_DIALOG_OK;
			this.m_resultString = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_09");
		}

		private void stateSnsFriendDialog(State _state)
		{
			// The mask is hidden and the flag cleared before the dialog opens; the callback sets
			// the flag that the matching wait state polls.
			this.SNSSnsFriendMaskSet(false);

			m_fbDialogWaitFlag = false;
			this.m_state = _state;
			DialogManager.mInstance.CallAppliDialogBase(m_resultString, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
			{
				m_fbDialogWaitFlag = true;
			});
		}

		private void stateSnsFriendDialogWait(State _state)
		{
			if (m_fbDialogWaitFlag == true)
			{
				this.m_state = _state;
			}
		}

		private void stateSnsFriendReset()
		{
			// Ends a failed flow: the list is emptied, the mask destroyed and the not-found notice
			// shown with the social text.
			this.SNSSnsFriendListClear();
			this.SNSSnsFriendMaskDelete();
			updateNotFoundMsgText();
			if (this.e_NotFoundMsg != null)
			{
				this.e_NotFoundMsg.SetActive(true);
			}

			this.m_state = State.NONE;
		}


		// SNSフレンドログイン開始
		private void stateSnsFriendDispLoginStart()
		{
			// The display switch reuses the login and refresh steps, but through its own wait
			// states so the refresh sends the switch request.
			SNSFriendLoginStart(State.SNS_FRIEND_LIST_DISP_WAIT);
		}

		// SNSフレンドログイン待ち
		private void stateSnsFriendDispLoginWait()
		{
			SNSFriendLoginWait(State.SNS_FRIEND_REFRESH_DISP_WAIT, State.SNS_FRIEND_CANCEL, State.SNS_FRIEND_FAILURE);
		}

		// SNS認証更新待ち
		private void stateSnsFriendDispRefreshWait()
		{
			SNSFriendRefreshWait(SnsNetMode.SNSMODE_FRIEND_DISP, State.SNS_FRIEND_CONNECT_DISP_WAIT, State.SNS_FRIEND_FAILURE);
		}

		private void stateSnsFriendFailureReturn()
		{
			// Unlike stateSnsFriendFailure, closing this dialog fetches the list again instead of
			// resetting it.
			m_state = State.SNS_FRIEND_DIALOG_RETURN_OK;
			this.m_resultString = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_09");

			m_currentPage = 1;
			m_snsFriendMax = 0;
			updateResetPage();

			this.m_snsFriendRegister = 0;
			updateSnsFriendNum();
		}

		// SNSフレンドリスト再取得
		private void stateSnsFriendRestart()
		{
			// Clears the shown list and the mask, then fetches the current page with the existing
			// token, without a new login.
			this.SNSSnsFriendListClear();
			this.SNSSnsFriendMaskSet(false);
			this.m_state = State.GET_SNS_FRIEND_LIST_START;
		}

		// フレンド登録数の表示更新
		private void updateSnsFriendNum()
		{
			// The social count replaces the regular friend count and its title while the social
			// tab is active.
			if (this.e_TextFriendNumTitle != null)
			{
				this.e_TextFriendNumTitle.gameObject.SetActive(false);
			}
			if (this.e_TextFriendNum != null)
			{
				this.e_TextFriendNum.gameObject.SetActive(false);
			}
			this.e_TextSnsFriendNum.text = TextFormatter.Format(TextDataManager.Change("MSG_SNS_FRIEND_NUM"), new object[] { m_snsFriendRegister });
			this.e_TextSnsFriendNum.gameObject.SetActive(true);
		}

		// SNSフレンド一表示切り替え
		private void SNSFriendDisplaySwitch()
		{
			if (this.e_SnsDispSwitchBtn != null)
			{
				// Both modes refresh the two label toggles and show the switch button; they differ
				// only in which flag value was set before.
				if (m_snsDispFlag == SnsDispSwitchMode.SNSDISPMODE_DISP_ON)
				{
					if ((this.e_SnsDispSwitchOn != null)&&(this.e_TextSnsDispSwitchOn != null))
					{
						this.e_TextSnsDispSwitchOn.UpdateView();
					}
					if ((this.e_SnsDispSwitchOff != null)&&(this.e_TextSnsDispSwitchOff != null))
					{
						this.e_TextSnsDispSwitchOff.UpdateView();
					}
					if (this.e_SnsDispSwitchBtn != null)
					{
						e_SnsDispSwitchBtn.SetActive(true);
					}
				}
				else if (m_snsDispFlag == SnsDispSwitchMode.SNSDISPMODE_DISP_ALL)
				{
					if ((this.e_SnsDispSwitchOn != null) && (this.e_TextSnsDispSwitchOn != null))
					{
						this.e_TextSnsDispSwitchOn.UpdateView();
					}
					if ((this.e_SnsDispSwitchOff != null) && (this.e_TextSnsDispSwitchOff != null))
					{
						this.e_TextSnsDispSwitchOff.UpdateView();
					}
					if (this.e_SnsDispSwitchBtn != null)
					{
						e_SnsDispSwitchBtn.SetActive(true);
					}
				}
			}
		}

		// SNS報酬ダイアログ表示
		private void SNSFriendAwardDialog()
		{
			this.m_resultString = TextDataManager.Change("MSG_SNS_REWARD_DMES");
			// Awards are shown in list order: with 3 awards and 3 remaining the index is 0, then 1
			// and 2 as the callback counts down.
			int index = m_SnsFriendAwardList.Count - m_snsFriendAwardCount;
			int awardCount = m_SnsFriendAwardList[index].award_list.Count;
			int id = m_SnsFriendAwardList[index].award_id;
			string awardname = null;
			for (int i = 0; i < awardCount; i++)
			{
				switch (m_SnsFriendAwardList[index].award_list[i].target_type)
				{
					case (int)SnsFriendAwardsData.AwardType.PLAYER:
					case (int)SnsFriendAwardsData.AwardType.RETIRED_PLAYER:
						CommonFootballerData footballerData = null;
						// Player awards go through the substitute table before the footballer
						// lookup; a player not found is left out of the text.
						int player_id = SubstituteItemDataManager.Substitute(m_SnsFriendAwardList[index].award_list[i].target_value, true);
						footballerData = PcFootballerDataManager.Get(player_id);
						if (footballerData != null)
						{
							// awardname starts as null, and string concatenation treats null as
							// empty, so the first line starts with a line break.
							awardname += "\n" + "<color=#FFFF00>" + footballerData.name + footballerData.playing_year + "</color>";
						}
						break;
					case (int)SnsFriendAwardsData.AwardType.ITEM:
					case (int)SnsFriendAwardsData.AwardType.MONEY:
					case (int)SnsFriendAwardsData.AwardType.MEDAL:
						awardname += "\n" + "<color=#FFFF00>" + GameCommonManager.GetItemName(m_SnsFriendAwardList[index].award_list[i].target_value) + "</color>";
						break;
				}
			}
			SnsFriendAwardsData data = SnsFriendAwardsDataManager.GetSnsFriendAwardsDataId(id);
			// The base message takes the friend count of the award's master data, and the item
			// lines are appended after it.
			this.m_resultString = TextFormatter.Format(m_resultString, new object[] { data.sns_friend_count });
			this.m_resultString += awardname;
			SNSSnsFriendMaskSet(false);
			DialogManager.mInstance.CallAppliDialogBase(m_resultString, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
			{
				this.m_state = State.GET_SNS_FRIEND_REWARD_MAIN;
				m_snsFriendAwardCount--;
				if (m_snsFriendAwardCount < 0)
				{
					m_snsFriendAwardCount = 0;
				}
			});
		}

		// SNSイメージウィンドウの初期化
		private void SNSFriendImageWindowSetup()
		{
			if (e_snsImageWindow != null)
			{
				e_snsImageWindow.SetActive(false);
			}
			// Built once with the same size as the regular pool, so a full server page always
			// fits.
			if ((e_snsImageWindow != null)&&(m_snsUserWindowList.Count == 0))
			{
				for (int i = 0; i < m_onePageDispMax; i++)
				{
					GameObject button_parent_object = GameObject.Instantiate(e_snsImageWindow) as GameObject;
					button_parent_object.transform.SetParent(e_ViewObject.transform, false);
					button_parent_object.SetActive(false);
					m_snsUserWindowList.Add(button_parent_object.GetComponent<SnsFriendImageWindow>());
					m_snsUserWindowList[i].SetCanvasFriend(this);
				}
			}
		}

		// SNSイメージウィンドウの表示、非表示
		private void SNSFriendImageWindowDisp(bool flag)
		{
			// Shows or hides every window in the pool, whether or not it holds a friend.
			if ((e_snsImageWindow != null)&&(m_snsUserWindowList.Count > 0))
			{
				for (int i = 0; i < m_snsUserWindowList.Count; i++)
				{
					m_snsUserWindowList[i].gameObject.SetActive(flag);
				}
			}
		}

		// SNSイメージウィンドウの削除
		private void SNSFriendImageWindowDelete()
		{
			// Clones are found by the default instance name of their template, as in
			// destroyUserWindowList.
			foreach (Transform transform in e_ViewObject.transform)
			{
				if (transform.name == "SnsFriendListPanel(Clone)")
				{
					Object.Destroy(transform.gameObject);
				}
			}
			for (int i = 0; i < m_snsUserWindowList.Count; i++)
			{
				m_snsUserWindowList[i].DestroyTexture();
			}
			m_snsUserWindowList.Clear();
		}

		// SNSフレンドプロフィール表示非表示決定
		public void SNSFriendPanelNoDisp(SnsFriend user_info, bool flag)
		{
			if (m_state == State.NONE)
			{
				// 未登録フレンドのみ処理対象とする
				if (user_info.friendship == 0)
				{
					m_snsTargetUser = user_info;
					if (flag == true)
					{
						m_snsFriendDispFlag = 0;
					}
					else
					{
						m_snsFriendDispFlag = 1;
					}
					m_state = State.SNS_FRIEND_LIST_DISP_START;
				}
			}
		}

		// SNSフレンドリクエスト送信
		public void SNSApplicationFriendship(SnsFriend sns_user_info, OtherUser user_info)
		{
			// Stores both the social and the game user data; the confirmation dialog shows the
			// club name of the game user.
			if (m_state == State.NONE)
			{
				m_snsTargetUser = sns_user_info;
				m_targetUser = user_info;
				m_state = State.SNS_PROPOSE_FRIEND_START;
			}
		}

		// フレンド申請開始（SNS）
		private void stateSnsProposeFriendStart()
		{
			// The state moves to the wait first so the dialog is not opened again on the next
			// frame. Yes sets the flag the wait state polls; No or close ends the flow through
			// GET_SNS_FRIEND_LIST_END.
			m_state = State.SNS_PROPOSE_FRIEND_WAIT;
			m_fbDialogWaitFlag = false;
			string dialogText = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST01"), new object[] { m_targetUser.club_name });
			DialogManager.mInstance.CallAppliDialogBase(dialogText, BaseDialog.ButtonType.YesNoClose, (Dialog dialog, int result) =>
			{
				if (result == (int)BaseDialog.Result.Yes)
				{
					m_fbDialogWaitFlag = true;
				}
				else
				{
					m_state = State.GET_SNS_FRIEND_LIST_END;
				}
			});
		}

		// フレンド申請待ち（SNS）
		private void stateSnsProposeFriendWait()
		{
			// After Yes, a login starts for the proposal, followed by the refresh and the proposal
			// request.
			if (m_fbDialogWaitFlag == true)
			{
				SNSFriendLoginStart(State.SNS_PROPOSE_FRIEND_LOGIN_WAIT);
			}
		}

		// フレンド申請ログイン開始（SNS）
		private void stateSnsProposeFriendLoginWait()
		{
			SNSFriendLoginWait(State.SNS_PROPOSE_FRIEND_REFRESH_WAIT, State.SNS_FRIEND_CANCEL, State.SNS_FRIEND_FAILURE);
		}

		// フレンド申請認証更新待ち（SNS）
		private void stateSnsProposeFriendRefreshWait()
		{
			SNSFriendRefreshWait(SnsNetMode.SNSMODE_FRIEND_PROPOSE, State.SNS_PROPOSE_FRIEND_CONNECT_WAIT, State.SNS_FRIEND_FAILURE);
		}

		// SNSフレンド共有
		private void stateSnsFriendShareStart()
		{
			if (s_snsprefab == null)
			{
				s_snsprefab = Object.Instantiate(Resources.Load("Common/SnsConnect/SnsMask_Canvas")) as GameObject;
			}

			// The URL table is loaded on demand, falling back to local data if loading leaves it
			// unset.
			if (WebViewUrlDataManager.IsSetup() == false)
			{
				WebViewUrlDataManager.Instance.Load();
				if (WebViewUrlDataManager.IsSetup() == false)
				{
					WebViewUrlDataManager.Instance.LocalSetup();
				}
			}

			string link = null;
			WebViewUrlData url = null;
			GameConstantData type = GameConstantDataManager.Get("URL_WEBVIEW_TYPE_FREQUEST_LINK");
			if (type != null)
			{
				// The link and the image URL both come from the URL table, chosen by the user's
				// division, region group and a type constant.
				url = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, type.intValue);
			}
			if (url != null)
			{
				link = url.GetURL();
			}

			string picture = null;
			url = null;
			type = GameConstantDataManager.Get("URL_WEBVIEW_TYPE_FREQUEST_GRAPH");
			if (type != null)
			{
				url = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, type.intValue);
			}
			if (url != null)
			{
				picture = url.GetURL();
			}

			// The share starts only when both URLs were found; otherwise the failure dialog is
			// shown.
			if ((link != null)&&(picture != null))
			{
				string title = TextDataManager.Change("MSG_SNS_FREQUEST_TITLE");
				string disp = TextDataManager.Change("MSG_SNS_FREQUEST_DISP");
				FacebookManager.Instance.FBMShareLink(link, picture, title, disp);

				m_state = State.SNS_FRIEND_REQUEST_START_WAIT;
				
			}
			else
			{
				m_state = State.SNS_FRIEND_REQUEST_FAILURE;
			}

			if (WebViewUrlDataManager.IsExistInstance)
			{
				WebViewUrlDataManager.Instance.Reset();	// もうURLデータは用無し
			}
		}

		// SNSフレンド共有待ち
		private void stateSnsFriendShareWait()
		{
			if (FacebookManager.Instance.FBMShareLinkFinishCheck() == true)
			{
				// Error code 0 shows the failure dialog, codes 1 and 2 end quietly through the
				// reset, and any other code shows the cancel dialog.
				int errorcode = FacebookManager.Instance.FBMShareLinkErrorCheck();

				if (errorcode == 0)
				{
					m_state = State.SNS_FRIEND_REQUEST_FAILURE;
				}
				else if ((errorcode == 1)||(errorcode == 2))
				{
					m_state = State.SNS_FRIEND_REQUEST_RESET;
				}
				else
				{
					m_state = State.SNS_FRIEND_REQUEST_CANCEL;
				}
			}
		}

		// SNSフレンド共有キャンセル
		private void stateSnsFriendShareCancel()
		{
			m_state = State.SNS_FRIEND_REQUEST_DIALOG_OK;
			this.m_resultString = TextDataManager.Change("MSG_SNSLINK_D_02");
		}

		// SNSフレンド共有失敗
		private void stateSnsFriendShareFailure()
		{
			m_state = State.SNS_FRIEND_REQUEST_DIALOG_OK;
			this.m_resultString = TextDataManager.Change("MSG_SNS_FREQUEST_ERROR_01");
		}

		// SNSフレンド共有リセット
		private void stateSnsFriendShareReset()
		{
			if (this.e_SnsShareToggle != null)
			{
				// The share toggle is turned off again so the next tap raises a new change event.
				Toggle sns_toggle = this.e_SnsShareToggle.GetComponent<Toggle>();
				sns_toggle.isOn = false;
				this.e_SnsShareToggle.UpdateView();
			}
			SNSSnsFriendMaskDelete();
			m_state = State.NONE;
		}

		// SNS報酬一覧表示開始
		private void SNSFriendAwardSet()
		{
			if (s_snsAwardPrefab == null)
			{
				// Loaded once from Resources and kept hidden until the award list reply arrives.
				s_snsAwardPrefab = Object.Instantiate( Resources.Load( "Scene/Friend/SnsAwardList")) as GameObject;
				if (s_snsAwardPrefab != null)
				{
					s_snsAwardPrefab.SetActive(false);
				}
			}
		}

		// SNS報酬一覧表示削除
		private void SNSFriendAwardDelete()
		{
			if (s_snsAwardPrefab != null)
			{
				Object.Destroy(s_snsAwardPrefab);
				s_snsAwardPrefab = null;
			}

			if (m_SnsFriendAwardList != null)
			{
				m_SnsFriendAwardList.Clear();
			}
		}

		// SNS報酬一覧表示取得開始
		private void stateGetSnsFriendAwardListStart()
		{
			this.m_state = State.SNS_FRIEND_AWARD_LIST_WAIT;
			// The reply goes to callbackSnsFriend under the rewards command, which builds the list
			// and enters SNS_FRIEND_AWARD_LIST_MAIN.
			new MessageGetUserSnsFriendAwards(callbackSnsFriend).Send();
		}

		// 画像処理
		private UnityEngine.Texture loadItemTexture(ItemData data)
		{
			// キャッシュになければ読み込み
			int key = data.id;
			// The cache is created on first use and shared by every instance.
			if(s_snsIconTexCache == null)
			{
				s_snsIconTexCache = new Dictionary<int, UnityEngine.Texture>();
			}
			UnityEngine.Texture texture = null;
			if (s_snsIconTexCache.ContainsKey(key))
			{
				//使う側がDestoryすると問題になりそうなので
				//基本２個以上同じ画像を生成することはない
				//とおもうので共有参照でデータ削除時はそちらで削除
				texture = s_snsIconTexCache[key];
			}
			else
			{
				// The icon is tried first, then the full texture; the result is cached even when
				// null, so a missing image is not loaded again.
				texture = data.LoadIcon();
				if (texture == null)
				{
					texture = data.LoadTexture();
				}
				s_snsIconTexCache.Add(key, texture);
			}
			return texture;
		}
		/// <summary>
		/// Drops the shared cache; the cached textures are released only from the dictionary, not
		/// destroyed.
		/// </summary>
		public static void ClearItemTextureCache()
		{
			if(s_snsIconTexCache != null)
			{
				s_snsIconTexCache.Clear();
				s_snsIconTexCache = null;
			}

		}

		// SNSフレンドリスト取得通信コールバック
		private void SNSFriendListSetup(MessageGetSocialFriendShips msg)
		{
			// Pending downloads and windows from the previous page are cleared before the new page
			// is filled.
			m_snsFriendCount = 0;

			SNSFriendListNetworkEndAll();
			SNSFriendImageWindowDisp(false);
			// The registered count and the total used for paging come from the reply, even when it
			// holds no friends.
			m_snsFriendRegister = msg.m_SnsFriendsRegister;
			m_snsFriendMax = msg.m_SnsFriendsMax;

			if (this.e_NotFoundMsg != null)
			{
				this.e_NotFoundMsg.SetActive(false);
			}

			if (msg.m_SnsFriends == null)
			{
				m_snsFriendCount = 0;
				this.m_snsSnsIconList.Clear();
				updateNotFoundMsgText();
				if (this.e_NotFoundMsg != null)
				{
					this.e_NotFoundMsg.SetActive(true);
				}
			}
			else
			{
				if (msg.m_SnsFriends.Count <= 0)
				{
					updateNotFoundMsgText();
					if (this.e_NotFoundMsg != null)
					{
						this.e_NotFoundMsg.SetActive(true);
					}
				}

				m_snsFriendCount = msg.m_SnsFriends.Count;
				// The count is capped at the pool size: 35 friends returned with a 30-window pool
				// show 30.
				if (m_snsFriendCount > m_snsUserWindowList.Count)
				{
					m_snsFriendCount = m_snsUserWindowList.Count;
				}

				for (int i = 0; i < m_snsFriendCount; i++)
				{
					SnsFriend user_info = new SnsFriend();
					user_info = msg.m_SnsFriends[i].GetSnsFriendData();
					OtherUser other_user = new OtherUser();
					other_user = msg.m_SnsFriends[i].GetSnsFriendOtherUser();
					// Each window receives its friend data and a downloader for the icon, started
					// as a coroutine with the window index.
					m_snsUserWindowList[i].SetSnsUserData(user_info, other_user);
					m_snsUserWindowList[i].gameObject.SetActive(true);

					m_snsFW = new SnsFriendWeb();
					m_snsSnsIconList.Add(m_snsFW);
					string url = user_info.social_data.icon_url;
					m_snsFW.SNSWebUrlSet(url, i);
					StartCoroutine(m_snsFW.SNSWebNetworkStart());
				}
			}

			int listnum = m_snsFriendCount;

			bool scroll_flag = true;

			float height = listnum * ( e_ViewObjectLayout.cellSize.y + e_ViewObjectLayout.spacing.y ) - e_ViewObjectLayout.spacing.y;  // 外セルの枠も含め、セル間のマージンを加えた値
			height += e_ViewObjectLayout.padding.top + e_ViewObjectLayout.padding.bottom;

			// 全フレンドが一面に収まる時は、スクロールしない
			if( height <= this.e_ScrollAreaRectTrans.sizeDelta.y )
			{
				scroll_flag = false;
				m_snsFriendCountBuffer = 0;
			}

			setEnableScroll( scroll_flag );

			// 先頭にスクロールバーを持っていくようスクロール位置を変更
			s_snsScrollRectFlag = false;
			StartCoroutine(SNSFriendListVreset());

			if (msg.m_SnsAwards == null)
			{
				m_snsFriendAwardCount = 0;
				m_SnsFriendAwardList.Clear();
			}
			else
			{
				m_snsFriendAwardCount = msg.m_SnsAwards.Count;
				m_SnsFriendAwardList.Clear();
				// Awards are copied field by field into new objects, so later changes to the reply
				// do not affect the stored list.
				foreach (SnsFriendAward award in msg.m_SnsAwards)
				{
					SnsFriendAward list = new SnsFriendAward();
					list.award_id = award.award_id;
					list.is_footballer_award = award.is_footballer_award;
					list.award_list = new List<SnsFriendAwardList>();
					foreach (SnsFriendAwardList award_list in award.award_list)
					{
						SnsFriendAwardList chaild_list = new SnsFriendAwardList();
						chaild_list.get_result = award_list.get_result;
						chaild_list.target_type = award_list.target_type;
						chaild_list.target_value = award_list.target_value;
						chaild_list.cnt = award_list.cnt;
						list.award_list.Add(chaild_list);
					}
					m_SnsFriendAwardList.Add(list);
				}
			}

			updatePage();
			updateSnsFriendNum();
		}

		// SNSフレンドリスト削除
		private void SNSFriendListDelete()
		{
			// Award item windows exist only after the award list has been built once.
			if (s_snsAwardObject != null)
			{
				foreach (Transform transform in s_snsAwardObject.transform)
				{
					if (transform.name == "SnsAwardWindow(Clone)")
					{
						Object.Destroy(transform.gameObject);
					}
				}
				// The award list windows are destroyed by name match; they hold no textures, and the
				// social friend windows keep theirs.
				m_snsAwardItemWindowList.Clear();
			}
		}

		// SNSフレンドリスト通信終了
		private void SNSFriendListNetworkEndAll()
		{
			// Each downloader is stopped and then destroyed; the list is emptied so the icon wait
			// does not see old entries.
			foreach(SnsFriendWeb it in this.m_snsSnsIconList)
			{
				it.SNSWebNetworkEnd();
				Object.Destroy(it);	// プロトコルとしては持っているが意味なさそうなので
			}

			this.m_snsSnsIconList.Clear();
		}

		// SNSフレンドリスト通信終了
		private bool SNSFriendListNetworkEndCheck()
		{
			// Returns true when no downloader reports being busy; an empty list returns true at
			// once.
			foreach (SnsFriendWeb it in this.m_snsSnsIconList)
			{
				if (it.SNSWebNetworkCheck() == true)
				{
					return false;
				}
			}
			return true;
		}

		// SNSフレンドイメージ配置
		private IEnumerator SNSFriendListIconSetup()
		{
			yield return null;
		}

		// SNSフレンドスクロール処理
		private IEnumerator SNSFriendListVreset()
		{
			// Waiting for the end of the frame lets the content size fitter resize the content
			// before the position is set.
			yield return new WaitForEndOfFrame();

			if (e_ScrollRect != null)
			{
				// 更新前は下部にバーを持ってきて、更新後は先頭にバーを持っていくようスクロール位置を変更
				if (this.m_snsFriendCountBuffer == 0)
				{
					e_ScrollRect.verticalNormalizedPosition = 1.0f;
				}
				//スクロールバー位置を範囲内に収める
				if (e_ScrollRect.verticalNormalizedPosition > 1.0f)
				{
					e_ScrollRect.verticalNormalizedPosition = 1.0f;
				}
				else if (e_ScrollRect.verticalNormalizedPosition < 0.0f)
				{
					e_ScrollRect.verticalNormalizedPosition = 0.0f;
				}

				// A second frame end passes before the flag is set, so the next state sees the
				// settled layout.
				yield return new WaitForEndOfFrame();
			}

			s_snsScrollRectFlag = true;
		}

		// SNSフレンド報酬スクロール処理
		private IEnumerator SNSFriendAwardVreset()
		{
			// Same two-frame wait as the friend list, but for the award scroll view, which always
			// goes to the top.
			yield return new WaitForEndOfFrame();

			if (s_snsScrollRect != null)
			{
				// 先頭にバーを持っていくようスクロール位置を変更
				s_snsScrollRect.verticalNormalizedPosition = 1.0f;

				yield return new WaitForEndOfFrame();
			}
			s_snsScrollRectFlag = true;
		}

		// ページ表示リセット
		private void updateResetPage()
		{
			// Shows "1 of 1" and hides both page buttons while a social request is pending or
			// after a failure.
			this.e_TextPage.text = TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_PAGENUM01" ), new object[]{ 1 } );
			this.e_TextPageMax.text = TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_T_PAGENUM02" ), new object[]{ 1 } );
			this.e_ButtonPageNext.SetActive( false );
			this.e_ButtonPagePrev.SetActive( false );
		}

		private bool callbackSnsFriend(Message message)
		{
			bool result = false;
			string resultTotal = string.Empty;

			// SNS処理が終わったのでマスク削除
			SNSSnsFriendMaskSet(false);

			// The command id picks the reply type. Each branch goes to SNS_FRIEND_FAILURE on a
			// wrong type or an unhandled error code, and returns true for success or for an error
			// it shows in a dialog.
			if (message.command == ServerDataDefine.MESSAGE_ID.SOCIAL_LOGIN)
			{
				MessageSocialUserInfo msg = message as MessageSocialUserInfo;
				if (msg == null)
				{
					m_state = State.SNS_FRIEND_FAILURE;
					return result;
				}
				if (msg.IsSuccess())
				{
					// A successful login fetches the current page with the refreshed token.
					m_state = State.GET_SNS_FRIEND_LIST_START;
					result = true;
				}
				else
				{
					// These codes show their own error text with the numeric code; closing the
					// dialog resets the social list.
					if ((msg.procResult == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
						|| (msg.procResult == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST) 
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
						|| (msg.procResult == Network.StatusCode.ALREADY_FRIEND)
						|| (msg.procResult == Network.StatusCode.ALREADY_INVITED))
					{
						resultTotal = this.SNSFriendListErrorStringGet(msg.procResult);
						resultTotal = TextFormatter.Format(resultTotal, new object[] { (int)msg.procResult });
						DialogManager.mInstance.CallAppliDialogError(resultTotal, BaseDialog.ButtonType.Ok, (dialog, ret) =>
						{
							m_state = State.SNS_FRIEND_RESET;
						}, msg.procResult );
						result = true;
					}
					else
					{
						m_state = State.SNS_FRIEND_FAILURE;
					}
				}
			}
			else if (message.command == ServerDataDefine.MESSAGE_ID.SOCIAL_FRIENDSHIPS_SHOW)
			{
				MessageGetSocialFriendShips msg = message as MessageGetSocialFriendShips;
				if (msg == null)
				{
					m_state = State.SNS_FRIEND_FAILURE;
					return result;
				}
				if (msg.IsSuccess())
				{
					// The page is filled first, then the mask returns while the icons download,
					// and the refresh and award buttons become visible.
					this.SNSFriendListSetup(msg);
					SNSSnsFriendMaskSet(true);
					this.m_state = State.GET_SNS_FRIEND_LIST_ICON_WAIT;
					this.SNSFriendDisplaySwitch();
					if (this.e_SnsRenewalBtn != null)
					{
						this.e_SnsRenewalBtn.SetActive(true);
					}
					if (this.e_SnsAwardDispBtn != null)
					{
						this.e_SnsAwardDispBtn.SetActive(true);
					}
					result = true;
				}
				else
				{
					if ((msg.procResult == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
						|| (msg.procResult == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST) 
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
						|| (msg.procResult == Network.StatusCode.ALREADY_FRIEND)
						|| (msg.procResult == Network.StatusCode.ALREADY_INVITED))
					{
						resultTotal = this.SNSFriendListErrorStringGet(msg.procResult);
						resultTotal = TextFormatter.Format(resultTotal, new object[] { (int)msg.procResult });
						DialogManager.mInstance.CallAppliDialogError(resultTotal, BaseDialog.ButtonType.Ok, (dialog, ret) =>
						{
							m_state = State.SNS_FRIEND_RESET;
						}, msg.procResult );
						result = true;
					}
					else
					{
						m_state = State.SNS_FRIEND_FAILURE;
					}
				}
			}
			else if (message.command == ServerDataDefine.MESSAGE_ID.SOCIAL_REWARDS)
			{
				MessageGetUserSnsFriendAwards msg = message as MessageGetUserSnsFriendAwards;
				if (msg == null)
				{
					m_state = State.SNS_FRIEND_FAILURE;
					return result;
				}
				if (msg.IsSuccess())
				{
					m_state = State.SNS_FRIEND_AWARD_LIST_MAIN;

					int windowCount = 0;
					float height = 0.0f;
					GridLayoutGroup chaild = null;
					RectTransform object_rec = null;
					GameObject mask = null;
					s_snsScrollRect = null;
					GameObject Scroll = null;
					Scrollbar scroll_bar = null;

					// SNS報酬一覧
					if (s_snsAwardPrefab != null)
					{
						// The award canvas is activated before the lookups below, because
						// GameObject.Find finds active objects only.
						s_snsAwardPrefab.SetActive(true);
					}
					// The close button, scroll content and item template are found by name once
					// and kept in statics; later replies reuse them.
					if (s_snsAwardCloseBtn == null)
					{
						s_snsAwardCloseBtn = GameObject.Find("CloseBtnSnsAward");
						Button button = s_snsAwardCloseBtn.GetComponent<Button>();
						if (button != null)
						{
							button.onClick.AddListener( () => {
								OnButtonSnsFriendAwardClose();
							} );
						}
					}
					if (s_snsAwardObject == null)
					{
						s_snsAwardObject = GameObject.Find("ScrollviewSnsAwardObject");
						if (s_snsAwardObject != null)
						{
							chaild = s_snsAwardObject.GetComponent<GridLayoutGroup>();
						}
						if (object_rec == null)
						{
							object_rec = s_snsAwardObject.GetComponent<RectTransform>();
						}
					}
					if (s_snsAwardWindow == null)
					{
						s_snsAwardWindow = GameObject.Find("SnsAwardWindow");
					}
					if (mask == null)
					{
						mask = GameObject.Find("SnsAwardMask");
						if ((mask != null)&&(s_snsScrollRect == null))
						{
							s_snsScrollRect = mask.GetComponent<ScrollRect>();
						}
					}
					if (Scroll == null)
					{
						Scroll = GameObject.Find("SnsAwardScrollBar");
						if ((Scroll != null) && (scroll_bar == null))
						{
							scroll_bar = Scroll.GetComponent<Scrollbar>();
						}
					}
					if (m_snsAwardTitleText == null)
					{
						m_snsAwardTitleText = GameObject.Find("SnsTextTitleAward");
						Text Title_Text = m_snsAwardTitleText.GetComponent<Text>();
						if (Title_Text != null)
						{
							Title_Text.text = TextDataManager.Change("MSG_SNS_REWARD_LIST_01");
						}
					}
					if (m_snsAwardSubTitleText == null)
					{
						m_snsAwardSubTitleText = GameObject.Find("SnsTextSubTitleAward");
						Text SubTitle_Text = m_snsAwardSubTitleText.GetComponent<Text>();
						if (SubTitle_Text != null)
						{
							SubTitle_Text.text = TextDataManager.Change("MSG_SNS_REWARD_LIST_02");
						}
					}

					if ((s_snsAwardWindow != null)&&(s_snsAwardObject != null))
					{
						s_snsAwardWindow.SetActive(false);
						int maxidnum = SnsFriendAwardsDataManager.GetSnsFriendAwardsDataCount();
						// Award master ids are walked from 1 to the count, and an award counts as
						// received when its id appears in the reply.
						for (int i = 1; i <= maxidnum; i++)
						{
							SnsFriendAwardsData data = SnsFriendAwardsDataManager.GetSnsFriendAwardsDataId(i);
							if (data != null)
							{
								bool get = false;
								foreach (SnsAwardList get_list in msg.m_SnsAwardList)
								{
									if (get_list.award_id == data.id)
									{
										get = true;
										break;
									}
								}
								// One window is created per award item, not per award, so windowCount
								// counts items.
								foreach (AwardItem awarditem in data.m_AwardItemList)
								{
									GameObject button_parent_object = GameObject.Instantiate(s_snsAwardWindow) as GameObject;
									button_parent_object.transform.SetParent(s_snsAwardObject.transform, false);
									m_snsAwardItemWindowList.Add(button_parent_object.GetComponent<SnsAwardImageWindow>());
									m_snsAwardItemWindowList[windowCount].SetCanvasFriend(this);
									m_snsAwardItemWindowList[windowCount].SetSnsAwardItemData(awarditem, data.sns_friend_count, get);
									button_parent_object.SetActive(true);
									windowCount++;
								}
							}
						}
					}

					if (s_snsAwardScrollBar == null)
					{
						s_snsAwardScrollBar = GameObject.Find("SnsAwardScrollBar");
					}
					if (s_snsAwardScrollBar != null)
					{
						// Above 4 item windows the content is resized and the scroll bar shown.
						// Example: 6 windows at cell height 80 and spacing 8 give 6 * 88 - 8 =
						// 520, plus padding.
						if (windowCount > 4)
						{
							s_snsAwardScrollBar.SetActive(true);
							if (object_rec != null)
							{
								// サイズ調整
								height = windowCount * (chaild.cellSize.y + chaild.spacing.y) - chaild.spacing.y;
								height += (chaild.padding.top + chaild.padding.bottom);

								object_rec.sizeDelta = new Vector2(object_rec.sizeDelta.x, height);
							}
							// The close button waits until the award scroll reset has finished.
							s_snsScrollRectFlag = false;
							StartCoroutine(SNSFriendAwardVreset());
						}
						else
						{
							s_snsAwardScrollBar.SetActive(false);
						}
					}
					result = true;
				}
				else
				{
					if ((msg.procResult == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
						|| (msg.procResult == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
						|| (msg.procResult == Network.StatusCode.ALREADY_FRIEND)
						|| (msg.procResult == Network.StatusCode.ALREADY_INVITED))
					{
						resultTotal = this.SNSFriendListErrorStringGet(msg.procResult);
						resultTotal = TextFormatter.Format(resultTotal, new object[] { (int)msg.procResult });
						DialogManager.mInstance.CallAppliDialogError(resultTotal, BaseDialog.ButtonType.Ok, (dialog, ret) =>
						{
							m_state = State.SNS_FRIEND_RESET;
						}, msg.procResult );
						result = true;
					}
					else
					{
						m_state = State.SNS_FRIEND_FAILURE;
					}
			   }
			}
			else if (message.command == ServerDataDefine.MESSAGE_ID.SET_DISP_SOCIAL_FRIENDS)
			{
				MessageSetDispSocialFriends msg = message as MessageSetDispSocialFriends;
				if (msg == null)
				{
					m_state = State.SNS_FRIEND_FAILURE;
					return result;
				}
				if (msg.IsSuccess())
				{
					// A successful display switch fetches the current page again so the change
					// shows.
					this.m_state = State.GET_SNS_FRIEND_LIST_START;
					result = true;
				}
				else
				{
					// For the display switch, closing the error dialog fetches the list again
					// instead of resetting it.
					if ((msg.procResult == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
						|| (msg.procResult == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
						|| (msg.procResult == Network.StatusCode.ALREADY_FRIEND)
						|| (msg.procResult == Network.StatusCode.ALREADY_INVITED))
					{
						resultTotal = this.SNSFriendListErrorStringGet(msg.procResult);
						resultTotal = TextFormatter.Format(resultTotal, new object[] { (int)msg.procResult });
						DialogManager.mInstance.CallAppliDialogError(resultTotal, BaseDialog.ButtonType.Ok, (dialog, ret) =>
						{
							m_state = State.SNS_FRIEND_LIST_RESTART;
						}, msg.procResult );
						result = true;
					}
					else
					{
						m_state = State.SNS_FRIEND_FAILURE;
					}
				}
			}
			else if(message.command == ServerDataDefine.MESSAGE_ID.SOCIAL_FRIENDSHIPS_PROPOSE)
			{
				MessageProposeSocialFriendships msg = message as MessageProposeSocialFriendships;
				if (msg == null)
				{
					m_state = State.SNS_FRIEND_FAILURE;
					return result;
				}
				if (msg.IsSuccess())
				{
					// The success message names the social friend, and the success dialog state
					// then fetches the list again.
					m_resultString = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST02"), new object[] { m_snsTargetUser.social_data.name });
					m_state = State.SNS_PROPOSE_FRIEND_SUCCESS;
					result = true;
				}
				else
				{
					// A proposal also handles the two friend limit codes: after their dialog the
					// flow ends, while the other codes fetch the list again.
					if ((msg.procResult == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
						|| (msg.procResult == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
						|| (msg.procResult == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
						|| (msg.procResult == Network.StatusCode.ALREADY_FRIEND)
						|| (msg.procResult == Network.StatusCode.ALREADY_INVITED)
						|| (msg.procResult == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND)
						|| (msg.procResult == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND))
					{
						resultTotal = this.SNSFriendListErrorStringGet(msg.procResult);
						resultTotal = TextFormatter.Format(resultTotal, new object[] { (int)msg.procResult });
						DialogManager.mInstance.CallAppliDialogError(resultTotal, BaseDialog.ButtonType.Ok, (dialog, ret) =>
						{
							if ((msg.procResult == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND) || (msg.procResult == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND))
							{
								m_state = State.GET_SNS_FRIEND_LIST_END;
							}
							else
							{
								m_state = State.SNS_FRIEND_LIST_RESTART;
							}
						}, msg.procResult );
						result = true;
					}
					else
					{
						m_state = State.SNS_FRIEND_FAILURE;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Maps the handled status codes to message texts; the friend request texts insert the
		/// social target's club name, and any other code falls back to a general error text.
		/// </summary>
		private string SNSFriendListErrorStringGet(Network.StatusCode mStatusCode)
		{
			string message = string.Empty;
			if (mStatusCode == Network.StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
			{
				message = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_07");
			}
			else if (mStatusCode == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
			{
				message = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_04");
			}
			else if (mStatusCode == Network.StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
			{
				message = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_05");
			}
			else if (mStatusCode == Network.StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
			{
				message = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_02");
			}
			else if (mStatusCode == Network.StatusCode.SOCIAL_LOGIN_DISABLED)
			{
				message = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_08");
			}
			else if (mStatusCode == Network.StatusCode.ALREADY_FRIEND)
			{
				message = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST03_2"), new object[] { m_snsTargetUser.club_name } );
			}
			else if (mStatusCode == Network.StatusCode.ALREADY_INVITED)
			{
				message = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST08"), new object[] { m_snsTargetUser.club_name } );
			}
			else if (mStatusCode == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND)
			{
				message = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST04"));
			}
			else if (mStatusCode == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND)
			{
				message = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST05"));
			}
			else
			{
				message = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_02");
			}
			return message;
		}
	}
}
