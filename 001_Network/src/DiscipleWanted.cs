/*
 * Runs a screen where a teacher player recruits disciples by sharing an invitation on Facebook,
 * Twitter or LINE, lists the current disciples with counts, and shows the next teacher award.
 * Start fills the localized labels, starts the campaign telop and calls setParam, which rebuilds
 * the list panels and the award area from InviteManager.Instance. A share button stores the
 * message and sets m_snsType and m_status. Update then advances one state per frame through link,
 * login, an optional confirmation, the post and a server spread-result request, whose callback
 * shows the prize dialog and ends the run. About once a second Update also refreshes each SNS's
 * cooldown labels from the stored spread times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  弟子募集用class
/// </summary>
public class DiscipleWanted : MonoBehaviour
{

	#region SNS

	/// <summary>
	/// The values double as indexes into the per-SNS label arrays: 0 is Facebook, 1 Twitter and 2
	/// LINE. NUM is the count used to size those arrays, and INVALID in m_snsType means no share is
	/// running.
	/// </summary>
	public enum SnsType
	{
		FACEBOOK = 0,
		TWITTER,
		LINE,
		NUM,
		INVALID = -1,
	}

	#endregion

	public CampaignTelopScroll	e_CampaignTelopScroll;

	public Text			e_TitleText;
	public Text			e_DiscipleSubTitleText;
	public Text			e_AwardTitleText;

	public GameObject	e_AwardConditionObj;
	public Text			e_AwardConditionText;

	public GameObject	e_ItemBase;
	public GameObject	e_ItemImage;
	public Text			e_AwardItemNumText;

	public GameObject	e_PlayerBase;
	public RawImage		e_PlayerImage;

	public GameObject	e_AwardButtonObj;
	public Text			e_AwardButtonText;
	public Text			e_NotAwardText;

	/// <summary>
	/// Sized by SnsType.NUM. Start and updateLimitTimeText index this array and the two below
	/// directly by SnsType value, so each needs at least three entries or those indexes throw.
	/// </summary>
	public Text[]		e_NextText = new Text[(int)SnsType.NUM];
	public RemainingTime[]	e_NextTimeText = new RemainingTime[(int)SnsType.NUM];

	public Text[]		e_GetAwardText = new Text[(int)SnsType.NUM];

	public Text			e_DiscipleListText;

	public Text			e_CurrentDiscipleText;
	public Text			e_CurrentDiscipleNum;
	public Text			e_GraduatedDiscipleText;
	public Text			e_GraduatedDiscipleNum;
	public Text			e_TotalDiscipleText;
	public Text			e_TotalDiscipleNum;
	public Text			e_NotDiscipleText;

	public GameObject	e_PageBase;
	public GameObject	e_PageLeft;
	public GameObject	e_PageRight;

	public Text			e_MoleculeNum;   //分子数
	public Text			e_DenominatorNum;//分母数
	public Text			e_SlashText;     // 「／」テキスト

	public ScrollRect		e_ScrollRect;
	public RectTransform	e_ScrollRectTransform;
	public RectTransform	e_ContentRectTransform;

	public string			e_PanelPrefab;
	public GameObject		e_ScrollBar;
	public GridLayoutGroup	e_Layout;

	/// <summary>
	/// 経過時間
	/// </summary>
	private float m_waitTime;

	/// <summary>
	/// SNS
	/// </summary>
	private SnsType m_snsType = SnsType.INVALID;
	/// <summary>
	/// The invitation text chosen by the button handler before snsStart. snsPostMessage posts it,
	/// and the Twitter confirmation dialog quotes it.
	/// </summary>
	private string m_postMessage = string.Empty;
	/// <summary>
	/// The current step of the share state machine run in Update. Dialog and network callbacks also
	/// write it to move the run past the wait states.
	/// </summary>
	private Status m_status;

	/// <summary>
	/// An off-screen avatar used only to render the award player's portrait. CreateAvatarImage
	/// replaces any earlier one, and SetFaceImage destroys it once the texture arrives.
	/// </summary>
	private PlayerAvatar.AvatarController	m_avatar;
	/// <summary>
	/// Set by ListUpdate and read by setParam, which scrolls the list back to the top once and then
	/// clears the flag.
	/// </summary>
	private bool							m_isReset;

	/// <summary>
	/// Counts down by Time.deltaTime only after a Facebook login reports finished. Success is read
	/// once it reaches zero, so with the 1-second default the result is judged about a second after
	/// the login ends.
	/// </summary>
	private float m_facebookLoginWaitTimer;
	private float m_facebookLoginWaitTimerDefault = 1f;

	/// <summary>
	/// The number of seconds between refreshes of the cooldown labels in updateLimitTimeText.
	/// </summary>
	private readonly float WAIT_TIME = 1f;

	/// <summary>
	/// 状態
	/// </summary>
	public enum Status
	{
		/// <summary>无し</summary>
		NONE = 0,
		/// <summary>連携設定</summary>
		LINK,
		/// <summary>連携設定ウェイト</summary>
		LINK_WAIT,
		/// <summary>連携設定失敗</summary>
		LINK_FAILED,
		/// <summary>ログイン</summary>
		LOGIN,
		/// <summary>ログインウェイト</summary>
		LOGIN_WAIT,
		/// <summary>ログイン失敗</summary>
		LOGIN_FAILED,
		/// <summary>投稿・送信確認</summary>
		POST_SNS_MESSAGE_DIALOG,
		/// <summary>投稿・送信確認ウェイト</summary>
		POST_SNS_MESSAGE_DIALOG_WAIT,
		/// <summary>投稿・送信キャンセル</summary>
		POST_SNS_MESSAGE_DIALOG_CANCEL,
		/// <summary>投稿</summary>
		POST_SNS_MESSAGE,
		/// <summary>投稿・送信ウェイト</summary>
		POST_SNS_MESSAGE_WAIT,
		/// <summary>投稿・送信失敗</summary>
		POST_SNS_MESSAGE_FAILED,
		/// <summary>送信</summary>
		SEND_MESSAGE,
		/// <summary>コールバックウェイト</summary>
		CALLBACK_WAIT,
		/// <summary>コールバック終了</summary>
		CALLBACK_END,
		/// <summary>完了</summary>
		DONE,
		/// <summary>総合的な数</summary>
		ALL,
		/// <summary>無効</summary>
		INVALID = -1,
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
	}

	/// <summary>
	/// 使用するタイプ
	/// </summary>
	static public readonly string[] mCampaignTypeTbl = new string[] 
	{ 
		"CAMPAIGN_TYPE_TEACHER_AWARD_UP",
		"CAMPAIGN_TYPE_TEACHER_TELOP",
	};


	/// <summary>
	/// telopの初期化
	/// </summary>
	void campaignInit()
	{
		// Clearing first lets the telop be rebuilt from only the types and the announcement text
		// added below.
		e_CampaignTelopScroll.AllClear();

		// ターゲットの設定
		e_CampaignTelopScroll.AddType(mCampaignTypeTbl);
		// テキストの追加
		e_CampaignTelopScroll.AddString(TextDataManager.Change("MSG_FOLLOWERSCOUT_T_ANNOUNCE"));
		// テロップの開始
		e_CampaignTelopScroll.startTelop(0);
	}


	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
 		// Resetting to INVALID and NONE leaves the share buttons usable, because snsIsWorking
 		// checks only m_snsType.
 		Sound.Play(Sound.BGM.ID_001);

		m_snsType = SnsType.INVALID;
		m_status = Status.NONE;

		if (e_TitleText != null)
		{
			e_TitleText.text = TextDataManager.Change("MSG_FOLLOWERSCOUT_T_TITLE");
		}

		if (e_DiscipleSubTitleText != null)
		{
			e_DiscipleSubTitleText.text = TextDataManager.Change("MSG_FOLLOWERSCOUT_T_SUBTITLE_SCOUT");
		}

		if (e_AwardTitleText != null)
		{
			e_AwardTitleText.text = TextDataManager.Change("MSG_FOLLOWERSCOUT_T_SUBTITLE_AWARD");
		}
		
		if (e_AwardButtonText != null)
		{
			e_AwardButtonText.text = TextDataManager.Change("MSG_FOLLOWINFO_B_AWARDSLIST");
		}

		if (e_NotAwardText != null)
		{
			e_NotAwardText.text = TextDataManager.Change("MSG_FOLLOWER_T_COMPLETE");
		}
		
		if (e_DiscipleListText != null)
		{
			e_DiscipleListText.text = TextDataManager.Change("MSG_FOLLOWERSCOUT_T_SUBTITLE_LIST");
		}

		if (e_CurrentDiscipleText != null)
		{
			e_CurrentDiscipleText.text = TextDataManager.Change("MSG_FOLLOWERLIST_T_FOLLOWER1");
		}

		if (e_GraduatedDiscipleText != null)
		{
			e_GraduatedDiscipleText.text = TextDataManager.Change("MSG_FOLLOWERLIST_T_TOTALEFOLLOWER1");
		}
		if (e_TotalDiscipleText != null)
		{
			e_TotalDiscipleText.text = TextDataManager.Change("MSG_FOLLOWERLIST_T_ALLFOLLOWER1");
		}

		if (e_NotDiscipleText != null)
		{
			e_NotDiscipleText.text = TextDataManager.Change("MSG_FOLLOWERLIST_T_TEXT1");
		}

		// Indexes 0, 1 and 2 follow the SnsType order of Facebook, Twitter and LINE.
		// updateLimitTimeText shows either these labels or the matching countdown labels.
		if (e_GetAwardText[0] != null)
		{
			e_GetAwardText[0].text 
				= TextDataManager.Change("MSG_FOLLOWERSCOUT_T_REWARDGET_FACEBOOK");
		}

		if (e_GetAwardText[1] != null)
		{
			e_GetAwardText[1].text 
				= TextDataManager.Change("MSG_FOLLOWERSCOUT_T_REWARDGET_TWITTER");
		}
		if (e_GetAwardText[2] != null)
		{
			e_GetAwardText[2].text 
				= TextDataManager.Change("MSG_FOLLOWERSCOUT_T_REWARDGET_LINE");
		}

		if (e_NextText[0] != null)
		{
			e_NextText[0].text
				= TextDataManager.Change("MSG_FOLLOWERSCOUT_T_TIMELEFT_FACEBOOK");
		}
		if (e_NextText[1] != null)
		{
			e_NextText[1].text
				= TextDataManager.Change("MSG_FOLLOWERSCOUT_T_TIMELEFT_TWITTER");
		}
		if (e_NextText[2] != null)
		{
			e_NextText[2].text
				= TextDataManager.Change("MSG_FOLLOWERSCOUT_T_TIMELEFT_LINE");
		}

		// The page controls are hidden here, and nothing in this class turns them back on.
		if ( e_PageBase != null )
			e_PageBase.SetActive(false);

		// telopの初期化
		campaignInit();

		// Runs last, so the labels and the telop are set before the list and the award area are
		// built. setParam also forces an immediate cooldown refresh.
		setParam();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// While the object is inactive in the hierarchy, both the state step and the cooldown
		// refresh are skipped.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		// At most one state advances per frame. POST_SNS_MESSAGE_DIALOG_WAIT and CALLBACK_WAIT do
		// nothing here and hold until a dialog callback or a network callback writes m_status.
		switch ( m_status )
		{
		case Status.NONE:
			break;
		// If Facebook is already logged in, linking, login and the login delay are skipped, and
		// the post goes out on the next frame.
		case Status.LINK:
		{
			Sound.PlayDecideSE();
			if (m_snsType == SnsType.FACEBOOK && SocialNetwork.Instance.FacebookIsLoggedIn())
			{
				FacebookManager.Instance.FBMGetAppLink();
				m_status = Status.POST_SNS_MESSAGE;
			}
			else
			{
				snsLink();
				m_status = Status.LINK_WAIT;
			}
			break;
		}
		case Status.LINK_WAIT:
		{
			// snsIsLinkEnd returns true at once for all three SNS types, so this resolves on the
			// first frame. snsIsLinkSucceeded can be false only for LINE, when the app is not
			// installed.
			if ( snsIsLinkEnd() )
			{
				if ( snsIsLinkSucceeded() )
				{
					m_status = Status.LOGIN;
				}
				else
				{
					// For LINE the status stays LINK_FAILED until the OK button of the uninstall
					// dialog sets DONE, so the share buttons stay blocked while that dialog is
					// open.
					if ( m_snsType == SnsType.LINE )
					{
						procLineUnInstallDialog();
					}
					m_status = Status.LINK_FAILED;
				}
			}
			break;
		}
		case Status.LINK_FAILED:
		{
			// Only LINE waits here for its dialog. Any other type goes straight to DONE.
			if ( m_snsType != SnsType.LINE )
				m_status = Status.DONE;
			break;
		}
		case Status.LOGIN:
		{
			snsLogin();
			m_status = Status.LOGIN_WAIT;
			break;
		}
		case Status.LOGIN_WAIT:
		{
			// For Facebook the delay armed in snsLogin must run down after the finish flag turns
			// true before success is read. For example, with the 1-second default at 60 fps, about
			// 60 more frames pass.
			if ( snsIsLoginEnd() )
			{
				if (m_snsType == SnsType.FACEBOOK)
				{
					m_facebookLoginWaitTimer -= Time.deltaTime;
					if (m_facebookLoginWaitTimer > 0f )
					{
						break;
					}
				}
				if ( snsIsLoginSucceeded() )
				{
					// Only Twitter asks for confirmation before posting. Facebook and LINE post
					// directly.
					if ( m_snsType == SnsType.TWITTER )
					{
						m_status = Status.POST_SNS_MESSAGE_DIALOG;
					}
					else
					{
						m_status = Status.POST_SNS_MESSAGE;
					}
				}
				else 
				{
					// The OK button of the failure dialog also sets DONE. In the meantime,
					// LOGIN_FAILED moves to DONE on the next frame and snsDone ends the run, so
					// the buttons unlock without waiting for the dialog.
					procLoginSucceededDialog();
					m_status = Status.LOGIN_FAILED;
				}
			}
			break;
		}
		case Status.LOGIN_FAILED:
		{
			m_status = Status.DONE;
			break;
		}
		case Status.POST_SNS_MESSAGE_DIALOG:
		{
			procPostMessageDialog();
			m_status = Status.POST_SNS_MESSAGE_DIALOG_WAIT;
			break;
		}
		case Status.POST_SNS_MESSAGE_DIALOG_WAIT:
		{
			break;
		}
		case Status.POST_SNS_MESSAGE_DIALOG_CANCEL:
		{
			m_status = Status.DONE;
			break;
		}
		case Status.POST_SNS_MESSAGE:
		{
			// The status moves to the wait state before snsPostMessage runs. That way a Facebook
			// setup failure inside it, which writes POST_SNS_MESSAGE_FAILED, is not overwritten.
			m_status = Status.POST_SNS_MESSAGE_WAIT;
			snsPostMessage();
			break;
		}
		case Status.POST_SNS_MESSAGE_WAIT:
		{
			// For LINE both checks return true at once, because posting only hands the message to
			// the app.
			if ( snsIsPostMessageEnd() )
			{
				if ( snsIsPostMessageSucceeded() )
				{
					m_status = Status.SEND_MESSAGE;
				}
				else
				{
					m_status = Status.POST_SNS_MESSAGE_FAILED;
				}
			}
			break;
		}
		case Status.POST_SNS_MESSAGE_FAILED:
		{
			m_status = Status.DONE;
			break;
		}
		case Status.SEND_MESSAGE:
		{
			// Sends the share result to the server. The state then waits until callbackMessage
			// sets CALLBACK_END.
			snsSendMessage();
			m_status = Status.CALLBACK_WAIT;
			break;
		}
		case Status.CALLBACK_WAIT:
		{
			break;
		}
		case Status.CALLBACK_END:
		{
			m_status = Status.DONE;
			break;
		}
		case Status.DONE:
		{
			// snsDone sets NONE and clears m_snsType, which lets the share buttons start a new
			// run.
			snsDone();
			break;
		}
		}

		// 次に報酬受け取りが出来るまでの時間
		updateLimitTimeText();
	}

	/// <summary>
	/// 次に報酬受け取りが出来るまでの時間
	/// </summary>
	void updateLimitTimeText()
	{
		InviteManager im = InviteManager.Instance;

		// Uses unscaled time, so a changed Time.timeScale does not slow the countdown refresh.
		// m_waitTime starts at 0 and setParam sets it to 0, so the next call refreshes at once.
		// For example, after a refresh sets 1.0, about 60 frames of 0.0167 s bring it to 0 or
		// below and the next refresh runs.
		m_waitTime -= Time.unscaledDeltaTime;
		if (m_waitTime > 0f)
		{
			return;
		}
		m_waitTime = WAIT_TIME;

		// If no spread times are stored, nothing is toggled and the labels keep their earlier
		// state.
		if (im.mSpreadTime != null)
		{
			bool isDisp = false;

			// facebook
			if (im.mSpreadTime.facebook_spread_release_time != null)
			{
				TimeSpan ts = new TimeSpan(0);
				// A release time counts only when IsWithinTheTime accepts it and it is not the
				// all-zero placeholder timestamp. The countdown labels are then shown and the
				// get-award label hidden; otherwise it is the reverse.
				if (GameStateManager.IsWithinTheTime(0, null, im.mSpreadTime.facebook_spread_release_time, out ts)
					&& !im.mSpreadTime.facebook_spread_release_time.Equals("0000-00-00 00:00:00"))
				{
					isDisp = true;
					e_NextTimeText[0].SetType(RemainingTime.RemainingType.DETAIL_DAY_2);
					e_NextTimeText[0].SetTime(0, im.mSpreadTime.facebook_spread_release_time, true);
				}
			}

			// Every SNS pair is toggled even when its time is null, which leaves the get-award
			// label showing.
			e_NextText[0].gameObject.SetActive(isDisp);
			e_NextTimeText[0].gameObject.SetActive(isDisp);
			e_GetAwardText[0].gameObject.SetActive(!isDisp);

			// Twitter
			isDisp = false;
			if (im.mSpreadTime.twitter_spread_release_time != null)
			{
				TimeSpan ts = new TimeSpan(0);
				if (GameStateManager.IsWithinTheTime(0, null, im.mSpreadTime.twitter_spread_release_time, out ts)
					&& !im.mSpreadTime.twitter_spread_release_time.Equals("0000-00-00 00:00:00"))
				{
					isDisp = true;
					e_NextTimeText[1].SetType(RemainingTime.RemainingType.DETAIL_DAY_2);
					e_NextTimeText[1].SetTime(0, im.mSpreadTime.twitter_spread_release_time, true);
				}
			}

			e_NextText[1].gameObject.SetActive(isDisp);
			e_NextTimeText[1].gameObject.SetActive(isDisp);
			e_GetAwardText[1].gameObject.SetActive(!isDisp);

			// LINE
			isDisp = false;
			if (im.mSpreadTime.line_spread_release_time != null)
			{
				TimeSpan ts = new TimeSpan(0);
				if (GameStateManager.IsWithinTheTime(0, null, im.mSpreadTime.line_spread_release_time, out ts)
					&& !im.mSpreadTime.line_spread_release_time.Equals("0000-00-00 00:00:00"))
				{
					isDisp = true;
					e_NextTimeText[2].SetType(RemainingTime.RemainingType.DETAIL_DAY_2);
					e_NextTimeText[2].SetTime(0, im.mSpreadTime.line_spread_release_time, true);
				}
			}

			e_NextText[2].gameObject.SetActive(isDisp);
			e_NextTimeText[2].gameObject.SetActive(isDisp);
			e_GetAwardText[2].gameObject.SetActive(!isDisp);
		}
	}


	/// <summary>
	/// ヘルプボタンクリック
	/// </summary>
	public void OnButtonClickHelp()
	{
		HelpDefine.HelpID id	= HelpDefine.HelpID.help_120;

		// The help window opens in a coroutine run on this component.
		StartCoroutine(HelpWindowManager.mInstance.Open(id));
	}

	#region FACEBOOK共有処理
	/// <summary>
	/// Facebookボタンクリック
	/// </summary>
	public void OnButtonClickFacebook()
	{
		// The click is ignored while any share is running, so the stored message changes only when
		// a new run starts.
		if (snsIsWorking())
		{
			return;
		}

		m_postMessage = TextDataManager.Change("MSG_INVITATION_FACEBOOK_NX");
		snsStart( SnsType.FACEBOOK );
	}
	#endregion

	#region Twitter共有処理

	/// <summary>
	/// Twitterボタンクリック
	/// </summary>
	public void OnButtonClickTwitter()
	{
		// The click is ignored while another share is running, which keeps m_postMessage matched
		// to the active run.
		if (snsIsWorking())
		{
			return;
		}
		m_postMessage = TextDataManager.Change("MSG_INVITATION_TWITTER_NX");
		snsStart( SnsType.TWITTER );
	}

	#endregion

	#region LINE共有処理

	/// <summary>
	/// Lineボタンクリック
	/// </summary>
	public void OnButtonClickLine()
	{
		// The click is ignored while another share is running. LINE's install check happens later,
		// in the LINK_WAIT step.
		if (snsIsWorking())
		{
			return;
		}
		m_postMessage = TextDataManager.Change("MSG_INVITATION_LINE_NX");
		snsStart( SnsType.LINE );
	}

	#endregion

	/// <summary>
	/// Onbuttons the click reward.
	/// </summary>
	public void OnButtonClickReward()
	{
		Sound.PlayDecideSE();

		// Returns without opening anything if the constant URL_WEBVIEW_TYPE_SPREAD_FACEBOOK_GRAPH
		// is not found. The page shown is looked up by the teacher-award URL type for the user's
		// division and region group.
		if(GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SPREAD_FACEBOOK_GRAPH")==null){
			return;
		}

		WebViewUrlData url = WebViewUrlDataManager.GetUrlFromUrlType
		(
			GameStateManager.mUserData.mValue.division_id,
			GameStateManager.mUserRegionGroup,
			GameConstantDataManager.Get("URL_WEBVIEW_TYPE_TEACHER_AWARD").intValue
		);

		if(url == null){
			return;
		}

		string link = url.GetURL();

		// The web view has only a Close button, and its callback does nothing.
		DialogManager.mInstance.CallWebViewDialog(
			WebViewDialog.ButtonType.Close,
			TextDataManager.Change("MSG_WEBCOMMON_T_TITLE_AWARDINFO"),
			string.Empty,
			link,
			false,
			(dialog, select) =>
				{
				}
			);
	}

	#region param

	void setParam()
	{
		// Destroys every existing panel and resets the content height to the layout padding before
		// rows are added again, so repeated calls do not duplicate rows.
		Reset();

		InviteManager im = InviteManager.Instance;

		// disciple
		if (im.mStudentUsers != null)
		{
			// Creates one InvitePanel per disciple. AddObjectPrefab grows the content height for
			// each row, and the scroll-bar check below relies on that height.
			for (int i=0; i<im.mStudentUsers.Count; i++)
			{
				GameObject obj = null;
				obj = AddObjectPrefab(e_PanelPrefab);
				if (obj != null)
				{
					InvitePanel panel = obj.GetComponent<InvitePanel>();
					if (panel != null)
					{
						panel.SetParam(im.mStudentUsers[i].other_user,
			                              0,
			                              im.mStudentUsers[i].cheer_release_time,
			                              InvitePanel.PanelType.DISCIPLE, null, this);
					}
				}
			}
		}

		// scroll
		if (e_ScrollBar != null)
		{
			RectTransform it = e_ScrollRectTransform;
			RectTransform ct = e_ContentRectTransform;
			if (it != null && ct != null)
			{
				// The scroll bar appears only when the content is taller than the viewport. For
				// example, with a viewport of 400, padding of 20, cells of 100 and spacing of 8,
				// three rows give 344 and the bar is hidden, while four rows give 452 and it is
				// shown.
				if (it.sizeDelta.y < ct.sizeDelta.y)
				{
					e_ScrollBar.SetActive(true);
				}
				else
				{
					e_ScrollBar.SetActive(false);
				}
			}
		}

		// Scrolls back to the top only for a rebuild started with a reset, so an ordinary refresh
		// keeps the user's scroll position.
		if (m_isReset)
		{
			m_isReset = false;
			if (e_ScrollRect != null)
			{
				e_ScrollRect.verticalNormalizedPosition = 1f;
			}
		}

		// Left untouched when the student list is null.
		if (e_NotDiscipleText != null && im.mStudentUsers != null)
		{
			if (im.mStudentUsers.Count <= 0)
			{
				e_NotDiscipleText.gameObject.SetActive(true);
			}
			else
			{
				e_NotDiscipleText.gameObject.SetActive(false);
			}
		}

		if ( e_CurrentDiscipleNum != null  )
		{
			if ( im.mStudentUsers != null )
			{
				e_CurrentDiscipleNum.text =
					string.Format( TextDataManager.Change( "MSG_FOLLOWERLIST_T_FOLLOWER2" ) , im.mStudentUsers.Count );
			}
			else
			{
				e_CurrentDiscipleNum.text =
					string.Format( TextDataManager.Change( "MSG_FOLLOWERLIST_T_FOLLOWER2" ) , 0 );
			}
		}

		if (e_GraduatedDiscipleNum != null)
		{
			e_GraduatedDiscipleNum.text = 
				string.Format(TextDataManager.Change("MSG_FOLLOWERLIST_T_TOTALEFOLLOWER2"), im.mStudentGraduateCount);
		}

		if (e_TotalDiscipleNum != null)
		{
			e_TotalDiscipleNum.text =
				string.Format(TextDataManager.Change("MSG_FOLLOWERLIST_T_TOTALEFOLLOWER2"), im.mStudentTotalCount);
		}

		//サーバーが読み込めていていないときの処理
		if (TeacherAwardDataManager.Count == 0) {
			// Loads the award table when it is empty, so the lookup below has data.
			TeacherAwardDataManager.Instance.Load();
		}

		// award
		TeacherAwardData data = TeacherAwardDataManager.GetTeacherAward(im.mStudentTotalCount);
		// The award is chosen by the total disciple count. With no entry, the condition area is
		// hidden and only the no-award message and the award-list button are shown.
		if (data != null)
		{
			if (e_AwardConditionText != null)
			{
				e_AwardConditionText.text = string.Format(TextDataManager.Change("MSG_FOLLOWERSCOUT_T_AWARD_CONDITIONS"), data.award_value);
			}

			if (e_ItemBase != null)
			{
				e_ItemBase.SetActive(false);
			}
			if (e_PlayerBase != null)
			{
				e_PlayerBase.SetActive(false);
			}
			if (e_NotAwardText != null)
			{
				e_NotAwardText.gameObject.SetActive(false);
			}



			// Only the first entry of the award's item list is displayed. cnt stays 0 unless that
			// entry resolves to known master data, so the count text can show 0.
			int cnt = 0;

			if(data.m_TeacherAwardItemList != null && data.m_TeacherAwardItemList.Count > 0){
				int type = data.m_TeacherAwardItemList[0].target_type;
				int value = data.m_TeacherAwardItemList[0].target_value;

				// The item's existence is checked with the substituted id, while the icon is set
				// from the unsubstituted target value.
				if(type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue){
					int id1 = SubstituteItemDataManager.Substitute(value);
					ItemData itemData = ItemDataManager.Get(id1);
					if(itemData != null){

						cnt = data.m_TeacherAwardItemList[0].cnt;

						if(e_ItemBase != null ){
							e_ItemBase.SetActive(true);
						}
						if ( e_ItemImage != null )
						{
							GameCommonManager.SetItemImage( e_ItemImage,
							                               data.m_TeacherAwardItemList[0].target_value );
						}
					}
				}else if(type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue ){
					PcFootballerData footballerData = PcFootballerDataManager.Get(value);
					if(footballerData != null){

						cnt = data.m_TeacherAwardItemList[0].cnt;

						if ( e_PlayerBase != null )
						{
							e_PlayerBase.SetActive( true );
						}

						StartCoroutine( CreateAvatarImage( value ) );
					}
				}else if(type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue ){
					MaxFootballerData maxData = MaxFootballerDataManager.Get(value);
					if(maxData != null){
						PcFootballerData footballerData = PcFootballerDataManager.Get(maxData.pc_footballer_id);
						if(footballerData != null){

							cnt = data.m_TeacherAwardItemList[0].cnt;

							if ( e_PlayerBase != null )
							{
								e_PlayerBase.SetActive( true );
							}

							StartCoroutine( CreateAvatarImage( maxData.pc_footballer_id ) );
						}
					}
				}
			}

			if (e_AwardButtonObj != null)
			{
				e_AwardButtonObj.SetActive(true);
			}

			if (e_AwardItemNumText != null)
			{
				e_AwardItemNumText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNUM"), cnt);
			}
		}else{
			if (e_AwardConditionObj != null)
			{
				e_AwardConditionObj.SetActive(false);
			}
			if (e_ItemBase != null)
			{
				e_ItemBase.SetActive(false);
			}
			if (e_PlayerBase != null)
			{
				e_PlayerBase.SetActive(false);
			}
			if (e_AwardButtonObj != null)
			{
				e_AwardButtonObj.SetActive(true);
			}

			if (e_NotAwardText != null)
			{
				e_NotAwardText.gameObject.SetActive(true);
			}
		}

		// Setting the timer to 0 makes updateLimitTimeText refresh now rather than up to a second
		// later.
		m_waitTime = 0f;
		updateLimitTimeText();
	}
	#endregion

	#region delegate
	/// <summary>
	/// プレハブを追加
	/// </summary>
	/// <param name="prefab_name">プレハブの名前</param>
	/// <returns>属性バナー</returns>
	public GameObject AddObjectPrefab(string prefab_name)
	{
		// Loads the prefab from Resources by name and instantiates it. AddObject then parents it
		// and grows the content height.
		UnityEngine.Object obj = UnityEngine.Resources.Load(prefab_name);
		GameObject gameObject = UnityEngine.Object.Instantiate(obj) as GameObject;

		AddObject(gameObject);

		return gameObject;
	}


	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="obj"></param>
	public void AddObject(GameObject obj)
	{
		RectTransform rect = e_ContentRectTransform;

		// The content height grows by one cell height plus one vertical spacing for each row. For
		// example, a padding of 20 becomes 128 after the first row with cells of 100 and spacing
		// of 8.
		float objY = rect.sizeDelta.y;

		// Passing false keeps the prefab's local position, rotation and scale under the content.
		obj.transform.SetParent(e_ScrollRect.content.transform, false);
		m_objectList.Add(obj);

		objY += e_Layout.cellSize.y;
		objY += e_Layout.spacing.y;
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, objY);
	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <param name="obj">削除するobj</param>
	public void DeleteObject(GameObject obj)
	{
		// Mirrors AddObject: it removes the object from the tracking list and shrinks the height
		// by one cell plus spacing before destroying the object.
		RectTransform rect = e_ContentRectTransform;

		float objY = rect.sizeDelta.y;


		m_objectList.Remove(obj);
		objY -= e_Layout.cellSize.y;
		objY -= e_Layout.spacing.y;

		rect.sizeDelta = new Vector2(rect.sizeDelta.x, objY);

		obj.transform.SetParent(null);
		UnityEngine.Object.Destroy(obj);
	}

	public void Reset()
	{
		if (m_objectList != null)
		{
			// Deletes the first element Count times. DeleteObject removes each one from
			// m_objectList, so index 0 always holds the next one.
			for (int i = m_objectList.Count - 1; i >= 0; i--)
			{
				DeleteObject(m_objectList[0]);
			}
			m_objectList.Clear();

			if (e_ScrollRect.content)
			{
				RectTransform rect = e_ContentRectTransform;

				// The height is reset to the padding total rather than to zero, so the per-row
				// growth in AddObject starts from the padded base.
				int paddingY = e_Layout.padding.top + e_Layout.padding.bottom;

				rect.sizeDelta = new Vector2(rect.sizeDelta.x, paddingY);
			}
		}
	}
	#endregion

	/// <summary>
	/// リストのアップデート
	/// </summary>
	/// <param name="is_reset">リセットするかどうか</param>
	public void ListUpdate(bool is_reset)
	{
		// A reset first fetches the disciple list from the server. The get_teacher_disciples
		// callback stores it and calls setParam, which sees m_isReset and scrolls to the top.
		m_isReset = is_reset;
		if ( is_reset )
		{
			new Network.MessageGetTeacherDisciples(
				callbackMessage, 1, SceneDefine.m_MasterCheckList[16]).Send();
		}
		else
		{
			// Without a reset, the list is rebuilt from the data already cached in InviteManager.
			setParam();
		}
	}

	/// <summary>
	/// Holds the panels created by AddObject in creation order. Reset and DeleteObject keep it in
	/// step with the content height.
	/// </summary>
	private List<GameObject> m_objectList = new List<GameObject>();


	/// <summary>
	/// アバター作成
	/// </summary>
	/// <returns>CreateAvatarImage</returns>
	private IEnumerator CreateAvatarImage( int _player_id )
	{
		// Yields one frame, so the avatar is built after setParam has returned.
		yield return null;
		// The id goes through the substitution table, and an id with no data falls back to
		// footballer 1.
		int player_id = SubstituteFootballerDataManager.Substitute( _player_id );
		if ( PcFootballerDataManager.Count <= 0 )
		{
			PcFootballerDataManager.Instance.Load();
		}
		PcFootballerData data = PcFootballerDataManager.Get( player_id );
		if ( data == null )
		{
			data = PcFootballerDataManager.Get( 1 );
		}

		PlayerAvatar.AvatarInfomation info = new PlayerAvatar.AvatarInfomation();
		info.SetInfomation(data.GetPersonAvatarInfomation());

		UniformAvatarInfomation uniform = new UniformAvatarInfomation();
		info.SetInfomation( uniform, data.position_id );
		
		//ポジションで分岐
		switch (data.position_id)
		{
		// The shirt number depends only on position: FW is 9, MF 7, DF 5 and GK 1. Any other
		// position keeps the number set by SetInfomation.
		case (A.FootballerPosition)PositionId.FW:info.uniformNumber = 9;break;
		case (A.FootballerPosition)PositionId.MF:info.uniformNumber = 7;break;
		case (A.FootballerPosition)PositionId.DF:info.uniformNumber = 5;break;
		case (A.FootballerPosition)PositionId.GK:info.uniformNumber = 1;break;
		}

		// 前回読み込まれたものを解放
		if (m_avatar != null)
		{
			GameObject.Destroy(m_avatar.gameObject);
			m_avatar = null;
		}

		// アバター作成
		m_avatar = PlayerAvatar.AvatarController.Create(info, true);
		// Parented under this screen and hidden, because the avatar exists only to be rendered.
		m_avatar.transform.SetParent(transform, false);
		m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed, PlayMode.StopSameLayer);
		m_avatar.gameObject.name = data.name;
		m_avatar.SetVisible( false );

		Transform selectObj = m_avatar.GetComponent<Transform>();
		selectObj.localPosition = new Vector3( 0.0f, (-1000), 0.0f ); // 表示位置ずらし

		RenderPlayer.RenderSetting setting = new RenderPlayer.RenderSetting();
		setting.mMotion = "StatusStandB";
		setting.mMotionNormalizedTime = 0.5f;
		setting.mCameraType = RenderPlayer.CameraType.SHOP_ICON;
		setting.mSize = RenderPlayer.ResolutionSize.SIZE_256;

		// The portrait arrives later through SetFaceImage, which then destroys m_avatar. The
		// request is made with priority LAST.
		RenderPlayer.mInstance.RenderRequest(
			m_avatar,
			setting,
			SetFaceImage,
			false,
			RenderPlayer.Priority.LAST
		);
	}

	/// <summary>
	/// 顔写真のセット
	/// </summary>
	/// <param name="_texture">_texture.</param>
	private void SetFaceImage( Texture2D _texture )
	{
		if ( e_PlayerImage != null )
		{
			e_PlayerImage.gameObject.SetActive(true);
			if ( e_PlayerImage.texture != null )
			{
				// The previous portrait is unloaded before the new texture is assigned, so each
				// award change releases the old texture.
				Resources.UnloadAsset(e_PlayerImage.texture);
			}
			e_PlayerImage.texture = _texture;
		}

		if ( m_avatar != null )
		{
			// The avatar is needed only for rendering, so it is cleaned and destroyed as soon as
			// the texture arrives.
			m_avatar.CleanAvatar( PlayerAvatar.AvatarController.AccessFlag.Normal );
			UnityEngine.Object.Destroy( m_avatar.gameObject );
			m_avatar = null;
		}
	}


	#region networkProc

	/// <summary>
	/// 広めるサーバーで選手をもらう通信
	/// </summary>
	/// <param name="spread_type">Spread type.</param>
	private void teacherDiscipleSpreadResult( int spread_type )
	{
		// The reply comes back through callbackMessage as teacher_disciple_spread_result.
		new Network.MessageTeacherDiscipleSpreadResult(
			callbackMessage, spread_type).Send();
	}
	#endregion


	#region dialog

	/// <summary>
	/// 広めるサーバーで選手をもらうときのDialog
	/// </summary>
	private void procSpreadDialog()
	{		
		InviteManager im = InviteManager.Instance;

		// The header message comes first, followed by one line per award result. For example, an
		// item and a player give the header plus "item line\nplayer line".
		string message = string.Format(TextDataManager.Change("MSG_FOLLOWERSCOUT_D_GETPRIZE"));

		string prizeText = string.Empty;

		if (im.mAwardResults != null)
		{
			for (int i=0; i<im.mAwardResults.Count; i++)
			{
				int target_type = im.mAwardResults[i].target_type;
				int target_value = im.mAwardResults[i].target_value;
				int cnt = im.mAwardResults[i].cnt;

				if (target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
				{
					ItemData itemData = ItemDataManager.Get(target_value);
					if (itemData != null)
					{
						prizeText += string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), new object[]{ itemData.name, cnt});
					}
				}
				else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
				{
					PcFootballerData pcData = PcFootballerDataManager.Get(target_value);
					if (pcData != null)
					{
						// A player with a specialty id above 0 uses the specialty format. If the
						// specialty record is missing, that entry adds no text.
						if (pcData.other_pc_footballers_specialty_id > 0)
						{
							PcFootballerSpecialtiesData specialtyData = PcFootballerSpecialtiesDataManager.Get(pcData.other_pc_footballers_specialty_id);
							if (specialtyData != null)
							{
								prizeText += string.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"),
				                                 new object[] { specialtyData.name, pcData.name, pcData.playing_year });
							}
						}
						else
						{
							prizeText += string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"),
			                                 new object[] { pcData.name, pcData.playing_year });
						}
					}
				}
				else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
				{
					MaxFootballerData mData = MaxFootballerDataManager.Get(target_value);
					if (mData != null)
					{
						PcFootballerData pcData = PcFootballerDataManager.Get(mData.pc_footballer_id);
						if (pcData != null)
						{
							if (pcData.other_pc_footballers_specialty_id > 0)
							{
								PcFootballerSpecialtiesData specialtyData = PcFootballerSpecialtiesDataManager.Get(pcData.other_pc_footballers_specialty_id);
								if (specialtyData != null)
								{
										prizeText += string.Format(TextDataManager.Change("MSG_ACHIEVEMENT_D_GETPLAYER"),
				                                         new object[] { specialtyData.name, pcData.name, pcData.playing_year });
								}
							}
							else
							{
								prizeText += string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"),
				                                 new object[] { pcData.name, pcData.playing_year });
							}
						}

					}
				}
				// A newline goes after every entry except the last, even when an entry added no
				// text.
				if(i!=im.mAwardResults.Count-1){
					prizeText +="\n";
				}
			}
		}

		// Cleared after the text is built, so a later dialog does not show the same results again.
		im.mAwardResults = null;

		DialogManager.mInstance.CallAppliDialogBase(
			message + prizeText, 
			BaseDialog.ButtonType.Ok,
			(dialog, select) =>
			{
			}
			, true, null, false, TextAnchor.UpperCenter
		);
	}

	/// <summary>
	/// PostMessage　確認ダイアログを出す
	/// </summary>
	private void procPostMessageDialog()
	{
		string message = string.Format (TextDataManager.Change ("MSG_SNS_D_INVITATION_SNS_CHECK"), m_postMessage);
		DialogManager.mInstance.CallAppliDialogBase(
			message, 
			BaseDialog.ButtonType.YesNoClose,
			(dialog, select) =>
			{
				// Only the button value 1 goes on to post. Any other choice, including close,
				// cancels the run toward DONE.
				if ( select == 1 )
				{
					m_status = Status.POST_SNS_MESSAGE;
				}
				else
				{
					m_status = Status.POST_SNS_MESSAGE_DIALOG_CANCEL;
				}
			}
			, true, null, false, TextAnchor.UpperCenter
		);
	}

	/// <summary>
	/// 報酬配布がない時のダイアログ
	/// </summary>
	private void procSpreadNotAwardDialog()
	{
		string message = string.Format(TextDataManager.Change("MSG_FOLLOWERSCOUT_D_NOPRIZE"));
		
		DialogManager.mInstance.CallAppliDialogBase(
			message, 
			BaseDialog.ButtonType.Ok,
			(dialog, select) =>
			{
			}
			, true, null, false, TextAnchor.UpperCenter
		);
	}

	/// <summary>
	/// ログインしてなかったときのダイアログ
	/// </summary>
	private void procLoginSucceededDialog()
	{
		string message = string.Format (TextDataManager.Change ("MSG_SNS_D_LOGINFAILED"));
		
		DialogManager.mInstance.CallAppliDialogBase(
			message, 
			BaseDialog.ButtonType.Ok,
			(dialog, select) =>
			{
				m_status = Status.DONE;
			}
			, true, null, false, TextAnchor.UpperCenter
		);
	}

	/// <summary>
	/// LINEがインストールされていない時のダイアログ
	/// </summary>
	private void procLineUnInstallDialog()
	{
		string message = string.Format (TextDataManager.Change ("MSG_SNS_LINE_UNINSTALL"));
		
		DialogManager.mInstance.CallAppliDialogBase(
			message, 
			BaseDialog.ButtonType.Ok,
			(dialog, select) =>
			{
				m_status = Status.DONE;
			}
			, true, null, false, TextAnchor.UpperCenter
		);
	}

	
	#endregion

	#region callBack

	/// <summary>
	/// 通信のコールバック
	/// </summary>
	/// <param name="message">Message.</param>
	private bool callbackMessage(Network.Message message)
	{
		// Returns true only for a successful reply to one of the two handled APIs. Any other API
		// or a failed reply returns false.
		bool ret = false;

		InviteManager im = InviteManager.Instance;

		Network.Api messageId = message.api;
		switch ( messageId )
		{
			// 弟子をもらえる通信
		case Network.Api.get_teacher_disciples:
			Network.MessageGetTeacherDisciples mgtd =
				(Network.MessageGetTeacherDisciples) message;
			
			if ( mgtd.isSuccess )
			{
				// Copies the whole disciple snapshot into InviteManager before setParam runs,
				// because setParam reads only from there.
				im.mReStudiedTime = mgtd.mReStudiedTime;
				
				im.mTeacherUser = mgtd.mTeacherUser;
				im.mStudentCount = mgtd.mStudentCount;
				im.mCheeringHistory = mgtd.mCheeringHistory;
				
				im.mStudentUsers = mgtd.mStudentUsers;
				im.mStudentGraduateCount = mgtd.mStudentGraduateCount;
				im.mStudentTotalCount = mgtd.mStudentTotalCount;
				
				im.mSpreadTime = mgtd.mSpreadTime;

				setParam();
				
				ret = true;
			}
			break;
			// 広めるサーバーで報酬をもらう通信
		case Network.Api.teacher_disciple_spread_result:
			Network.MessageTeacherDiscipleSpreadResult mtdsr =
				(Network.MessageTeacherDiscipleSpreadResult) message;

			if (mtdsr.isSuccess)
			{
				im.mSpreadTime = mtdsr.mSpreadTime;
				im.mAwardResults = mtdsr.mAwardItems;

				// A null or empty result list counts as no award, and the no-prize dialog is shown
				// instead.
				bool isAward = true;

				if (im.mAwardResults == null)
				{
					isAward = false;
				}
				else
				{
					if (im.mAwardResults.Count <= 0)
					{
						isAward = false;
					}
				}

				if (isAward)
				{
					procSpreadDialog();
				}
				else
				{
					procSpreadNotAwardDialog();
				}

				// リストは更新しない

				m_status = Status.CALLBACK_END;
				ret = true;
			}
			break;
		}

		return ret;
	}
	#endregion

	#region sns
	/// <summary>
	/// SNS共有開始
	/// </summary>
	/// <param name="sns">SNSの種類</param>
	private void snsStart(SnsType sns)
	{
		// Rejects INVALID and anything at NUM or above, so only the three real SNS values start a
		// run.
		if (sns == SnsType.INVALID || sns >= SnsType.NUM)
		{
			return;
		}
		m_snsType = sns;
		m_status = Status.LINK;
	}

	/// <summary>
	/// SNS連携処理
	/// </summary>
	private void snsLink()
	{
		// Only Twitter needs setup here. Facebook and LINE have nothing to link.
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			break;
		case SnsType.LINE:
			break;
		case SnsType.TWITTER:
			SocialNetwork.Instance.TwitterInitialize();
			break;
		}
	}
	
	/// <summary>
	/// SNS連携終了判定
	/// </summary>
	/// <returns><c>true</c>, if link end was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsLinkEnd()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			return true;
		case SnsType.LINE:
			return true; // UIがないからすぐ終わるはず
		case SnsType.TWITTER:
			return true; // UIがないからすぐ終わるはず
		}
		return false;
	}
	
	/// <summary>
	/// SNS連携成功判定
	/// </summary>
	/// <returns><c>true</c>, if link snsed succeeded was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsLinkSucceeded()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			return true;
		case SnsType.LINE:
			// LINE linking succeeds only when the app is installed.
			return SocialNetwork.Instance.LineIsInstalled();
		case SnsType.TWITTER:
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// SNSログイン
	/// </summary>
	private void snsLogin()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			SocialNetwork.Instance.FacebookLogin();
			// Arms the post-login delay that the LOGIN_WAIT step in Update counts down.
			m_facebookLoginWaitTimer = m_facebookLoginWaitTimerDefault;
			break;
		case SnsType.LINE:
			break; // ログイン不要
		case SnsType.TWITTER:
			if ( !SocialNetwork.Instance.TwitterIsLoggedIn() )
			{
				// The Twitter login dialog opens only when the user is not already logged in.
				SocialNetwork.Instance.TwitterShowLoginDialog();
			}
			break;
		}
	}
	
	/// <summary>
	/// SNSログイン終了判定
	/// </summary>
	/// <returns><c>true</c>, if login end was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsLoginEnd()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			return SocialNetwork.Instance.FacebookIsLoginFinish();
		case SnsType.LINE:
			return true; // ログイン不要
		case SnsType.TWITTER:
			return SocialNetwork.Instance.TwitterIsLoginFinish;
		}
		return false;
	}
	
	/// <summary>
	/// SNSログイン成功判定
	/// </summary>
	/// <returns><c>true</c>, if login snsed succeeded was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsLoginSucceeded()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			// A canceled Facebook login counts as a failure, even if it is also reported as
			// succeeded.
			return SocialNetwork.Instance.FacebookIsLoginSucceeded() &&
				!SocialNetwork.Instance.FacebookIsLoginCanceled();
		case SnsType.LINE:
			return true; // ログイン不要
		case SnsType.TWITTER:
			return SocialNetwork.Instance.TwitterIsLoginSucceeded;
		}
		return false;
	}
	
	/// <summary>
	/// SNSメッセージ投稿
	/// </summary>
	private void snsPostMessage()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			string link_string = string.Empty;
			link_string = "MSG_SNS_SPREAD_FACEBOOK_TITLE_NX";

			string display_text = TextDataManager.Change(link_string);

			string URLstring = string.Empty;

			// Facebook needs both the link URL and the graph URL for the user's division and
			// region group. If either is missing, the run fails and
			// DataBaseCheck.Instance.Failed() is called instead of posting.
			int URLtype = GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SPREAD_FACEBOOK_LINK").intValue;

			WebViewUrlData url = WebViewUrlDataManager.GetUrlFromUrlType(
				GameStateManager.mUserData.mValue.division_id,
				GameStateManager.mUserRegionGroup,
				URLtype);

			if (url != null)
			{
				URLstring = url.url;
			}

			int graphType = GameConstantDataManager.Get("URL_WEBVIEW_TYPE_SPREAD_FACEBOOK_GRAPH").intValue;

			WebViewUrlData graphUrl = WebViewUrlDataManager.GetUrlFromUrlType(
				GameStateManager.mUserData.mValue.division_id,
				GameStateManager.mUserRegionGroup,
				graphType);

			if (!string.IsNullOrEmpty(URLstring) && graphUrl != null && graphUrl.url != null)
			{
				SocialNetwork.Instance.FacebookPostMessage(m_postMessage, graphUrl.url, display_text, URLstring);
			}
			else
			{
				m_status = Status.POST_SNS_MESSAGE_FAILED;
				DataBaseCheck.Instance.Failed();
			}
			break;
		case SnsType.LINE:
			SocialNetwork.Instance.LinePostMessage( m_postMessage );
			break;
		case SnsType.TWITTER:
			SocialNetwork.Instance.TwitterPostMessage( m_postMessage );
			break;
		}
	}
	
	/// <summary>
	/// SNSメッセージ投稿終了判定
	/// </summary>
	/// <returns><c>true</c>, if post message end was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsPostMessageEnd()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			return SocialNetwork.Instance.FacebookIsPostFinish();
		case SnsType.LINE:
			return true; // postMessage == launch, no UI
		case SnsType.TWITTER:
			return SocialNetwork.Instance.TwitterIsPostFinish;
		}
		return false;
	}
	
	/// <summary>
	/// SNSメッセージ投稿成功判定
	/// </summary>
	/// <returns><c>true</c>, if post message succeeded was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsPostMessageSucceeded()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			return SocialNetwork.Instance.FacebookIsPostSucceeded();
		case SnsType.LINE:
			return true; // postMessage == launch, no UI
		case SnsType.TWITTER:
			return SocialNetwork.Instance.TwitterIsPostSucceeded;
		}
		return false;
	}
	
	/// <summary>
	/// メッセージ送信
	/// </summary>
	private void snsSendMessage()
	{
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			// Maps each SNS to its server spread-type constant before sending the spread-result
			// request.
			teacherDiscipleSpreadResult( GameConstantDataManager.Get("SPREAD_TYPE_FACEBOOK").intValue );
			break;
		case SnsType.LINE:
			teacherDiscipleSpreadResult( GameConstantDataManager.Get("SPREAD_TYPE_LINE").intValue );
			break;
		case SnsType.TWITTER:
			teacherDiscipleSpreadResult( GameConstantDataManager.Get("SPREAD_TYPE_TWITTER").intValue );
			break;
		}
	}
	
	/// <summary>
	/// SNS共有完了
	/// </summary>
	private void snsDone()
	{
		// Clearing m_snsType is what snsIsWorking checks, so this unlocks the share buttons.
		m_snsType = SnsType.INVALID;
		m_status = Status.NONE;
	}
	
	/// <summary>
	/// SNS共有処理中かどうか
	/// </summary>
	/// <returns><c>true</c>, if is working was snsed, <c>false</c> otherwise.</returns>
	private bool snsIsWorking()
	{
		// Any value other than INVALID means a run is active, whatever m_status is.
		return m_snsType != SnsType.INVALID;
	}
	
	/// <summary>
	/// 処理状態の確認（デバッグ用）
	/// </summary>
	/// <param name="status">Status.</param>
	[Conditional("BUILD_TARGET_DEBUG")]
	[Conditional("BUILD_TARGET_DEBUG_OPT")]
	private void snsDebugStatus( string status  )
	{
		// Calls to this method are kept only in builds that define BUILD_TARGET_DEBUG or
		// BUILD_TARGET_DEBUG_OPT. The body maps m_snsType to a name.
		string sns = string.Empty;
		switch ( m_snsType )
		{
		case SnsType.FACEBOOK:
			sns = "FACEBOOK";
			break;
		case SnsType.LINE:
			sns = "LINE";
			break;
		case SnsType.TWITTER:
			sns = "TWITTER";
			break;
		default:
			break;
		}
	}
	#endregion
}
