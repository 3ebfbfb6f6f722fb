/*
 * Drives the home-screen guide character: it types a message into a text box a few characters per
 * frame, pages through multi-page text, and points an arrow at the footer button the message is
 * about. A navigation message list is walked through by m_msgId; SetMessage loads the current
 * entry, saves its last-viewed data and picks its arrow, and SetNextNaviMessage advances the list
 * until it runs out, then plays the exit animation. Update runs the typing state machine each
 * frame, hides the character once that animation finishes, and shows or hides the arrow as the
 * screen changes. In dialog mode, Close and the page buttons step through pages split out of one
 * string by CODE_NEW_PAGE.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SecretaryManager : Dialog
{
	public enum NAVI_MSG
	{
		CUP_RESULT,
		CHALLENGE_CUP_RESULT,
		CUP_OPENING,
		CUP_ENTRY,
		UNION_BELONG,  // クラブ所属
		UNION_OPENING,
		CAMPAIGN_TRAINING,
		CAREER_NEW_EVENT,
		CAREER_NOT_CLEAR,
		NOTICE,
		DAILY_TRAINING,
		CAREER_RAID,
		ACHIEVEMENT_CLEAR,
		ACHIEVEMENT_NOT_CLEAR,
	}

	/// <summary>
	/// One queued navigation message: its type chooses the arrow target and the save slot, and
	/// m_SaveId is the value stored for UNION_BELONG.
	/// </summary>
	public class NaviMsgInfo
	{
		public NAVI_MSG m_Type;
		public string m_Msg;
		public string m_SaveId;

		public NaviMsgInfo()
		{
			m_Type = NAVI_MSG.CUP_RESULT;
			m_Msg = null;
			m_SaveId = null;
		}

		public NaviMsgInfo(NAVI_MSG type, string msg, string save_id = null)
		{
			m_Type = type;
			m_Msg = msg;
			m_SaveId = save_id;
		}
	}

	public Image ePanel;
	public Text eSecretaryText;
	public Text eText;

	/// <summary>
	/// Pages of the dialog text, split on CODE_NEW_PAGE by SetMessage(title, msg); m_page indexes
	/// into it.
	/// </summary>
	private string[] m_messagesArray;
	private string m_messageStr = string.Empty;
	private int m_page;

	public GameObject eButtonDown;

	/// <summary>
	/// When true, setPage leaves the down button visible even on the last page.
	/// </summary>
	private bool m_isDownEnable = false;
	
	public AnimationControler	eSecretaryAnimCtrl;
	public Animator				eSecretaryAnimator;
	public GameObject			eSecretaryObj;
	public GameObject			eWindowObj;
	/// <summary>
	/// State name played directly by SetNextNaviMessage when the list runs out.
	/// </summary>
	static readonly string 		SECRETARY_OUT_ANIM = "Secretary_out";

	public enum AnimTrigger
	{
		IN,
		OUT,
		NUM
	}
	/// <summary>
	/// Trigger names indexed by AnimTrigger, so its order must match IN and OUT.
	/// </summary>
	static readonly string[]	m_animTriggerTbl =
		{
			"in",
			"out"
		};

	/* ナビメッセージのゴール先のカーソルType*/
	private static readonly ARROW_OBJ[] NaviCursorTbl = new ARROW_OBJ[]
	{
		ARROW_OBJ.GAME,         // CUP_RESULT                 
		ARROW_OBJ.GAME,         // CHALLENGE_CUP_RESULT       
		ARROW_OBJ.GAME,         // CUP_OPENING                
		ARROW_OBJ.GAME,         // CUP_ENTRY                  
		ARROW_OBJ.COMMUNITY,    // UNION_BELONG               
		ARROW_OBJ.GAME,         // UNION_OPENING              
		ARROW_OBJ.TRAINING, // CAMPAIGN_TRAINING          
		ARROW_OBJ.GAME,         // CAREER_NEW_EVENT           
		ARROW_OBJ.GAME,         // CAREER_NOT_CLEAR
		ARROW_OBJ.NEWS,         // NOTICE
		ARROW_OBJ.TRAINING,     // DAILY_TRAINING
		ARROW_OBJ.GAME,         // CAREER_RAID
		ARROW_OBJ.ACHIEVEMENT,  // ACHIEVEMENT_CLEAR
		ARROW_OBJ.ACHIEVEMENT,  // ACHIEVEMENT_NOT_CLEAR
};

	/// <summary>
	/// Indexed by ARROW_OBJ; setArrowObjectReference refreshes only indexes TOP through OTHERS from
	/// the footer menu, and the later entries keep whatever they were given on the object.
	/// </summary>
	public GameObject[] eArrowObj = new GameObject[(int)ARROW_OBJ.MAX];

	public enum ARROW_OBJ
	{
		TOP = 0,	// トップ画面
		GAME,		// ゲーム
		TRAINING, 	// 育成
		TEAM,		// チーム
		SCOUT,		// スカウト
		COMMUNITY,	// CLUB
		OTHERS,		// その他
		INFO,	// 情報
		NEWS, // お知らせ
		PRESENT_BOX, // プレゼント
		ACHIEVEMENT, // 実績
		MAX,
	}

	public static readonly string CODE_NEW_PAGE = "#%$p#";

	/// <summary>
	/// Characters added to the visible text per frame; reset from MessageLetterCount at Start and
	/// on every SetMessage.
	/// </summary>
	int m_msgCharaNum = 2;
	/// <summary>
	/// Index of the current entry in m_msgList; -1 means the list is finished, which IsEndMsg
	/// reports and Update waits on before hiding the character.
	/// </summary>
	private int m_msgId = 0;
	private List<NaviMsgInfo> m_msgList = null;
	/// <summary>
	/// ARROW_OBJ index of the arrow to show, or -1 for none; m_isActiveArrow holds its last applied
	/// visibility so SetActive runs only on change.
	/// </summary>
	private int m_ArrowActiveId = -1;
	private bool m_isActiveArrow = false;

    public bool			mIsDialog		= false;

	private enum STEP
	{
		WAIT,
		ONE_CHARA,
		ALL,
	}


	private enum ButtonType
	{
		DOWN,
		UP,
		NUM,
	}

	private STEP m_step;
	/// <summary>
	/// Characters of m_messageStr shown so far; a value of Length+1 marks the text as fully shown.
	/// </summary>
	private int m_textCnt;

	public static int DEFAULT_CHARA_NUM_60FPS;
	public static int DEFAULT_CHARA_NUM_30FPS;

	private static int LETTER_COUNT_BASE_FPS;

	public override void Start()
	{
		// Dialog mode renders the current text at once; otherwise SetMessage loads the navigation
		// message, which is null until InitMessage builds a list.
		m_msgCharaNum = MessageLetterCount;

		setArrowObjectReference();
		ResetArrowActiveId();

		if ( mIsDialog )
		{
			base.Start();
			updateMessageWindow();
		}
		else
		{
			SetMessage();
		}
	}


	/**
	 *	矢印オブジェクトのリストをPropを経由してセットする
	 */
	private void setArrowObjectReference()
	{
		if ( !MenuCommon.IsInstance ) {
			return;
		}
		for ( int i = 0; i <= (int)SecretaryManager.ARROW_OBJ.OTHERS; i++) {
			eArrowObj[i] = MenuCommon.Instance.GetFooterMenuArrow(i);
		}
	}


	/// <summary>
	/// Returns the first cnt visible characters of str while keeping rich-text tags whole, so a
	/// half-typed string never shows raw markup. Tag characters are not counted, and if the cut
	/// falls inside a tag, its closing tag is appended. Trace for "&lt;b&gt;Hi&lt;/b&gt;!" with cnt
	/// 1: "&lt;b&gt;" is found at 0 and "&lt;/b&gt;" at 5; characters 0 to 2 are markup and are
	/// skipped until the '&gt;', 'H' is counted as 1, and since "&lt;/b&gt;" is missing from the
	/// result it is added, giving "&lt;b&gt;H&lt;/b&gt;". Text without any of the four tags is cut
	/// plainly, so "Hello" with cnt 3 gives "Hel".
	/// </summary>
	public static string MessageTagCheck(string str, int cnt)
	{
		int begin = 0;
		int end = 0;
		int end_point = 0;
		int cnt_point = -1;
		string[] check_str = { "<color=", "<b>", "<i>", "<size=" };
		string[] check_close_str = { "</color>", "</b>", "</i>", "</size>" };
		bool is_end = false;
		bool is_disp = false;
		bool is_disp_check = false;
		string ret = string.Empty;
		// An empty result for a zero or negative count or empty input.
		if (cnt <= 0 || string.IsNullOrEmpty(str)) {
			return ret;
		}

		// Takes the first tag kind in list order that occurs anywhere, not the earliest tag by
		// position.
		for (int i = 0; i < check_str.Length; i++) {
			begin = str.IndexOf(check_str[i]);
			if (begin >= 0) {
				cnt_point = i;
				break;
			}
		}

		if (cnt_point >= 0) {
			end = str.IndexOf(check_close_str[cnt_point]);
		}

		int cnt_index = 0;
		for (int i = 0; i < str.Length; ++i) {
			ret += str[i];

			if (cnt_point == -1) {
				cnt_index += 1;
				if (cnt <= cnt_index) {
					break;
				}
			} else if (i < begin) {
				cnt_index += 1;
				if (cnt <= cnt_index) {
					break;
				}
			} else {
				if (!is_end && !is_disp_check) {
					is_end = true;
					is_disp_check = true;
					is_disp = false;
				}

				// On reaching the closing tag, the '<' just copied is swapped for the whole
				// closing tag, the loop skips past it, and the rest of the string is searched for
				// the next tag to track.
				if (i == end && !is_disp) {
					is_disp = true;
					is_disp_check = true;
					ret = ret.Substring(0, ret.Length - 1);
					ret += check_close_str[cnt_point];
					i += check_close_str[cnt_point].Length - 1;
					string substr = str.Substring(i);

					for (int loop = 0; loop < check_str.Length; loop++) {
						begin = substr.IndexOf(check_str[loop]);
						if (begin >= 0) {
							begin += i;
							cnt_point = loop;
							is_disp_check = false;
							is_end = false;
							break;
						}
					}
					if (begin == -1) {
						cnt_point = -1;
						end = -1;
						is_disp = true;
					}

					if (cnt_point >= 0) {
						end_point = end + check_close_str[cnt_point].Length - 1;
						end = substr.IndexOf(check_close_str[cnt_point]);
						end += i;
					}
				}

				// Counts only characters outside the markup; is_disp_check is true from a tag's
				// '<' until its '>'.
				if (!is_disp_check) {
					cnt_index += 1;
					if (cnt <= cnt_index) {
						if (!is_disp) {
							string substr = ret.Substring(end_point);
							if (substr.IndexOf(check_close_str[cnt_point]) < 0) {
								ret += check_close_str[cnt_point];
							}
						}
						break;
					}
				}

				if (is_disp_check && str[i] == '>') {
					is_disp_check = false;
				}
			}
		}

		return ret;
	}

	void Update()
	{
		// A null message turns off typing and rendering; SetMessage sets null when there is
		// nothing to show.
		if (m_messageStr != null) {
			switch (m_step) {
			// WAIT lasts one frame before typing starts.
			case STEP.WAIT:
				m_step = STEP.ONE_CHARA;
				break;
			case STEP.ONE_CHARA:
				if (m_textCnt < m_messageStr.Length) {
					m_textCnt += m_msgCharaNum;
					// Once the count passes the end, it is set to Length+1 and the full text is
					// written, so updateMessageWindow stops re-rendering, and Close and
					// OnWindowClick see the text as complete.
					if ( m_textCnt >= m_messageStr.Length )
					{
						m_textCnt = m_messageStr.Length+1;
						eText.text = m_messageStr;
					}

				} else {
					m_step = STEP.ALL;
				}
				break;
			case STEP.ALL:
				break;
			}
			updateMessageWindow();
		}

        if (mIsDialog) {
            BackButtonManager.Instance.BackButtonProc(this.gameObject, Close);
        }
		// After the exit animation ends and the list is done, the arrow, the character and the
		// window are hidden, and the finish flag is cleared so this runs once.
		if(this.eSecretaryAnimCtrl.m_IsFinish &&  m_msgId == -1)
		{
			ResetArrowActiveId();
			this.eSecretaryAnimCtrl.m_IsFinish = false;
			this.eSecretaryObj.SetActive(false);
			this.eWindowObj.SetActive(false);
		}

		if ( m_ArrowActiveId != -1 )
		{
			// The arrow is hidden whenever the top screen is inactive or any menu, dialog, chat or
			// club screen covers it.
			bool disp_flag = true;
			// 表示/非表示判断
			if ( !SceneChanger.Instance.IsActive(SceneChanger.SceneName.TOP)
				|| MenuCommon.Instance.IsFooterMenuOpen()
				|| DialogManager.mInstance.IsExistDialogAll
				|| ChatWindow.IsOpened
                || ClubInformation.IsInstance )
			{
				disp_flag = false;
			}
			updateArrowActive(disp_flag);
		}


		return;
	}


	public void InitMessage()
	{
		ResetArrowActiveId();

		// While tutorial buttons are disabled, no list is built. makeMessageList only runs the cup
		// clean-up and returns an empty list, so SetMessage then clears the message.
		if ( !TutorialManager.mInstance.IsButtonDisable() )
		{
			m_msgId = 0;
			m_msgList = this.makeMessageList();
			SetMessage();
		}
	}

    /// <summary>
    /// Scales the typing speed by frame rate so the text types at the same speed per second: 60 fps
    /// gives 2, 30 fps gives 2*(60/30)=4, and 20 fps gives 6. Above 60 fps the integer division
    /// gives 0, which is clamped up to 2. A target rate of 0 or less keeps 2.
    /// </summary>
    public static int MessageLetterCount
	{
		get
		{
			int letterCountNew = 2;		//ナビ用の表示文字数, 60FPS基準だったのが30FPS基準に変更になったので
			int fps = Application.targetFrameRate;
			if (fps > 0) {
				letterCountNew = Mathf.Clamp (2 * (60 / fps), 2, 120);	//2*2=4+2で「余裕持たせ表示」とかが出てた対応
			}

			return letterCountNew;
		}
	}

	public void SetMessage()
	{
		if ( ePanel == null || eText == null) {
			return;
		}

		m_msgCharaNum = MessageLetterCount;
		m_step = STEP.WAIT;
		m_textCnt = 0;

		// With no list, an empty list or a finished list, the null message stops Update from
		// typing and the arrow is cleared.
		if (m_msgList == null || m_msgList.Count == 0 || m_msgId == -1) {
			m_messageStr = null;
			// カーソルの更新
			this.ResetArrowActiveId();
		} else {
			m_messageStr = TextDataManager.HyphenationString( m_msgList[m_msgId].m_Msg, eText.gameObject );
			saveNaviMsgData( m_msgList[m_msgId] );
			// NaviCursorTbl is indexed by NAVI_MSG, so it must list one target for each message
			// type in the enum's order.
			setArrowActiveId((int)NaviCursorTbl[((int)m_msgList[m_msgId].m_Type)]);
		}

		// Both objects start hidden here.
		this.eSecretaryObj.SetActive(false);
		this.eWindowObj.SetActive(false);

	}

	/// <summary>
	/// Callers keep page within m_messagesArray. Restarting at WAIT makes the new page type out
	/// from the start.
	/// </summary>
	private void setPage(int page)
	{
		m_page = page;
		m_step = STEP.WAIT;
		m_textCnt = 0;

		if (m_messagesArray != null && eText != null)
		{
			m_messageStr = TextDataManager.HyphenationString(m_messagesArray[m_page], eText.gameObject);
			eText.text = m_messageStr;
			updateMessageWindow();

			// The down button hides on the last page unless m_isDownEnable forces it back on.
			if (m_messagesArray.Length == 1 || m_page == m_messagesArray.Length - 1) {
				eButtonDown.SetActive(false);
			} else {
				eButtonDown.SetActive(true);
			}
		}
		else
		{
			eButtonDown.SetActive(false);
		}

		if ( m_isDownEnable )
		{
			eButtonDown.SetActive(true);
		}
	}

	public void SetMessage(string title, string msg)
	{
		if (msg != null) {
			// StringSplitOptions.None keeps empty pages, so text with two markers in a row yields
			// an empty page between them.
			m_messagesArray = msg.Split(new string[] { CODE_NEW_PAGE }, System.StringSplitOptions.None);
		} else {
			return;
		}
		if (m_messagesArray == null) {
			return;
		}

		m_messageStr = m_messagesArray[0];

		if (eSecretaryText != null) {
			eSecretaryText.text = title;
		}
		setPage (0);
	}

	private void updateMessageWindow()
	{
		if (m_textCnt <= m_messageStr.Length) {
			eText.text = MessageTagCheck (m_messageStr, m_textCnt);
		}
	}

	/// <summary>
	/// Does one step for each press: the first finishes the typing, later ones go to the next page,
	/// and the last page calls Finish(0).
	/// </summary>
	public void Close()
	{
		if ( m_textCnt <= m_messageStr.Length )
		{
			m_textCnt = m_messageStr.Length+1;
			eText.text = m_messageStr;
		}
		else if (m_page < m_messagesArray.Length - 1) {
			setPage(m_page+1);
		} else {
			Finish(0);
		}
	}

	public void OnWindowClick()
	{
		// Each click turns off the advertise-mode timer, and the first click shows the whole text
		// at once.
		GameStateManager.m_advertiseModeTimerEnable = false;

		if ( m_textCnt <= m_messageStr.Length )
		{
			m_textCnt = m_messageStr.Length+1;
			eText.text = m_messageStr;
		}
	}

	/// <summary>
	/// Does nothing once m_msgId is -1.
	/// </summary>
	public void SetNextNaviMessage()
	{
		if (m_msgList != null && m_msgId >= 0) {
			m_msgId++;
			//保持リストより大きくなったら, 終わり
			if (m_msgList.Count <= m_msgId) {
				m_msgId = -1;
				this.eSecretaryAnimCtrl.m_IsFinish = false;
				eSecretaryAnimator.Play (SECRETARY_OUT_ANIM);
				GameStateManager.m_advertiseModeTimerEnable = true;
			} else {
				// An entry whose badge count is zero is skipped by recursing to the next one.
				if (IsValidBadgeAndNaviMsg ()) {
					SetNextNaviMessage ();
				} else {
					SetMessage ();
				}
			}
		}
	}

	/// <summary>
	/// バッジと表示メッセージが対応しているかチェック
	/// </summary>
	public bool IsValidBadgeAndNaviMsg()
	{
		bool ret = false;

		if (GameStateManager.mUserBadge.user_notice_cnt == 0 && isSettingNaviMsg (NAVI_MSG.NOTICE)) {
			ret = true;
		} else if (GameStateManager.mUserBadge.achievement_cnt == 0 && isSettingNaviMsg (NAVI_MSG.ACHIEVEMENT_CLEAR)) {
			ret = true;
		} else if (GameStateManager.mUserBadge.is_active_achievement == 0 && isSettingNaviMsg (NAVI_MSG.ACHIEVEMENT_NOT_CLEAR)) {
			ret = true;
		}

		return ret;
	}

	private bool isSettingNaviMsg(NAVI_MSG type)
	{
		bool ret = false;

		// False for a null list or an out-of-range or finished m_msgId.
		if (m_msgList != null && m_msgList.Count > m_msgId && m_msgId >= 0 && m_msgList[m_msgId].m_Type == type) {
			ret = true;
		}

		return ret;
	}
		

	public void OnButtonClick( int type )
	{
		// The int comes straight from the UI button and is cast to ButtonType.
		ButtonType btn_type = (ButtonType)type;
		switch ( btn_type )
		{
			case ButtonType.DOWN:
				if (m_messagesArray != null && m_page < m_messagesArray.Length - 1) {
					setPage(m_page+1);
				}
				break;

			case ButtonType.UP:
				if (m_messagesArray != null && m_page > 0) {
					setPage(m_page-1);
				}
				break;
		}
		return;
	}
	/// <summary>
	/// 表示するメッセージ一覧リストを作る
	/// </summary>
	private List<NaviMsgInfo> makeMessageList()
	{
		List<NaviMsgInfo> retList = new List<NaviMsgInfo>();

		//終わったカップを, クリアしていく処理
		if ( !BelleVoUtility.IsLockedCup() ) {
			clearEndCup();
		}
		return retList;
	}

	/// <summary>
	/// ナビメッセージの生成に必要な前処理データの保存
	/// </summary>
	private void saveNaviMsgData( NaviMsgInfo navi_data )
	{
		// Only the five types below store anything. CUP_OPENING, UNION_OPENING, CAMPAIGN_TRAINING
		// and ACHIEVEMENT_NOT_CLEAR store the current time in slots 0, 2, 3 and 4, and
		// UNION_BELONG stores its m_SaveId in slot 1; each is saved at once.
		if ( navi_data == null ) {
			return;
		}
		
		switch (navi_data.m_Type)
		{
			case NAVI_MSG.CUP_OPENING:
				SaveDataManager.Data.m_SecretaryNaviLastViewed[0] = GameStateManager.GetCurrentTime().ToString();
				SaveDataManager.Save ();
				break;

			case NAVI_MSG.UNION_BELONG:
				SaveDataManager.Data.m_SecretaryNaviLastViewed[1] = navi_data.m_SaveId;
				SaveDataManager.Save ();
				break;

			case NAVI_MSG.UNION_OPENING:
				SaveDataManager.Data.m_SecretaryNaviLastViewed[2] = GameStateManager.GetCurrentTime().ToString();
				SaveDataManager.Save ();
				break;

			case NAVI_MSG.CAMPAIGN_TRAINING:
				SaveDataManager.Data.m_SecretaryNaviLastViewed[3] = GameStateManager.GetCurrentTime().ToString();
				SaveDataManager.Save ();
				break;

			case NAVI_MSG.ACHIEVEMENT_NOT_CLEAR:
				SaveDataManager.Data.m_SecretaryNaviLastViewed[4] = GameStateManager.GetCurrentTime().ToString();
				SaveDataManager.Save ();
				break;
		}
	}

	/// <summary>
	/// 終わったカップをクリアする
	/// </summary>
	private void clearEndCup()
	{
		// The saved cup entry is cleared once the final phase that closes it has ended, as judged
		// by IsBeforeTime against that phase's end time.
		bool clear_flag = false;
		int cup_type = SaveDataManager.Data.m_EntryCupType;
		int target_schedule_val = SaveDataManager.Data.m_EntryTargetScheduleValue;
		if ( cup_type != (int)CupType.NONE
			&& target_schedule_val != 0 )
		{
			if ( cup_type == (int)CupType.SCHEDULE )
			{
				// ワールドカップ判定
				CupScheduleData current_cup_data = CupScheduleDataManager.Get( target_schedule_val );
				if ( current_cup_data != null )
				{
					switch( current_cup_data.world_cup_type )
					{	// カップ形式
						// The first-season world cup ends with the world final two schedules
						// ahead, so GetNextCup is chained twice.
						case CupScene.WORLDCUP_FIRST:
						{	// 3年目のワールドカップ
							// 次のシーズンのワールドカップ
							CupScheduleData next_schedule = CupScheduleDataManager.GetNextCup( current_cup_data );
							if ( next_schedule != null )
							{
								CupScheduleData next_schedule2 = CupScheduleDataManager.GetNextCup( next_schedule );
								if ( next_schedule2 != null )
								{	// 次のシーズンのワールドカップの終了判定
									CupPhaseData phase_wld = CupPhaseDataManager.GetData( next_schedule2.id, CupScene.FINAL_PHASE_WORLD );
									if ( phase_wld != null && !GameStateManager.IsBeforeTime( phase_wld.time_zone_type, phase_wld.end_at ) )
									{
										clear_flag = true;
									}
								}
							}
							// 国内カップ
							CupPhaseData phase_if = CupPhaseDataManager.GetData( current_cup_data.id, CupScene.FINAL_PHASE_IN_COUNTRY );
							// The lost flag is reset here only in memory; it is written to disk
							// only if clear_flag also triggers Save.
							if ( phase_if != null && !GameStateManager.IsBeforeTime( phase_if.time_zone_type, phase_if.end_at ) )
							{	// 国内カップが終了していたら敗退フラグを外す
								SaveDataManager.Data.m_IsLostEntryCup = false;
							}
						}
						break;
						// The second-season world cup looks one schedule ahead.
						case CupScene.WORLDCUP_SECOND:
						{	// 4年目のワールドカップ
							// 次のシーズンのワールドカップ
							CupScheduleData next_schedule = CupScheduleDataManager.GetNextCup( current_cup_data );
							if ( next_schedule != null )
							{	// 次のシーズンのワールドカップの終了判定
								CupPhaseData phase_wld = CupPhaseDataManager.GetData( next_schedule.id, CupScene.FINAL_PHASE_WORLD );
								if ( phase_wld != null && !GameStateManager.IsBeforeTime( phase_wld.time_zone_type, phase_wld.end_at ) )
								{
									clear_flag = true;
								}
							}
						}
						break;
						case CupScene.WORLDCUP_EXCELLENCE:
						{	// エクセレンス時以降は本戦終了で判定
							if ( current_cup_data != null )
							{
								CupPhaseData phase_wld = CupPhaseDataManager.GetData( current_cup_data.id, CupScene.FINAL_PHASE_WORLD );
								if ( phase_wld != null && !GameStateManager.IsBeforeTime( phase_wld.time_zone_type, phase_wld.end_at ) )
								{
									clear_flag = true;
								}
							}
						}
						break;
					}
				}
			}
			else if ( cup_type == (int)CupType.REGULATION )
			{
				RegulationCupScheduleData regu_sche_data = RegulationCupScheduleDataManager.Get( target_schedule_val );
				if ( regu_sche_data != null )
				{
					// A regulation cup counts as ended when its last phase, given by GetPhaseMax,
					// has ended.
					RegulationCupPhaseData regu_phase_data = RegulationCupPhaseDataManager.GetData( target_schedule_val, regu_sche_data.GetPhaseMax() );
					if ( regu_phase_data != null && !GameStateManager.IsBeforeTime( regu_phase_data.time_zone_type, regu_phase_data.end_at ) )
					{	// 凱旋杯に関してはフェイズ最大から判定を行う
						clear_flag = true;
					}

				}
			}
		}

		// Saves all four entry fields reset together.
		if ( clear_flag )
		{
			SaveDataManager.Data.m_EntryCupType = (int)CupType.NONE;
			SaveDataManager.Data.m_EntryTargetScheduleValue = 0;
			SaveDataManager.Data.m_CupLastPhaseId = 0;
			SaveDataManager.Data.m_IsLostEntryCup = false;
			SaveDataManager.Save();
		}
	}

	public bool IsEndMsg()
	{
		return( m_msgId == -1 );
	}

	public void ResetArrowActiveId()
	{	// カーソル用
		this.m_ArrowActiveId = -1;
		for ( int i = 0; i < eArrowObj.Length; i++)
		{
			if ( eArrowObj[i] != null )
			{
				eArrowObj[i].SetActive(false);
			}
		}
		this.m_isActiveArrow = false;
	}

	/// <summary>
	/// The footer references are refreshed first, and the id is kept only when that arrow object
	/// exists; otherwise the arrow stays at -1.
	/// </summary>
	private void setArrowActiveId(int id)
	{
		// 最新状態にアップデートする
		setArrowObjectReference();

		this.ResetArrowActiveId();
		for( int loop = 0; loop < eArrowObj.Length; loop++ )
		{
			if ( loop == id && eArrowObj[loop] != null )
			{
				m_ArrowActiveId = id;
				break;
			}
		}
	}

	private void updateArrowActive(bool disp_flag)
	{
		// SetActive runs only when visibility changes, and an out-of-range or missing arrow is
		// ignored.
		if ( m_ArrowActiveId >= 0 && m_ArrowActiveId < eArrowObj.Length && eArrowObj[m_ArrowActiveId] != null && m_isActiveArrow != disp_flag )
		{
			m_isActiveArrow = disp_flag;
			eArrowObj[m_ArrowActiveId].SetActive(m_isActiveArrow);
		}
	}

	public void SetAnimationTrigger(AnimTrigger trg)
	{
		eSecretaryAnimator.SetTrigger (m_animTriggerTbl [(int)trg]);
	}
	/// <summary>
	/// Update hides the character when this flag is true and the list has finished.
	/// </summary>
	public void SetAnimationControler(bool flag = false)
	{
		this.eSecretaryAnimCtrl.m_IsFinish = flag;
	}

	public bool GetAnimationControlerIsFinish()
	{
		return this.eSecretaryAnimCtrl.m_IsFinish;
	}
	
	public void SetIsDownEnable(bool flag)
	{
		m_isDownEnable = flag;
	}
}
