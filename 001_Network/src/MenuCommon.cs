/*
 * Runs one header-and-footer menu that lives across scene loads: Awake builds the header parts and
 * the footer from prefabs, and Update drives a four-state show/hide machine that also refreshes
 * the level, match-cost, ticket and point readouts from GameStateManager user data. A footer tap
 * either changes scene through SceneChange or opens one of the FooterSubMenu panels. The panel
 * state lives in m_isFooterMenuOpen, m_currentFooterMenu, m_oldFooterMenu and m_currentScene, and
 * ExitMenu reads those flags when a scene ends to decide whether to reopen a panel. Sub-menu
 * buttons first fetch server data or master versions; when a response carries a versions list, the
 * scene change waits until masterSetupUpdateProc sees the master setup finish. The nested
 * BadgeInfo types compute badge and lock flags, and UseLockMessage turns the lock flags into an
 * unlock dialog instead of navigation. The UNITY_ANDROID define below forces the Conditional
 * Android chat-button setup to compile in for this file.
 */
#define UNITY_ANDROID

using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DataBase;

/// <summary>
/// Lives on the prefab loaded from Resources by Instance; Awake keeps the first copy alive across
/// scene loads and destroys any later copy.
/// </summary>
public class MenuCommon : MonoBehaviour
{
	/// <summary>
	/// Signature for the back-button and item-shop-close callbacks; both are stored in fields and
	/// invoked with no arguments.
	/// </summary>
	public delegate void CallbackFunc();

	/// <summary>
	/// States of the show/hide machine dispatched in Update: ENABLE does the per-frame header work,
	/// MENU_OUT and MENU_IN wait for animations, and DISABLE idles.
	/// </summary>
	private enum MENU_STATE
	{
		ENABLE,
		MENU_OUT,
		DISABLE,
		MENU_IN,
	}
	/// <summary>
	/// Header layout chosen by ChangeMenuType; the integer value indexes both MENU_ELEMENT_TBL and
	/// IS_FOOTER_CTRL, so a new value needs a row in each table, placed before NUM.
	/// </summary>
	public enum MENU_TYPE
	{
		HIDE,
		TOP,
		FORMATION,
		OTHER,
		OTHER_NOFOOTER,
		NORETURN_NOFOOTER,
		NUM,
	}
	private MENU_STATE m_state;
	private MENU_TYPE m_menuType;
	/// <summary>
	/// True from SetActiveMenu until the in/out animation has finished; IsSetActiveEnd returns its
	/// inverse to callers that poll for completion.
	/// </summary>
	private bool m_isSetActiveRequest;
	private GameObject m_canvas;
	/// <summary>
	/// Header child objects; each Label is the path given to transform.Find under e_Header in
	/// Awake, and the value indexes m_headerParts. COMPULSORY_NOTICES must stay last before NUM,
	/// because ChangeMenuType treats index NUM-1 separately.
	/// </summary>
	private enum HEADER_PARTS
	{
		[Label("Back")]
		FRONT_BACK,
		[Label("LeftFitUI/TopParent/Front_Top/Emblem")]
		EMBLEM,
		[Label("LeftFitUI/Return")]
		RETURN_BUTTON,
		[Label("RightFitUI/Chat")]
		CHAT,
		[Label("LeftFitUI/TopParent/Front_Top/Club_Lv")]
		CLUB_LV,
		[Label("RightFitUI/Status")]
		STATUS,
		[Label("LeftFitUI/TopParent/Front_Top")]
		FRONT_TOP,
		[Label("LeftFitUI/Front_Advertise")]
		FRONT_ADVERTISE,
		[Label("LeftFitUI/Front_Formation")]
		FRONT_FORMATION,
		[Label("LeftFitUI/CompulsoryNotices")]
		COMPULSORY_NOTICES,
		NUM,
	}
	/// <summary>
	/// Indexes into e_HeaderTutorial, the mask targets used by SetHeaderTutorialParts.
	/// </summary>
	public enum HeaderTutorialParts
	{
		FOCUS_GAME_COST,
		FOCUS_HALF_TIME,
		FOCUS_TEAM_POWER,
		TAP_GAME_COST,
		NUM,
	}	
	/// <summary>
	/// The int passed to OnButtonClickGame is cast to this enum, and BadgeInfoGame.UseLockMessage
	/// accepts only values below NUM.
	/// </summary>
	public enum SUBMENU_GAME_PANELS
	{
		CAREER,
		ARENA,
		CUP,
		FRIENDLY_MATCH,
		UNION,
		NUM,
	}
	/// <summary>
	/// Index values for OnButtonClickTraining and BadgeInfoTraining.UseLockMessage.
	/// </summary>
	public enum SUBMENU_TRAINING_PANELS
	{
		DAILY,
		COACH,
		ABROAD,
		NUM,
	}
	/// <summary>
	/// Index values for OnButtonClickTeam.
	/// </summary>
	public enum SUBMENU_TEAM_PANELS
	{
		USER_TEAM,
		STOCKYARD,
		ITEM,
		SELL,
		USER,
		USER_FOOTBALLER,
		NUM,
	}
	/// <summary>
	/// Index values for OnButtonClickScout; goNextScene passes 0 (GACHA) when the footer SCOUT
	/// button is pressed.
	/// </summary>
	public enum SUBMENU_SCOUT_PANELS
	{
		GACHA,
		SHOP,
		MEDAL,
		EXCHANGE_TICKETS,
		NUM,
	}
	/// <summary>
	/// Index values for OnButtonClickCommunity; BASIS, FORUM and DATABASE fall to its default case
	/// and do nothing there.
	/// </summary>
	public enum SUBMENU_COMMUNITY_PANELS
	{
		FRIENDSHIP,
		TEACHERDISCIPLE,
		BASIS,
		FORUM,
		DATABASE,
		UNION,
		NUM,
	}
	/// <summary>
	/// Index values for OnButtonClickOthers; HELP (2) is the index for which that method skips its
	/// decide sound.
	/// </summary>
	public enum SUBMENU_OTHERS_PANELS
	{
		OPTION,
		CHANGEUSERTERMINAL,
		HELP,
		SUPPORT,
		ENQUETE,
		NUM,
	}
	/// <summary>
	/// Rows are indexed by MENU_TYPE (HIDE=0 through NORETURN_NOFOOTER=5) and list the header parts
	/// switched on for that type; every other part stays off. HIDE's empty row leaves the header
	/// blank, FORMATION uses FRONT_FORMATION in place of FRONT_TOP and has no emblem, and
	/// NORETURN_NOFOOTER repeats TOP's row without RETURN_BUTTON.
	/// </summary>
	private readonly HEADER_PARTS[][] MENU_ELEMENT_TBL = new[]
	{
		new HEADER_PARTS[0],
		new[] { HEADER_PARTS.FRONT_BACK ,HEADER_PARTS.EMBLEM,HEADER_PARTS.CHAT, HEADER_PARTS.CLUB_LV, HEADER_PARTS.STATUS, HEADER_PARTS.FRONT_TOP, HEADER_PARTS.COMPULSORY_NOTICES, },
		new[] { HEADER_PARTS.FRONT_BACK, HEADER_PARTS.RETURN_BUTTON, HEADER_PARTS.CHAT, HEADER_PARTS.CLUB_LV, HEADER_PARTS.STATUS, HEADER_PARTS.FRONT_FORMATION, HEADER_PARTS.COMPULSORY_NOTICES, },
		new[] { HEADER_PARTS.FRONT_BACK, HEADER_PARTS.EMBLEM, HEADER_PARTS.RETURN_BUTTON, HEADER_PARTS.CHAT, HEADER_PARTS.CLUB_LV, HEADER_PARTS.STATUS, HEADER_PARTS.FRONT_TOP, HEADER_PARTS.COMPULSORY_NOTICES, },
		new[] { HEADER_PARTS.FRONT_BACK, HEADER_PARTS.EMBLEM, HEADER_PARTS.RETURN_BUTTON, HEADER_PARTS.CHAT, HEADER_PARTS.CLUB_LV, HEADER_PARTS.STATUS, HEADER_PARTS.FRONT_TOP, HEADER_PARTS.COMPULSORY_NOTICES, },
		new[] { HEADER_PARTS.FRONT_BACK ,HEADER_PARTS.EMBLEM,HEADER_PARTS.CHAT, HEADER_PARTS.CLUB_LV, HEADER_PARTS.STATUS, HEADER_PARTS.FRONT_TOP, HEADER_PARTS.COMPULSORY_NOTICES, },
	};
	/// <summary>
	/// One entry per MENU_TYPE saying whether the footer is animated and its buttons enabled; only
	/// TOP (1) and OTHER (3) are true. For example, OTHER_NOFOOTER (4) shows the return button, but
	/// SetActiveMenu skips the footer trigger and ChangeMenuType disables the footer buttons.
	/// </summary>
	private readonly bool[] IS_FOOTER_CTRL = new[]
	{
		false,
		true,
		false,
		true,
		false,
		false,
	};
	/// <summary>
	/// Filled in Awake from the HEADER_PARTS label paths and indexed by (int)HEADER_PARTS.
	/// </summary>
	private GameObject[] m_headerParts = new GameObject[(int)HEADER_PARTS.NUM];
	private Animator m_headerAnim;
	/// <summary>
	/// Its m_IsFinish flag is cleared by SetActiveMenu and polled by menuOutProc and menuInProc to
	/// detect the end of the header animation.
	/// </summary>
	private AnimationControler m_headerAnimCtrl;
	/// <summary>
	/// Seconds left until SubUpdate refreshes the match-cost readout; it starts at 0, so the first
	/// ENABLE frame refreshes at once.
	/// </summary>
	private float m_subUpdateTime;
	/// <summary>
	/// Dirty flag for UpdateUserParam: the header texts are rebuilt once on the next ENABLE frame
	/// after it is set, and then it is cleared. It is public, so other code can request a refresh.
	/// </summary>
	public bool m_isUpdateParam;
	public GameObject e_TeamEmblemImage;

	/// <summary>
	/// Drives the scrolling notice in the COMPULSORY_NOTICES header part; ChangeMenuType restarts
	/// or exits it, and headerUpdateProc ticks it on every ENABLE frame.
	/// </summary>
	[SerializeField]
	private CompulsoryNoticesTelopManager m_compulsoryNoticesTelopManager = new CompulsoryNoticesTelopManager();

	/// <summary>
	/// Emblem item id last passed to SetEmblemItemImage; -1 means none yet, so the first
	/// UpdateUserParam that finds user data always loads the emblem.
	/// </summary>
	private int m_headerLoadedEmblem = -1;
	/// <summary>
	/// Interval, in unscaled seconds, between SubUpdate refreshes.
	/// </summary>
	private readonly float UPDATE_TIME = 1.0f;
	public GameObject[] e_HeaderTutorial = null;

	/// <summary>
	/// 所持金表示.
	/// </summary>
	public Text e_LvText = null;
	public Text e_GameText = null;
	public Text e_MoneyText = null;
	public Text e_TicketsText = null;
	public Text e_PointText = null;
	public TeamStatus eFrontFormation = null;
	/// <summary>
	/// 試合コストの表示用ウィンドウ.
	/// </summary>
	public SmallWindowCost e_SmallWindowGame;
	/// <summary>
	/// クラブのレベル表示用ウィンドウ.
	/// </summary>
	public SmallWindowClubLv e_SmallWindowClubLv;

	/// <summary>
	/// この画面を映しているカメラへのポインタ.
	/// </summary>
	public Camera e_Camera;


	/// <summary>
	/// ゲージ表示用(手前.
	/// </summary>
	public Image e_LvGageFront = null;

	/// <summary>
	/// ゲージ表示用(手前.
	/// </summary>
	public Image e_GameGageFront = null;

	/// <summary>
	/// Over
	/// </summary>
	public Image e_GameGageOver = null;

	/// <summary>
	/// ボタン制御用変数.
	/// ０．戻るボタン	
	/// １．コインボタン	
	/// ２．iCコイン	
	/// ３．チャット	
	/// ４．エンブレム	
	/// </summary>
	public GameObject[] e_HeaderButton = null;

	/// <summary>
	/// 下メニュー制御用.
	/// </summary>
	public GameObject e_MenuFooterRoot = null;
	private GameObject m_footer = null;
	private MenuFooter m_menuFooter = null;
	private Animator m_footerAnim;
	private AnimationControler m_footerAnimCtrl;

	/// <summary>
	/// Back-button action run by OnButtonClickReturn; Start and StartMenu reset it to
	/// DefaultOnButtonClickReturn, and scenes replace it through SetOnButtonClickReturnCallback.
	/// </summary>
	private CallbackFunc m_callback;
	/// <summary>
	/// When true, the next back tap first ends the tutorial button highlight, and then the flag
	/// clears.
	/// </summary>
	private bool m_isBackButtonTapCursorOff;

	/// <summary>
	/// Set when a club-info master check has to wait for a master download; masterSetupUpdateProc
	/// opens ClubInformation after the setup and clears it.
	/// </summary>
	private bool m_isAfterMasterSetupClubInformation;
	/// <summary>
	/// Button component of e_HeaderButton[0]; OnButtonClickReturn ignores taps while this component
	/// is disabled.
	/// </summary>
	private Button mBackButton;

	/// <summary>
	/// Notice-area settings handed to the telop manager by SetNoticesTelopMessage. The Formation
	/// pair is used while the FORMATION scene is active and the Top pair otherwise; the blink
	/// animation is passed only in FORMATION.
	/// </summary>
	public GameObject e_CompulsoryNoticesHideObjectTop;
	public GameObject e_CompulsoryNoticesHideObjectFormation;
	public float e_CompulsoryNoticesWidthTop;
	public float e_CompulsoryNoticesWidthFormation;
	public AlphaAnimationHelper e_CompulsoryNoticesBlinkAnimation;

	/// <summary>
	/// Footer buttons; the value indexes e_SubMenuPrefabs, m_subMenus and e_FooterNextScenes, and
	/// the tutorial disable array at an offset of TopButtons.TOPMENU.
	/// </summary>
	public enum FOOTER_MENUS
	{
		[Label("Top")]
		TOP,
		[Label("Game")]
		GAME,
		[Label("Training")]
		TRAINING,
		[Label("Scout")]
		SCOUT,
		SHOP,
		[Label("Team")]
		TEAM,
		[Label("Others")]
		OTHERS,
		[Label("Community")]
		COMMUNITY,
		NUM,
	}
	/// <summary>
	/// Footer menu whose sub-menu is open, or else the menu of the current scene; onCloseSubMenu
	/// resets it to TOP.
	/// </summary>
	private FOOTER_MENUS m_currentFooterMenu;
	/// <summary>
	/// Button on which the current footer press started; NUM means no press is in progress.
	/// </summary>
	private FOOTER_MENUS m_pressedStartFooterMenu;
	/// <summary>
	/// Button the pointer is over during that press, or NUM once it leaves a button;
	/// OnPointerUpFooterMenu clicks this one.
	/// </summary>
	private FOOTER_MENUS m_pressedCurrentFooterMenu;
	private FOOTER_MENUS m_nextFooterMenu;
	/// <summary>
	/// Footer menu of the scene the player is in; ExitMenu copies it from m_currentFooterMenu, and
	/// it becomes the panel to reopen after a back tap.
	/// </summary>
	private FOOTER_MENUS m_currentScene;
	/// <summary>
	/// Set when the coming scene change returns to TOP, either from the footer TOP press or from
	/// the TEAM back-button case in ExitMenu; ExitMenu consumes it and clears it.
	/// </summary>
	private bool m_isBackToTopScene;
	/// <summary>
	/// Display flag passed to MenuFooter.DispTapCursor on every ENABLE frame.
	/// </summary>
	private bool m_footerTapCursorFlag;
	private CallbackFunc m_itemShopCloseCallback;
	/// <summary>
	/// True from the moment a sub-menu starts to show until its close animation has finished in
	/// waitCloseSubMenuAnimation.
	/// </summary>
	private bool m_isFooterMenuOpen;
	/// <summary>
	/// Sub-menu that ExitMenu reopens when it restores a panel after a return to the top scene.
	/// </summary>
	private FOOTER_MENUS m_oldFooterMenu;
	/// <summary>
	/// Together with m_isBackToTopScene, asks ExitMenu to reopen the panel for m_oldFooterMenu.
	/// </summary>
	private bool m_isBackToScene;
	/// <summary>
	/// True when the scene change came from a footer button rather than the back button; in the
	/// TEAM case ExitMenu then does not reopen a panel.
	/// </summary>
	private bool m_isFooterButton;
	/// <summary>
	/// Set by OnButtonClickReturn after it runs the callback; ExitMenu reads it to tell a
	/// back-button exit from other exits.
	/// </summary>
	private bool m_isFooterBackButton;
	/// <summary>
	/// メニュー全体用ボタンロック.
	/// </summary>
	private GameObject m_buttonLocker;
	/// <summary>
	/// 表示チャットアイコンのゲームオブジェクト参照用.
	/// </summary>
	public GameObject e_ChatIcon;
	/// <summary>
	/// チャットアイコンの新着バッジのイメージコンポーネント参照用.
	/// </summary>
	public Image e_ChatIconBadgeImage;
	/// <summary>
	/// 通常時に使用するチャットアイコンの新着バッジのスプライトオブジェクト参照用.
	/// </summary>
	public Sprite e_ChatIconBadgeDefaultSprite;
	/// <summary>
	/// 団体チャットの新着がある時に使用するチャットアイコンの新着バッジのスプライトオブジェクト参照用.
	/// </summary>
	public Sprite e_ChatIconBadgeGuildSprite;

