/*
 * Runs the top menu screen as a per-frame state machine in Update. It steps through a fraud check,
 * a badge request, a one-time chat-room fetch, saving newly unlocked content, the login bonus, an
 * item-stack fetch and a scene preload, then settles in TOP. Network replies come back through
 * callbackMessage, which switches on message.api and moves m_state, so most waiting states are
 * left from callbacks rather than from Update. An advertise demo runs alongside: a coroutine loads
 * it, and Update starts it once the first load is done and the loading image has been up long
 * enough. A body-button prefab loaded from Resources holds the news, box and achievement badge
 * windows. The best power across five decks is kept in a static field and saved once the server
 * has received it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DataBase;

public class TopScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// The order below is the usual path. The *_WAIT states do no work in Update.
	/// GET_ITEM_STACK_WAIT and CONTENT_STATUS_UPDATE_WAIT are left from network callbacks, and
	/// CHEAT_TOOL_CHECK_WAIT is left only when init resets the state.
	/// </summary>
	private enum State
	{
		CHEAT_TOOL_CHECK,
		CHEAT_TOOL_CHECK_WAIT,
		UPDATE_BADGE,
		GET_CHAT_MEMBER,
		CONTENT_UNLOCK_CHECK,
		CONTENT_STATUS_UPDATE_WAIT,
		LOGIN_BONUS,
		GET_ITEM_STACK,
		GET_ITEM_STACK_WAIT,
		SCENE_PRE_LOAD,
		TOP,
		ADVERTISE_CHANGE,
		ADVERTISE,
		ADVERTISE_CANCEL
	}

	/// <summary>
	/// NUM equals five, the length of both m_TopButton and s_bodyButtonName.
	/// </summary>
	private enum TopButtonName
	{
		INFO,
		NEWS,
		PRESENT,
		ACHIEVEMENT,
		WEB,
		NUM
	}

	[SerializeField]
	private Advertise m_advertiseDemo;

	/// <summary>
	/// Minimum seconds the loading image stays up before the advertise demo starts. Update compares
	/// it with m_advertiseLoadingImageTimer, which advertiseStart resets to zero.
	/// </summary>
	[SerializeField]
	public float e_AdvertiseLoadingImageTime = 2f;

	[SerializeField]
	public GameObject e_TopMain;

	[SerializeField]
	public GameObject e_Advertise;

	[SerializeField]
	public GameObject e_AdvertiseLoadingImage;

	[SerializeField]
	public GameObject e_Secretary;

	[SerializeField]
	public SecretaryManager e_SecretaryManager;

	[SerializeField]
	public RawImage e_BgImage;

	[SerializeField]
	public Text e_ClubName;

	[SerializeField]
	public Text e_TeamPower;

	[SerializeField]
	public GameObject e_Emblem;

	[SerializeField]
	public Image e_PlayerShadow;

	[SerializeField]
	public TopBannerManager e_TopBannerManager;

	[SerializeField]
	public GameObject e_bodyButtonParent;

	private State m_state;

	private MenuCommon m_menuCommon;

	private bool m_isAdvertiseStarted;

	/// <summary>
	/// Filled by LoadAndBindBodyButton in the order of s_bodyButtonName. setupForceCareerTutorial
	/// disables the Button on each entry.
	/// </summary>
	private GameObject[] m_TopButton = new GameObject[5];

	private GameObject m_Body;

	private Animator m_BodyAnim;

	private float m_advertiseLoadingImageTimer;

	private GameObject m_bodyButton;

	private GameObject m_NewsWindow;

	private Text m_newsWindowText;

	private GameObject m_BoxWindow;

	private GameObject m_AchievementWindow;

	private Text m_BoxWindowText;

	private TopBodyButton m_topBodyButton;

	/// <summary>
	/// Set when a versions reply brings new master data. While it is true, topProc only waits in
	/// masterSetupUpdateProc and does nothing else.
	/// </summary>
	private bool m_isSetupMaster;

	/// <summary>
	/// Copied from m_nextScene when master data must be reloaded first, so the scene change waits
	/// until setup succeeds.
	/// </summary>
	private SceneChanger.SceneName m_afterMasterSetupScene = SceneChanger.SceneName.INVALID;

	/// <summary>
	/// Chosen by a button handler before its versions request is sent. The aJSON_MAV branch of
	/// callbackMessage reads it to know where to go.
	/// </summary>
	private SceneChanger.SceneName m_nextScene = SceneChanger.SceneName.INVALID;

	/// <summary>
	/// True while a login request, sent because login bonus data was missing, is outstanding. It
	/// keeps LOGIN_BONUS from sending again and pauses the unlock check in topProc.
	/// </summary>
	private bool mReLogin;

	/// <summary>
	/// Awake sets this and m_isCallGetBadge, so the first pass through UPDATE_BADGE neither resends
	/// nor finishes while the request sent from Awake is pending. Each pass then clears this flag.
	/// </summary>
	private bool m_isGetBadge;

	/// <summary>
	/// True while a badge request is in flight; endGetMessageBadge clears it. When both flags are
	/// false, UPDATE_BADGE sends a fresh request that includes the master check list.
	/// </summary>
	private bool m_isCallGetBadge;

	/// <summary>
	/// This field and m_cached_emblem are compared every frame by updateUserParamCheck, so the
	/// header is redrawn only when the club name or emblem changes.
	/// </summary>
	private string m_cached_club_name;

	private int m_cached_emblem;

	/// <summary>
	/// Chat rooms are fetched once per instance. Later badge rounds go straight to
	/// CONTENT_UNLOCK_CHECK.
	/// </summary>
	private bool m_alreadyCallGetChatMember;

	/// <summary>
	/// content_status as seen at CONTENT_UNLOCK_CHECK. topProc announces the stages above it once
	/// the status rises, then catches this value up.
	/// </summary>
	private int m_beforeContentStatus;

	/// <summary>
	/// Names queued for showUnlockMessage; m_unlockMsgIndex points to the one being shown.
	/// </summary>
	private List<string> m_unlockContentNames = new List<string>();

	private int m_unlockMsgIndex;

	private static TopScene m_instance = null;

	/// <summary>
	/// Set from outside this class and consumed by topProc. While either flag is true, the
	/// LOGIN_BONUS case also holds.
	/// </summary>
	public static bool mTraningOpen = false;

	public static bool mAchievementOpen = false;

	/// <summary>
	/// Highest deck power found by UpdateMaxTeamPower. It only ever rises.
	/// </summary>
	public static int m_MaxTeamPower = 0;

	/// <summary>
	/// Starts at -1 so the first setBgImage always tries to load an image.
	/// </summary>
	private int m_stadiumType = -1;

	/// <summary>
	/// Badge counts above this show as 999.
	/// </summary>
	private readonly int BADGE_TEXT_NUM_MAX = 999;

	private static readonly string[] s_bodyButtonName = new string[5] { "News_Btn", "Info_Btn", "Box_Btn", "Achievement_Btn", "Community_Btn" };

	public static TopScene Instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// Binds the body button before sending the badge request, so the reply's updateBadgeIconAll
	/// finds the badge windows. The serialized m_advertiseDemo is replaced by a new Advertise here.
	/// </summary>
	private void Awake()
	{
		m_menuCommon = MenuCommon.Instance;
		m_menuCommon.SetActive(false);
		e_TopMain.SetActive(true);
		e_Advertise.SetActive(false);
		e_AdvertiseLoadingImage.SetActive(true);
		m_instance = this;
		LoadAndBindBodyButton();
		m_advertiseDemo = new Advertise();
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.TOP, this);
		ActivateScene(false);
		// Marks the request sent below as the pending first badge round that UPDATE_BADGE waits
		// on.
		m_isGetBadge = true;
		m_isCallGetBadge = true;
		UpdateMaxTeamPower();
		int mPower = getSendMaxTeamPower();
		new Network.MessageGetBadge(mPower, callbackMessage).Send();
		updateBadgeIconAll();
		MenuCommon.Instance.SetItemShopCloseCallback(updateBadgeIconAll);
	}

	/// <summary>
	/// Resets the state machine and caches the club name and emblem for updateUserParamCheck. It
	/// needs emblem_item_id to have a value, because .Value on an empty nullable throws.
	/// </summary>
	private void Start()
	{
		mReLogin = false;
		m_state = State.CHEAT_TOOL_CHECK;
		m_menuCommon.SetActive(true);
		m_menuCommon.ChangeMenuType(MenuCommon.MENU_TYPE.TOP);
		updateUserParam();
		UserData value = GameStateManager.mUserData.mValue;
		m_cached_club_name = value.club_name;
		m_cached_emblem = value.emblem_item_id.Value;
		BelleVoZendeskBridge.SetUp();
	}

	/// <summary>
	/// The background is reloaded only when the stadium type has changed (see setBgImage). The
	/// advertise-mode timer is switched off whenever the secretary is present.
	/// </summary>
	private void OnEnable()
	{
		setBgImage();
		updateUserParam();
		if (e_Secretary != null && e_SecretaryManager != null)
		{
			e_SecretaryManager.InitMessage();
			GameStateManager.m_advertiseModeTimerEnable = false;
		}
		Sound.Play(Sound.BGM.ID_000);
	}

	/// <summary>
	/// While GameTotalDataManager reports preparation, Update turns on the loading circle and
	/// returns before either the state machine or the advertise code runs. The inner loop returns
	/// on its first check.
	/// </summary>
	private void Update()
	{
		if (GameTotalDataManager.mInstance.Preparation())
		{
			GameStateManager.GetInstance().SetLoadingCircle(true);
			while (GameTotalDataManager.mInstance.Preparation())
			{
				return;
			}
			TeamManager.GetInstance();
			GameStateManager.GetInstance().SetLoadingCircle(false);
		}
		switch (m_state)
		{
		case State.CHEAT_TOOL_CHECK:
			// When the fraud check sends the game back to the title, the state parks in the WAIT
			// state and the badge round never starts.
			if (CheatToolChecker.GetInstance().FraudActIfBackToTitle())
			{
				m_state = State.CHEAT_TOOL_CHECK_WAIT;
			}
			else
			{
				m_state = State.UPDATE_BADGE;
			}
			break;
		case State.CHEAT_TOOL_CHECK_WAIT:
			break;
		case State.UPDATE_BADGE:
			// Example: after Awake's request, the first pass sees both flags true and only clears
			// m_isGetBadge. Later passes wait until the reply's endGetMessageBadge moves the
			// state. If the reply arrived before the first pass, the second branch finishes the
			// round here.
			if (!m_isGetBadge && !m_isCallGetBadge)
			{
				UpdateMaxTeamPower();
				int mPower = getSendMaxTeamPower();
				m_isCallGetBadge = true;
				// Paired with the AddNetworkAccess calls made by the dialog callbacks that send
				// the state back here.
				if (DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().SubNetworkAccess();
				}
				new Network.MessageGetBadge(mPower, callbackMessage, SceneDefine.GetTopSceneMasterCheckList()).Send();
			}
			if (m_isGetBadge && !m_isCallGetBadge)
			{
				endGetMessageBadge();
			}
			m_isGetBadge = false;
			break;
		case State.GET_CHAT_MEMBER:
			// Sent only once. The reply moves the state to CONTENT_UNLOCK_CHECK whether or not it
			// had a response.
			if (!m_alreadyCallGetChatMember)
			{
				m_alreadyCallGetChatMember = true;
				new Network.MessageGetFriendChatRooms(callbackMessage).Send();
			}
			break;
		case State.CONTENT_UNLOCK_CHECK:
		{
			// LOGIN_BONUS is the default. The state waits for a save only when no dialog is open
			// and the computed stage is above the stored status. For example, stored 2 and
			// computed 3 sends 3.
			m_state = State.LOGIN_BONUS;
			UserData value = GameStateManager.mUserData.mValue;
			m_beforeContentStatus = value.content_status;
			if (!isDisplayedGuidance())
			{
				int unlockStage = getUnlockStage();
				if (unlockStage > value.content_status)
				{
					new Network.MessageSaveUserContentStatus(unlockStage, callbackMessage).Send();
					m_state = State.CONTENT_STATUS_UPDATE_WAIT;
				}
			}
			break;
		}
		case State.CONTENT_STATUS_UPDATE_WAIT:
			break;
		case State.LOGIN_BONUS:
			// The state holds here while training, achievement or a re-login is pending. With
			// cached bonus data it changes scene directly. Otherwise it logs in again, and that
			// reply either changes scene or, with no response, skips to SCENE_PRE_LOAD.
			if (!GameStateManager.IsUnreceivedLoginBonus)
			{
				m_state = State.GET_ITEM_STACK;
			}
			else
			{
				if (mTraningOpen || mAchievementOpen || mReLogin)
				{
					break;
				}
				if (LoginBonusScene.mLoginBonusAll != null)
				{
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LOGIN_BONUS);
					GameStateManager.IsUnreceivedLoginBonus = false;
				}
				else
				{
					new Network.MessageLogin(callbackMessage).Send();
					mReLogin = true;
				}
			}
			break;
		case State.GET_ITEM_STACK:
			// Sent once, because the state moves to the WAIT state in the same frame. The callback
			// moves on to SCENE_PRE_LOAD even when there is no response, so a failed request does
			// not stall the screen.
			new Network.MessageGetUserItemStacks(delegate(Network.MessageBase message)
			{
				if (message.hasResponse)
				{
					Network.MessageGetUserItemStacks messageGetUserItemStacks = message as Network.MessageGetUserItemStacks;
					GameStateManager.mItemStack.UpdateData(messageGetUserItemStacks.mItems.ToArray());
				}
				if (DialogManager.GetInstance().IsNetworkAccess)
				{
					DialogManager.GetInstance().SubNetworkAccess();
				}
				m_state = State.SCENE_PRE_LOAD;
				return message.hasResponse;
			}, null).Send();
			m_state = State.GET_ITEM_STACK_WAIT;
			break;
		case State.SCENE_PRE_LOAD:
			// Runs once per pass of the state machine, since the state moves to TOP straight
			// after.
			StartCoroutine(ScenePreLoader.Instance.ScenePreLoad(SceneChanger.SceneName.FORMATION));
			m_state = State.TOP;
			break;
		case State.TOP:
			topProc();
			break;
		}
		if (m_advertiseDemo != null)
		{
			// Example: with a threshold of 2 seconds, the demo starts on the first frame where the
			// first load is done and at least 2 seconds have passed since advertiseStart reset the
			// timer. The loading image then follows ForceActivateLoadingImage.
			if (!m_isAdvertiseStarted)
			{
				m_advertiseLoadingImageTimer += Time.deltaTime;
				if (m_advertiseDemo.Is1stLoaded() && m_advertiseLoadingImageTimer >= e_AdvertiseLoadingImageTime)
				{
					e_AdvertiseLoadingImage.SetActive(m_advertiseDemo.ForceActivateLoadingImage);
					m_advertiseDemo.Start();
					m_isAdvertiseStarted = true;
				}
			}
			m_advertiseDemo.Update();
		}
	}

	/// <summary>
	/// Stops the running demo and clears the started flag, so Update starts it again once
	/// advertiseStart has reloaded it and the timer has run.
	/// </summary>
	public void ReloadAdvertise()
	{
		if (m_isAdvertiseStarted)
		{
			if (m_advertiseDemo != null)
			{
				m_advertiseDemo.Stop();
			}
			m_isAdvertiseStarted = false;
		}
		StartCoroutine(advertiseStart());
	}

	/// <summary>
	/// Waits for data preparation and for the team manager to finish with its models, then hides
	/// the players before loading. exit shows them again.
	/// </summary>
	private IEnumerator advertiseStart()
	{
		if (GameTotalDataManager.mInstance.Preparation())
		{
			while (GameTotalDataManager.mInstance.Preparation())
			{
				yield return null;
			}
			TeamManager.GetInstance();
		}
		e_AdvertiseLoadingImage.SetActive(true);
		while (!TeamManager.GetInstance().IsTeamManagerSettingFinishWithModel)
		{
			yield return null;
		}
		if (TeamManager.IsExistInstance && TeamManager.GetInstance().mPlayerTeam != null)
		{
			TeamManager.GetInstance().mPlayerTeam.HidePlayers();
		}
		if (m_advertiseDemo != null)
		{
			m_advertiseDemo.Load();
		}
		m_advertiseLoadingImageTimer = 0f;
		yield return null;
	}

	/// <summary>
	/// Until the demo has started and the 2D advertise setup has ended, the shadow's alpha follows
	/// the demo's snapshot alpha, or 0 with no demo. After that it is fully opaque white.
	/// </summary>
	private IEnumerator updatePlayerShadow()
	{
		e_PlayerShadow.color = new Color(1f, 1f, 1f, 0f);
		while (!m_isAdvertiseStarted || !Advertise2DScene.m_IsAdvertise2DSetupEnd)
		{
			float mAlpha = 0f;
			if (m_advertiseDemo != null)
			{
				mAlpha = m_advertiseDemo.GetSnapShotAlpha();
			}
			e_PlayerShadow.color = new Color(1f, 1f, 1f, mAlpha);
			yield return null;
		}
		e_PlayerShadow.color = Color.white;
	}

	/// <summary>
	/// The menu opens only after the body-button animation stops.
	/// </summary>
	private IEnumerator openMenu()
	{
		while (m_topBodyButton.IsAnimationRunning)
		{
			yield return null;
		}
		MenuCommon.Instance.OpenMenu();
	}

	/// <summary>
	/// Every entry replays the state machine from the fraud check. The menu buttons are locked
	/// unless the IAP lock already holds them.
	/// </summary>
	protected override void init()
	{
		base.init();
		e_TopMain.SetActive(true);
		e_Advertise.SetActive(false);
		mReLogin = false;
		m_state = State.CHEAT_TOOL_CHECK;
		if (!m_menuCommon.IapButtonLock)
		{
			m_menuCommon.SetButtonLock(true);
		}
		m_menuCommon.SetActive(true);
		m_menuCommon.ChangeMenuType(MenuCommon.MENU_TYPE.TOP);
	}

	/// <summary>
	/// The started flag is cleared before advertiseStart so that Update waits for the new load.
	/// WebView URL data is loaded only when none is cached; exit resets it.
	/// </summary>
	protected override void afterInit()
	{
		base.afterInit();
		afterInitTutorial();
		m_isAdvertiseStarted = false;
		StartCoroutine(advertiseStart());
		if (WebViewUrlDataManager.Count == 0)
		{
			WebViewUrlDataManager.Instance.Load();
		}
		e_TopBannerManager.Clear();
		if (m_topBodyButton != null)
		{
			m_topBodyButton.Show();
		}
		StartCoroutine(updatePlayerShadow());
		StartCoroutine(openMenu());
		StartCoroutine(updateUserParamCheck());
	}

	/// <summary>
	/// Stops the demo only if Update started it, and shows the players hidden by advertiseStart.
	/// </summary>
	protected override void exit()
	{
		base.exit();
		if (m_isAdvertiseStarted && m_advertiseDemo != null)
		{
			m_advertiseDemo.Stop();
		}
		if (TeamManager.IsExistInstance && TeamManager.GetInstance().mPlayerTeam != null)
		{
			TeamManager.GetInstance().mPlayerTeam.ShowPlayers();
		}
		if (WebViewUrlDataManager.IsExistInstance)
		{
			WebViewUrlDataManager.Instance.Reset();
		}
	}

	/// <summary>
	/// Checks run in priority order, and each early return skips back-button handling for that
	/// frame. A pending master setup blocks everything. The training flag simulates a press and
	/// release on footer menu 2. The achievement flag waits until no dialog or network access
	/// remains.
	/// </summary>
	private void topProc()
	{
		if (masterSetupUpdateProc())
		{
			return;
		}
		if (mTraningOpen)
		{
			mTraningOpen = false;
			m_menuCommon.OnPointerDownFooterMenu(2);
			m_menuCommon.OnPointerUpFooterMenu();
			return;
		}
		if (mAchievementOpen)
		{
			if (!DialogManager.mInstance.IsExistDialogAll && !DialogManager.mInstance.IsNetworkAccess)
			{
				mAchievementOpen = false;
				OnButtonClickAchievement();
			}
			return;
		}
		if (!mReLogin && !m_menuCommon.IsFooterMenuOpen())
		{
			UserData value = GameStateManager.mUserData.mValue;
			// When the status has risen since CONTENT_UNLOCK_CHECK, this announces the new stages,
			// refreshes locks and badges, and records the new status so the announcement happens
			// once.
			if (value != null && value.content_status > m_beforeContentStatus)
			{
				showContentUnlockAnnounceIfNeeded();
				if (m_topBodyButton != null)
				{
					m_topBodyButton.UpdateLockStatus();
				}
				MenuCommon.Instance.UpdateBadgeInfo();
				m_beforeContentStatus = value.content_status;
			}
		}
		backToTitle();
	}

	private void backToTitle()
	{
		BackButtonManager.Instance.BackButtonProc(base.gameObject, backButtonProcess);
	}

	/// <summary>
	/// Ignored during footer animations. Otherwise, in order, it closes the current footer sub menu
	/// (unless the tutorial has disabled buttons), closes an open menu, or asks to go back to the
	/// title.
	/// </summary>
	private void backButtonProcess()
	{
		if (MenuCommon.Instance.IsFooterSubMenuAnimation() || MenuCommon.Instance.IsFooterAnimation())
		{
			return;
		}
		if (MenuCommon.Instance.IsFooterMenuOpen())
		{
			if (!TutorialManager.GetInstance().IsButtonDisable())
			{
				Sound.PlayCancelSE();
				MenuCommon.Instance.CloseCurrentFooterSubMenu();
			}
		}
		else if (MenuCommon.Instance.CloseMenuIfNeed())
		{
			Sound.PlayCancelSE();
		}
		else
		{
			confirmBackToTitle();
		}
	}

	private void confirmBackToTitle()
	{
		// Shown only when no other dialog is open. Result 1 returns to the title.
		if (!DialogManager.mInstance.IsExistDialogAll)
		{
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_BACK_D_001"), BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					GameStateManager.GotoTitle(false);
				}
			});
		}
	}

	public void OnButtonClickNews()
	{
		Sound.PlayDecideSE();
		callNewsDialog();
	}

	public void OnButtonClickInfo()
	{
		Sound.PlayDecideSE();
		openInfoDialog();
	}

	/// <summary>
	/// The URL comes from division, region group and the news URL type. No dialog opens when no URL
	/// matches.
	/// </summary>
	private void openInfoDialog()
	{
		int division_id = GameStateManager.mUserData.mValue.division_id;
		int[] regionIds = GameStateManager.mUserRegionGroup;
		int urlType = GameConstantDataManager.Get("URL_WEBVIEW_TYPE_NEWS").intValue;
		WebViewUrlData urlFromUrlType = WebViewUrlDataManager.GetUrlFromUrlType(division_id, regionIds, urlType);
		if (urlFromUrlType == null)
		{
			return;
		}
		DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.Close, TextDataManager.Change("MSG_WEBNEWS_T_TITLE_TOP"), string.Empty, urlFromUrlType.GetURL(), false, delegate
		{
		});
	}

	/// <summary>
	/// The schedule and event views open each other on result 1. Result 0 reruns the badge round.
	/// </summary>
	public void OpenSchedule()
	{
		WebViewUrlData urlFromUrlType = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SCHEDULE").intValue);
		if (urlFromUrlType != null)
		{
			string mUserPass = GameStateManager.mUserData.mValue.user_id.ToString();
			// Placeholder {1} gets the user id; {0}, if the stored URL contains it, the region (as
			// the news view fills it).
			string argURL = StringUtil.Format(urlFromUrlType.GetURL() + "&user_id={1}", GameStateManager.mUserData.mValue.region_id, mUserPass);
			DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.UpClose, TextDataManager.Change("MSG_WEBSCHEDULE_T_TITLE_TOP"), TextDataManager.Change("MSG_WEBSCHEDULE_B_TODAYBUTTON"), argURL, false, delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					OpenEvent();
				}
				else if (result == 0)
				{
					m_state = State.UPDATE_BADGE;
				}
			}, false);
		}
	}

	public void OpenEvent()
	{
		WebViewUrlData urlFromUrlType = WebViewUrlDataManager.GetUrlFromUrlType(GameStateManager.mUserData.mValue.division_id, GameStateManager.mUserRegionGroup, GameConstantDataManager.Get("URL_WEBVIEW_TYPE_EVENT").intValue);
		if (urlFromUrlType != null)
		{
			string mUserPass = GameStateManager.mUserData.mValue.user_id.ToString();
			// Builds the URL the same way as OpenSchedule does.
			string argURL = StringUtil.Format(urlFromUrlType.GetURL() + "&user_id={1}", GameStateManager.mUserData.mValue.region_id, mUserPass);
			DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.UpClose, TextDataManager.Change("MSG_WEBTODAY_T_TITLE_TOP"), TextDataManager.Change("MSG_WEBTODAY_B_SCHEDULEBUTTON"), argURL, true, delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					OpenSchedule();
				}
				else if (result == 0)
				{
					m_state = State.UPDATE_BADGE;
				}
			}, false);
		}
	}

	/// <summary>
	/// Checks master versions for the first entry of the club-info check list before opening the
	/// club info.
	/// </summary>
	public void OnButtonClickEmblem()
	{
		if (!TutorialManager.GetInstance().IsButtonDisable())
		{
			Sound.PlayDecideSE();
			new Network.MessageGetVersions(callbackMessageMasterCheckClubInfo, OtherMasterDefine.m_MasterCheckList[0]).Send();
		}
	}

	/// <summary>
	/// With new versions, the master data is set up and club info opens once setup succeeds. With
	/// none, it opens at once. Returns whether there was a response.
	/// </summary>
	private bool callbackMessageMasterCheckClubInfo(Network.Message message)
	{
		Network.MessageGetVersions obj = (Network.MessageGetVersions)message;
		if (obj.hasResponse)
		{
			if (obj.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(obj.mVersionsList);
				StartCoroutine(waitForMasterUpdateAndOpenClubInfo());
			}
			else
			{
				ClubInformation.CreateInstance();
				if (ClubInformation.IsInstance)
				{
					ClubInformation.Instance.SetActive(true);
					ClubInformation.Instance.SetMyClubInfo();
				}
			}
			return true;
		}
		return false;
	}

	private IEnumerator waitForMasterUpdateAndOpenClubInfo()
	{
		while (!GameTotalDataManager.mInstance.IsSetupSuccess())
		{
			yield return null;
		}
		openClubInfo();
	}

	private void openClubInfo()
	{
		ClubInformation.CreateInstance();
		if (ClubInformation.IsInstance)
		{
			ClubInformation.Instance.SetActive(true);
			ClubInformation.Instance.SetMyClubInfo();
		}
	}

	/// <summary>
	/// m_nextScene has to be set before the request, because callbackMessage reads it to pick the
	/// scene.
	/// </summary>
	public void OnButtonClickBox()
	{
		Sound.PlayDecideSE();
		m_nextScene = SceneChanger.SceneName.USER_BOX;
		new Network.MessageGetVersions(callbackMessage, SceneDefine.m_MasterCheckList[74]).Send();
	}

	/// <summary>
	/// Result 3 re-enables the footer and reruns the badge round.
	/// </summary>
	public void OnButtonClickAchievement()
	{
		Sound.PlayDecideSE();
		DialogManager.mInstance.CallAchievementListDialog(delegate(Dialog dialog, int result)
		{
			if (result == 3)
			{
				MenuCommon.Instance.SetFooterBtnDisable(false);
				MenuCommon.Instance.UpdateBadgeInfo();
				DialogManager.GetInstance().AddNetworkAccess();
				m_state = State.UPDATE_BADGE;
			}
		});
	}

	public void OnButtonClickCommunity()
	{
		Sound.PlayDecideSE();
		MenuCommon.Instance.OnButtonClickFooterMenu(7);
	}

	/// <summary>
	/// Result 0 reruns the badge round so the news count refreshes.
	/// </summary>
	private void callNewsDialog()
	{
		DialogManager.mInstance.CallNewsDialog(delegate(Dialog dialog, int result)
		{
			if (result == 0)
			{
				DialogManager.GetInstance().AddNetworkAccess();
				m_state = State.UPDATE_BADGE;
			}
		});
	}

	private void updateBadgeIconAll()
	{
		updateBadgeIconNews();
		updateBadgeIconBox();
		updateBadgeIconAchivement();
		updateBadgeIconCommunity();
	}

	/// <summary>
	/// Shown only when the community is open, user data exists and friend_invited_count is not
	/// zero.
	/// </summary>
	private void updateBadgeIconCommunity()
	{
		bool hasInvitedFriends = false;
		if (GameStateManager.mIsCommunityOpened && GameStateManager.mUserData.mValue != null)
		{
			hasInvitedFriends = GameStateManager.mUserData.mValue.friend_invited_count != 0;
		}
		if (m_topBodyButton != null)
		{
			m_topBodyButton.SetActiveCommunityBadge(hasInvitedFriends);
		}
	}

	private void updateBadgeIconNews()
	{
		bool hasNotices = false;
		int noticeCount = 0;
		UserBadges mUserBadge = GameStateManager.mUserBadge;
		// Example: a count of 1200 is capped and shown through the format text as 999. A count of
		// 0 or missing badge data hides the window.
		if (mUserBadge != null && mUserBadge.user_notice_cnt > 0)
		{
			hasNotices = true;
			noticeCount = mUserBadge.user_notice_cnt;
		}
		if ((bool)m_NewsWindow)
		{
			if (hasNotices)
			{
				if (noticeCount > BADGE_TEXT_NUM_MAX)
				{
					noticeCount = BADGE_TEXT_NUM_MAX;
				}
				m_newsWindowText.text = StringUtil.Format(TextDataManager.Change("MSG_BADGE_B_NUMBER"), noticeCount.ToString());
				m_NewsWindow.SetActive(true);
			}
			else
			{
				m_NewsWindow.SetActive(false);
			}
		}
	}

	private void updateBadgeIconBox()
	{
		bool hasBoxItems = false;
		int boxCount = 0;
		UserBadges mUserBadge = GameStateManager.mUserBadge;
		// Same capping as the news badge, using the present format text.
		if (mUserBadge != null && mUserBadge.user_box_cnt > 0)
		{
			hasBoxItems = true;
			boxCount = mUserBadge.user_box_cnt;
		}
		if ((bool)m_BoxWindow)
		{
			if (hasBoxItems)
			{
				m_BoxWindow.SetActive(true);
				if (boxCount > BADGE_TEXT_NUM_MAX)
				{
					boxCount = BADGE_TEXT_NUM_MAX;
				}
				m_BoxWindowText.text = StringUtil.Format(TextDataManager.Change("MSG_BADGE_B_PRESENT"), boxCount.ToString());
			}
			else
			{
				m_BoxWindow.SetActive(false);
			}
		}
	}

	private void updateBadgeIconAchivement()
	{
		bool hasAchievements = false;
		UserBadges mUserBadge = GameStateManager.mUserBadge;
		// Only on or off, with no count shown.
		if (mUserBadge != null && mUserBadge.achievement_cnt > 0)
		{
			hasAchievements = true;
		}
		if ((bool)m_AchievementWindow)
		{
			if (hasAchievements)
			{
				m_AchievementWindow.SetActive(true);
			}
			else
			{
				m_AchievementWindow.SetActive(false);
			}
		}
	}

	private void advertiseProc()
	{
		if (!DialogManager.mInstance.IsExistDialogAll)
		{
			BackButtonManager.Instance.BackButtonProc(e_Advertise, confirmBackToTitle);
		}
	}

	/// <summary>
	/// Dispatches on message.api. Returns true only when a reply had a response and was handled.
	/// </summary>
	private bool callbackMessage(Network.Message message)
	{
		bool result = false;
		if (message == null)
		{
			return result;
		}
		if (message.api == Network.Api.aJSON_LOI)
		{
			// On success it stores the session and JWT, saves the division, caches the bonus data
			// and switches scenes. With no response it skips to SCENE_PRE_LOAD and clears mReLogin
			// so topProc's checks can run.
			if (message.hasResponse)
			{
				Network.MessageLogin messageLogin = message as Network.MessageLogin;
				if (messageLogin != null)
				{
					NetworkManager.GetInstance().SetSessionId(messageLogin.mSessionId);
					SaveDataManager.Data.division_id = messageLogin.mUserData.division_id;
					SaveDataManager.Save();
					LoginBonusScene.mLoginBonusAll = messageLogin.mLoginBonusAll;
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LOGIN_BONUS);
					GameStateManager.IsUnreceivedLoginBonus = false;
					GameStateManager.mWebsocketJwt = messageLogin.mJwt;
					result = true;
				}
			}
			else
			{
				m_state = State.SCENE_PRE_LOAD;
				mReLogin = false;
			}
		}
		else if (message.api == Network.Api.aJSON_GBG)
		{
			// endGetMessageBadge runs even without a response, so the state machine still
			// advances. When master data came back, it first waits for setup to succeed. The sent
			// power is saved only after a successful reply.
			bool masterUpdated = false;
			if (message.hasResponse)
			{
				Network.MessageGetBadge messageGetBadge = message as Network.MessageGetBadge;
				if (messageGetBadge != null)
				{
					GameStateManager.mUserBadge = messageGetBadge.mUserBadges;
					if (messageGetBadge.mMasterVersion != null)
					{
						masterUpdated = true;
						GameTotalDataManager.mInstance.SetupAll(messageGetBadge.mMasterVersion);
					}
				}
				updateBadgeIconAll();
				MenuCommon.Instance.UpdateBadgeInfo();
				if (e_SecretaryManager != null && e_SecretaryManager.IsValidBadgeAndNaviMsg())
				{
					e_SecretaryManager.SetNextNaviMessage();
				}
				saveSentMaxTeamPower();
				result = true;
			}
			if (masterUpdated)
			{
				StartCoroutine(waitForMasterUpdate(endGetMessageBadge));
			}
			else
			{
				endGetMessageBadge();
			}
		}
		else
		{
			if (message.api == Network.Api.aJSON_MAV)
			{
				if (message.hasResponse)
				{
					Network.MessageGetVersions obj = message as Network.MessageGetVersions;
					if (obj != null)
					{
						// New versions defer the scene change to masterSetupUpdateProc. Null
						// versions change the scene at once.
						if (obj.mVersionsList != null)
						{
							GameTotalDataManager.mInstance.SetupAll(obj.mVersionsList);
							m_isSetupMaster = true;
							m_afterMasterSetupScene = m_nextScene;
						}
						else
						{
							SceneChanger.Instance.SceneChange(m_nextScene);
						}
						result = true;
					}
				}
				return result;
			}
			if (message.api == Network.Api.get_friend_chat_rooms)
			{
				if (message.hasResponse)
				{
					Network.MessageGetFriendChatRooms messageGetFriendChatRooms = message as Network.MessageGetFriendChatRooms;
					ChatManager.Instance.Reconnect();
					result = true;
				}
				// The state advances even when the request fails.
				m_state = State.CONTENT_UNLOCK_CHECK;
				return result;
			}
			if (message.api == Network.Api.save_user_content_status)
			{
				if (message.hasResponse)
				{
					result = true;
				}
				m_state = State.LOGIN_BONUS;
				return result;
			}
		}
		return result;
	}

	/// <summary>
	/// Sends chat fetching once, then skips it. The banners are rebuilt every round.
	/// </summary>
	private void endGetMessageBadge()
	{
		if (!m_alreadyCallGetChatMember)
		{
			m_state = State.GET_CHAT_MEMBER;
		}
		else
		{
			m_state = State.CONTENT_UNLOCK_CHECK;
		}
		if (m_isCallGetBadge)
		{
			DialogManager.GetInstance().AddNetworkAccess();
		}
		m_isCallGetBadge = false;
		e_TopBannerManager.Create();
	}

	/// <summary>
	/// Polls each frame until master setup succeeds, then calls the callback once.
	/// </summary>
	private IEnumerator waitForMasterUpdate(Action callback)
	{
		while (!GameTotalDataManager.mInstance.IsSetupSuccess())
		{
			yield return null;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private bool isEndAnimSecretary()
	{
		bool result = false;
		if (e_SecretaryManager != null && e_SecretaryManager.IsEndMsg())
		{
			result = true;
		}
		else if (e_SecretaryManager.GetAnimationControlerIsFinish())
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns true while a setup is pending, which blocks topProc. On success it either asks the
	/// user to return to the title when asset master data was downloaded, or changes to the stored
	/// scene.
	/// </summary>
	private bool masterSetupUpdateProc()
	{
		if (m_isSetupMaster)
		{
			if (GameTotalDataManager.mInstance.IsSetupSuccess())
			{
				m_isSetupMaster = false;
				if (GameTotalDataManager.mInstance.mIsDlAstMaster)
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
					{
						if (result == 0)
						{
							GameStateManager.GotoTitle(false);
						}
					});
				}
				else if (m_afterMasterSetupScene != SceneChanger.SceneName.INVALID)
				{
					SceneChanger.Instance.SceneChange(m_afterMasterSetupScene);
				}
			}
			return true;
		}
		return false;
	}

	private bool isPossibleAdvertiseMode()
	{
		return GameStateManager.m_advertiseModeTimerEnable && !m_menuCommon.IsFooterMenuOpen() && !DialogManager.mInstance.IsExistDialogAll && !ChatWindow.IsOpened;
	}

	/// <summary>
	/// Does nothing when the button is already bound or the prefab fails to load. The prefab must
	/// contain each child path, because Find(...).gameObject throws on a missing one. Badge windows
	/// stay hidden until badge data arrives.
	/// </summary>
	public void LoadAndBindBodyButton()
	{
		if ((bool)m_bodyButton)
		{
			return;
		}
		GameObject obj = Resources.Load("Scene/Top/TopBtn") as GameObject;
		if (obj == null)
		{
			return;
		}
		m_bodyButton = UnityEngine.Object.Instantiate(obj);
		if (!m_bodyButton)
		{
			return;
		}
		m_bodyButton.transform.SetParent(e_bodyButtonParent.transform, false);
		obj = null;
		m_Body = m_bodyButton;
		m_BodyAnim = m_bodyButton.GetComponent<Animator>();
		m_NewsWindow = m_bodyButton.transform.Find("BodySet/Background/News_Btn/News_window").gameObject;
		m_newsWindowText = m_NewsWindow.transform.Find("News_Text").GetComponent<Text>();
		m_BoxWindow = m_bodyButton.transform.Find("BodySet/Background/Box_Btn/Box_window").gameObject;
		m_AchievementWindow = m_bodyButton.transform.Find("BodySet/Background/Achievement_Btn/Achievement_window").gameObject;
		m_BoxWindowText = m_BoxWindow.transform.Find("Box_Text").gameObject.GetComponent<Text>();
		for (int i = 0; i < m_TopButton.Length; i++)
		{
			m_TopButton[i] = m_bodyButton.transform.Find("BodySet/Background/" + s_bodyButtonName[i]).gameObject;
		}
		m_topBodyButton = m_bodyButton.GetComponent<TopBodyButton>();
		if ((bool)m_NewsWindow)
		{
			m_NewsWindow.SetActive(false);
		}
		if ((bool)m_BoxWindow)
		{
			m_BoxWindow.SetActive(false);
		}
		if ((bool)m_AchievementWindow)
		{
			m_AchievementWindow.SetActive(false);
		}
	}

	/// <summary>
	/// Drops the references and destroys the instance, so a later LoadAndBindBodyButton builds a
	/// fresh one.
	/// </summary>
	public void RemoveBodyButton()
	{
		if ((bool)m_bodyButton)
		{
			m_Body = null;
			m_BodyAnim = null;
			m_NewsWindow = null;
			m_BoxWindow = null;
			m_AchievementWindow = null;
			m_BoxWindowText = null;
			for (int i = 0; i < m_TopButton.Length; i++)
			{
				m_TopButton[i] = null;
			}
			m_topBodyButton = null;
			UnityEngine.Object.Destroy(m_bodyButton);
			m_bodyButton = null;
		}
	}

	/// <summary>
	/// Runs every frame until user data becomes null, then ends.
	/// </summary>
	private IEnumerator updateUserParamCheck()
	{
		while (true)
		{
			UserData mValue = GameStateManager.mUserData.mValue;
			if (mValue == null)
			{
				break;
			}
			if (mValue.club_name != m_cached_club_name || mValue.emblem_item_id != m_cached_emblem)
			{
				updateUserParam();
				m_cached_club_name = mValue.club_name;
				m_cached_emblem = mValue.emblem_item_id.Value;
			}
			yield return null;
		}
	}

	private void updateUserParam()
	{
		setClubName();
		setEmblem();
		setTeamPower();
	}

	private void setClubName()
	{
		e_ClubName.text = GameStateManager.mUserData.mValue.club_name;
	}

	private void setEmblem()
	{
		UserData value = GameStateManager.mUserData.mValue;
		if (value != null)
		{
			GameCommonManager.SetEmblemItemImage(e_Emblem, value.emblem_item_id.Value, true);
		}
	}

	/// <summary>
	/// Only the power of the current main deck is shown; the level, EP and magnification outputs
	/// are discarded.
	/// </summary>
	private void setTeamPower()
	{
		TeamData teamData = GameStateManager.GetTeamData(GameStateManager.GetCurrentMainDeckNum());
		int hisPowerTotalLevel = 0;
		int hisPowerToatlEP = 0;
		int hisPowerTotalMagnification = 0;
		int power = Team.GetPower(teamData, GameStateManager.mOwnedFootballerData.mValue.Values.ToArray(), ref hisPowerTotalLevel, ref hisPowerToatlEP, ref hisPowerTotalMagnification);
		e_TeamPower.text = power.ToString();
	}

	/// <summary>
	/// Checks decks 1 to 5 and skips missing ones. Example: deck powers 3000 and 4500 with a stored
	/// 5000 leave 5000, because the static never goes down.
	/// </summary>
	public static void UpdateMaxTeamPower()
	{
		int maxPower = 0;
		OwnedFootballerData[] ownedFootballers = GameStateManager.mOwnedFootballerData.mValue.Values.ToArray();
		for (int i = 0; i < 5; i++)
		{
			int HisPowerTotalLevel = 0;
			int HisPowerToatlEP = 0;
			int power_total_magnification_level = 0;
			TeamData teamData = GameStateManager.GetTeamData(i + 1);
			if (teamData != null)
			{
				int power = Team.GetPower(teamData, ownedFootballers, ref HisPowerTotalLevel, ref HisPowerToatlEP, ref power_total_magnification_level);
				if (maxPower < power)
				{
					maxPower = power;
				}
			}
		}
		if (maxPower > m_MaxTeamPower)
		{
			m_MaxTeamPower = maxPower;
		}
	}

	/// <summary>
	/// Example: saved 6000 and current 5000 sends 6000, so the reported value never falls.
	/// </summary>
	private int getSendMaxTeamPower()
	{
		int sendPower = SaveDataManager.Data.m_SentMaxTeamPower;
		if (sendPower < m_MaxTeamPower)
		{
			sendPower = m_MaxTeamPower;
		}
		return sendPower;
	}

	/// <summary>
	/// Saves only on an increase, which avoids writing the save data on every badge reply.
	/// </summary>
	private void saveSentMaxTeamPower()
	{
		if (SaveDataManager.Data.m_SentMaxTeamPower < m_MaxTeamPower)
		{
			SaveDataManager.Data.m_SentMaxTeamPower = m_MaxTeamPower;
			SaveDataManager.Save();
		}
	}

	/// <summary>
	/// m_stadiumType is updated only when the load succeeds, so a failed load is tried again on the
	/// next enable.
	/// </summary>
	private void setBgImage()
	{
		UserData value = GameStateManager.mUserData.mValue;
		if (value != null)
		{
			ClubLevelData clubLevelData = ClubLevelDataManager.Get(value.level);
			int stadium_type = clubLevelData.stadium_type;
			if (m_stadiumType != stadium_type && StadiumLevelUp.LoadBgImage(e_BgImage.gameObject, stadium_type))
			{
				m_stadiumType = stadium_type;
			}
		}
	}

	/// <summary>
	/// A status from PLAY_GACHA up to but not including MATCH_END forces the career tutorial.
	/// Exactly MATCH_END shows the completion guide. Any other value gets the plain footer cursor.
	/// This relies on the flag IDs being ordered.
	/// </summary>
	private void afterInitTutorial()
	{
		if (!SimpleTutorialsDataManager.IsSetup())
		{
			SimpleTutorialsDataManager.Instance.Load();
		}
		int v260_tutorial_status = GameStateManager.mUserData.mValue.v260_tutorial_status;
		int iD = TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA.ToID();
		int iD2 = TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_MATCH_END.ToID();
		if (v260_tutorial_status >= iD && v260_tutorial_status < iD2)
		{
			setupForceCareerTutorial();
		}
		else if (v260_tutorial_status == iD2)
		{
			setupComplateTutorial();
		}
		else
		{
			setupNoneTutorial();
		}
	}

	private void setupNoneTutorial()
	{
		MenuCommon.Instance.ResetFooterTapCursor();
		MenuCommon.Instance.SetFooterBtnDisable(true);
		MenuCommon.Instance.DispFooterTapCursor(true);
	}

	/// <summary>
	/// After the secretary dialog closes, every body button is disabled and then
	/// TutorialButtonEnable runs.
	/// </summary>
	private void setupForceCareerTutorial()
	{
		DialogManager.GetInstance().CallSecretaryDialog(AssistantDataManager.GetFromItemId(GameStateManager.mUserData.mValue.assistant_item_id).name, GameStateManager.GetAssistantMessage("MSG_TUTORIAL_S_RESTART01"), delegate
		{
			MenuCommon.Instance.ResetFooterTapCursor();
			MenuCommon.Instance.SetFooterBtnDisable(true);
			MenuCommon.Instance.DispFooterTapCursor(true);
			GameObject[] topButton = m_TopButton;
			foreach (GameObject gameObject in topButton)
			{
				gameObject.GetComponent<Button>().enabled = false;
			}
			m_topBodyButton.TutorialButtonEnable();
		}, false, false);
	}

	private void setupComplateTutorial()
	{
		DialogManager.mInstance.CallSimpleTutorialDialog(SimpleTutorial.Define.SimpleTutorialGroup.GAME_SUMMARY_GUIDE, delegate
		{
			onEndGameSummaryGuide();
		});
	}

	/// <summary>
	/// Marks the tutorial complete and saves it. Once the save returns, it sends the state back to
	/// LOGIN_BONUS with the bonus flagged as unreceived, so the bonus is checked again.
	/// </summary>
	private void onEndGameSummaryGuide()
	{
		DialogManager.GetInstance().CallSecretaryDialog(AssistantDataManager.GetFromItemId(GameStateManager.mUserData.mValue.assistant_item_id).name, GameStateManager.GetAssistantMessage("MSG_TUTORIAL_S_SECRETARY10100"), delegate
		{
			CareerDataManager.Instance.mIsLeagueClear = false;
			TutorialData.EventData event_data = SaveDataManager.Data.m_TutorialEventData;
			event_data.SetEventFlag(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_COMPLETE);
			event_data.SendUserSaveData(delegate
			{
				event_data.ResetCallBack();
				m_state = State.LOGIN_BONUS;
				GameStateManager.IsUnreceivedLoginBonus = true;
			});
		}, false, false);
	}

	private bool isDisplayedGuidance()
	{
		if (DialogManager.mInstance.IsExistDialogAll)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Takes the id of the last entry, in list order, whose level and power conditions are both
	/// met, so it is not necessarily the largest id. Example: level 10 and power 5000 meeting
	/// entries 1 and 2 gives 2. Meeting none gives 0.
	/// </summary>
	private int getUnlockStage()
	{
		int result = 0;
		int level = GameStateManager.mUserData.mValue.level;
		if (m_MaxTeamPower == 0)
		{
			UpdateMaxTeamPower();
		}
		int maxTeamPower = m_MaxTeamPower;
		foreach (DataBase.UnlockConditonData unlockConditonData in DataBase.UnlockContentDataManager.MakeList())
		{
			if (level >= unlockConditonData.club_level && maxTeamPower >= unlockConditonData.total_team_power)
			{
				result = unlockConditonData.id;
			}
		}
		return result;
	}

	/// <summary>
	/// Shows one dialog per name. Each dialog's close callback shows the next, until the list runs
	/// out.
	/// </summary>
	private void showUnlockMessage()
	{
		if (m_unlockContentNames == null || m_unlockContentNames.Count == 0)
		{
			return;
		}
		string assistantMessage = GameStateManager.GetAssistantMessage("MSG_TUTORIAL_S_OPENFUNCTION");
		string arg = TextDataManager.Change(m_unlockContentNames[m_unlockMsgIndex]);
		assistantMessage = StringUtil.Format(assistantMessage, arg);
		DialogManager.mInstance.CallSecretaryDialogClear(TextDataManager.Change("MSG_TOP_S_ADVICE"), assistantMessage, delegate
		{
			m_unlockMsgIndex++;
			if (m_unlockMsgIndex < m_unlockContentNames.Count)
			{
				showUnlockMessage();
			}
		});
	}

	private void showContentUnlockAnnounceIfNeeded()
	{
		m_unlockContentNames.Clear();
		UserData value = GameStateManager.mUserData.mValue;
		if (value != null)
		{
			// Example: a previous status of 2 and a current one of 4 asks for the names of stages
			// 3 through 4.
			int fromStage = m_beforeContentStatus + 1;
			int toStage = value.content_status;
			string[] unlockContentNames = UnlockContentStageManager.GetUnlockContentNames(fromStage, toStage);
			if (unlockContentNames != null)
			{
				m_unlockContentNames.AddRange(unlockContentNames);
				m_unlockMsgIndex = 0;
				showUnlockMessage();
			}
		}
	}
}