	/// <summary>
	/// チャットアイコンのSpriteコンポーネント参照用.
	/// </summary>
	public Image e_ChatIconImage;
	/// <summary>
	/// Androidの時に使用するSprite.
	/// </summary>
	public Sprite e_ChatIconSpriteForAndroid;
	/// <summary>
	/// チャットボタンのAnimatorコンポーネント参照用
	/// </summary>
	public Animator e_ChatButtonAnimator;
	/// <summary>
	/// Androidの時に使用するチャットボタンのAnimationController.
	/// </summary>
	public RuntimeAnimatorController e_ChatAnimationControllerForAndroid;

	/// <summary>
	/// より遷移スクリプトから使用するプレハブ.
	/// </summary>
	public GameObject[] e_SubMenuPrefabs = new GameObject[(int)FOOTER_MENUS.NUM];
	/// <summary>
	/// 各シーンに移動する時に使うシーン名.
	/// </summary>
	public string[] e_FooterNextScenes = new string[(int)FOOTER_MENUS.NUM];
	public GameObject e_FooterSubMenuBackGround = null;
	public RectTransform e_FooterSubMenuParent;
	public Image e_BackgroundImage;
	/// <summary>
	/// One slot per FOOTER_MENUS value, filled by initSubMenu; a slot whose prefab was null stays
	/// null, and each loop over the array skips nulls.
	/// </summary>
	private FooterSubMenu[] m_subMenus;
	/// <summary>
	/// バックグラウンドの表示アニメ.
	/// </summary>
	public AlphaAnimationHelper e_FooterSubMenuBackgroundShowAnimation = null;
	/// <summary>
	/// バックグラウンドの非表示アニメ.
	/// </summary>
	public AlphaAnimationHelper e_FooterSubMenuBackgroundHideAnimation = null;

	/// <summary>
	/// ヘッダータッチ範囲.
	/// </summary>
	public GameObject
		e_LvTouchArea,
		e_GameTouchArea,
		e_Header;
	/// <summary>
	/// バッジ表示情報クラス.
	/// </summary>
	public class BadgeInfoGame
	{
		/// <summary>
		/// 期間限定.
		/// </summary>
		public bool m_Event_Career;
		/// <summary>
		/// 予選エントリー推奨.
		/// </summary>
		public bool m_AdvRegister_Cup;
		/// <summary>
		/// 開催中.
		/// </summary>
		public bool m_Open_Cup;
		/// <summary>
		/// 推奨登録.
		/// </summary>
		public bool m_AdvRegister_Union;
		/// <summary>
		/// 開催中.
		/// </summary>
		public bool m_Open_Union;
		/// <summary>
		/// ステージロック.
		/// </summary>
		public bool m_Lock_Career;
		public bool m_Lock_Cup;
		public bool m_Lock_Union;
		public bool m_Lock_FriendlyMatch;
		public bool m_Lock_Arena;

		/// <summary>
		/// リーグ終了.
		/// </summary>
		public bool m_Close_Career;
		public bool m_Close_Cup;
		public bool m_Close_Union;
		public bool m_Close_FriendlyMatch;
		/// <summary>
		/// タップカーソル.
		/// </summary>
		public int m_TapCursor;

		private static int OPEN;

		/// <summary>
		/// Recomputes the Game badges from GameStateManager.mUserBadge and from master data. The
		/// cup flags exclude each other and are checked in order: cup open, cup entry, regulation
		/// open, regulation entry, challenge open. For example, is_cup_open 0 with
		/// is_cup_entry_open 1 sets only m_AdvRegister_Cup and skips the regulation and challenge
		/// checks.
		/// </summary>
		public void Update()
		{
			//カップ新着情報.
			m_Open_Cup = false;
			m_AdvRegister_Cup = false;
			if (GameStateManager.mUserBadge.is_cup_open == 1)
			{
				m_Open_Cup = true;
			}
            if (!m_Open_Cup && GameStateManager.mUserBadge.is_cup_entry_open == 1)
            {
                m_AdvRegister_Cup = true;
            }
            // The regulation and challenge cups are consulted only when the main cup set neither
            // flag.
            if (!m_Open_Cup && !m_AdvRegister_Cup)
            {
                if (GameStateManager.mUserBadge.is_regulation_cup_open == 1)
                {
                    m_Open_Cup = true;
                }
                if (!m_Open_Cup && GameStateManager.mUserBadge.is_regulation_cup_entry_open == 1)
                {
                    m_AdvRegister_Cup = true;
                }
                if (!m_Open_Cup && !m_AdvRegister_Cup && GameStateManager.mUserBadge.is_challenge_cup_open == 1)
                {
                    m_Open_Cup = true;
                }
            }
			//期間限定(リーグ)新着情報.
			//リーグデータが取れてない時
			if( CareerAreasDataManager.Count == 0)
			{
				// Master tables are loaded on demand when they are empty, so the event checks
				// below have data even before the career scene has been visited.
				CareerAreasDataManager.Instance.Load();
			}
			if(DataBase.ManagerBase<CareerLeaguesDataManager,CareerLeaguesData>.Count == 0){
				DataBase.ManagerBase<CareerLeaguesDataManager,CareerLeaguesData>.Instance.Load();
			}
			if(DataBase.ManagerBase<CampaignSchedulesDataManager,CampaignSchedulesData>.Count == 0){
				DataBase.ManagerBase<CampaignSchedulesDataManager,CampaignSchedulesData>.Instance.Load();
			}
			CareerDataManager.GetInstance();
			bool careerEventAreaLock = BelleVoUtility.IsLockedEventArea();
			if (careerEventAreaLock)
			{
				m_Event_Career = false;
			}
			else
			{
				// The non-short-circuit | runs both checks; the event badge shows when either an
				// event area or a career campaign is open, unless the event area is locked.
				m_Event_Career = CareerAreasDataManager.IsCareerAreaEventOpen() | CampaignSchedulesDataManager.IsCareerCampaign();
			}

			//連合新着情報
			m_AdvRegister_Union = false;
			m_Open_Union = false;
			// m_AdvRegister_Union stays false after this method; only the open flag comes from the
			// badge data.
			if (GameStateManager.mUserBadge.is_guild_cup_open == 1)
			{
				m_Open_Union = true;
			}
        }
        /// <summary>
        /// Resets every lock and close flag, then takes the Cup, Union and Arena locks from the
        /// shared lock checks; Career, FriendlyMatch and all Close flags stay false.
        /// </summary>
        public void LockUpdate()
        {
            //ロック
            m_Lock_Career = false;
            m_Lock_Cup = false;
            m_Lock_Union = false;
            m_Lock_FriendlyMatch = false;
            m_Lock_Arena = false;

            //!< 試合終了
            m_Close_Career = false;
            m_Close_Cup = false;
            m_Close_Union = false;
            m_Close_FriendlyMatch = false;

            //タップカーソル
            m_TapCursor = 5;

            // ロック状態チェック
            m_Lock_Cup = BelleVoUtility.IsLockedCup();
            m_Lock_Union = BelleVoUtility.IsLockedUnion();
            m_Lock_Arena = BelleVoUtility.IsLockedArena();
        }

		/// <summary>
		/// Returns the unlock-condition text for a locked Game panel, or null when the index is out
		/// of range or the panel is open. CUP maps to stage FINAL, UNION to STAGE_5 and ARENA to
		/// STAGE_4; for example, index 1 (ARENA) with m_Lock_Arena set yields the STAGE_4 text. The
		/// flags are the ones set by the last LockUpdate.
		/// </summary>
		public string UseLockMessage(int index)
		{
			if ((index >= 0) && (index < (int)MenuCommon.SUBMENU_GAME_PANELS.NUM))
			{
				// ロックを解除できる場合遷移を禁止し、ポップアップを表示させる
					var stage = UnlockContentStageManager.UnlockStage.INITIAL;
					switch ((MenuCommon.SUBMENU_GAME_PANELS)index)
					{
					case MenuCommon.SUBMENU_GAME_PANELS.CUP:
						if (m_Lock_Cup)
						{
							stage = UnlockContentStageManager.UnlockStage.FINAL;
						}
						break;
					case MenuCommon.SUBMENU_GAME_PANELS.UNION:
							if (m_Lock_Union)
						{
							stage = UnlockContentStageManager.UnlockStage.STAGE_5;
						}
						break;
					case MenuCommon.SUBMENU_GAME_PANELS.ARENA:
							if (m_Lock_Arena)
						{
							stage = UnlockContentStageManager.UnlockStage.STAGE_4;
						}
						break;
					}
					// INITIAL also stands for "not locked", so CAREER and FRIENDLY_MATCH never
					// produce a message.
					if (stage != UnlockContentStageManager.UnlockStage.INITIAL)
					{
						return UnlockContentStageManager.GetUnlockConditionText(stage);
					}
			}
			return null;
		}
	};

	/// <summary>
	/// バッジ表示情報クラス.
	/// </summary>
	public struct BadgeInfoTraining
	{
		/// <summary>
		/// 新着.
		/// </summary>
		public bool m_New_Daily;
		/// <summary>
		/// キャンペーン.
		/// </summary>
		public bool m_Campaign_Daily;
		/// <summary>
		/// とくとくレッスンキャンペーン.
		/// </summary>
		public bool	m_Campaign_Daily_Rookie;
		public bool m_Campaign_Coach;
		public bool m_Campaign_Abroad;
		/// <summary>
		/// ロック.
		/// </summary>
		public bool m_Lock_Daily;
		public bool m_Lock_Coach;
		public bool m_Lock_Abroad;

		/// <summary>
		/// 終了通知.
		/// </summary>
		public bool m_Close_Daily;
		public bool m_Close_Coach;
		public bool m_Close_Abroad;
		/// <summary>
		/// タップカーソル.
		/// </summary>
		public int m_TapCursor;

		/// <summary>
		/// Clears the campaign and new flags and recomputes them. One open campaign in a type list
		/// is enough to set that list's flag. m_New_Daily is set when the last daily-training play
		/// falls on a different login day.
		/// </summary>
		public void Update()
		{
			//留学新着情報.
			// キャンペーン情報取得
			m_Campaign_Abroad = false;
			m_Campaign_Coach = false;
			m_New_Daily = false;
			m_Campaign_Daily_Rookie = false;
			m_Campaign_Daily = false;
			if (GameStateManager.IsOtherLoginDay(SaveDataManager.Data.m_DailyTrainingLastPlayed))
			{
				m_New_Daily = true;
			}
			//通常
			List<int> valuetb = CampaignSchedulesDataManager.GetDailyTrainingNormalCampaignTypeList();
			foreach (var value in valuetb)
			{
				if (CampaignSchedulesDataManager.IsOpeningCampaign(value))
				{
					m_Campaign_Daily = true;
				}

			}
			//とくとくレッスン
			valuetb = CampaignSchedulesDataManager.GetDailyTrainingBeginnerCampaignTypeList();
			foreach (var value in valuetb)
			{
				if (CampaignSchedulesDataManager.IsOpeningCampaign(value))
				{
					m_Campaign_Daily_Rookie = true;
				}

			}
			// キャンペーン表示 = 終了日が現在時間より後
			int areaTm = GameConstantDataManager.Get("CAMPAIGN_TYPE_ABROAD_TIME_REDUCTION").intValue;
			int areaMny = GameConstantDataManager.Get("CAMPAIGN_TYPE_CAREER_CLUB_MONEY").intValue;

			// The abroad badge uses the two-type overload of IsOpeningCampaign, with the abroad
			// time-reduction and the career club-money campaign types read from game constants.
			if (CampaignSchedulesDataManager.IsOpeningCampaign(areaTm, areaMny))
			{
				m_Campaign_Abroad = true;
			}
		}
		/// <summary>
		/// Only the Abroad lock is computed; Daily and Coach stay unlocked.
		/// </summary>
		public void LockUpdate()
		{
			//ロック
			m_Lock_Daily = false;
			m_Lock_Coach = false;
			m_Lock_Abroad = false;

			//!< 終了通知
			m_Close_Daily = false;
			m_Close_Coach = false;
			m_Close_Abroad = false;

			//タップカーソル
			m_TapCursor = 3;

			// ロック状態チェック
            m_Lock_Abroad = BelleVoUtility.IsLockedAbroad();
		}

		/// <summary>
		/// Returns the STAGE_3 unlock text for ABROAD while it is locked, and null otherwise; other
		/// indices, out-of-range ones included, return null.
		/// </summary>
		public string UseLockMessage(int index)
		{
			if ((index >= 0) && (index < (int)MenuCommon.SUBMENU_TRAINING_PANELS.NUM))
			{
				// ロックを解除できる場合遷移を禁止し、ポップアップを表示させる
				MenuCommon.SUBMENU_TRAINING_PANELS subMenu = (MenuCommon.SUBMENU_TRAINING_PANELS)index;
				switch (subMenu)
				{
				case MenuCommon.SUBMENU_TRAINING_PANELS.ABROAD:
					if (m_Lock_Abroad)
					{
						return UnlockContentStageManager.GetUnlockConditionText(UnlockContentStageManager.UnlockStage.STAGE_3);
					}
					break;
				default:
					break;
				}
			}

			return null;
		}

	};

	/// <summary>
	/// バッジ表示情報クラス.
	/// </summary>
	public struct BadgeInfoTeam
	{
		public bool m_Dummy;
		/// <summary>
		/// ロック.
		/// </summary>
		public bool m_Lock_UserTeam;
		public bool m_Lock_StockYard;
		public bool m_Lock_Item;
		public bool m_Lock_Sell;
		public bool m_Lock_User;
		public bool m_Lock_UserFootballer;

		/// <summary>
		/// The Team and Other badge types compute nothing; their Update and LockUpdate only reset
		/// fields to false.
		/// </summary>
		public void Update()
		{
			m_Dummy = false;
		}
		public void LockUpdate()
		{
			m_Lock_UserTeam = false;
			m_Lock_StockYard = false;
			m_Lock_Item = false;
			m_Lock_Sell = false;
			m_Lock_User = false;
			m_Lock_UserFootballer = false;
		}
	};

	/// <summary>
	/// バッジ表示情報クラス.
	/// </summary>
	public struct BadgeInfoScout
	{
		/// <summary>
		/// 期間限定キャンペーン(ガチャ).
		/// </summary>
		public bool m_Limited_Gacha;

		/// <summary>
		/// スーパーアップ(ガチャ).
		/// </summary>
		public bool m_SuperUp_Gacha;
		/// <summary>
		///バーゲン (ショップ・限定・数量).
		/// </summary>
		public bool m_Sale_Shop;
		public string m_SaleShopText;
		/// <summary>
		/// 新着(メダル交換).
		/// </summary>
		public bool m_Medal_New;
		public bool m_ExchangeTicket_New;

		/// <summary>
		/// ロック.
		/// </summary>
		public bool m_Lock_Gatcha;
		public bool m_Lock_Shop;
		public bool m_Lock_Medal;
		public bool m_Lock_ExcangeTikets;

		/// <summary>
		/// 終了通知.
		/// </summary>
		public bool m_Close_Gatcha;
		public bool m_Close_Shop;
		public bool m_Close_Medal;
		public bool m_Close_ExcangeTikets;
		/// <summary>
		/// タップカーソル.
		/// </summary>
		public int m_TapCursor;

		/// <summary>
		/// Recomputes the scout badges. A limited-gacha schedule wins over chance-up, so
		/// m_SuperUp_Gacha is set only when no limited schedule exists. The shop sale follows the
		/// priority level limit, time limit, quantity limit and then sale campaign, and each case
		/// has its own text key.
		/// </summary>
		public void Update()
		{
			m_Limited_Gacha = false;
			m_SuperUp_Gacha = false;
			int campaignType = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_TELOP_LIMIT").intValue;

			m_Sale_Shop = false;
			m_Medal_New = false;
			m_ExchangeTicket_New = false;

			CampaignSchedulesData campagin = null;
			campagin = CampaignSchedulesDataManager.GetSchduleData(campaignType);
			if (campagin != null)
			{
				m_Limited_Gacha = true;
			}
			//期間限定ガチャじゃなければ.
			if (m_Limited_Gacha == false)
			{
				campaignType = GameConstantDataManager.Get("CAMPAIGN_TYPE_GACHA_CHANCE_UP").intValue;
				campagin = CampaignSchedulesDataManager.GetSchduleData(campaignType);
				if (campagin != null)
				{
					m_SuperUp_Gacha = true;
				}
			}

			//バーゲン (ショップ・限定).
			if(DataBase.ManagerBase<ShopItemDataManager,ShopItemData>.Count == 0){
				// ShopItemData is loaded when empty, so the limit checks below see the products.
				DataBase.ManagerBase<ShopItemDataManager,ShopItemData>.Instance.Load();
			}

			//ショップ商品か個人のLv制限
			if (ShopItemDataManager.IsLimitLevel() == true)
			{
				// m_SaleShopText is written only when a sale is found and keeps any earlier value
				// otherwise, so it should be read only while m_Sale_Shop is true.
				m_Sale_Shop = true;
				m_SaleShopText = "MSG_BADGE_LIMITED_LV";
				//ショップ商品か期間限定
			}
			else if (ShopItemDataManager.IsLimitTime() == true)
			{
				m_Sale_Shop = true;
				m_SaleShopText = "MSG_BADGE_B_LIMIT";
				//ショップ商品か個数限定
			}
			else if (ShopItemDataManager.IsLimitNumber() == true)
			{
				m_Sale_Shop = true;
				m_SaleShopText = "MSG_BADGE_LIMITED_QUANTITY";
				//ショップセールがあるか
			}
			else
			{
				//ショップセールがあるか.
				campaignType = GameConstantDataManager.Get("CAMPAIGN_TYPE_SHOP_SALE").intValue;

				campagin = CampaignSchedulesDataManager.GetSchduleData(campaignType);
				if (campagin != null)
				{
					m_Sale_Shop = true;
					m_SaleShopText = "MSG_SCOUT_MENU_T_003";
				}
			}
			// The medal and ticket exchange tables are loaded if they are not set up, queried for
			// new products, and then reset while set up, so they do not stay loaded after this
			// check.
			if (DataBase.ManagerBase<ExchangeMedalDataManager,ExchangeMedalData>.IsSetup() == false)
			{
				DataBase.ManagerBase<ExchangeMedalDataManager,ExchangeMedalData>.Instance.Load();
			}
			if (DataBase.ManagerBase<ExchangeTicketsDataManager,ExchangeTicketsData>.IsSetup() == false)
			{
				DataBase.ManagerBase<ExchangeTicketsDataManager,ExchangeTicketsData>.Instance.Load();
			}
			//コイン交換が新着表示かどうか.
			if (ExchangeMedalDataManager.IsNewProductExists() == true)
			{
				m_Medal_New = true;
			}
			if (ExchangeTicketsDataManager.IsNewProductExists() == true)
			{
				m_ExchangeTicket_New = true;
			}
			if (DataBase.ManagerBase<ExchangeMedalDataManager,ExchangeMedalData>.IsSetup())
			{
				DataBase.ManagerBase<ExchangeMedalDataManager,ExchangeMedalData>.Instance.Reset();
			}
			if ( DataBase.ManagerBase<ExchangeTicketsDataManager,ExchangeTicketsData>.IsSetup())
			{
				DataBase.ManagerBase<ExchangeTicketsDataManager,ExchangeTicketsData>.Instance.Reset();
			}

		}
		/// <summary>
		/// Clears all scout locks and close flags; the scout panels are never reported as locked.
		/// </summary>
		public void LockUpdate()
		{
			//ロック
			m_Lock_Gatcha = false;
			m_Lock_Shop = false;
			m_Lock_Medal = false;
			m_Lock_ExcangeTikets = false;

			//終了通知
			m_Close_Gatcha = false;
			m_Close_Shop = false;
			m_Close_Medal = false;
			m_Close_ExcangeTikets = false;
			//タップカーソル
			m_TapCursor = 4;
		}
	};


	/// <summary>
	/// クラブバッジ表示情報クラス.
	/// </summary>
	public struct BadgeInfoCommunity
	{
		/// <summary>
		/// 友情報酬受渡し用(申請中)
		/// </summary>
		public int m_Application_Friendship;
		/// <summary>
		/// あいさつ新着.
		/// </summary>
		public bool m_Notification_Trade;
		/// <summary>
		/// ロック.
		/// </summary>
		public bool m_Lock_Friendship;
		public bool m_Lock_TeacherDisciple;
		public bool m_Lock_Trade;

		/// <summary>
		/// 終了通知.
		/// </summary>
		public bool m_Close_Friendship;
		public bool m_Close_TeacherDisciple;
		public bool m_Close_Trade;

		/// <summary>
		/// タップカーソル.
		/// </summary>
		public int m_TapCursor;

		/// <summary>
		/// The pending-invite count comes from user data only when invites are enabled and user
		/// data exists, and is 0 otherwise. The trade badge is set when is_trade is positive.
		/// </summary>
		public void Update()
		{
			//友情関連
			if (!GameStateManager.DisableInvite && GameStateManager.mUserData.mValue != null)
			{
				// 申請中：フレンド申請に成功してるが、まだ承認されてない(シーン（バッジ）遷移する度に、最新データが必要).
				m_Application_Friendship = GameStateManager.mUserData.mValue.friend_invited_count;
			}
            else
            {
                m_Application_Friendship = 0;
            }

			//新着(あいさつ)
			m_Notification_Trade = false;
			UserBadges userBadge = GameStateManager.mUserBadge;
			if (userBadge != null )
			{
				if(userBadge.is_trade > 0)
				{
					m_Notification_Trade = true;
				}
			}
		}

		public void LockUpdate()
		{
			//ロック
			m_Lock_Friendship = false;
			m_Lock_TeacherDisciple = false;
			m_Lock_Trade = false;

			//終了通知
			m_Close_Friendship = false;
			m_Close_TeacherDisciple = false;
			m_Close_Trade = false;
			//タップカーソル
			m_TapCursor = 6;
		}
	};

	/// <summary>
	/// バッジ表示情報クラス.
	/// </summary>
	public struct BadgeInfoOther
	{
		/// <summary>
		/// ロック.
		/// </summary>
		public bool m_Dummy;
		public bool m_Lock_Option;
		public bool m_Lock_Help;
		public bool m_Lock_ChangeUserTerminal;
		public bool m_Lock_Support;
		public bool m_Lock_Enquete;

		public void Update()
		{
			m_Dummy = false;
		}
		public void LockUpdate()
		{
			//ロック
			m_Lock_Option = false;
			m_Lock_Help = false;
			m_Lock_ChangeUserTerminal = false;
			m_Lock_Support = false;
			m_Lock_Enquete = false;
		}
	};

	/// <summary>
	/// バッジ表示情報クラス.
	/// </summary>
	public class BadgeInfo
	{
		/// <summary>
		/// メニュー：試合.
		/// </summary>
		public BadgeInfoGame m_Game = new BadgeInfoGame();
		/// <summary>
		/// メニュー：トレーニング.
		/// </summary>
		public BadgeInfoTraining m_Training;
		/// <summary>
		/// メニュー：チーム.
		/// </summary>
		public BadgeInfoTeam m_Team;
		/// <summary>
		/// メニュー：スカウト.
		/// </summary>
		public BadgeInfoScout m_Scout;
		/// <summary>
		/// メニュー：コミュニティ.
		/// </summary>
		public BadgeInfoCommunity m_Community;
		/// <summary>
		/// メニュー：その他.
		/// </summary>
		public BadgeInfoOther m_Other;
	};
	/// <summary>
	/// m_Game is a class instance; the other members are structs stored as fields of this object,
	/// so calling Update or LockUpdate through m_BadgeInfo.m_X changes them in place. Calling them
	/// on a copy in a local variable would lose the changes.
	/// </summary>
	private BadgeInfo m_BadgeInfo = new BadgeInfo();
	/// <summary>
	/// バッジ取得.
	/// ※シーン遷移時に最新化する.
	/// </summary>
	public void UpdateBadgeInfo()
	{
		//トップ表示中.
		if (SceneChanger.Instance.IsActive(SceneChanger.SceneName.TOP))
		{
			// バッジ更新.
			m_BadgeInfo.m_Game.Update();
			m_BadgeInfo.m_Training.Update();
			m_BadgeInfo.m_Team.Update();
			m_BadgeInfo.m_Scout.Update();
			m_BadgeInfo.m_Community.Update();
			m_BadgeInfo.m_Other.Update();

			// Each sub-menu then refreshes its own badge display; null slots from missing prefabs
			// are skipped.
			foreach (var menu in this.m_subMenus)
			{
				if(menu == null)
					continue;
				menu.UpdateBadgeInfo();
			}
		}

		// ロック状態同じタイミングで変更するため、シーン問わずアップデート
		UpdateLockInfo();

		// 下メニュー更新（常にのバッジと矢印）.
		if (null != m_menuFooter)
		{
			// Runs in any scene, unlike the badge recompute above, so the footer badges are
			// redrawn even outside TOP.
			m_menuFooter.UpdateBadge();
		}
	}

	/// <summary>
	/// Recomputes the lock flags for all six badge groups, then lets each existing sub-menu refresh
	/// its lock display.
	/// </summary>
	public void UpdateLockInfo()
	{
		// ロック状態更新.
		m_BadgeInfo.m_Game.LockUpdate();
		m_BadgeInfo.m_Training.LockUpdate();
		m_BadgeInfo.m_Team.LockUpdate();
		m_BadgeInfo.m_Scout.LockUpdate();
		m_BadgeInfo.m_Community.LockUpdate();
		m_BadgeInfo.m_Other.LockUpdate();

		foreach (var menu in this.m_subMenus)
		{
			if(menu == null)
				continue;

			menu.UpdateLockInfo();
		}
	}


	/// <summary>
	/// Assigned in Awake by the first MenuCommon to wake, and cleared by InstanceClear.
	/// </summary>
	private static MenuCommon m_instance;
	private bool m_snsDataSelectFlag;

	/// <summary>
	/// Creates the menu on first access: Instantiate runs Awake at once, and Awake assigns
	/// m_instance before the getter returns it.
	/// </summary>
	public static MenuCommon Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject prefab = Resources.Load(PREFAB_NAME) as GameObject;
				Instantiate(prefab);
			}

			return m_instance;
		}
	}
	public static bool IsInstance
	{
		get
		{
			return (m_instance != null);
		}
	}
	/// <summary>
	/// Destroys the menu object and clears the reference, so the next Instance access loads a new
	/// copy from the prefab.
	/// </summary>
	public static void InstanceClear()
	{
		if (m_instance != null)
		{
			Destroy(m_instance.gameObject);
			m_instance = null;
		}
	}

	private static readonly string PREFAB_NAME = "Common/MenuCommon/MenuCommon";

	/// <summary>
	/// Calls to this method are compiled out unless MENU_COMMON_DEBUG_LOG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("MENU_COMMON_DEBUG_LOG")]
	void MenuCommonDebugLog(object message)
	{
		SceneController.DebugSceneLog(message);
	}

	/// <summary>
	/// Keeps the first instance, destroys duplicates and survives scene loads. Setup runs in order:
	/// header parts and the TOP layout, the back button, the footer and its state, the button
	/// locker, the sub-menus, the Android chat styling, then user data. A missing component returns
	/// early and leaves the later fields unset.
	/// </summary>
	private void Awake()
	{
		if (m_instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
		m_instance = this;

		m_state = MENU_STATE.ENABLE;
		m_menuType = MENU_TYPE.TOP;
		m_isSetActiveRequest = false;
		m_canvas = this.transform.Find("Canvas").gameObject;
		if (null == m_canvas)
		{
			return;
		}

		e_Header.SetActive(true);
		m_headerAnim = e_Header.GetComponent<Animator>();
		if (null == m_headerAnim)
		{
			return;
		}
		m_headerAnimCtrl = e_Header.GetComponent<AnimationControler>();
		if (null == m_headerAnimCtrl)
		{
			return;
		}

		// Each part is found by its label path and switched off; then only the TOP row of
		// MENU_ELEMENT_TBL is switched on, which matches m_menuType set above.
		foreach (HEADER_PARTS parts in System.Enum.GetValues(typeof(HEADER_PARTS)))
		{
			if (parts == HEADER_PARTS.NUM)
			{
				break;
			}
			string label = parts.GetLabel();
			m_headerParts[(int)parts] = e_Header.transform.Find(label).gameObject;
			if (null == m_headerParts[(int)parts])
			{
				return;
			}
			m_headerParts[(int)parts].SetActive(false);
		}
		foreach (HEADER_PARTS parts in MENU_ELEMENT_TBL[(int)m_menuType])
		{
			m_headerParts[(int)parts].SetActive(true);
		}

		if (mBackButton == null)
		{
			// Index 0 of e_HeaderButton is the back button, per that field's index list.
			mBackButton = e_HeaderButton[0].GetComponent<Button>();
		}

		// The footer is built here, before its state fields below and before SetActiveMenu needs
		// m_footerAnim.
		LoadAndBindFooterMenu();

		m_currentFooterMenu = FOOTER_MENUS.TOP;
		// NUM marks "no footer press in progress" for the pointer handlers.
		m_pressedStartFooterMenu = FOOTER_MENUS.NUM;
		m_pressedCurrentFooterMenu = FOOTER_MENUS.NUM;

		m_currentScene = m_currentFooterMenu;
		m_isBackToTopScene = false;
		m_isBackToScene = false;
		m_isFooterButton = false;
		m_isFooterBackButton = false;
		m_nextFooterMenu = FOOTER_MENUS.TOP;
		m_isFooterMenuOpen = false;
		m_oldFooterMenu = FOOTER_MENUS.TOP;

		// The button locker starts hidden; SceneChange shows it while a scene change is pending,
		// and StartMenu and ExitMenu hide it.
		m_buttonLocker = m_canvas.transform.Find("ButtonLocker").gameObject;
		if (null == m_buttonLocker)
		{
			return;
		}
		m_buttonLocker.SetActive(false);

		this.e_FooterSubMenuBackGround.SetActive(false);
		this.centeringFooterMenuInit();
		this.initSubMenu();
		this.initChatButtonForAndroid();

		InitUserData();
	}
	/// <summary>
	/// Instantiates one FooterSubMenu per prefab under e_FooterSubMenuParent, leaves each hidden
	/// and wires its close to onCloseSubMenu. The prefab array is nulled afterwards, so a second
	/// call returns at once and m_subMenus keeps its first contents.
	/// </summary>
	private void initSubMenu()
	{
		if (this.e_SubMenuPrefabs == null)
			return;
		this.m_subMenus = new FooterSubMenu[this.e_SubMenuPrefabs.Length];
		for (int i = 0; i < this.e_SubMenuPrefabs.Length; ++i)
		{
			var prefab = this.e_SubMenuPrefabs[i];
			if(prefab == null)
				continue;
			var instance = Instantiate(prefab);
			// Activating once before hiding makes Unity run the instance's Awake and OnEnable even
			// when the prefab is saved inactive; SetParent with false keeps the local layout
			// relative to the new parent.
			instance.SetActive(true);
			instance.transform.SetParent(this.e_FooterSubMenuParent,false);
			instance.SetActive(false);
			var component = instance.GetComponent<FooterSubMenu>();
			this.m_subMenus[i] = component;
			component.SetOnCloseSubMenu( () => this.onCloseSubMenu());
		}
		this.e_SubMenuPrefabs = null;
	}

	/// <summary>
	/// Because UNITY_ANDROID is defined at the top of this file, calls to this method compile in
	/// for every build target and swap in the Android animator controller and icon sprite.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_ANDROID")]
	private void initChatButtonForAndroid()
	{
		e_ChatButtonAnimator.runtimeAnimatorController = e_ChatAnimationControllerForAndroid;
		// Rebind makes the Animator use the controller just assigned.
		e_ChatButtonAnimator.Rebind();
		e_ChatIconImage.sprite = e_ChatIconSpriteForAndroid;
	}

	/// <summary>
	/// Clears the back-navigation flags, so the first ExitMenu does not reopen a panel.
	/// </summary>
	private void centeringFooterMenuInit()
	{
		m_oldFooterMenu = FOOTER_MENUS.TOP;
		m_isBackToScene = false;
		m_isFooterButton = false;
		m_isFooterBackButton = false;
	}
	/// <summary>
	/// Re-enabling the object forces a header text refresh on the next ENABLE frame.
	/// </summary>
	private void OnEnable()
	{
		m_isUpdateParam = true;
	}
	
	// Use this for initialization
	void Start()
	{
		//ヘッダーが戻るボタンじゃない場合、シーンI/Fスクリプトからコールバックが設定されない.
		//その場合、暫定対策としてStart内でデフォルトのコールバック設定を暫定的に行う.
		SetOnButtonClickReturnCallback(new CallbackFunc(DefaultOnButtonClickReturn));
	}
	/// <summary>
	/// Per-frame dispatch on m_state; the chat badge icon is updated in every state.
	/// </summary>
	private void Update()
	{
		switch (m_state)
		{
		case MENU_STATE.ENABLE:
			enableProc();
			break;
		case MENU_STATE.MENU_OUT:
			menuOutProc();
			break;
		case MENU_STATE.DISABLE:
			disableProc();
			break;
		case MENU_STATE.MENU_IN:
			menuInProc();
			break;
		}
		// バッジアイコンのメッセージ更新
		UpdateBadgeIconMessage();
	}


	/// <summary>
	/// Toggles the whole menu object with no animation; when it is turned on, the back button, the
	/// tutorial-gated header buttons, the badges and the footer buttons are restored.
	/// </summary>
	public void SetActive(bool is_active)
	{
		this.gameObject.SetActive(is_active);
		if (is_active)
		{

			//androidサブ画面での、バックボタンタップ機能復帰対応.
			SetBackButtonEnable(true, false);			//戻るボタン有効.
			SetHeaderButtonDisable(false);				//コインボタンもどる・i・iC・無効.
			UpdateBadgeInfo();							//バッジ情報更新.
			SetFooterBtnDisable(false);					//フッターボタン(下メニュー)無効.
		}
	}
	/// <summary>
	/// Starts the animated show or hide. A show is accepted only from DISABLE and a hide only from
	/// ENABLE, so calls during MENU_IN or MENU_OUT, and repeated calls, are ignored. The finish
	/// flags are cleared before the triggers are set, so the wait states do not read the previous
	/// animation's completion.
	/// </summary>
	public void SetActiveMenu(bool is_active)
	{
		if (is_active)
		{
			if (m_state != MENU_STATE.DISABLE)
			{
				return;
			}
		}
		else
		{
			if (m_state != MENU_STATE.ENABLE)
			{
				return;
			}
		}

		m_headerAnimCtrl.m_IsFinish = false;
		m_footerAnimCtrl.m_IsFinish = false;

		m_isSetActiveRequest = true;
		if (is_active)
		{
			//androidサブ画面での、バックボタンタップ機能復帰対応.
			SetBackButtonEnable(true, false);			//戻るボタン有効.
			SetHeaderButtonDisable(false);				//コインボタンもどる・i・iC・無効.
			UpdateBadgeInfo();							//バッジ情報更新.
			SetFooterBtnDisable(false);					//フッターボタン(下メニュー)無効.

			m_state = MENU_STATE.MENU_IN;
			m_headerAnim.SetTrigger(HEADER_FOOTER_ANIM_TRIGGER_IN);
			// The footer is animated only for menu types whose IS_FOOTER_CTRL entry is true, and
			// only then do menuInProc and menuOutProc wait for it.
			if (this.IS_FOOTER_CTRL[(int)m_menuType])
			{
				m_footerAnim.SetTrigger(HEADER_FOOTER_ANIM_TRIGGER_IN);
			}
		}
		else
		{
			m_state = MENU_STATE.MENU_OUT;
			m_headerAnim.SetTrigger(HEADER_FOOTER_ANIM_TRIGGER_OUT);

			if (this.IS_FOOTER_CTRL[(int)m_menuType])
			{
				m_footerAnim.SetTrigger(HEADER_FOOTER_ANIM_TRIGGER_OUT);
			}
		}
	}
	/// <summary>
	/// True once the last SetActiveMenu animation has finished, or when none was started.
	/// </summary>
	public bool IsSetActiveEnd()
	{
		return !m_isSetActiveRequest;
	}
	public MenuCommon.MENU_TYPE GetMenuType()
	{
		return m_menuType;
	}
	/// <summary>
	/// Switches the header layout and footer availability. An unchanged type returns at once, so no
	/// badge or button refresh happens then. m_menuType is assigned last, so the code in between
	/// sees the old type in m_menuType and the new one in type.
	/// </summary>
	public void ChangeMenuType(MENU_TYPE type)
	{
		if (m_menuType == type)
		{
			return;
		}
		// Leaving HIDE requests a header text refresh.
		if (m_menuType == MENU_TYPE.HIDE)
		{
			m_isUpdateParam = true;
		}
		// Every part except the last one (COMPULSORY_NOTICES, index NUM-1) is switched off. When
		// the new row lists that part, it stays active and the telop restarts; otherwise the telop
		// exits and the part is switched off.
		for (int i = 0; i < (int)HEADER_PARTS.NUM; ++i)
		{
			//まとめてFALSEにしてよし.
			if (i == (int)HEADER_PARTS.NUM - 1)
			{
				continue;
			}
			m_headerParts[i].SetActive(false);
		}

		bool isCompulsoryNotices = false;
		foreach (HEADER_PARTS parts in MENU_ELEMENT_TBL[(int)type])
		{
			m_headerParts[(int)parts].SetActive(true);
			if (parts == HEADER_PARTS.COMPULSORY_NOTICES)
			{
				isCompulsoryNotices = true;
			}
		}
		if (isCompulsoryNotices)
		{
			m_compulsoryNoticesTelopManager.ReStart();
		}
		else
		{
			m_compulsoryNoticesTelopManager.Exit();
			m_headerParts[(int)HEADER_PARTS.NUM - 1].SetActive(false);
		}

		// Footer-controlled types make sure the footer exists and ask TopScene, when present, to
		// rebind its body buttons.
		if (this.IS_FOOTER_CTRL[(int)type])
		{
			LoadAndBindFooterMenu(true);
			if(TopScene.Instance != null)
				 TopScene.Instance.LoadAndBindBodyButton();
		}

		if (null != m_menuFooter)
		{
			// Footer buttons are enabled only for footer-controlled types, and the footer object
			// is hidden only for HIDE; for example, FORMATION keeps the footer visible with its
			// buttons disabled.
			m_menuFooter.UpdateEnable(IS_FOOTER_CTRL[(int)type]);	// メニューを非表示にする.
			m_footer.SetActive(type != MENU_TYPE.HIDE);
		}
		if (this.IS_FOOTER_CTRL[(int)type])
		{
			UpdateBadgeInfo();							//バッジ情報更新.
			SetFooterBtnDisable(false);					//フッターボタン(下メニュー)無効.
		}

		//androidサブ画面での、バックボタンタップ機能復帰対応.
		SetBackButtonEnable(true, false);			//戻るボタン有効.
		SetHeaderButtonDisable(false);				//コインボタンもどる・i・iC・無効.

		m_menuType = type;
	}
	public bool IsFooterMenuOpen()
	{
		return m_isFooterMenuOpen;
	}

	/// <summary>
	/// While a master download is pending, the header and footer updates are skipped.
	/// </summary>
	private void enableProc()
	{
		//マスターセットアップ処理中.
		if (masterSetupUpdateProc())
		{
			return;
		}

		headerUpdateProc();
		FooterUpdateProc();
	}
	/// <summary>
	/// Waits for the header animation, and for the footer's when it is controlled, then stops the
	/// notice telop for TOP, enters DISABLE and ends the request.
	/// </summary>
	private void menuOutProc()
	{
		bool isFooterFinish = true;
		if (this.IS_FOOTER_CTRL[(int)m_menuType])
		{
			isFooterFinish = m_footerAnimCtrl.m_IsFinish;
		}
		if (m_headerAnimCtrl.m_IsFinish && isFooterFinish)
		{
			menuOutProcHeader();
			m_state = MENU_STATE.DISABLE;
			m_isSetActiveRequest = false;
		}

	}
	/// <summary>
	/// DISABLE has no per-frame work; only SetActiveMenu(true) leaves it.
	/// </summary>
	private void disableProc()
	{
	}
	/// <summary>
	/// Enters ENABLE once the in-animations finish, which also ends the SetActiveMenu request.
	/// </summary>
	private void menuInProc()
	{
		bool isFooterFinish = true;
		if (this.IS_FOOTER_CTRL[(int)m_menuType])
		{
			isFooterFinish = m_footerAnimCtrl.m_IsFinish;
		}
		if (m_headerAnimCtrl.m_IsFinish && isFooterFinish)
		{
			m_state = MENU_STATE.ENABLE;
			m_isSetActiveRequest = false;
		}
	}
	/// <summary>
	/// Shows the header, releases the button locker left on by the last SceneChange, and restores
	/// the default back action.
	/// </summary>
	public void StartMenu()
	{
		e_Header.SetActive(true);

		m_buttonLocker.SetActive(false);

		// ボタンが配置し直される場合対応(注.絶対ではない).
		SetOnButtonClickReturnCallback(new CallbackFunc(DefaultOnButtonClickReturn));
	}

	/// <summary>
	/// Reapplies the current compulsory notice and refreshes the badges.
	/// </summary>
	public void StartMenuAfterInit()
	{
		SetNoticesTelopMessage(GameStateManager.CompulsoryNotice);
		UpdateBadgeInfo();
	}

	/// <summary>
	/// Scene-exit cleanup. The sub-menus are force-hidden and the footer closed, then the
	/// back-navigation flags choose the next state: a back tap from the TEAM menu outside TRADE and
	/// CUP counts as a return to TOP, and when no footer button was involved the previous sub-menu
	/// is reopened.
	/// </summary>
	public void ExitMenu()
	{
		foreach (var menu in this.m_subMenus)
        {
            if (menu == null) continue;
			menu.HideForce();
        }

		if(this.m_menuFooter != null)
			this.m_menuFooter.CloseMenu();
		if (m_nextFooterMenu == FOOTER_MENUS.TOP)
		{
			if (m_currentFooterMenu == FOOTER_MENUS.TEAM)
			{
				if (SceneChanger.Instance.GetNowScene() != SceneChanger.SceneName.TRADE &&
					SceneChanger.Instance.GetNowScene() != SceneChanger.SceneName.CUP)
				{
					if (m_isFooterBackButton)
					{
						m_isBackToTopScene = true;
						if (!m_isFooterButton)
						{
							m_isBackToScene = true;
						}
					}
				}
			}
		}
		// A return to top swaps the header's return button for the emblem. If the scene's menu has
		// no sub-menu, the panel reopen is cancelled.
		if (m_isBackToTopScene)
		{
			if(m_subMenus[(int) m_currentScene] == null)
			{
				m_oldFooterMenu = FOOTER_MENUS.TOP;
				m_isBackToScene = false;
			}
			m_currentFooterMenu = FOOTER_MENUS.TOP;
			m_headerParts[(int)HEADER_PARTS.RETURN_BUTTON].SetActive(false);
			m_headerParts[(int)HEADER_PARTS.EMBLEM].SetActive(true);
		}

		// All press and open state is reset here, before the reopen below can set it again.
		m_currentScene = m_currentFooterMenu;
		m_pressedStartFooterMenu = FOOTER_MENUS.NUM;
		m_pressedCurrentFooterMenu = FOOTER_MENUS.NUM;
		m_nextFooterMenu = FOOTER_MENUS.TOP;
		m_isFooterMenuOpen = false;
		e_FooterSubMenuBackGround.SetActive(false);
		m_buttonLocker.SetActive(false);

		// The reopen shows the old sub-menu with no transition: ForceShow, the background alpha
		// set directly to the show animation's end value in place of the fade, and the footer
		// opened on that menu, with m_currentFooterMenu updated to it.
		if (m_isBackToTopScene && m_isBackToScene)
		{
			if(m_subMenus[(int) m_oldFooterMenu] != null)
			{
				foreach (var menu in this.m_subMenus)
				{
					if (menu == null)
						continue;
					menu.UpdateBadgeInfo();
				}
				this.m_subMenus[(int) m_oldFooterMenu].ForceShow();
				var colorTo = this.e_BackgroundImage.color;
				colorTo.a = e_FooterSubMenuBackgroundShowAnimation.e_To;
				this.e_BackgroundImage.color = colorTo;
				this.e_FooterSubMenuBackGround.SetActive(true);
				this.LoadAndBindFooterMenu();
				this.m_menuFooter.OpenMenu(this.m_oldFooterMenu);
				this.m_isFooterMenuOpen = true;
				this.m_currentFooterMenu = this.m_oldFooterMenu;
			}
		}

		// The flags are one-shot and are cleared for the next transition.
		m_isBackToTopScene = false;
		m_isBackToScene = false;
		m_isFooterButton = false;
		m_isFooterBackButton = false;
	}

	/// <summary>
	/// Passes the notice text to the telop manager together with the hide object and width for
	/// either the FORMATION layout or the top layout.
	/// </summary>
	public void SetNoticesTelopMessage(string str)
	{
		var isFormation = SceneChanger.Instance.IsActive(SceneChanger.SceneName.FORMATION);
		var hideObject = isFormation ? this.e_CompulsoryNoticesHideObjectFormation : this.e_CompulsoryNoticesHideObjectTop;
		var width = isFormation ? this.e_CompulsoryNoticesWidthFormation : this.e_CompulsoryNoticesWidthTop;
		this.m_compulsoryNoticesTelopManager.SetNoticesTelopMessage(
			str,
			hideObject,
			width,
			isFormation ? this.e_CompulsoryNoticesBlinkAnimation : null
		);
	}

	private void menuOutProcHeader()
	{
		switch (m_menuType)
		{
		case MENU_TYPE.HIDE:
			break;
		case MENU_TYPE.TOP:
			m_compulsoryNoticesTelopManager.Exit();
			break;
		case MENU_TYPE.FORMATION:
			break;
		}
	}
	/// <summary>
	/// The switch does nothing for any type. Each ENABLE frame ticks the telop, the timed cost
	/// refresh, the touch test for the cost windows, and the header text refresh when one is
	/// requested.
	/// </summary>
	private void headerUpdateProc()
	{
		switch (m_menuType)
		{
		case MENU_TYPE.HIDE:
			break;
		case MENU_TYPE.TOP:
			break;
		case MENU_TYPE.FORMATION:
			break;
		}

		this.m_compulsoryNoticesTelopManager.Update();

		SubUpdate();
		UpdateCost();
		UpdateUserParam();
	}

	/// <summary>
	/// 一定時間毎に更新処理.
	/// </summary>
	void SubUpdate()
	{
		// Counts down in unscaled time, so it keeps running while Time.timeScale is 0; with
		// UPDATE_TIME at 1.0, the match cost is redrawn about once per second.
		m_subUpdateTime -= Time.unscaledDeltaTime;
		if (m_subUpdateTime > 0)
		{
			return;
		}
		m_subUpdateTime = UPDATE_TIME;
		UpdateUserData();
	}

	/// <summary>
	/// Returns true while a master setup started by a network callback is pending, which blocks
	/// enableProc. Once setup succeeds, a forced asset-master download shows a dialog whose OK goes
	/// to the title; otherwise the deferred scene is entered, or ClubInformation is opened if the
	/// club-info flag is set.
	/// </summary>
	bool masterSetupUpdateProc()
	{
		if (m_isSetupMaster)
		{
			if (GameTotalDataManager.mInstance.IsSetupSuccess())
			{
				m_isSetupMaster = false;
				if (GameTotalDataManager.mInstance.mIsDlAstMaster)
				{
					//強制マスター更新.
					DialogManager.mInstance.CallAppliDialogBase(
						TextDataManager.Change("MSG_COMMON_D_VER_UP_02"),
						BaseDialog.ButtonType.Ok,
						(Dialog dialog, int result) =>
						{
							if (result == (int)BaseDialog.Result.Ok)
							{
								//タイトルに戻る.
								GameStateManager.GotoTitle(false, false);
							}
						},
						true
					);
				}
				//通常マスター更新.
				else
				{
					if (m_afterMasterSetupScene != SceneChanger.SceneName.INVALID)
					{
						// CUP shows the loading circle first, as the immediate path in
						// CallbackMessageCup does.
						if (m_afterMasterSetupScene == SceneChanger.SceneName.CUP)
						{
							GameStateManager.GetInstance().SetLoadingCircle(true, true);
						}
						SceneChange(m_afterMasterSetupScene);
					}
					else if (m_isAfterMasterSetupClubInformation)
					{
						ClubInformation.CreateInstance();
						if (ClubInformation.IsInstance)
						{
							ClubInformation.Instance.SetActive(true);
							ClubInformation.Instance.SetMyClubInfo();
						}
						m_isAfterMasterSetupClubInformation = false;
					}
				}
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Runs once from Awake and does nothing if user data is not there yet; later refreshes depend
	/// on m_isUpdateParam and SubUpdate.
	/// </summary>
	private void InitUserData()
	{

		GameStateParam<UserData> userdata = GameStateManager.mUserData;
		UserData param = userdata.mValue;
		if (param == null)
		{
			return;
		}
		m_isUpdateParam = true;
		UpdateUserParam();
		m_compulsoryNoticesTelopManager.Init();
		this.SetNoticesTelopMessage(GameStateManager.CompulsoryNotice);
		UpdateUserData();
	}

	/// <summary>
	/// ユーザーパラメータの更新.
	/// </summary>
	private void UpdateUserParam()
	{
		// The dirty flag is cleared before the null check, so a refresh requested before user data
		// arrives is dropped until the flag is set again.
		if (false == m_isUpdateParam)
		{
			return;
		}
		m_isUpdateParam = false;

		GameStateParam<UserData> userdata = GameStateManager.mUserData;
		UserData param = userdata.mValue;
		if (param == null)
		{
			return;
		}
		e_LvText.text = TextDataManager.Change("MSG_TOP_HEADER_LEVEL").sprintf(GameStateManager.mUserData.mValue.level);
		// text change (Game Point)
		int nowPoint = GameStateManager.mUserData.mValue.game_point;
		// The game point is capped at MAX_GAME_POINT for display only; the stored value is not
		// changed.
		int maxPoint = GameConstantDataManager.Get("MAX_GAME_POINT").intValue;
		if (nowPoint > maxPoint)
		{
			nowPoint = maxPoint;
		}
		e_MoneyText.text = TextDataManager.Change("MSG_HEADER_T_009").sprintf(nowPoint);

		// チケット.
		int newNumber = GameStateManager.mUserData.mValue.total_ticket_number;
		// The ticket count is capped at the maximum count of the premium gacha ticket category.
		int overNumber = ItemDataManager.GetItemCountMaxFromCategoryID(ItemCategoryId.GACHA_TICKET_PREMIUM);
		if (newNumber > overNumber)
		{
			newNumber = overNumber;
		}
		string ticketText = TextDataManager.Change("MSG_HEADER_T_011");
		e_TicketsText.text = ticketText.sprintf(newNumber);

		// アリーナポイント.
		int newPoint = GameStateManager.mUserData.mValue.toll_money + GameStateManager.mUserData.mValue.free_money;
		// Paid plus free money, capped at MAX_MONEY, and a capped value gets a trailing "+". For
		// example, with a cap of 9999 and 7000 + 6000, the text shows 9999+.
		int overPoint = GameConstantDataManager.Get("MAX_MONEY").intValue;
		string pointText = string.Empty;
		if(newPoint > overPoint)
        {
            newPoint = overPoint;
            pointText = newPoint.ToString() + "+"; 
        }
        else
        {
            pointText = newPoint.ToString();
        }
		e_PointText.text = TextDataManager.Change("MSG_HEADER_T_010").sprintf(pointText);

		if (GameStateManager.mUserData.mValue != null)
		{
			int supporter_cnt = 0;
			float percent = 0.0f;
			// The gauge fill is the progress within the current level: 30 supporters toward a
			// level that needs 120 gives 0.25.
			supporter_cnt = ClubLevelDataManager.Get(GameStateManager.mUserData.mValue.level).supporter_cnt;
			percent = (float)GameStateManager.mUserData.mValue.level_supporter_cnt / supporter_cnt;
			this.e_LvGageFront.fillAmount = percent;
		}

		// エンブレム更新処理は負荷が重いためクッキー値から変わった時のみ更新
		if (e_TeamEmblemImage != null)
		{
			bool isUpdateEmblem = false;

			// エンブレムをロードしていない or ロードしているエンブレムとユーザーデータで異なるエンブレムIDの場合はロード
			if (isUpdateEmblem || m_headerLoadedEmblem != userdata.mValue.emblem_item_id.Value)
			{
				GameCommonManager.SetEmblemItemImage(e_TeamEmblemImage, userdata.mValue.emblem_item_id.Value);
				if (!isUpdateEmblem)
				{
					m_headerLoadedEmblem = userdata.mValue.emblem_item_id.Value;
				}
			}
		}
	}

	/// <summary>
	/// ユーザー情報の更新(一定時間毎）.
	/// </summary>
	private void UpdateUserData()
	{
		GameStateParam<UserData> userdata = GameStateManager.mUserData;
		UserData param = userdata.mValue;
		if (param == null)
		{
			return;
		}

		//試合コスト.
		string matchFormat = string.Empty;
		float percent = 0.0f;
		// A zero maximum leaves percent at 0 and avoids the division.
		if (param.match_point_max != 0)
		{
			// Overflow points count toward the gauge. For example, 8 points plus 4 overflow
			// against a maximum of 10 gives 1.2, which shows the over gauge and the _OVER text;
			// exactly 1.0 still uses the normal gauge, full.
			percent = (float)(param.match_point + param.match_point_over_flow) / param.match_point_max;
		}

		//試合コストが100％オーバーした.
		if (percent > 1)
		{
			e_GameGageOver.transform.gameObject.SetActive(true);
			e_GameGageFront.transform.gameObject.SetActive(false);
			matchFormat = "MSG_HEADER_T_007_OVER";
		}
		//試合コストが最大値未満.
		else
		{
			e_GameGageOver.transform.gameObject.SetActive(false);
			e_GameGageFront.transform.gameObject.SetActive(true);
			matchFormat = "MSG_HEADER_T_007";
			e_GameGageFront.fillAmount = percent;
		}

		e_GameText.text = TextDataManager.Change(matchFormat).sprintf(param.match_point + param.match_point_over_flow, param.match_point_max);
	}
	/// <summary>
	/// Tests the first touch against 2D colliders and opens the match-cost or club-level window
	/// according to the touched object's name, closing the other window. It runs on every frame
	/// that has a touch, not only when the touch begins, and does nothing while a secretary dialog
	/// is present this frame.
	/// </summary>
	private void UpdateCost()
	{
		bool isTouch = false;
		bool isDown = false;
		Vector3 touchPoint = Vector3.zero;
		if (Input.touchCount > 0)
		{
			isTouch = true;
			var touch = Input.GetTouch(0);
			touchPoint = e_Camera.ScreenToWorldPoint(touch.position);

			//タッチ開始時か取得.
			if( Input.GetTouch(0).phase == TouchPhase.Began )
			{
				isDown = true;
			}
		}
		if (isTouch)
		{
			if(DialogManager.mInstance.IsThisFrameInExistedSecretary)
			{
				return;
			}

			// OverlapPoint only finds objects with a Collider2D, and the names compared below must
			// match the scene objects exactly.
			Collider2D col = Physics2D.OverlapPoint(touchPoint);
			if (col)
			{
				GameObject target = col.transform.gameObject;
					bool isLv = true;
					bool isMatch = true;
					if (target.name == "Game_TouchArea" && isMatch)
					{
						e_SmallWindowGame.OpenView(1);
						e_SmallWindowClubLv.CloseView();
					}
					else if (target.name == "LV_TouchArea" && isLv)
					{
						e_SmallWindowClubLv.OpenView();
						e_SmallWindowGame.CloseView();
					}
			}
		}
	}

	public void CloseCostWindow()
	{
		e_SmallWindowGame.CloseView();
		e_SmallWindowClubLv.CloseView();
	}

	/// <summary>
	/// Ignores taps while the back Button is disabled. If a sub-menu is open, the scene's menu is
	/// remembered as the panel to reopen. The current callback then runs, and m_isFooterBackButton
	/// is set for ExitMenu.
	/// </summary>
	public void OnButtonClickReturn()
	{
		if (!isClickEnable())
		{
			return;
		}
		if (null != mBackButton)
		{
			if (((Behaviour)mBackButton).enabled == false)
				return;
		}

		//SE追加
		Sound.PlayDecideSE();

		if (m_isFooterMenuOpen)
		{
			m_oldFooterMenu = m_currentScene;
		}
		if (m_isBackButtonTapCursorOff)
		{
			if(TutorialManager.mInstance != null)
				TutorialManager.mInstance.EndButton();
			m_isBackButtonTapCursorOff = false;
		}
		if (null != m_callback)
		{
			m_callback();
		}
		m_isFooterBackButton = true;
	}
	/// <summary>
	/// Marks a panel reopen and then takes the footer TOP path, which either changes to TOP or,
	/// when TOP is already active, closes an open sub-menu.
	/// </summary>
	public void DefaultOnButtonClickReturn()
	{
		m_isBackToScene = true;
		this.OnButtonClickFooterMenu((int)FOOTER_MENUS.TOP);
	}

	public void SetOnButtonClickReturnCallback(CallbackFunc callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// クラブ情報表示.
	/// </summary>
	public void OnButtonClickEmblem()
	{
		Sound.PlayDecideSE();

		// Club info opens only after a master version check; see
		// CallbackMessageMasterCheckClubInfo.
		new Network.MessageGetVersions(CallbackMessageMasterCheckClubInfo, OtherMasterDefine.m_MasterCheckList[0]).Run();

		GameStateManager.m_advertiseModeTimerEnable = false;
	}

	private void FooterUpdateProc()
	{
		dispFooterTapCursor(m_footerTapCursorFlag);
	}

	/// <summary>
	/// Toggles the footer menu only when it is closed; CloseMenu is the matching close.
	/// </summary>
	public void OpenMenu()
	{
		if(this.m_menuFooter.IsOpen)
			return;
		this.m_menuFooter.ToggleMenu();
	}

	/// <summary>
	/// Returns whether there was an open footer menu to close.
	/// </summary>
	public bool CloseMenuIfNeed()
	{
		if (this.m_menuFooter == null || !this.m_menuFooter.IsOpen)
			return false;
		this.CloseMenu();
		return true;
	}

	public void CloseMenu()
	{
		if(this.m_menuFooter == null || !this.m_menuFooter.IsOpen)
			return;
		this.m_menuFooter.ToggleMenu();
	}

	private bool isClickEnable(int? index = null)
	{
		return true;
	}
	/// <summary>
	/// Checks in order: no sub-menu is animating, the menu is a real one, any menu passes while a
	/// sub-menu is open, any menu passes when it has no scene name, and finally its scene must not
	/// already be active. For example, with no panel open, pressing the button of the current scene
	/// returns false.
	/// </summary>
	public bool IsClickEnable(FOOTER_MENUS pressed_menu)
	{
		if (IsFooterSubMenuAnimation())
		{
			return false;
		}
		if (pressed_menu == FOOTER_MENUS.NUM)
		{
			return false;
		}
		if (m_isFooterMenuOpen)
		{
			return true;
		}
		string nextSceneStr = this.e_FooterNextScenes[(int) pressed_menu];
		if (string.IsNullOrEmpty(nextSceneStr))
		{
			return true;
		}
		SceneChanger.SceneName nextScene = SceneChanger.Instance.SceneNameIndexOf(nextSceneStr);
		if (SceneChanger.Instance.IsActive(nextScene))
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// True while any existing sub-menu is animating; footer taps are dropped then.
	/// </summary>
	public bool IsFooterSubMenuAnimation()
	{
		return this.m_subMenus.Any(menu => menu != null && menu.IsAnimationRunning);
	}
	public bool IsFooterAnimation()
	{
		return this.m_menuFooter != null && this.m_menuFooter.IsAnimationRunning;
	}
	
	/// <summary>
	/// A menu with a scene name goes through goNextScene; other menus toggle sub-menu panels.
	/// Tapping the open panel's own button does nothing, another open panel is swapped through
	/// hideAndShow, and with none open the panel and the background fade in.
	/// </summary>
	public void OnButtonClickFooterMenu(int index)
	{
		if (this.IsFooterSubMenuAnimation())
		{
			return;
		}
		BellevoFlurryManager.FlurryLogEventFooterMenuButton(index);
		var pressedMenu = (FOOTER_MENUS) index;
		string nextSceneStr = this.e_FooterNextScenes[index];
		if (!string.IsNullOrEmpty(nextSceneStr))
		{
			SceneChanger.SceneName nextScene = SceneChanger.Instance.SceneNameIndexOf(nextSceneStr);
			this.goNextScene(pressedMenu, nextScene);
			this.resetTutorialCursorIfNeed(pressedMenu);
			return;
		}
		if (this.m_isFooterMenuOpen && (int) this.m_currentFooterMenu == index)
		{
			return;
		}
		if (this.m_isFooterMenuOpen)
		{
			this.StartCoroutine(this.hideAndShow(index));
			return;
		}

		// Both the current and the old footer menu point to the new panel, so a later reopen
		// restores it.
		this.m_oldFooterMenu = this.m_currentFooterMenu = pressedMenu;
		this.StartCoroutine(this.m_subMenus[index].Show());
		this.e_FooterSubMenuBackGround.SetActive(true);
		this.e_FooterSubMenuBackgroundShowAnimation.Play();
		this.m_isFooterMenuOpen = true;
		this.resetTutorialCursorIfNeed(pressedMenu);
	}
	/// <summary>
	/// If the target scene is already active, only an open sub-menu is closed. Otherwise the press
	/// counts as footer navigation: TOP changes scene directly, SCOUT and SHOP take their sub-menu
	/// routes, and other menus only record the current menu here.
	/// </summary>
	private void goNextScene(FOOTER_MENUS pressed_menu,SceneChanger.SceneName next_scene)
	{
		if (SceneChanger.Instance.IsActive(next_scene))
		{
			if (!this.m_isFooterMenuOpen)
			{
				return;
			}
			this.CloseCurrentFooterSubMenu();
			return;
		}
		this.m_isFooterButton = true;
		if (pressed_menu == FOOTER_MENUS.TOP)
		{
			this.m_isBackToTopScene = true;
			SceneChange(SceneChanger.SceneName.TOP);
			return;
		}
		this.m_oldFooterMenu = this.m_currentFooterMenu = pressed_menu;

		if (pressed_menu == MenuCommon.FOOTER_MENUS.SCOUT)
		{
			// Index 0 is SUBMENU_SCOUT_PANELS.GACHA, which changes to the SCOUT scene.
			MenuCommon.Instance.OnButtonClickScout(0);
			return;
		}
		if (pressed_menu == MenuCommon.FOOTER_MENUS.SHOP)
		{
			this.goShop();
			return;
		}
	}

	/// <summary>
	/// Starts the hide of the current panel and runs the close bookkeeping at once; the background
	/// and the open flag clear when the animation ends.
	/// </summary>
	public void CloseCurrentFooterSubMenu()
	{
		if (!this.m_isFooterMenuOpen)
		{
			return;
		}
		int menu = (int) this.m_currentFooterMenu;
		if (this.m_subMenus.Length > menu && this.m_subMenus[menu] != null)
		{
			this.StartCoroutine(this.m_subMenus[menu].Hide());
			this.onCloseSubMenu();
		}

	}

	/// <summary>
	/// The next panel starts to show only after the current one has finished hiding; the show
	/// itself is not awaited.
	/// </summary>
	private IEnumerator hideAndShow(int next_menu)
	{
		yield return this.StartCoroutine(this.m_subMenus[(int) this.m_currentFooterMenu].Hide());
		this.StartCoroutine(this.m_subMenus[next_menu].Show());
		this.m_oldFooterMenu = this.m_currentFooterMenu = (FOOTER_MENUS) next_menu;
		this.m_isFooterButton = true;
	}

	/// <summary>
	/// Resets the current menu to TOP, makes the scene's menu the reopen target, fades the
	/// background out and clears the footer's selected image. m_isFooterMenuOpen stays true until
	/// waitCloseSubMenuAnimation sees every panel stop animating.
	/// </summary>
	private void onCloseSubMenu()
	{
		this.m_currentFooterMenu = MenuCommon.FOOTER_MENUS.TOP;
		this.m_oldFooterMenu = this.m_currentScene;
		this.e_FooterSubMenuBackgroundHideAnimation.Play();
		this.m_menuFooter.HideSelectedImage();
		this.StartCoroutine(this.waitCloseSubMenuAnimation());
	}

	private IEnumerator waitCloseSubMenuAnimation()
	{
		while (this.m_subMenus.Any(menu => menu != null && menu.IsAnimationRunning))
		{
			yield return null;
			continue;
		}
		this.e_FooterSubMenuBackGround.SetActive(false);
		this.m_isFooterMenuOpen = false;
	}

	/// <summary>
	/// NUM, and any value outside 0..NUM-1, counts as no press.
	/// </summary>
	private bool isPressedStartFooterMenuValid()
	{
		return (0 <= this.m_pressedStartFooterMenu) && (this.m_pressedStartFooterMenu < FOOTER_MENUS.NUM);
	}
	private bool isPressedCurrentFooterMenuValid()
	{
		return (0 <= this.m_pressedCurrentFooterMenu) && (this.m_pressedCurrentFooterMenu < FOOTER_MENUS.NUM);
	}


	/// <summary>
	/// The button under the finger is tracked only while a press that started on a footer button is
	/// active.
	/// </summary>
	public void OnPointerEnterFooterMenu(int index)
	{
		if (!isClickEnable())
		{
			return;
		}
		if (isPressedStartFooterMenuValid())
		{
			m_pressedCurrentFooterMenu = (FOOTER_MENUS)index;
		}
	}
	public void OnPointerExitFooterMenu()
	{
		if (isPressedStartFooterMenuValid())
		{
			m_pressedCurrentFooterMenu = FOOTER_MENUS.NUM;
		}
	}
	public void OnPointerDownFooterMenu(int index)
	{
		if (!isClickEnable())
		{
			return;
		}
		this.m_pressedStartFooterMenu =
			this.m_pressedCurrentFooterMenu = (FOOTER_MENUS)index;
	}
	/// <summary>
	/// Fires the click on the button under the finger at release, which can differ from where the
	/// press started: down on GAME, enter TRAINING, and up clicks TRAINING. Releasing away from
	/// every button clicks nothing. Both fields are reset to NUM afterwards.
	/// </summary>
	public void OnPointerUpFooterMenu()
	{
		if (isPressedStartFooterMenuValid() &&
			isPressedCurrentFooterMenuValid())
		{
			int index = (int)m_pressedCurrentFooterMenu;
			OnButtonClickFooterMenu(index);
			//イベント中にButtonのonClickがうまく動作しない不具合が発生したため追加
			Sound.PlayDecideSE ();

		}
		this.m_pressedStartFooterMenu =
			this.m_pressedCurrentFooterMenu = FOOTER_MENUS.NUM;
	}

	// ゲームサブメニューボタン押下.
	public void OnButtonClickGame(int index)
	{
		if (!isClickEnable(index))
		{
			return;
		}
		//SE追加
		Sound.PlayDecideSE();

		BellevoFlurryManager.FlurryLogEventGameSubMenu(index);

		//ロック解除できない用件＋ロック解除できる条件でくくって処理を分ける必要あり
		string lockMessage = this.m_BadgeInfo.m_Game.UseLockMessage(index);
		// A locked panel shows its unlock text in an OK dialog instead of navigating.
		if (lockMessage != null)
		{
			DialogManager.mInstance.CallAppliDialogBase(
				lockMessage,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => { },
				true
			);
		}
		else
		{
			switch ((SUBMENU_GAME_PANELS)index)
			{
			case MenuCommon.SUBMENU_GAME_PANELS.CAREER:
				// Career goes through a stats request, and CallbackMessage picks the career scene
				// from the response.
				new Network.MessageGetCareerStats(CallbackMessage, SceneDefine.m_MasterCheckList[22])
						.Run();
				break;
			case MenuCommon.SUBMENU_GAME_PANELS.ARENA:
				this.onButtonClickArena();
				break;
			case MenuCommon.SUBMENU_GAME_PANELS.CUP:
				new Network.MessageGetPossibilityCup(this.CallbackMessageCup, SceneDefine.m_MasterCheckList[3]).Run();
				break;
			case MenuCommon.SUBMENU_GAME_PANELS.UNION:
				// Records TOP as the scene the union cup menu was opened from before handing off
				// to the manager.
				UnionCupDataManager.mUnionCupTopMenuFromScene = SceneChanger.SceneName.TOP;
				UnionCupDataManager.GetInstance().GoToUnionCupSceneFromMenu();
				break;
			case MenuCommon.SUBMENU_GAME_PANELS.FRIENDLY_MATCH:
				// CallbackMessageMasterCheck reads m_nextScene when the response arrives, so it
				// holds whatever the latest tap wrote.
				m_nextScene = SceneChanger.SceneName.FRIENDLY_MATCH;
				new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[4]).Run();
				break;
			default:
				break;
			}
		}
	}

	// トレーニングサブメニューボタン押下.
	public void OnButtonClickTraining(int index)
	{
		if (!isClickEnable(index))
		{
			return;
		}
		//SE追加
		Sound.PlayDecideSE();

		BellevoFlurryManager.FlurryLogEventTrainingSubMenu(index);

		//ロック解除できない用件＋ロック解除できる条件でくくって処理を分ける必要あり
		string lockMessage = this.m_BadgeInfo.m_Training.UseLockMessage(index);
		if (lockMessage != null)
		{
			DialogManager.mInstance.CallAppliDialogBase(
				lockMessage,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => { },
				true
			);
		}
		else
		{
			switch ((SUBMENU_TRAINING_PANELS)index)
			{
			case MenuCommon.SUBMENU_TRAINING_PANELS.DAILY:
				new Network.MessageGetDailyTraining(CallbackMessageDailyTraining, SceneDefine.m_MasterCheckList[5])
						.Run();
				break;
			case MenuCommon.SUBMENU_TRAINING_PANELS.COACH:
				m_nextScene = SceneChanger.SceneName.COACHING;
				new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[6]).Run();
				break;
			case MenuCommon.SUBMENU_TRAINING_PANELS.ABROAD:
				new Network.MessageGetAbroadTraining(this.CallbackMessageGetAbroadTraining, SceneDefine.m_MasterCheckList[7]).Run();
				break;
			default:
				break;
			}
		}
	}

	// チームサブメニュー進化ボタン押下.
	public void OnButtonClickTeam(int index)
	{
		if (!isClickEnable(index))
		{
			return;
		}
		//SE追加
		Sound.PlayDecideSE();

		BellevoFlurryManager.FlurryLogEventTeamSubMenu(index);

		// Most cases set m_nextScene and run a version check whose list index is that scene's enum
		// value; ITEM uses a fixed index, and USER opens club info instead of a scene.
		switch ((MenuCommon.SUBMENU_TEAM_PANELS)index)
		{
		case SUBMENU_TEAM_PANELS.USER_TEAM:
			m_nextScene = SceneChanger.SceneName.FORMATION;
			GameStateManager.mGameMode = GameStateManager.GameMode.Top;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[(int)m_nextScene]).Run();
			break;
		case SUBMENU_TEAM_PANELS.STOCKYARD:
			// The stockyard type is reset to DEFAULT before PLAYER_LIST is entered from this
			// entry.
			StockyardDataManager.mType = StockyardDataManager.StockyardType.DEFAULT;
			m_nextScene = SceneChanger.SceneName.PLAYER_LIST;
			GameStateManager.mGameMode = GameStateManager.GameMode.Top;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[(int)m_nextScene]).Run();
			break;
		case SUBMENU_TEAM_PANELS.ITEM:
			m_nextScene = SceneChanger.SceneName.ITEM;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[75]).Run();
			break;
		case SUBMENU_TEAM_PANELS.SELL:
			m_nextScene = SceneChanger.SceneName.PLAYER_SELL_LIST;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[(int)m_nextScene]).Run();
			break;
		case SUBMENU_TEAM_PANELS.USER:
			// マスターチェック.
			new Network.MessageGetVersions (CallbackMessageMasterCheckClubInfo, OtherMasterDefine.m_MasterCheckList [0]).Run ();
			break;
		case SUBMENU_TEAM_PANELS.USER_FOOTBALLER:
			m_nextScene = SceneChanger.SceneName.PLAYER_LIST;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[(int)m_nextScene]).Run();
			break;
		default:
			break;
		}
	}

	// スカウトサブメニューボタン押下.
	public void OnButtonClickScout(int index)
	{
		if (!isClickEnable(index))
		{
			return;
		}
		//SE追加
		Sound.PlayDecideSE();

		BellevoFlurryManager.FlurryLogEventScoutSubMenu(index);

		switch ((SUBMENU_SCOUT_PANELS)index)
		{
		case MenuCommon.SUBMENU_SCOUT_PANELS.GACHA:
			SceneChange(SceneChanger.SceneName.SCOUT);
			break;
		case MenuCommon.SUBMENU_SCOUT_PANELS.SHOP:
			goShop();
			break;
		case MenuCommon.SUBMENU_SCOUT_PANELS.MEDAL:
			m_nextScene = SceneChanger.SceneName.MEDAL_TRADE;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[14]).Run();
			break;
		case MenuCommon.SUBMENU_SCOUT_PANELS.EXCHANGE_TICKETS:
			m_nextScene = SceneChanger.SceneName.EXCHANGE_TICKETS;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[98]).Run();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Shop entry shared by the SCOUT SHOP panel and the footer SHOP button.
	/// </summary>
	private void goShop()
	{
		this.m_nextScene = SceneChanger.SceneName.ITEM_SHOP;
		new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[13]).Run();
	}

	private void onButtonClickArena()
	{
		Arena.ArenaUtility.SceneChangeArenaLeague();
	}

	/// <summary>
	/// Trade proceeds only when the login-day check passes; the open type tells TradeScene that it
	/// was opened from another scene.
	/// </summary>
	public void OnButtonClickTrade()
	{
		//SE追加
		Sound.PlayDecideSE();
		if (TradeUtil.CheckMyTotalLoginDay(true))
		{
			TradeScene.mOpenType = TradeScene.OPEN_TYPE.FROM_OTHER_SCENE;
			m_nextScene = SceneChanger.SceneName.TRADE;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[17]).Run();
		}
	}

	/// <summary>
	/// Shows the STAGE_5 unlock text while Union is locked, and changes to the UNION scene
	/// otherwise; the community sub-menu also reaches this method.
	/// </summary>
	public void OnButtonClickUnion()
	{
		//SE追加
		Sound.PlayDecideSE();
		BellevoFlurryManager.FlurryLogEventUnion();
		if(BelleVoUtility.IsLockedUnion())
		{
			string msg = UnlockContentStageManager.GetUnlockConditionText(UnlockContentStageManager.UnlockStage.STAGE_5);

			DialogManager.mInstance.CallAppliDialogBase(
				msg,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => { },
				true
			);
		}
		else
		{
			//連合トップに遷移
			SceneChange(SceneChanger.SceneName.UNION);
		}
	}
	public void OnButtonClickCommunity(int index)
	{
		if (!isClickEnable(index))
		{
			return;
		}
		//SE追加
		Sound.PlayDecideSE();

		BellevoFlurryManager.FlurryLogEventCommunitySubMenu(index);

		switch ((SUBMENU_COMMUNITY_PANELS)index)
		{
		case MenuCommon.SUBMENU_COMMUNITY_PANELS.FRIENDSHIP:
			{
				m_nextScene = SceneChanger.SceneName.FRIEND;
				new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[15]).Run();
			}
			break;
		// Teacher/disciple data is fetched first; CallbackMessage stores it in InviteManager and
		// changes to INVITE.
		case SUBMENU_COMMUNITY_PANELS.TEACHERDISCIPLE:
			//バッジの鮮度的に非常にきわどいので、ここでバッジ表示の取得（良し悪しは別）.
			new Network.MessageGetTeacherDisciples(CallbackMessage, 1, SceneDefine.m_MasterCheckList[16]).Run();
			break;
		case MenuCommon.SUBMENU_COMMUNITY_PANELS.UNION:
			OnButtonClickUnion();
			break;
		default:
			break;
		}
	}

	public bool SnsButtonPerparationCheck()
	{
		return m_snsDataSelectFlag;
	}

	public void SnsButtonPerparationSet(bool flag)
	{
		m_snsDataSelectFlag = flag;
	}

	/// <summary>
	/// The SNS selection flag is cleared on every tap, including taps that select nothing.
	/// </summary>
	public void OnButtonClickOthers(int index)
	{
		m_snsDataSelectFlag = false;
		if (!isClickEnable((int)index))
		{
			return;
		}
		if (index != 2)
		{
			//SE追加
			Sound.PlayDecideSE();
		}

		BellevoFlurryManager.FlurryLogEventOthersSubMenu(index);

		switch ((SUBMENU_OTHERS_PANELS)index)
		{
		case MenuCommon.SUBMENU_OTHERS_PANELS.OPTION:
			m_nextScene = SceneChanger.SceneName.OTHERS;
			new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[18]).Run();
			// The pressed index is stored for the OTHERS scene after the version request has
			// started.
			GameStateManager.mOthersButtonIndex = index;
			break;
		case (MenuCommon.SUBMENU_OTHERS_PANELS.CHANGEUSERTERMINAL):
			SNSSelect.CreateInstance();
			if(SNSSelect.IsInstance){
				SNSSelect.Instance.gameObject.SetActive(true);
			}
			break;
		case MenuCommon.SUBMENU_OTHERS_PANELS.HELP:
			StartCoroutine(HelpWindowManager.mInstance.Open(HelpDefine.HelpID.top));
			break;
		case SUBMENU_OTHERS_PANELS.SUPPORT:
			this.optionToSupport();
			break;
		case SUBMENU_OTHERS_PANELS.ENQUETE:
				this.optionToSurvey();
			break;
		default:
			break;
		}
	}

	private void optionToSupport()
	{
		BelleVoZendeskBridge.GetInstance(this).ShowChoiceDialog(false);
	}

	private void optionToSurvey()
	{
		this.openUrl("URL_WEBVIEW_TYPE_SURVEY");
	}

	/// <summary>
	/// Resolves a web URL from the user's division, the region group and the URL type read from
	/// game constants. Each data table is loaded only if empty, and reset afterwards only if it was
	/// loaded here. When no URL is found, nothing is opened.
	/// </summary>
	private void openUrl(string urlWebViewType)
	{
		string url = null;
		if (Sound.mIsSoundLoad)
		{
			Sound.PlayDecideSE();
		}
		// WebViewUrlに参照できるデータがない場合、セットアップを行う.
		bool isNeedReset = false;
		if (WebViewUrlDataManager.Count == 0)
		{
			WebViewUrlDataManager.Instance.Load();
			isNeedReset = true;
		}
		bool isNeedResetGameConstant = false;
		if (GameConstantDataManager.Count == 0)
		{
			GameConstantDataManager.Instance.Load(-1);
			isNeedResetGameConstant = true;
		}
		var WebViewUrlData = WebViewUrlDataManager.GetUrlFromUrlType(
			GameStateManager.mUserData.mValue.division_id,
			GameStateManager.mUserRegionGroup,
			GameConstantDataManager.Get(urlWebViewType).intValue
		);
		if (WebViewUrlData != null)
		{
			url = WebViewUrlData.GetURL();
		}
		// GameStateManagerの残留データを消去
		if (GameConstantDataManager.IsExistInstance && isNeedResetGameConstant)
		{
			GameConstantDataManager.Instance.Reset();
		}
		if (WebViewUrlDataManager.IsExistInstance && isNeedReset)
		{
			WebViewUrlDataManager.Instance.Reset();
		}

		if (url != null)
		{
			Application.OpenURL(url);
		}
	}

	/// <summary>
	/// Opens the premium item shop unless the ITEM_SHOP scene is current or the global button lock
	/// cannot be taken. The lock taken here is released by closeItemShopDialog or by a failed
	/// version check.
	/// </summary>
	public void OnButtonClickBfbCoin()
	{
		if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.ITEM_SHOP
		 || false == ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global)
		)
		{
			return;
		}

		// The first delegate continues toward the shop; the second is the close handler given with
		// it.
		ItemShopDialog.ShowYoungProtectIfNeed(
			callbackYoungProtect,
			closeItemShopDialog
		);
	}

	/// <summary>
	/// ショップを閉じる
	/// </summary>
	private void closeItemShopDialog ()
	{
		ButtonExclusiveControl.GetInstance ().Unlock ( ButtonExclusiveControl.Layer.Global);
		if (this.m_itemShopCloseCallback != null)
		{
			this.m_itemShopCloseCallback();
		}
	}

	/// <summary>
	/// 未成年保護ダイアログの後の処理
	/// </summary>
	private void callbackYoungProtect ()
	{
		new Network.MessageGetVersions(callbackGetMasterVersions, SceneDefine.m_MasterCheckList[13]).Run();
	}

	/// <summary>
	/// マスターを取得できたか
	/// </summary>
	/// <param name="base_message"></param>
	/// <returns></returns>
	private bool callbackGetMasterVersions (Network.NetworkMessage base_message)
	{
		// A failed response, or one of another type, releases the global lock and reports failure.
		Network.MessageGetVersions msg = base_message as Network.MessageGetVersions;
		if (msg == null || false == msg.Successful)
		{
			ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
			return false;
		}

		//スパークマスター更新.
		if (msg.mVersionsList != null)
		{
			// With new master versions, the shop waits for the setup through waitForMasterUpdate;
			// otherwise it opens at once.
			GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);
			StartCoroutine (waitForMasterUpdate (openShopDialog));
		}
		//マスター更新無し.
		else
		{
			openShopDialog();
		}
		return true;
	}

	/// <summary>
	/// ショップ画面を開く
	/// </summary>
	private void openShopDialog ()
	{
		ItemManager.mInstance.ItemShop(
			ItemShopDialog.DrawType.BELLEVO_POINT,
			0,
			(bool flg) =>
			{
				closeItemShopDialog();
			}
		);
	}

	/// <summary>
	/// Polls the master setup every frame; after a forced asset-master download it offers only a
	/// return to the title, and otherwise it runs the callback.
	/// </summary>
	IEnumerator waitForMasterUpdate (System.Action callback)
	{
		while (!GameTotalDataManager.mInstance.IsSetupSuccess ())
		{
			yield return null;
		}
		if (GameTotalDataManager.mInstance.mIsDlAstMaster)
		{
			//強制マスター更新.
			DialogManager.mInstance.CallAppliDialogBase(
					TextDataManager.Change("MSG_COMMON_D_VER_UP_02"),
					BaseDialog.ButtonType.Ok,
					(Dialog dialog, int result) =>
					{
						if (result == (int)BaseDialog.Result.Ok)
						{
							//タイトルに戻る.
							GameStateManager.GotoTitle(false, false);
						}
					},
					true
			);
		}
		else
		{
			if (callback != null)
			{
				callback();
			}
		}
	}

	/// <summary>
	/// Changes scene through SceneChanger; any scene not listed, including INVALID and
	/// FRIENDLY_MATCH itself, is sent to FRIENDLY_MATCH. For example, SceneChange(INVALID) loads
	/// FRIENDLY_MATCH. When SceneChanger accepts the change, the button locker turns on and blocks
	/// input until StartMenu or ExitMenu clears it.
	/// </summary>
	private void SceneChange(SceneChanger.SceneName scene)
	{
		switch (scene)
		{
		case SceneChanger.SceneName.TOP:
		case SceneChanger.SceneName.CUP:
		case SceneChanger.SceneName.DAILY_TRAINING:
		case SceneChanger.SceneName.COACHING:
		case SceneChanger.SceneName.STUDY_ABROAD:
		case SceneChanger.SceneName.FORMATION:
		case SceneChanger.SceneName.STOCKYARD:
		case SceneChanger.SceneName.PLAYER_SELL_LIST:
		case SceneChanger.SceneName.PLAYER_LIST:
		case SceneChanger.SceneName.SCOUT:
		case SceneChanger.SceneName.ITEM_SHOP:
		case SceneChanger.SceneName.MEDAL_TRADE:
		case SceneChanger.SceneName.FRIEND:
		case SceneChanger.SceneName.INVITE:
		case SceneChanger.SceneName.TRADE:
		case SceneChanger.SceneName.OTHERS:
		case SceneChanger.SceneName.JUST_MEET:
		case SceneChanger.SceneName.FREE_KICK:
		case SceneChanger.SceneName.CAREER:
		case SceneChanger.SceneName.LEAGUE_SITUATION:
		case SceneChanger.SceneName.CAREER_RAID:
		case SceneChanger.SceneName.LEAGUE_RESULT:
		case SceneChanger.SceneName.MATCH:
		case SceneChanger.SceneName.UNION:
		case SceneChanger.SceneName.UNION_CUP_TOP_MENU:
		case SceneChanger.SceneName.EXCHANGE_TICKETS:
		case SceneChanger.SceneName.LOGIN_BONUS:
		case SceneChanger.SceneName.SCOUT_DIRECTOR_CONTROLLER:
		case SceneChanger.SceneName.ITEM:
		case SceneChanger.SceneName.CAREER_BLANK:
			break;
		default:
			scene = SceneChanger.SceneName.FRIENDLY_MATCH;
			break;
		}

		if( SceneChanger.Instance.SceneChange(scene, true) == true)
		{
			//キー開放関係のハングアップ防止用.
			m_buttonLocker.SetActive(true);
		}
	}

	/// <summary>
	/// Dispatches on the API of the response: career stats, area stats, league stats or
	/// teacher/disciple data. Returns true only for a successful response that it handled.
	/// </summary>
	private bool CallbackMessage(Network.Message message)
	{
		bool bRet = false;

		switch (message.api)
		{
		// キャリアステータス.
		case Network.Api.aJSON_GCS:

			Network.MessageGetCareerStats msg = (Network.MessageGetCareerStats)message;
			if (msg.Successful)
			{
				// The career scene is chosen from the stats; with a versions list, the change
				// waits for the master setup.
				SceneChanger.SceneName nextScene = SetCareerDataFromApi(msg);

				if (msg.mVersionsList != null)
				{
					GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);
					this.m_isSetupMaster = true;
					this.m_afterMasterSetupScene = nextScene;
				}
				else
				{
					this.SceneChange(nextScene);
				}



				bRet = true;
			}
			break;

		// リーグ開催可能判定.
		case Network.Api.aJSON_GAS:

			Network.MessageGetAreaStats mes = (Network.MessageGetAreaStats)message;
			if (mes.Successful)
			{
				CareerDataManager.Instance.mAreaStatusResponse.current_league_id = mes.m_CurrentLeagueID;
				if (mes.m_LeaguesStatus != null)
				{
					// hitFlag becomes true when any incoming league id is already in the stored
					// list, and it gates the isAdd marking below; an empty stored list forces it
					// to false.
					bool hitFlag = false;
					if (CareerDataManager.Instance.mAreaStatusResponse.leagues == null)
					{
						CareerDataManager.Instance.mAreaStatusResponse.leagues = new List<CareerDataManager.PanelData>();
					}
					foreach (var check in CareerDataManager.Instance.mAreaStatusResponse.leagues)
					{
						for (int ii = 0; ii < mes.m_LeaguesStatus.Count; ++ii)
						{
							if (mes.m_LeaguesStatus[ii].career_league_id == check.id)
							{
								hitFlag = true;
								break;
							}
						}
						if (hitFlag)
						{
							break;
						}
					}
					if (CareerDataManager.Instance.mAreaStatusResponse.leagues.Count <= 0)
					{
						hitFlag = false;
					}
					// Each incoming league reuses its stored PanelData when there is one, removing
					// it and adding it back at the end, so incoming leagues end up after the
					// untouched ones.
					for (int ii = 0; ii < mes.m_LeaguesStatus.Count; ++ii)
					{
						bool addflag = true;
						CareerDataManager.PanelData panelData = null;
						foreach (var value in CareerDataManager.Instance.mAreaStatusResponse.leagues)
						{
							if (value.id == mes.m_LeaguesStatus[ii].career_league_id)
							{
								panelData = value;
								CareerDataManager.Instance.mAreaStatusResponse.leagues.Remove(value);
								addflag = false;
								break;
							}
						}
						if (panelData == null)
						{
							panelData = new CareerDataManager.PanelData();
						}
						panelData.id = mes.m_LeaguesStatus[ii].career_league_id;
						panelData.clear = 0;
						panelData.evaluations = mes.m_LeaguesStatus[ii].league_evaluations;
						panelData.league_drops = mes.m_LeaguesStatus[ii].league_drops;
						// clear counts the '1' characters in the evaluation string, capped at 3:
						// "1011" gives 3 and "01" gives 1.
						for (int jj = panelData.evaluations.Length - 1; jj >= 0; --jj)
						{
							if (panelData.evaluations[jj] == '1')
							{
								panelData.clear += 1;
								if (panelData.clear > 3)
								{
									panelData.clear = 3;
								}
							}
						}
						// isAdd marks leagues that are new to a list that already held known
						// entries. For example, with stored {10,11} and incoming {11,12}, league
						// 11 is reused with isAdd false and 12 is new with isAdd true.
						if (hitFlag && addflag)
						{
							panelData.isAdd = true;
						}
						else
						{
							panelData.isAdd = false;
						}
						CareerDataManager.Instance.mAreaStatusResponse.leagues.Add(panelData);
					}
				}
				if (mes.m_CurrentLeagueID != null)
				{
					// A non-zero current league is selected and its stats requested with this same
					// callback, which then lands in the league-stats case.
					if (mes.m_CurrentLeagueID != 0)
					{
						CareerDataManager.Instance.mSelectLeagueNo[(int)CareerDataManager.Instance.mSelectTypeNo] = (int)mes.m_CurrentLeagueID;
						new Network.MessageGetLeagueStats(this.CallbackMessage, (int)mes.m_CurrentLeagueID).Run();
					}
				}
				bRet = true;
			}

			break;

		// リーグ状況取得.
		case Network.Api.aJSON_GLS:

			Network.MessageGetLeagueStats mx = (Network.MessageGetLeagueStats)message;
			if (mx.Successful)
			{
				// Builds the selected-league parameters for the current league from master data,
				// taking clear from the stored panel or 0, then stores the ranking and next-match
				// data and goes to LEAGUE_SITUATION.
				CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo] = CareerDataManager.Instance.mAreaStatusResponse.current_league_id.Value;
				CareerLeaguesData leagueData = CareerLeaguesDataManager.Get((int)CareerDataManager.Instance.mAreaStatusResponse.current_league_id);
				CareerDataManager.PanelData result = null;
				if (leagueData != null)
				{
					AreaObject.AreaParam suppliementData = new AreaObject.AreaParam();
					suppliementData.mId = CareerDataManager.Instance.mAreaStatusResponse.current_league_id.Value;
					suppliementData.mMode = 0;
					suppliementData.mName = leagueData.name;
					suppliementData.mPanelImage = leagueData.panel_image;
					suppliementData.mAwardItems = leagueData.league_awards;
					suppliementData.mAssetbundleNo = leagueData.panel_image_assetbundle_no;
					suppliementData.mEntryAwardItems = null;
					suppliementData.mIsArea = false;
					suppliementData.mPanelType = AreaObject.PanelType.LEAGUE;
					result = CareerDataManager.Instance.GetResponseLeagueData(CareerDataManager.Instance.mAreaStatusResponse.current_league_id.Value);

					if (result != null)
					{
						suppliementData.mClear = result.clear;
					}
					else
					{
						suppliementData.mClear = 0;
					}
					CareerDataManager.Instance.mSelectLeague = suppliementData;
				}
				CareerDataManager.Instance.mUserCareerLeagueResult = mx.mUserCareerLeagueResult;
				CareerDataManager.Instance.SetLeagueRanking(mx.mLeagueRankings);
				CareerDataManager.Instance.mNextMatchUser = mx.mNextMatchUser;
				// This path calls SceneChanger directly, so SceneChange's scene list and its
				// button locker do not apply here.
				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_SITUATION,true);
				bRet = true;
			}
			break;


		// インバイト情報取得.
		case Network.Api.get_teacher_disciples:

			Network.MessageGetTeacherDisciples mg = (Network.MessageGetTeacherDisciples)message;

			if (mg.Successful)
			{
				InviteManager inviteInfo = InviteManager.Instance;
				// 再教育情報.
				inviteInfo.mReStudiedTime = mg.mReStudiedTime;
				// 師匠
				inviteInfo.mTeacherUser = mg.mTeacherUser;
				// 弟子数.
				inviteInfo.mStudentCount = mg.mStudentCount;
				// 応援した回数
				inviteInfo.mCheeringHistory = mg.mCheeringHistory;
				// 弟子一覧.
				inviteInfo.mStudentUsers = mg.mStudentUsers;
				// 卒業数.
				inviteInfo.mStudentGraduateCount = mg.mStudentGraduateCount;

				inviteInfo.mStudentTotalCount = mg.mStudentTotalCount;

				// 布教期間.
				inviteInfo.mSpreadTime = mg.mSpreadTime;

				SceneChange(SceneChanger.SceneName.INVITE);
				bRet = true;
			}

			break;

		default:
			break;
		}
		return bRet;
	}

	/// <summary>
	/// Stores the cup data, then enters the CUP scene with the loading circle now or, when there is
	/// a versions list, after the master setup.
	/// </summary>
	private bool CallbackMessageCup(Network.NetworkMessage message)
	{
		var msg = (Network.MessageGetPossibilityCup)message;
		if (msg.Successful)
		{
			SetCupDataFromApi(msg);

			if (msg.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);
				this.m_isSetupMaster = true;
				this.m_afterMasterSetupScene = SceneChanger.SceneName.CUP;
			}
			else
			{
				GameStateManager.GetInstance().SetLoadingCircle(true, true);
				SceneChange(SceneChanger.SceneName.CUP);
			}

			return true;
		}
		return false;
	}

	private bool CallbackMessageDailyTraining(Network.Message message)
	{
		Network.MessageGetDailyTraining msg = (Network.MessageGetDailyTraining)message;
		if (msg.Successful)
		{
			SetDailyTrainingDataFromApi(msg);

			if (msg.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);
				this.m_isSetupMaster = true;
				this.m_afterMasterSetupScene = SceneChanger.SceneName.DAILY_TRAINING;
			}
			else
			{
				SceneChange(SceneChanger.SceneName.DAILY_TRAINING);
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Stores the abroad data and totals the item stack counts from 0; for example, stacks of 3 and
	/// 5 give 8. It then enters STUDY_ABROAD now or after the master setup.
	/// </summary>
	private bool CallbackMessageGetAbroadTraining(Network.NetworkMessage message)
	{
		Network.MessageGetAbroadTraining msg = (Network.MessageGetAbroadTraining)message;
		if (msg.Successful)
		{
			GameStateManager.mUserAbroads = msg.mUserAbroads;
			GameStateManager.mUserItemStock = 0;
			if (msg.mUserItemStacks != null)
			{
				foreach (var useritem in msg.mUserItemStacks)
				{
					GameStateManager.mUserItemStock += useritem.cnt;
				}
			}

			if (msg.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);
				this.m_isSetupMaster = true;
				this.m_afterMasterSetupScene = SceneChanger.SceneName.STUDY_ABROAD;
			}
			else
			{
				SceneChange(SceneChanger.SceneName.STUDY_ABROAD);
			}
			return true;
		}
		return false;
	}


	/// <summary>
	/// マスター更新の確認.
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	private bool CallbackMessageMasterCheck(Network.NetworkMessage message)
	{
		Network.MessageGetVersions msg = (Network.MessageGetVersions)message;
		if (msg.Successful)
		{
			if (msg.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);
				this.m_isSetupMaster = true;
				// On this deferred path, masterSetupUpdateProc enters m_nextScene once the setup
				// finishes.
				this.m_afterMasterSetupScene = m_nextScene;
			}
			else
			{
				SceneChange(m_nextScene);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// 専用クラブ情報表示前のマスター更新の確認.
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	private bool CallbackMessageMasterCheckClubInfo(Network.NetworkMessage message)
	{
		Network.MessageGetVersions msg = (Network.MessageGetVersions)message;
		if (msg.Successful)
		{
			if (msg.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(msg.mVersionsList, true, null);

				this.m_isSetupMaster = true;
				// INVALID makes masterSetupUpdateProc skip the scene branch and open
				// ClubInformation instead.
				this.m_afterMasterSetupScene = SceneChanger.SceneName.INVALID;
				m_isAfterMasterSetupClubInformation = true;
			}
			else
			{
				ClubInformation.CreateInstance ();
				if( ClubInformation.IsInstance )
				{
					ClubInformation.Instance.SetActive(true);
					ClubInformation.Instance.SetMyClubInfo();
				}

			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chat opens only while this component is enabled; SetButtonLock(false) disables it.
	/// </summary>
	public void OnButtonClickChat()
	{
		if (!this.enabled)
		{
			return;
		}
		ChatWindow.Open(string.Empty);
	}

	/// <summary>
	/// Sets both fields, so ExitMenu and onCloseSubMenu treat this menu as the scene's own.
	/// </summary>
	public void SetCurrentFooterMenu(FOOTER_MENUS menu)
	{
		m_currentFooterMenu = menu;
		m_currentScene = menu;
	}

	/// <summary>
	/// Set by network callbacks after SetupAll; masterSetupUpdateProc clears it once the setup
	/// succeeds.
	/// </summary>
	private bool m_isSetupMaster;
	private SceneChanger.SceneName m_afterMasterSetupScene = SceneChanger.SceneName.INVALID;
	private SceneChanger.SceneName m_nextScene = SceneChanger.SceneName.INVALID;

	/// <summary>
	/// Holds the value that SetButtonLock last received; it starts as true.
	/// </summary>
	private bool iapButtonLock = true;
	public bool IapButtonLock
	{
		get
		{
			return iapButtonLock;
		}
		private set
		{
			iapButtonLock = value;
		}
	}
	/// <summary>
	/// Animator trigger names shared by the header and the footer.
	/// </summary>
	private readonly string HEADER_FOOTER_ANIM_TRIGGER_IN = "in";
	private readonly string HEADER_FOOTER_ANIM_TRIGGER_OUT = "out";

	private GameObject[] m_FooterButton = new GameObject[(int)FOOTER_MENUS.NUM];
	private GameObject[] m_FooterTapCursor = new GameObject[(int)FOOTER_MENUS.NUM];
	private GameObject[] m_FooterArrow = new GameObject[(int)FOOTER_MENUS.NUM];

	private FOOTER_MENUS m_footerTapCursor = FOOTER_MENUS.NUM;

	/// <summary>
	/// Stores the career status and picks the next scene. An event area overrides a normal one:
	/// normal 3 with event 7 selects type 2 with area 7. Any challenge raid switches to
	/// CAREER_RAID, and CAREER becomes CAREER_BLANK when the CAREER scene is already current.
	/// </summary>
	public static SceneChanger.SceneName SetCareerDataFromApi(Network.MessageGetCareerStats msg)
	{
		CareerDataManager.GetInstance();
		CareerDataManager.Instance.SetCareerStatusResonse(msg.mCurrentNormalAreaId,
			msg.mCurrentEventAreaId,
			msg.mOpenNormalAreas,
			msg.mOpenEventAreas,
			msg.mChallengeRaid);

		NextCareerMode mode = NextCareerMode.CAREER;
		int no = 0;
		if (msg.mCurrentNormalAreaId != null)
		{
			if (msg.mCurrentNormalAreaId != 0)
			{
				mode = NextCareerMode.CAREER;
				no = (int)msg.mCurrentNormalAreaId;
				CareerDataManager.Instance.mSelectTypeNo = 1;
				CareerDataManager.Instance.mSelectAreaNo[CareerDataManager.Instance.mSelectTypeNo] = no;
			}
		}
		if (msg.mCurrentEventAreaId != null)
		{
			if (msg.mCurrentEventAreaId != 0)
			{
				mode = NextCareerMode.CAREER;
				no = (int)msg.mCurrentEventAreaId;
				CareerDataManager.Instance.mSelectTypeNo = 2;
				CareerDataManager.Instance.mSelectAreaNo[CareerDataManager.Instance.mSelectTypeNo] = no;
			}
		}

		if (msg.mChallengeRaid != null)
		{
			mode = NextCareerMode.CAREER_RAID;
		}

		SceneChanger.SceneName nextScene = SceneChanger.SceneName.INVALID;
		switch (mode)
		{
		case NextCareerMode.CAREER:
			nextScene = SceneChanger.SceneName.CAREER;
			if(SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.CAREER) nextScene = SceneChanger.SceneName.CAREER_BLANK;
			break;
		case NextCareerMode.CAREER_RAID:
			nextScene = SceneChanger.SceneName.CAREER_RAID;
			break;
		case NextCareerMode.CAREER_MATCH:
			nextScene = SceneChanger.SceneName.MATCH;
			break;
		}

		return nextScene;
	}
	public static SceneChanger.SceneName SetCupDataFromApi(Network.MessageGetPossibilityCup msg)
	{
		GameStateManager.SetCurrentCupData(msg);
		return SceneChanger.SceneName.CUP;
	}

	public static SceneChanger.SceneName SetDailyTrainingDataFromApi(Network.MessageGetDailyTraining msg)
	{
		GameStateManager.mDailyTrainingTotalPoint = msg.mDailyTotalPoint;
		GameStateManager.mDailyTrainingMaxPoint = msg.mDailyMaxPoint;
		GameStateManager.mDailyTrainingGameId = msg.mDailyTrainingGameType;
		return SceneChanger.SceneName.DAILY_TRAINING;
	}

	public bool IsToTopScene()
	{
		return m_isBackToTopScene;
	}

	public void SetFooterSubMenuState(FOOTER_SUB_MENU_STATE footerSubMenuState)
	{
	}
	/// <summary>
	/// True enables the menu and false disables it: this component's Update stops while disabled,
	/// and the back button and footer buttons follow the flag.
	/// </summary>
	public void SetButtonLock(bool lockflag)
	{
		iapButtonLock = lockflag;
		this.enabled = lockflag;
		mBackButton.enabled = lockflag;
		m_menuFooter.UpdateEnable(lockflag);
	}

	/// <summary>
	/// 戻るボタンが有効かどうかを取得する.
	/// </summary>
	/// <param name="flag">true : 有効, false : 無効</param>
	/// <param name="is_black">無効の時に暗くするかどうか.</param>
	public void SetBackButtonEnable(bool flag, bool is_black = false)
	{
		setHeaderButtonLock((int)HEADER_BUTTON.BACK_BUTTON, flag,is_black);
	}
	/// <summary>
	/// エンブレムが有効かどうかを取得する.
	/// </summary>
	/// <param name="flag">true : 有効, false : 無効</param>
	/// <param name="is_black">無効の時に暗くするかどうか.</param>
	public void SetEmblemButtonEnable(bool flag, bool is_black = false)	// setClubLevelButtonLock
	{
		setHeaderButtonLock((int)HEADER_BUTTON.EMBLEM, flag,is_black);
	}

	/// <summary>
	/// 試合コストのタッチ範囲を有効にするかどうかを設定する.
	/// </summary>
	/// <param name="flag">true : 有効, false : 無効</param>
	public void SetMatchCostButtonEnable(bool flag)
	{
		if(null != this.e_GameTouchArea)
		{
			this.e_GameTouchArea.SetActive(flag);
		}
	}

	/// <summary>
	/// コインボタンとチャットボタンが有効かどうかを取得する.
	/// </summary>
	/// <param name="flag">true : 有効, false : 無効</param>
	/// <param name="is_black">無効の時に暗くするかどうか.</param>
	public void SetHeaderCoinChatButtonEnable(bool flag, bool is_black = false)	// setCoinButtonLock+setChatButtonLock
	{
		setHeaderButtonLock((int)HEADER_BUTTON.COIN_BUTTON, flag,is_black);
		// The paid-coin button is shown or hidden, not greyed.
		e_HeaderButton[(int)HEADER_BUTTON.ICCOIN_BUTTON].SetActive(flag);
		setHeaderButtonLock((int)HEADER_BUTTON.CHAT, flag,is_black);
	}

	/// <summary>
	/// コインボタンが有効かどうかを取得する.
	/// </summary>
	/// <param name="flag">true : 有効, false : 無効</param>
	/// <param name="is_black">無効の時に暗くするかどうか.</param>
	public void SetHeaderCoinButtonEnable(bool flag, bool is_black = false)	// setCoinButtonLock
	{
		setHeaderButtonLock((int)HEADER_BUTTON.COIN_BUTTON, flag,is_black);
		e_HeaderButton[(int)HEADER_BUTTON.ICCOIN_BUTTON].SetActive(flag);
	}

	/// <summary>
	/// チャットボタンが有効かどうかを取得する.
	/// </summary>
	/// <param name="flag">true : 有効, false : 無効</param>
	/// <param name="is_black">無効の時に暗くするかどうか.</param>
	public void SetHeaderChatButtonEnable(bool flag, bool is_black = false)	// setChatButtonLock
	{
		setHeaderButtonLock((int)HEADER_BUTTON.CHAT, flag,is_black);
	}

	/// <summary>
	/// コインボタンもどる・i・iC・無効.
	/// </summary>
	/// <param name="is_black">無効の時に暗くするかどうか</param>
	public void SetHeaderButtonDisable(bool is_black = false)
	{
		// In the tutorial disable values, 1 means disabled, and each header button is set from its
		// own entry. The emblem is changed only while its image is active.
		var disables = TutorialManager.mInstance.GetButtonDisableValue();

		bool isEnable = true;
		if (disables[(int)TutorialManager.TopButtons.COIN] == 1)
		{
			isEnable = false; // 無効.
		}
		setHeaderButtonLock((int)HEADER_BUTTON.COIN_BUTTON, isEnable, is_black);
		e_HeaderButton[(int)HEADER_BUTTON.ICCOIN_BUTTON].SetActive(isEnable);

		isEnable = true;
		if (disables[(int)TutorialManager.TopButtons.CHAT] == 1)
		{
			isEnable = false; // 無効.
		}
		setHeaderButtonLock((int)HEADER_BUTTON.CHAT, isEnable, is_black);

		if (true == e_TeamEmblemImage.activeSelf)
		{
			isEnable = true;
			if (disables[(int)TutorialManager.TopButtons.EMBLEM] == 1)
			{
				isEnable = false; // 無効.
			}
			setHeaderButtonLock((int)HEADER_BUTTON.EMBLEM, isEnable, is_black);
		}
		isEnable = true;
		if (disables[(int)TutorialManager.TopButtons.LEVEL] == 1)
		{
			isEnable = false; // 無効.
		}
		if (null != e_LvTouchArea)
		{
			e_LvTouchArea.SetActive(isEnable);
		}
		isEnable = true;
		if (disables[(int)TutorialManager.TopButtons.MATCH_COST] == 1)
		{
			isEnable = false; // 無効.
		}
		if (null != e_GameTouchArea)
		{
			e_GameTouchArea.SetActive(isEnable);
		}
	}

	/// <summary>
	/// ゲージ開閉.
	/// </summary>
	/// <param name="flag">Flag.</param>
	public void SetHeaderGaugeEnable(bool flag)
	{
		if (null != e_LvTouchArea)
		{
			e_LvTouchArea.SetActive(flag);
		}
		if (null != e_GameTouchArea)
		{
			e_GameTouchArea.SetActive(flag);
		}
	}

	/// <summary>
	/// An enabled button gets a white image and an active Button. A disabled one has its Button
	/// turned off and stays white unless is_black, which tints it to 0.25 grey; for the emblem, its
	/// own image is tinted too.
	/// </summary>
	private void setHeaderButtonLock(int _ofs, bool _enableflag, bool is_black = false)
	{
		if (null == e_HeaderButton[_ofs])
		{
			return;
		}
		Button backbutton = null;
		if (null != e_HeaderButton[_ofs])
		{
			backbutton = e_HeaderButton[_ofs].GetComponent<Button>();
		}
		Image image = e_HeaderButton[_ofs].GetComponent<Image>();
		Color _color = new Color(1f, 1f, 1f, 1f);
		bool _colliderflag = false;
		if (_enableflag)
		{
			_colliderflag = true;
		}
		else
		{
			if (is_black)
			{
				_color.r = _color.g = _color.b = 0.25f;
				if (_ofs == (int)HEADER_BUTTON.EMBLEM)
				{
					e_TeamEmblemImage.GetComponent<Image>().color = _color;
				}
			}
		}

		if(backbutton != null)
			backbutton.enabled = _colliderflag;
		if(image != null)
			image.color = _color;
	}

	/// <summary>
	/// ヘッダーのチュートリアル用マスクを設定する.
	/// </summary>
	/// <param name="parts">対象パーツ</param>
	/// <param name="dispflag">true : 表示, false : 終了</param>
	/// <param name="is_clear">透明なマスクにするかどうか</param>
	public void SetHeaderTutorialParts(HeaderTutorialParts parts, bool dispflag, bool is_clear = false)
	{
		// Shows a dark or clear tutorial mask around the chosen header part and activates the mask
		// object; false ends the mask.
		if (dispflag)
		{
			if (!is_clear)
			{
				TutorialManager.mInstance.SetMask(e_HeaderTutorial[(int)parts]);
			}
			else
			{
				TutorialManager.mInstance.SetMaskClear(e_HeaderTutorial[(int)parts]);
			}
			var tempMask = TutorialManager.mInstance.SetMaskObject(e_HeaderTutorial[(int)parts]);
			tempMask.SetActive(true);
		}
		else
		{
			TutorialManager.mInstance.EndMask();
		}
	}

	/// <summary>
	/// フッターのボタン有効化のデータを取得して状態を適合させる.
	/// </summary>
	public void SetFooterBtnDisable(bool force_draw_tap = false)
	{
		if (this.m_footer == null)
		{
			return;
		}
		// Applies the tutorial disable data to the footer buttons, then points the tap cursor at
		// the single enabled footer button, ignoring COMMUNITY. For example, if only TRAINING's
		// entry (TOPMENU+2) is 0, the cursor goes to TRAINING; two enabled buttons give NUM, which
		// means no cursor.
		var disables = TutorialManager.mInstance.GetButtonDisableValue();
		m_menuFooter.UpdateButtonEnableByDisableButtonData(disables);

		// タップカーソル追従.
		int dispCount = 0;
		FOOTER_MENUS dispTarget = FOOTER_MENUS.NUM;

		int footer_ofs = (int)TutorialManager.TopButtons.TOPMENU;
		// The loop is bounded by both the array length and the footer count, so a shorter disable
		// array just checks fewer buttons.
		for (int i = footer_ofs; i < disables.Length && i < (footer_ofs + (int)MenuCommon.FOOTER_MENUS.NUM); i++)
		{
			if (disables[i] != 0)
			{
				continue;
			}
			var target = (FOOTER_MENUS)(i - footer_ofs);

			// クラブタップは無視.
			if (target == FOOTER_MENUS.COMMUNITY)
			{
				continue;
			}
			dispCount++;
			dispTarget = target;
		}
		if (dispCount != 1)
		{
			dispTarget = FOOTER_MENUS.NUM; // フッター無効にしか使用されてない場合も止めておいた方がよさそう.
		}

		setFooterTapCursor(dispTarget, force_draw_tap);
	}

	public bool IsDispFooterTapCursor()
	{
		bool ret = (m_footerTapCursor != FOOTER_MENUS.NUM) && (true);
		return ret;
	}

	/// <summary>
	/// Turns the display of the current cursor target on or off without changing the target.
	/// </summary>
	public void DispFooterTapCursor(bool enableflag)
	{
		m_footerTapCursorFlag = enableflag;
	}

	public void ResetFooterTapCursor()
	{
		setFooterTapCursor();

		m_footerTapCursorFlag = false;
	}

	/// <summary>
	/// フッターのタップカーソル配置.
	/// </summary>
	private void setFooterTapCursor(FOOTER_MENUS type = FOOTER_MENUS.NUM, bool force_draw_tap = false)
	{
		// index off.
		int tmp = (int)type;
		// Unless forced, no cursor is placed on the menu that is already current. Every call turns
		// the display flag on.
		if(!force_draw_tap)
		{
			if(m_currentFooterMenu == type)
			{
				tmp = (int)FOOTER_MENUS.NUM;
			}
		}
		m_footerTapCursor = (FOOTER_MENUS)tmp;
		m_footerTapCursorFlag = true;
	}

	private void dispFooterTapCursor( bool disp_flag=false )
	{
		// タップカーソル表示.
		if (m_menuFooter == null)
		{
			return;
		}
		m_menuFooter.DispTapCursor(m_footerTapCursor,disp_flag);
	}

	/// <summary>
	/// Tapping the button that the tutorial cursor points at removes the cursor.
	/// </summary>
	private void resetTutorialCursorIfNeed(FOOTER_MENUS pressed_menu)
	{
		if (m_footerTapCursor != pressed_menu)
		{
			return;
		}
		ResetFooterTapCursor();
	}

	/// <summary>
	/// With NUM as the current menu, setFooterTapCursor can place a cursor on any button.
	/// </summary>
	public void ResetCurrentFooter()
	{
		m_currentFooterMenu = FOOTER_MENUS.NUM;
	}

	public void SetTutorialBackButton()
	{
		TutorialManager.GetInstance().SetButton(m_headerParts[(int)HEADER_PARTS.RETURN_BUTTON], false);
	}
	public void SetItemShopCloseCallback(CallbackFunc callback)
	{
		this.m_itemShopCloseCallback = callback;
	}

	/// <summary>
	/// ヘッターチャットアイコンのアイコン情報更新
	/// </summary>
	public void UpdateBadgeIconMessage()
	{
		// チャット画面が開いている間以下の処理はスキップ.
		if (ChatWindow.IsOpened)
		{
			return;
		}

        if (e_ChatIcon == null || e_ChatIconBadgeDefaultSprite == null || e_ChatIconBadgeGuildSprite == null)
		{
			return;
		}

		// Shows the chat icon when there is a new message and picks the guild sprite for guild
		// news; sprites are compared by name, so the Image is reassigned only on a change. Without
		// news, the icon is hidden.
		if (Singleton<ChatData>.Instance.IsNewArrival)
		{
			if (!e_ChatIcon.activeSelf)
			{
				e_ChatIcon.SetActive(true);
			}
			// 団体チャットの新着
			if (Singleton<ChatData>.Instance.IsNewArrivalGuild)
			{
				if(e_ChatIconBadgeImage.sprite.name != e_ChatIconBadgeGuildSprite.name)
				{
					e_ChatIconBadgeImage.sprite = e_ChatIconBadgeGuildSprite;
				}
			}
			else
			{
				if (e_ChatIconBadgeImage.sprite.name != e_ChatIconBadgeDefaultSprite.name)
				{
					e_ChatIconBadgeImage.sprite = e_ChatIconBadgeDefaultSprite;
				}
			}
		}
		else
		{
			if (e_ChatIcon.activeSelf)
			{
				e_ChatIcon.SetActive(false);
			}
		}
	}

	public void DisableFooterMenu()
	{
		if (null != m_menuFooter)
		{
			m_menuFooter.DisableButtons();
		}
	}
	/// <summary>
	/// フッターメニューをロードして親ペアレントにアタッチする.
	/// </summary>
	public void LoadAndBindFooterMenu(bool reEnter=false)
	{
		// ロードして無い時.
		if (null == m_footer)
		{
			// フッターのロード.
			GameObject prefab = Resources.Load("Common/MenuCommon/MenuFooter") as GameObject;
			// The footer prefab is instantiated once under e_MenuFooterRoot, and its MenuFooter,
			// Animator and AnimationControler are cached; later calls do nothing while m_footer
			// exists.
			if (null == prefab)
			{
				return;
			}
			m_footer = Instantiate(prefab) as GameObject;
			if (null == m_footer)
			{
				return;
			}
			m_menuFooter = m_footer.GetComponent<MenuFooter>();

			// フッターのペアレント設定.
			m_footer.transform.SetParent(e_MenuFooterRoot.transform, false);

			// prefabのメモリ開放.
			prefab = null;

			// フッターを表示.
			if (null == m_footer)
			{
				return;
			}

			m_footer.SetActive(true);

			// アニメーションの取得.
			m_footerAnim = m_footer.GetComponent<Animator>();
			if (null == m_footerAnim)
			{
				return;
			}
			m_footerAnimCtrl = m_footer.GetComponent<AnimationControler>();
			if (null == m_footerAnimCtrl)
			{
				return;
			}
		}
	}

	/// <summary>
	/// フッターメニューをアンロード.
	/// </summary>
	public void RemoveFooterMenu()
	{
		// Destroys the footer and clears the cached references, so the next LoadAndBindFooterMenu
		// builds a new footer.
		if (null != m_footer)
		{
			// 登録してあるフッタボタンデータを削除.
			for (int i = 0; i < (int)FOOTER_MENUS.NUM; ++i)
			{
				m_FooterButton[i] = null;
				m_FooterTapCursor[i] = null;
				m_FooterArrow[i] = null;
			}
			m_footerAnim = null;
			m_footerAnimCtrl = null;

			// フッタのアンロード.
			GameObject.Destroy(m_footer);
			m_footer = null;
			m_menuFooter = null;
		}
	}

	public GameObject GetFooterMenuArrow(int ofs)
	{
		// An out-of-range offset returns null instead of throwing.
		if ((ofs >= 0) && ofs < m_FooterArrow.Length)
		{
			return m_FooterArrow[ofs];
		}
		return null;
	}

	/// <summary>
	/// True while chat, a shop list dialog or club info is open.
	/// </summary>
	public bool IsHeaderButton()
	{
		return ChatWindow.IsOpened || DialogManager.mInstance.IsExistShopListDialog || ClubInformation.IsInstance;
	}

	/// <summary>
	/// Career target chosen by SetCareerDataFromApi.
	/// </summary>
	public enum NextCareerMode
	{
		CAREER,
		CAREER_RAID,
		CAREER_MATCH
	}

	/// <summary>
	/// Argument type of SetFooterSubMenuState.
	/// </summary>
	public enum FOOTER_SUB_MENU_STATE
	{
		DISABLE,
		MENU_IN,
		ENABLE,
		MENU_OUT,
		MENU_OUT_IN,
		AUTO_SCROLL,
	}
}
