/*
 * Drives the study-abroad menu as a per-frame state machine: Update runs one Proc method for the
 * current State, and each method moves m_state forward or waits. The usual path is slot status
 * fetch, then player loading, then building the slot display, then the course settings screen and
 * player list, then a confirmation, a cheat-tool check and the ticket-use request, and finally a
 * rebuild of the slots. Network callbacks and player-loading coroutines only set shared flags,
 * counters and lists. The Proc methods poll those values, so the wait states depend on the
 * callbacks to move them on. Closing the item shop always moves to BUYTICKETAFTER, which fetches
 * the slot data and ticket stock again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Network;
using DataBase;

public class StudyAbroadScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// Item id for the abroad ticket. It is the id the item shop is opened on and the id used to
	/// look up the ticket name for the purchase dialog.
	/// </summary>
	private static readonly int ABROAD_PASS_ID = 41;
	/// <summary>
	/// Number of slots visible at once. The scroll arrows are shown only when the released slot
	/// count is larger than this.
	/// </summary>
	private static readonly int ABROAD_DATA_DISP_NUM = 3;

	private static int SETTING_LINE_USETICKET;
	private static int SETTING_LINE_TIME;
	private static int SETTING_LINE_EXP;
	private static int SETTING_LINE_HAVETICKET;
	
	public CampaignTelopScroll e_CampaignTelopScroll = null;
	public Text e_CampaignSceneTitle = null;

	// プレイヤーID
	public long e_PlayerId = 0L;

	// トレーニングスロット選択中
	public int e_Mode = 0;

	public TrainingPlayerPanelList e_PlayerList = null;
	public TrainingPlayerDetail e_DataScript = null;

	public TrainingSettingPanel e_SettingScript = null;
	public StudyAbroadExpWindow e_ExpWindow = null;

	public LockButton e_LockStartButton = null;
	public Text e_StartButtonText = null;
	public Text e_ShopButtonText = null;

	public GameObject e_AbroadPlayerListObj = null;
	public GameObject e_AbroadPlayerListArrowL = null;
	public GameObject e_AbroadPlayerListArrowR = null;

	public GameObject eAbroadPlayerPrefab = null;

	/// <summary>
	/// The three canvases are looked up by name in Start. Each screen init turns on one of them and
	/// turns off the other two.
	/// </summary>
	private GameObject m_ListObj = null;
	private GameObject m_DetailObj = null;
	private GameObject m_StudyObj = null;

	/// <summary>
	/// One display component per released slot. The list index is the slot number minus one,
	/// because the server's abroad_slot values start at 1.
	/// </summary>
	private List<StudyAbroadPlayerData> m_AbroadPlayerList = new List<StudyAbroadPlayerData>();
	private int m_AbroadSlotNum = 0;

	/// <summary>
	/// The members double as indices into m_abroadIdArray and into the settings toggles. NUM is
	/// used as the array size and the loop bound.
	/// </summary>
	public enum AbroadType
	{
		TRIAL = 0,
		STANDARD,
		ELITE,
		NUM,

		INVALID = -1
	}
	
	/// <summary>
	/// Input flags. Button handlers set them, the Proc methods consume them, and every screen init
	/// clears them so stale clicks do not carry over.
	/// </summary>
	bool m_is_back = false;

	private bool m_is_start = false;
	private bool m_is_help = false;
	private bool m_is_item = false;
	private bool m_is_player_select = false;
	private bool m_is_rate;

	/// <summary>
	/// Records whether the shop was opened from the slot-status screen, so that BUYTICKETAFTER
	/// returns there instead of to the player-data screen.
	/// </summary>
	private bool m_is_open_item_shop_in_abroadstatus = false;


	enum State
	{
		INIT = 0,

		ABROADSTATUS_INIT,
		ABROADSTATUS_WAIT,
		ABROADSTATUS_BUILD,
		ABROADSTATUS_BUILD2,
		ABROADSTATUS,
		ABROADSTATUS_GET_WAIT,

		CHEAT_TOOL_CHECK,
		CHEAT_TOOL_CHECK_WAIT,

		MASTER_CHECK,

		MASTER_CHECK_WAIT,

		ABROAD_DATASEND,

		PLAYERDATA_INIT,
		PLAYERDATA,
		BUYTICKET,
		BUYTICKETAFTER,

		PLAYERLIST_INIT,
		PLAYERLIST,

		END
	};
	
	/// <summary>
	/// Starts as END, so Update does nothing until Start or OnEnable sets INIT.
	/// </summary>
	State m_state = State.END;

	/// <summary>
	/// Zero-based index of the chosen slot. It is sent to the server as m_SelectSlot + 1.
	/// </summary>
	int m_SelectSlot = 0;

	/// <summary>
	/// Selected course index, 0 to 2, matching the toggle order. It is -1 while no player is
	/// picked.
	/// </summary>
	int m_AbroadRateSelect = 0;

	int m_AbroadTicketNum = 0;
	int m_AbroadGetExp = 0;
	int m_AbroadTime = 0;
	/// <summary>
	/// Exp multiplier returned with the return-from-abroad result. It is used only in the result
	/// dialog.
	/// </summary>
	int m_AbroadExpCampaignCoefficient = 1;

	Player m_PlayerData = null;

	/// <summary>
	/// Training ids for TRIAL, STANDARD and ELITE, filled in ProcInit from training records 1 to
	/// NUM. An entry stays at its previous value when its record is not found.
	/// </summary>
	private int[] m_abroadIdArray = new int[(int)AbroadType.NUM];

	/// <summary>
	/// Text key for the next ticket-purchase dialog. When it is empty, ProcBuyAbroadTicket uses its
	/// default key, and it is cleared again after one use.
	/// </summary>
	private string m_ticketDialogMsg = string.Empty;


	/// <summary>
	/// The order must match MyCampaignType, because BuidCampaignList casts the loop index to that
	/// enum. The fourth key has no enum member, so it only feeds the telop and matches no switch
	/// case.
	/// </summary>
	private static readonly string[] m_studyabroad_campaign_list =
	{
		"CAMPAIGN_TYPE_ABROAD_TIME_REDUCTION",
		"CAMPAIGN_TYPE_ABROAD_EXP_UP",
		"CAMPAIGN_TYPE_ABROAD_TICKET_CNT_CHANGE",
		"CAMPAIGN_TYPE_ABROAD_TELOP"
	};

	private static readonly string[] m_stadyabroad_comment_list =
	{
		"MSG_STUDYABROAD_T_INFOMATION"
	};

	enum MyCampaignType
	{
		TIME_REDUCTION = 0, // 所要時間
		EXP_UP, // 経験値UP
		TICKET_CNT, // チケット枚数
	};
	
	/// <summary>
	/// Campaign values. They are reset to neutral (no reduction, multiplier 1, no ticket override)
	/// on every BuidCampaignList call before any schedule is applied.
	/// </summary>
	int m_AbroadTimeShort = 0;
	int m_AbroadExpMultiplier = 1;
	int m_AbroadCampaignTicketNum = 0;

    /// <summary>
    /// Handshake flags between the requests and the Proc wait states. Waiters need both the message
    /// flag and m_is_getabroadtraining_end to be true.
    /// </summary>
    bool m_is_message_getabroadtraining = false;
    bool m_is_message_useabroadticket = false;
    bool m_is_abroadstart_send = false;
	bool m_is_getabroadtraining_end = false;

	/// <summary>
	/// False on each OnEnable, so the first status load uses the slot data already cached in
	/// GameStateManager instead of sending a request.
	/// </summary>
	bool m_is_first_loop_end = false;
	
	private List<UserAbroad> mUserAbroadData = new List<UserAbroad>();
	/// <summary>
	/// Ticket count the user holds. It is compared against the ticket cost of the chosen course.
	/// </summary>
	private int mUserItemStock = 0;

	/// <summary>
	/// Player objects for the footballers currently in slots. MakePlayerList rebuilds this list.
	/// </summary>
	private List<Player> m_PlayerList = new List<Player>();

    OwnedFootballerData m_Result_OwnedFootballerData;

    /// <summary>
    /// m_PlayerMakeAdd counts the loads started, and m_PlayerMakeCnt counts the loads that finished
    /// with a player. Waiters hold until Cnt reaches Add.
    /// </summary>
    int m_PlayerMakeCnt = 0;
    int m_PlayerMakeAdd = 0;
    /// <summary>
    /// Players this scene created itself. clearPlayerList destroys them on exit.
    /// </summary>
    List<Player> m_addedPlayerList = new List<Player>();
    
    bool m_is_master_check = false;
	bool m_is_master_setup = false;


	private static string RELEASE_LEVEL_SLOT_NUM_KEY = "ABROAD_RELEASE_LEVEL_SLOT_NUM";
	private static string CAMPAIGN_TARGET_TRAINING_ID_KEY = "ABROAD_CAMPAIGN_TARGET_TRAINING_ID";



	//	チュートリアル
	enum TutorialSeq
	{
		INIT,
		START,
		MSG_WAIT,
		SLOT_SELECT,
		PLAYERDATA_SELECT,
		PLAYERDATA_PLAYER_SEL,
		PLAYERLIST,
		PLAYERLIST_SELECT,
		PLAYERDATA_SEL_TRIAL,
		PLAYERDATA_TRIAL_WAIT,
		PLAYERDATA_START,
		PLAYERDATA_START_WAIT,
		ABROAD_START,
		ABROAD_END,
		END
	};

	//	チュートリアル指カーソルのモード
	enum TutorialTapCursor
	{
		STUDY_ABROAD,
		SELECT_PLAYER,
		SELECT_TRIAL,
		START_STUDY_ABROAD,
		MAX
	};

	//	StudyAbroadScene固有メソッド

	void Awake()
	{
		// Registers the scene with the scene changer and starts it inactive. The screen is built
		// later, through init, Start and OnEnable.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.STUDY_ABROAD, this);
		ActivateScene(false, false);
	}

	void Start()
	{
		m_ListObj = transform.Find("CanvasPlayerList").gameObject;
		m_DetailObj = transform.Find("CanvasDetailNEW2").gameObject;
		m_StudyObj = transform.Find("CanvasSelect_New").gameObject;

		// The number of slot objects created below comes from this game constant.
		m_AbroadSlotNum = GameConstantDataManager.Get(RELEASE_LEVEL_SLOT_NUM_KEY).intValue;

		for (int i = 0; i < m_AbroadSlotNum; ++i)
		{
			GameObject slotObj = UnityEngine.Object.Instantiate<GameObject>(eAbroadPlayerPrefab);
			slotObj.transform.SetParent(e_AbroadPlayerListObj.transform, false);
			StudyAbroadPlayerData slotData = slotObj.GetComponent<StudyAbroadPlayerData>();
			m_AbroadPlayerList.Add(slotData);
			// SlotSetup receives the zero-based slot index, the same index later used in
			// m_AbroadPlayerList.
			slotData.SlotSetup(i);
		}

		bool isArrowActive = m_AbroadSlotNum > ABROAD_DATA_DISP_NUM;
		e_AbroadPlayerListArrowL.SetActive(isArrowActive);
		e_AbroadPlayerListArrowR.SetActive(isArrowActive);

		m_state = State.INIT;
	}

	void OnEnable()
	{
		// Runs on every activation. It clears the picked player and the first-loop flag and
		// restarts the state machine, so the screen always rebuilds from INIT.
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		MenuCommon.Instance.SetItemShopCloseCallback(new MenuCommon.CallbackFunc(itemShopClose));

		e_PlayerId = 0L;
		m_is_first_loop_end = false;

		m_state = State.INIT;
	}

	//	初期
	void ProcInit()
	{
		// Hides all three canvases until slot data has been fetched and built.
		m_ListObj.SetActive(false);
		m_DetailObj.SetActive(false);
		m_StudyObj.SetActive(false);

		m_AbroadRateSelect = 0;
		// When e_PlayerId is 0, this sets the course selection to -1 and writes placeholder texts.
		AbroadRateButtonUpdate();

		BuidCampaignList();

		// Training records with ids 1, 2 and 3 are mapped to the TRIAL, STANDARD and ELITE slots
		// of m_abroadIdArray.
		for (int i = 0; i < (int)AbroadType.NUM; ++i)
		{
			AbroadTrainingData abroadTrainingData = DataBase.ManagerBase<AbroadTrainingDataManager, AbroadTrainingData>.Get((i + 1));

			if (abroadTrainingData != null)
			{
				m_abroadIdArray[i] = abroadTrainingData.id;
			}
		}

		m_state = State.ABROADSTATUS_INIT;
	}
	
	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

		// Player-list taps call clickButtonEvent, which ProcPlayerList then reacts to.
		e_PlayerList.SetSelectPlayerCallback(clickButtonEvent);
		e_PlayerList.SetDeckCheckFlag(false);

		// テキスト設定
		if(e_CampaignSceneTitle != null)
		{
			string txt = "MSG_STUDYABROAD_T_TITLE";
			txt = TextDataManager.Change(txt).Fmt();
			e_CampaignSceneTitle.text = txt;
		}

		if(e_StartButtonText != null)
		{
			string txt = "MSG_STUDYABROAD_B_START";
			txt = TextDataManager.Change(txt).Fmt();
			e_StartButtonText.text = txt;
		}

		if(e_ShopButtonText != null)
		{
			string txt = "MSG_COMMON_B_SHOP";
			txt = TextDataManager.Change(txt).Fmt();
			e_ShopButtonText.text = txt;
		}

		if(e_SettingScript != null)
		{
			string txt = "MSG_STUDYABROAD_T_SETTING_HEADLINE";
			txt = TextDataManager.Change(txt);
			e_SettingScript.SetSubTitle(txt);

			txt = "MSG_STUDYABROAD_B_TRIAL";
			txt = TextDataManager.Change(txt);
			// Toggle indices 0 to 2 are the same values as m_AbroadRateSelect and the AbroadType
			// members.
			e_SettingScript.SetToggleText(0,txt);

			txt = "MSG_STUDYABROAD_B_STANDARD";
			txt = TextDataManager.Change(txt);
			e_SettingScript.SetToggleText(1,txt);

			txt = "MSG_STUDYABROAD_B_ELITE";
			txt = TextDataManager.Change(txt);
			e_SettingScript.SetToggleText(2,txt);

			txt = "MSG_STUDYABROAD_T_USETICKET";
			txt = TextDataManager.Change(txt);
			e_SettingScript.SetTextBaseTitleText(0,txt);

			txt = "MSG_STUDYABROAD_T_TIMELIMIT";
			txt = TextDataManager.Change(txt);
			e_SettingScript.SetTextBaseTitleText(1,txt);

			txt = "MSG_STUDYABROAD_T_GETEXP";
			txt = TextDataManager.Change(txt);
			e_SettingScript.SetTextBaseTitleText(2,txt);
		}

		Sound.Play(Sound.BGM.ID_001, true);

		// 留学関係トレーニングデータがロードされていなかったらロードする
		if (AbroadTrainingDataManager.Count == 0)
		{
			// Loads training data only when none is loaded. exit resets the manager, so each visit
			// loads it again.
			AbroadTrainingDataManager.Instance.Load(-1);
		}

		// Saves the current time as the last visit to this screen.
		SaveDataManager.Data.m_AbroadLastVisited = GameStateManager.GetCurrentTime().ToString();
		SaveDataManager.Save();
        //留学のチュートリアルのチェック
        SimpleTutorialManager.CheckShow(SimpleTutorialManager.Mode.StudyingAbroad, null);

	}
	
	protected override void exit()
	{
		if (AbroadTrainingDataManager.IsExistInstance)
		{
			AbroadTrainingDataManager.Instance.Reset();
		}

		MenuCommon.Instance.SetItemShopCloseCallback(null);

		// Destroys the players this scene created, so they do not outlive the scene.
		clearPlayerList();

		base.exit();
	}


	/// <summary>
	/// Removes only the players listed in m_addedPlayerList from m_PlayerList and destroys their
	/// GameObjects. Players reused from earlier lists but not created here are left alone.
	/// </summary>
	private void clearPlayerList()
	{
		if (m_addedPlayerList == null)
		{
			return;
		}
		for (int i = 0; i < m_addedPlayerList.Count; ++i)
		{
			if (m_addedPlayerList[i] == null)
			{
				continue;
			}
			m_PlayerList.Remove(m_addedPlayerList[i]);
			UnityEngine.Object.Destroy(m_addedPlayerList[i].gameObject);
			m_addedPlayerList[i] = null;
		}

		m_addedPlayerList.Clear();
	}

    void OnDestroy()
    {
    }

	/// <summary>
	/// Resets the campaign values, then looks up a schedule for each campaign key. When a schedule
	/// exists, its target_value is applied. For example, an EXP_UP schedule with target_value 2
	/// sets m_AbroadExpMultiplier to 2. A key with no schedule keeps the neutral default.
	/// </summary>
	private void BuidCampaignList()
	{
		m_AbroadTimeShort = 0;
		m_AbroadExpMultiplier = 1;
		m_AbroadCampaignTicketNum = 0;

		if (e_CampaignTelopScroll != null)
		{
			e_CampaignTelopScroll.AllClear();
			e_CampaignTelopScroll.AddType(m_studyabroad_campaign_list);

			// Only the first comment key is added to the telop.
			string comment = m_stadyabroad_comment_list[0];
			comment = TextDataManager.Change(comment);
			e_CampaignTelopScroll.AddString(comment);

			e_CampaignTelopScroll.startTelop(0);
		}

		for (int i = 0; i < m_studyabroad_campaign_list.Length; ++i)
		{
			int scheduleId = GameConstantDataManager.Get(m_studyabroad_campaign_list[i]).intValue;
			CampaignSchedulesData schedule = CampaignSchedulesDataManager.GetSchduleData(scheduleId);
			if (schedule == null)
			{
				continue;
			}

			switch ((MyCampaignType)i)
			{
				case MyCampaignType.TIME_REDUCTION:
					m_AbroadTimeShort = schedule.target_value;
					break;

				case MyCampaignType.EXP_UP:
					m_AbroadExpMultiplier = schedule.target_value;
					break;

				case MyCampaignType.TICKET_CNT:
					m_AbroadCampaignTicketNum = schedule.target_value;
					break;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds m_PlayerList from mUserAbroadData. A Player already in the list with the same owned
	/// id is reused, and any other player is loaded by a coroutine. For example, with three
	/// occupied slots where two are already loaded, m_PlayerMakeAdd becomes 1, and the wait ends
	/// once the callback raises m_PlayerMakeCnt to 1.
	/// </summary>
	void MakePlayerList()
	{
		TeamManager teamMana = TeamManager.mInstance;
		UserData myUser = GameStateManager.mUserData.mValue;

		// Working copy. Matched players are removed from it so that one Player object is never
		// attached to two entries.
		List<Player> retPlayerList = new List<Player>(m_PlayerList);
		
		m_PlayerList.Clear();
		
		m_PlayerMakeCnt = 0;
		m_PlayerMakeAdd = 0;

		foreach (UserAbroad chk in mUserAbroadData)
		{
            bool found = false;
			if (chk != null)
			{
				Player player = null;
				for (int i = 0; i < retPlayerList.Count; ++i)
				{
					player = retPlayerList[i];
					if (chk.user_footballer_id == player.m_OwnedFootballerID)
					{
						found = true;
						m_PlayerList.Add(player);
						retPlayerList.Remove(player);
						break;
					}
					
				}

				if (found)
				{
					continue;
				}

				OwnedFootballerData data = null;
				bool b = false;
				foreach (OwnedFootballerData ofData in GameStateManager.mOwnedFootballerData.mValue.Values)
				{
					if(chk.user_footballer_id == ofData.id)
					{
						data = ofData;
						b = true;
						break; 
					}
				}

				// A slot whose footballer is missing from the owned data is skipped and not
				// counted in m_PlayerMakeAdd.
				if (!b) continue;

				++m_PlayerMakeAdd;

				// The load callback also records the player in m_addedPlayerList, so exit can
				// destroy it.
				StartCoroutine(teamMana.LoadPlayer(myUser, data, (_data) =>
					{
						if (_data != null)
						{
							m_PlayerList.Add(_data);
							m_addedPlayerList.Add(_data);
							++m_PlayerMakeCnt;
						}
				}));
			}
		}
		
		// Set right after the loads start. The waiters therefore also compare m_PlayerMakeCnt with
		// m_PlayerMakeAdd before going on.
		m_is_getabroadtraining_end = true;
		
	}

    /// <summary>
    /// Fills the slot data and ticket stock from GameStateManager's cached values without a
    /// request. No callback will run, so the message flag is set here directly.
    /// </summary>
    void SetAbroadTrainingMessage()
    {
		mUserAbroadData.Clear();
		mUserItemStock = 0;

		if (GameStateManager.mUserAbroads != null)
		{
			foreach(UserAbroad chk in GameStateManager.mUserAbroads)
			{
				mUserAbroadData.Add(chk);
			}
		}
		mUserItemStock = GameStateManager.mUserItemStock;

        m_is_getabroadtraining_end = false;
		MakePlayerList();
        m_is_message_getabroadtraining = true;
    }
	
	void SendMessageGetAbroadTraining()
	{
		// The send sets m_is_message_getabroadtraining to true at once. The callback then gates
		// the wait through MakePlayerList setting m_is_getabroadtraining_end.
		new MessageGetAbroadTraining(new MessageBase.EventDelegate(CallbackMessageGetAbroadTraining), null).Send();
        m_is_message_getabroadtraining = true;
        m_is_getabroadtraining_end = false;
	}

	private bool CallbackMessageGetAbroadTraining(MessageBase message)
	{
		MessageGetAbroadTraining msg = (MessageGetAbroadTraining)message;
		
		// On success the slot list is replaced, and the stock is the sum of cnt over all returned
		// item stacks. For example, stacks of 3 and 2 give 5.
		if (msg.isSuccess)
		{
			mUserAbroadData.Clear();
			mUserItemStock = 0;

			if (msg.mUserAbroads != null)
			{
				foreach (UserAbroad chk in msg.mUserAbroads)
				{
					mUserAbroadData.Add(chk);
				}
			}

			if (msg.mUserItemStacks != null)
			{
				foreach (UserItemStack chk in msg.mUserItemStacks)
				{
					mUserItemStock += chk.cnt;
				}
			}

			MakePlayerList();

			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Clears the flag that ProcAbroadDataSend waits on. It sends the training and campaign master
	/// versions and the abroad campaign schedule ids. The callback handles ABROAD_MASTER_NOT_MATCH
	/// by moving to MASTER_CHECK.
	/// </summary>
	void SendMessageUseAbroadTicket(int _userFootballerId, int _slotNo, int _trainingId)
	{
	    m_is_message_useabroadticket = false;

        List<MasterVersion> masterVersionList = new List<MasterVersion>();

        // マスターバージョンを格納
        // 留学関係
        masterVersionList.Add(new MasterVersion(AbroadTrainingDataManager.Instance.DatabaseName,
										AbroadTrainingDataManager.GetMasterVersion()));
        // キャンペーン関係
        masterVersionList.Add(new MasterVersion(CampaignSchedulesDataManager.Instance.DatabaseName,
										CampaignSchedulesDataManager.GetMasterVersion()));

        new MessageUseAbroadTicket(new MessageBase.EventDelegate(CallbackMessageUseAbroadTicket), _userFootballerId, _slotNo, _trainingId, masterVersionList, CampaignSchedulesDataManager.GetAbroadCampaignScheduleIDs()).Send();
	}

	private bool CallbackMessageUseAbroadTicket(MessageBase message)
	{
		MessageUseAbroadTicket msg = (MessageUseAbroadTicket)message;
		
		if (msg.isSuccess)
		{
			mUserAbroadData.Clear();
			mUserItemStock = 0;

			if (msg.mUserAbroads != null)
			{
				foreach (UserAbroad chk in msg.mUserAbroads)
				{
					mUserAbroadData.Add(chk);
				}
			}

			if (SaveDataManager.Data.m_AbroadEndList == null)
			{
				SaveDataManager.Data.m_AbroadEndList = new List<DateTime>();
			}

			// The end-time list is rebuilt from scratch from the new slot data. Entries with a
			// null or unparsable time are left out, and each parsed time is converted with the
			// JAPAN time-zone setting.
			SaveDataManager.Data.m_AbroadEndList.Clear();

			foreach ( UserAbroad item in mUserAbroadData )
			{
				string timeStr = item.abroad_end_time;
				if ( timeStr == null )
				{
					continue;
				}

				DateTime tmpTime;
				if ( DateTime.TryParse( timeStr, out tmpTime ) )
				{
					SaveDataManager.Data.m_AbroadEndList.Add( GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeSoneTypeDefine.JAPAN, tmpTime ) );
				}
			}

			if (msg.mUserItemStacks != null)
			{
				foreach (UserItemStack chk in msg.mUserItemStacks)
				{
					mUserItemStock += chk.cnt;
				}
			}

			// Applies the server's footballer data and reloads the team parameters before the
			// player list is rebuilt.
			GameStateManager.OverwriteOwnedFootballerData(msg.mUserFootballer);
			TeamManager.mInstance.ReloadPlayerTeamParameter();

            m_is_getabroadtraining_end = false;
            MakePlayerList();
			m_is_message_useabroadticket = true;

			return true;
		}
		else
		{
			string errorMsg = string.Empty;

			// Ticket shortage goes to the purchase dialog with its own text. A master mismatch
			// goes to the version check. Max level, on-trade and already-abroad errors return to
			// the player-data screen, the last one after an OK dialog. The remaining codes leave
			// the state unchanged and return false.
			switch (msg.status_code)
			{
				//存在しないユーザーフットボーラーIDが指定された
				case StatusCode.USER_FOOTBALLER_NOT_FOUND:
				//キャンペーンの期限が過ぎている
				case StatusCode.CAMPAIGN_EXPIRED:
					break;
					
					
				//有効上限レベル超過により強化を中断
				case StatusCode.TRAINING_FOOTBALLER_MAX_LEVEL:
					m_state = State.PLAYERDATA;
					break;
				//取引待ち中のフットボーラー
				case StatusCode.CANNOT_ABROAD_ON_TRADE:
					m_state = State.PLAYERDATA;
					break;
				//チケットが不足
				case StatusCode.NOT_ENOUGH_ABROAD_TICKET:

					m_ticketDialogMsg = "MSG_MATCH_BEFORE_D_USE_ITEM_CHECK2";
					m_state = State.BUYTICKET;
					return true;

				//留学中のフットボーラー
				case StatusCode.CANNOT_ABROAD_ON_ABROAD:
					errorMsg = TextDataManager.Change("MSG_ERROR_121");
					break;
					
				case StatusCode.ABROAD_MASTER_NOT_MATCH:
					m_state = State.MASTER_CHECK;
					return true;


				//デッキ設定中のフットボーラーが使われた場合
				case StatusCode.CANNOT_ABROAD_ON_DECK:
					break;
			}
			if (!string.IsNullOrEmpty(errorMsg))
			{
				Dialog.Callback callbackFunc = delegate(Dialog dialog, int result)
				{
					m_state = State.PLAYERDATA;
				};
				DialogManager.mInstance.CallAppliDialogBase(errorMsg, BaseDialog.ButtonType.Ok, callbackFunc);
				return true;
			}
		}
		return false;
	}

    void SendMessageGetAbroadFootballer(int _slotNo)
    {
	    new MessageGetAbroadFootballer(new MessageBase.EventDelegate(CallbackMessageGetAbroadFootballer), _slotNo).Send();
	}

	/// <summary>
	/// On success it keeps the result footballer and the exp coefficient, replaces the slot data
	/// and stock, and rebuilds the players. It then opens the result dialog, whose close path moves
	/// the state on to ABROADSTATUS_BUILD.
	/// </summary>
	private bool CallbackMessageGetAbroadFootballer(MessageBase message)
	{
		MessageGetAbroadFootballer msg = (MessageGetAbroadFootballer)message;
		
		if (msg.isSuccess)
		{
			m_Result_OwnedFootballerData = msg.mUserFootballer;
			mUserAbroadData.Clear();
			mUserItemStock = 0;

			m_AbroadExpCampaignCoefficient = msg.mFootballerExpCampaignCoefficient;

			if (msg.mUserAbroads != null)
			{
				foreach (UserAbroad chk in msg.mUserAbroads)
				{
					mUserAbroadData.Add(chk);
				}
			}

			if (msg.mUserItemStacks != null)
			{
				foreach (UserItemStack chk in msg.mUserItemStacks)
				{
					mUserItemStock += chk.cnt;
				}
			}

            m_is_getabroadtraining_end = false;
            MakePlayerList();

			dispAbroadResultDialog();
            
			m_state = State.ABROADSTATUS;
			
			return true;
		}
		
		return false;
	}

	private void SendMessageMasterCheck()
	{
		// Both flags are cleared before sending, so ProcMasterVersionCheck waits until this
		// request's callback sets them.
		m_is_master_check = false;
		m_is_master_setup = false;

		new MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[7], false).Send();
	}

	private bool CallbackMessageMasterCheck(NetworkMessage message)
	{
		bool ret = false;

		if (message == null)
		{
			return ret;
		}

		MessageGetVersions chkMsg = message as MessageGetVersions;

		if (chkMsg != null && chkMsg.isSuccess == true)
		{
			m_is_master_check = true;

			if (chkMsg.mVersionsList != null)
			{
				// Re-sets up every master from the returned versions. m_is_master_setup tells the
				// wait state whether to poll for setup success.
				GameTotalDataManager.mInstance.SetupAll(chkMsg.mVersionsList, true, null);
				m_is_master_setup = true;
			}
			else
			{
				m_is_master_setup = false;
			}

			ret = true;
		}

		return ret;
	}

	//	ボタンの処理
	public void clickButtonEvent(Player _player)
	{
		m_PlayerData = _player;
		e_PlayerId = m_PlayerData.m_OwnedFootballerID;
		m_is_player_select = true;
	}
	
	public void ClickBackButton()
	{
		m_is_back = true;
	}

	public void ClickStartButton()
	{
		m_is_start = true;
		Sound.PlayDecideSE();
	}

	public void ClickHelpButton()
	{
		m_is_help = true;
	}
	
	public void ClickItemButton()
	{
		// Stops a second shop from opening while one is already open. The shop's close callback
		// clears the guard.
		if(m_is_item)
		{
			return;
		}
		
		m_is_item = true;
		
		ItemManager.mInstance.ItemShop (ItemShopDialog.DrawType.ITEM, ABROAD_PASS_ID, (isItemGet) => {
			// Closing the shop moves the state to BUYTICKETAFTER, which refreshes the stock.
			itemShopClose();

			m_is_item = false;
		});
	}
	
	public void Update()
	{
		// Runs one Proc step per frame. ABROADSTATUS_GET_WAIT and CHEAT_TOOL_CHECK_WAIT do nothing
		// here, and only callbacks move them on.
		switch(m_state)
		{
			case State.INIT			:ProcInit();		break;
			
			case State.ABROADSTATUS_INIT	:ProcAbroadStatusInit();		break;
			case State.ABROADSTATUS_WAIT	:ProcAbroadStatusWait();		break;
			case State.ABROADSTATUS_BUILD	:ProcAbroadStatusBuild();		break;
			case State.ABROADSTATUS_BUILD2	:ProcAbroadStatusBuild2();		break;
			case State.ABROADSTATUS			:ProcAbroadStatus();			break;
			case State.ABROADSTATUS_GET_WAIT:break;

			case State.CHEAT_TOOL_CHECK		:ProcCheatToolCheck();			break;
			case State.CHEAT_TOOL_CHECK_WAIT:break;

			case State.MASTER_CHECK:
			// Both check states share one handler, which tells them apart by m_state.
			case State.MASTER_CHECK_WAIT	:ProcMasterVersionCheck();			break;

			case State.ABROAD_DATASEND		:ProcAbroadDataSend();			break;

			case State.PLAYERDATA_INIT		:ProcPlayerDataInit();			break;
			case State.PLAYERDATA			:ProcPlayerData();				break;
			case State.BUYTICKET			:ProcBuyAbroadTicket();			break;
			case State.BUYTICKETAFTER		:ProcBuyAbroadTicketAfter();	break;
			
			case State.PLAYERLIST_INIT		:ProcPlayerListInit();			break;
			case State.PLAYERLIST			:ProcPlayerList();				break;
		}
		BackButtonManager.Instance.BackButtonProc( gameObject );
	}

	//	留学の各スロット状態の表示の初期化&取得
	void ProcAbroadStatusInit()
	{
        m_is_message_getabroadtraining = false;
        m_is_getabroadtraining_end = false;

        m_PlayerMakeCnt = m_PlayerMakeAdd = 0;

        // The first pass after OnEnable uses cached data, and later passes request fresh slot
        // data.
        if(!m_is_first_loop_end)
        {
            m_is_first_loop_end = true;
            SetAbroadTrainingMessage();
        }
		else
		{
		    SendMessageGetAbroadTraining();
		}
		
		m_StudyObj.SetActive(false);
		
		// Clears every slot display before the new data arrives.
		AbroadPlayerDataClear();
		
		m_state = State.ABROADSTATUS_WAIT;
	}
	
	//	留学の各スロット状態の表示の取得終了待ち
	void ProcAbroadStatusWait()
	{
        if (!m_is_message_getabroadtraining)
        {
            return;
        }

        if (m_is_getabroadtraining_end == false)
        {
            return;
        }

        if (m_PlayerMakeCnt < m_PlayerMakeAdd)
        {
            return;
        }

        m_state = State.ABROADSTATUS_BUILD;
    }
	
	void ProcAbroadStatusBuild()
	{
		// The loading circle is turned on in this frame and turned off at the end of
		// ABROADSTATUS_BUILD2 on the next frame.
		GameStateManager.GetInstance().SetLoadingCircle(true, true);

		m_state = State.ABROADSTATUS_BUILD2;
	}

	void ProcAbroadStatusBuild2()
	{
		m_ListObj.SetActive(false);
		m_DetailObj.SetActive(false);
		m_StudyObj.SetActive(true);
		
		// シーンコールバックを登録
		MenuCommon.Instance.SetOnButtonClickReturnCallback( new MenuCommon.CallbackFunc( MenuCommon.Instance.DefaultOnButtonClickReturn));
		
		// For each slot index i, it finds the entry whose abroad_slot equals i + 1. A slot with no
		// entry is reset to empty.
		for (int i = 0; i < m_AbroadPlayerList.Count; ++i)
		{
			UserAbroad chk = null;
			foreach (UserAbroad item in mUserAbroadData)
			{
				if ((i + 1) == item.abroad_slot)
				{
					chk = item;
					break;
				}
			}

			if (chk == null)
			{
				StudyAbroadPlayerData obj = m_AbroadPlayerList[i];
				obj.PlayerDataReset();
				
				obj.SlotSetup(i);

				continue;
			}

            int slotOfs = chk.abroad_slot - 1;
			int playerId = chk.user_footballer_id;
			int abroadID = chk.abroad_training_id;

			Player tmpPlayerData = null;
			foreach (Player item in m_PlayerList)
			{
				if (playerId == item.m_OwnedFootballerID)
				{
					tmpPlayerData = item;
					break;
				}
			}

			DateTime endTime;
			// When the time does not parse, endTime keeps the DateTime default.
			DateTime.TryParse(chk.abroad_end_time, out endTime);

			string abroadName = string.Empty;

			// The display name comes from finding the slot's training id in m_abroadIdArray. It
			// stays empty when the id is not found.
			for (int abroadNum = 0; abroadNum < (int)AbroadType.NUM; ++abroadNum)
			{
				if (m_abroadIdArray[abroadNum] == abroadID)
				{
					abroadName = abroadTypeToString((AbroadType)abroadNum);
				}
			}

			if (slotOfs >= 0 && slotOfs < m_AbroadSlotNum)
			{
				StudyAbroadPlayerData obj = m_AbroadPlayerList[slotOfs];
				if (obj != null && tmpPlayerData != null)
				{
					// The cast maps training id 1, 2 or 3 to TRIAL, STANDARD or ELITE. A slot is
					// filled only when its Player has finished loading.
					obj.PlayerDataInit(tmpPlayerData, endTime, (AbroadType)(abroadID-1), abroadName);
				}
			}
		}

		m_is_back = false;
		m_is_start = false;
		m_is_help = false;
		m_is_item = false;
		m_is_rate = false;

		GameStateManager.GetInstance().SetLoadingCircle(false, true);

		m_state = State.ABROADSTATUS;
	}
	
	//	留学の各スロット状態の表示
	void ProcAbroadStatus()
	{
		// The first slot with a pressed button wins. The settings button opens the player-data
		// screen with no player picked. The result button requests the return with the 1-based
		// slot number.
		for (int i = 0; i < m_AbroadPlayerList.Count; ++i)
		{
			StudyAbroadPlayerData obj = m_AbroadPlayerList[i];
			if (obj.GetSettingButton())
			{
				m_SelectSlot = i;
				e_PlayerId = 0;
				m_state = State.PLAYERDATA_INIT;
				break;
			}
			else if (obj.GetResultButton())
			{
				m_SelectSlot = i;
				SendMessageGetAbroadFootballer(m_SelectSlot + 1);
				ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
				m_state = State.ABROADSTATUS_GET_WAIT;
				break;
			}
		}
		
		// Slot buttons are disabled when moving to another screen. They stay active while the
		// return request is in progress.
		if (m_state != State.ABROADSTATUS && m_state != State.ABROADSTATUS_GET_WAIT)
		{
			for (int i = 0; i < m_AbroadPlayerList.Count; ++i)
			{
				StudyAbroadPlayerData obj = m_AbroadPlayerList[i];
				obj.SetDisable();
			}
		}
	}

	/// <summary>
	/// Shows the return results for m_SelectSlot. The exp shown is footballer_exp times the
	/// coefficient, for example 300 × 2 = 600, and the rate panel is highlighted only when the
	/// coefficient is above 1.
	/// </summary>
	private void dispAbroadResultDialog()
	{
		Player playerdata = null;
		int afterLv = 0;
		int afterExp = 0;
		int afterLvExp = 0;

		StudyAbroadPlayerData obj = m_AbroadPlayerList[m_SelectSlot];

		playerdata = obj.GetPlayerParams();
		afterLv = m_Result_OwnedFootballerData.level;
		afterExp = (int)m_Result_OwnedFootballerData.experience;
		afterLvExp = m_Result_OwnedFootballerData.level_experience;

		string titleText = TextDataManager.Change("MSG_PERSONALTRAINING_T_RESULT");
		string infoText = TextDataManager.Change("MSG_STUDYABROAD_T_CAMEBACK").Fmt();

		// The training record is found through the slot's AbroadType index into m_abroadIdArray.
		AbroadTrainingData trainingdata = DataBase.ManagerBase<AbroadTrainingDataManager, AbroadTrainingData>.Get(m_abroadIdArray[(int)obj.AbroadType]);

		int expValue = trainingdata.footballer_exp * m_AbroadExpCampaignCoefficient;
		bool ex = m_AbroadExpCampaignCoefficient > 1;

		List<TrainingResultCommonWindow.PanelParam> paramInfo = new List<TrainingResultCommonWindow.PanelParam>();
		paramInfo.Add(new TrainingResultCommonWindow.PanelParam(TextDataManager.Change("MSG_STUDYABROAD_T_COURSE"), TextDataManager.Change("MSG_STUDYABROAD_T_COURSENAME").Fmt(abroadTypeToString(obj.AbroadType)), TrainingResultCommonWindow.PanelInfoType.NORMAL, false));
		paramInfo.Add(new TrainingResultCommonWindow.PanelParam(TextDataManager.Change("MSG_STUDYABROAD_T_RATE"), TextDataManager.Change("MSG_STUDYABROAD_T_RATENUM").Fmt(m_AbroadExpCampaignCoefficient), TrainingResultCommonWindow.PanelInfoType.NORMAL, ex));
		paramInfo.Add(new TrainingResultCommonWindow.PanelParam(TextDataManager.Change("MSG_COMMON_T_GETEXP"), TextDataManager.Change("MSG_COMMON_T_GETEXP_NUM").Fmt(expValue), TrainingResultCommonWindow.PanelInfoType.NORMAL, false));

		DialogManager.mInstance.CallTrainingResultDialog(titleText, infoText, paramInfo,
		delegate(Dialog dialog, int result)
		{
			string msg = "MSG_STUDYABROAD_T_LEVELUP";
			msg = TextDataManager.Change(msg);
			
			LevelUpReportList reportList = new LevelUpReportList();
			
			var ofdatalist = GameStateManager.mOwnedFootballerData.mValue;
			// The "before" values come from the owned data still held in GameStateManager. The
			// result is written over it only later, in the report callback, so the report shows
			// the real change.
			foreach (OwnedFootballerData ofdata in ofdatalist.Values)
			{
				if (playerdata.m_OwnedFootballerID == ofdata.id)
				{
					LevelUpReportData reportData = LevelUpReportData.CreateFootballerLevelUp(msg, ofdata.footballer_id, ofdata.commonData.name,ofdata.level, afterLv, (int)ofdata.experience, afterExp, ofdata.level_experience, afterLvExp, ofdata.limit_break);
					reportList.Add(reportData);
					break;
				}
			}
			
			reportList.SetTitle(TextDataManager.Change("MSG_STUDYABROAD_T_RESULT_TITLE"));
			reportList.StartReport(() =>
			{
				// 留学のスロットを空き状態にする
				clearAbroadStudySlot(m_SelectSlot);
				
				GameStateManager.OverwriteOwnedFootballerData(m_Result_OwnedFootballerData);
				TeamManager.mInstance.ReloadPlayerTeamParameter();
				m_state = State.ABROADSTATUS_BUILD;
			
			});
			
		});

		// Clears clicks made while the dialog was opening.
		m_is_back = false;
		m_is_start = false;
		m_is_help = false;
		m_is_item = false;
		m_is_rate = false;
	}

	void clearAbroadStudySlot(int slot_ofs)
	{
		StudyAbroadPlayerData obj = m_AbroadPlayerList[slot_ofs];
		obj.PlayerDataReset();
	}

	// チートツールの監視
	void ProcCheatToolCheck()
	{
		//	(複数回処理をスルーしないように)反応したら待ちに入る
		if (CheatToolChecker.GetInstance().FraudActIfBackToTitle())
		{
			m_state = State.CHEAT_TOOL_CHECK_WAIT;
			m_is_start = false;
		}
		else
		{
			m_state = State.ABROAD_DATASEND;
		}
	}

	private void ProcMasterVersionCheck()
	{
		// The first frame sends the version request. Later frames wait for the callback.
		if (m_state == State.MASTER_CHECK)
		{
			SendMessageMasterCheck();
			m_state = State.MASTER_CHECK_WAIT;
		}
		else if (m_is_master_check == true)
		{
			// When no versions came back, the guard is cleared and the ticket request is sent
			// again.
			if (m_is_master_setup == false)
			{
				m_is_abroadstart_send = false;
				m_state = State.ABROAD_DATASEND;
				return;
			}

			if (GameTotalDataManager.mInstance.IsSetupSuccess())
			{
				m_is_master_setup = false;
				
				// When the asset master was downloaded, the dialog leads back to the title.
				// Otherwise the dialog restarts from INIT so the new masters are read again. In
				// both cases the state is END while the dialog is open, so Update is idle.
				if (GameTotalDataManager.mInstance.mIsDlAstMaster)
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
					{
						if (result == 0)
						{
							GameStateManager.GotoTitle();
						}
					});
					m_state = State.END;
					return ;
				}

				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_MASTER_CHECK_ABROAD"), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
				{
					if (result == 0)
					{
						m_state = State.INIT;
					}
				});
				m_state = State.END;
				return ;
			}
		}
	}

	void ProcAbroadDataSend()
	{
		// The guard makes the request go out only once, even though this method runs every frame
		// while it waits.
		if (!m_is_abroadstart_send)
		{
			int userFootballerId = (int)m_PlayerData.m_OwnedFootballerID;
			int slotNo = m_SelectSlot + 1;
			// m_AbroadRateSelect picks the training id, with 0 to 2 for TRIAL to ELITE.
			int trainingId = m_abroadIdArray[(int)m_AbroadRateSelect];

			SendMessageUseAbroadTicket(userFootballerId, slotNo, trainingId);
			
			m_is_abroadstart_send = true;
		}
		

		// Waits for the success callback, the player-list rebuild and every player load before
		// rebuilding the slots.
		if (!m_is_message_useabroadticket)
		{
			return ;
		}

		if (m_is_getabroadtraining_end == false)
		{
			return ;
		}

		if (m_PlayerMakeCnt < m_PlayerMakeAdd)
		{
			return ;
		}

		m_state = State.ABROADSTATUS_BUILD;
		e_PlayerId = 0;
	}
	
	void ProcPlayerDataInit()
	{
		m_ListObj.SetActive(false);
		m_DetailObj.SetActive(true);
		m_StudyObj.SetActive(false);
		
		// シーンコールバックを登録
		MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(ClickBackButton));
		
		m_AbroadTicketNum = 0;
		m_AbroadGetExp = 0;
		m_AbroadTime = 0;
		
		// When a player is picked, the course is reset to TRIAL and the texts are recomputed.
		// Without a player, the start button is locked.
		if (e_PlayerId > 0)
		{
			e_DataScript.SetPlayerParams(m_PlayerData);
			m_AbroadRateSelect = 0;
			e_SettingScript.SwitchToggleButton(true);
			e_SettingScript.UpdateToggleStatus(m_AbroadRateSelect);
			AbroadDataTextUpdate();

			LockStartButton(false);
		}
		else
		{
			e_DataScript.SetNoPlayer();
			LockStartButton(true);
		}

		// Without a player this sets the selection to -1. With a player it matches the selection
		// to the toggle.
		AbroadRateButtonUpdate();

		m_is_back = false;
		m_is_start = false;
		m_is_help = false;
		m_is_item = false;
		m_is_rate = false;

		ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
		
		m_state = State.PLAYERDATA;
	}
	
	void ProcPlayerData()
	{

		// A toggle change sets the flag. It is handled lower in the else-if chain only when no
		// higher-priority input came in this frame.
		int isRate = e_SettingScript.GetSelectToggle();
		if(isRate != m_AbroadRateSelect)
		{
			m_is_rate = true;
		}

		if (m_is_start)
		{
			// 留学訓練開始
			if (e_PlayerId > 0)
			{
				// When the chosen course costs more tickets than the user holds, the purchase
				// dialog opens. Otherwise a confirmation dialog shows the time, the stock and the
				// stock after use. For example, a stock of 5 and a cost of 2 show 5 and 3.
				if (m_AbroadTicketNum > mUserItemStock)
				{
					m_state = State.BUYTICKET;
				}
				else
				{
					string msg = string.Empty;

					int calTicketNum = mUserItemStock - m_AbroadTicketNum;
					TimeSpan remainT = TimeSpan.FromMinutes(m_AbroadTime);
					string min = RemainingTime.GetString(RemainingTime.RemainingType.ALWAYS, remainT, null, null, null);

					switch (m_AbroadRateSelect)
					{
						case 0:
							msg = TextDataManager.Change("MSG_STUDYABROAD_D_TRIAL").Fmt(min);
							break;

						case 1:
							msg = TextDataManager.Change("MSG_STUDYABROAD_D_STANDARD").Fmt(min, mUserItemStock, calTicketNum);
							break;

						case 2:
							msg = TextDataManager.Change("MSG_STUDYABROAD_D_ELITE").Fmt(min, mUserItemStock, calTicketNum);
							break;
					}

					GameObject obj = DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
					{
						// Result 1 starts the flow. It clears the send guard and begins with the
						// cheat-tool check.
						if (result == 1)
						{
							m_is_abroadstart_send = false;
							m_state = State.CHEAT_TOOL_CHECK;
							TutorialManager.GetInstance().EndButton();
						}
					});
				}
			}
			
			// Cleared in every case, so pressing start with no player picked does nothing.
			m_is_start = false;
		}
		else if (m_is_help)
		{
			m_is_help = false;
		}
		else if (e_DataScript.GetSelectButton())
		{
			// ProcPlayerListInit turns this loading circle off once the team is set up.
			GameStateManager.GetInstance().SetLoadingCircle(true, true);
			m_state = State.PLAYERLIST_INIT;
			
		}

		//	プロフィールボタンのクリック
		else if (e_DataScript.GetProfileButton())
		{
			if (e_PlayerId > 0)
			{
				Player playerdata = m_PlayerData;
				ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
			
				if (profileWindow != null)
				{
					profileWindow.gameObject.SetActive(true);

					// If the profile window hands back a player, the detail panel is refreshed
					// with that player. The window is then deleted.
					profileWindow.Init(playerdata, (Player _player) =>
						{
							if (_player != null)
							{
								e_DataScript.SetPlayerParams(_player);
							}

							ProfileWindow.DeleteProfileWindow(profileWindow);
						});
				}
			}
		}
		
		else if (m_is_rate)
		{
			AbroadRateButtonUpdate();
			m_is_rate = false;

		}
		else if (m_is_back)
		{
			// Clears the selection and goes back to the slot-status flow, which fetches the slot
			// data again.
			e_PlayerId = 0;
			m_state = State.ABROADSTATUS_INIT;
		}
		
		// The detail panel is disabled whenever this step has moved to another state.
		if (m_state != State.PLAYERDATA)
		{
			e_DataScript.SetDisable();
		}
	}
	
	void ProcBuyAbroadTicket()
	{
		string ticketName = string.Empty;
		
		ItemData data = ManagerBase<ItemDataManager, ItemData>.Get(ABROAD_PASS_ID);
		if (data != null)
		{
			ticketName = data.name;
		}
		
		string message = "MSG_STUDYABROAD_D_NOITEM";

		// A key left by the failure callback is used once and then cleared. Otherwise the default
		// no-item key is used. Either text is formatted with the ticket name.
		if (m_ticketDialogMsg != null && m_ticketDialogMsg.Length > 0)
		{
			message = m_ticketDialogMsg;
			message = TextDataManager.Change(message);
			message = message.Fmt(ticketName);
			m_ticketDialogMsg = string.Empty;
		}
		else
		{
			message = TextDataManager.Change(message);
			message = message.Fmt(ticketName);
		}
		
		DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog, int result)
		{
			if(result == 1)
			{
				// Buying closes the shop through itemShopClose, which starts BUYTICKETAFTER.
				ItemManager.mInstance.ItemShop (ItemShopDialog.DrawType.ITEM, ABROAD_PASS_ID, (isItemGet) => {
					itemShopClose();
				});
			}
		});
		
		// The dialog does not block, so the state returns to the player-data screen at once.
		m_state = State.PLAYERDATA;
	}

	void ProcBuyAbroadTicketAfter()
	{
        // itemShopClose clears the message flag, so the first frame here sends the request and
        // later frames only wait.
        if(!m_is_message_getabroadtraining)
        {
	        m_is_getabroadtraining_end = false;
            m_PlayerMakeCnt = m_PlayerMakeAdd = 0;
	        SendMessageGetAbroadTraining();
		}
        if(!m_is_message_getabroadtraining)
        {
            return;
        }
		
		if (m_is_getabroadtraining_end == false)
		{
			return;
		}

        if (m_PlayerMakeCnt < m_PlayerMakeAdd)
        {
            return;
        }

		// The text is recomputed with the refreshed stock before returning to the screen the shop
		// was opened from.
		AbroadDataTextUpdate();

		if (m_is_open_item_shop_in_abroadstatus)
		{
			m_state = State.ABROADSTATUS;
		}
		else
		{
			m_state = State.PLAYERDATA;
		}
	}

	void ProcPlayerListInit()
	{
		// Waits frame by frame until the team is set up.
		if (TeamManager.mInstance.mPlayerTeam.TeamSetUp == false)
		{
			return;	
		}
		
		m_ListObj.SetActive(true);
		m_DetailObj.SetActive(false);
		m_StudyObj.SetActive(false);

		MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc (ClickBackButton));

		m_is_back = false;
		m_is_player_select = false;

		e_PlayerList.DispInit();

		// ここでローディングメッセージをオフにする。
		GameStateManager.GetInstance().SetLoadingCircle(false, true);

		m_state = State.PLAYERLIST;
	}
	
	void ProcPlayerList()
	{
		// A selection moves on only with a valid id. Going back leaves e_PlayerId as it was, so
		// the earlier pick is kept.
		if ( m_is_player_select )
		{
			if( e_PlayerId > 0 ){
				m_state = State.PLAYERDATA_INIT;
			}
		
		} else if(m_is_back){
			m_state = State.PLAYERDATA_INIT;
		}
		
		if (m_state != State.PLAYERLIST)
		{
			e_PlayerList.SetDisable();
		}
	}

	private void AbroadPlayerDataClear()
	{
		for (int i = 0; i < m_AbroadPlayerList.Count; ++i)
		{
			StudyAbroadPlayerData obj = m_AbroadPlayerList[i];
			obj.PlayerDataReset();
		}
	}

	/// <summary>
	/// Writes the stock line, clamped at 0. It then derives the cost, time and exp for the selected
	/// course from its training record and the campaign values. Any selection outside 0 to 2 shows
	/// placeholder text instead.
	/// </summary>
	private void AbroadDataTextUpdate()
	{
		string ticketText = string.Empty;

		if (e_SettingScript != null)
		{
			int stockNum = mUserItemStock;

			if (stockNum <= 0)
			{
				stockNum = 0;
			}

			ticketText = "MSG_STUDYABROAD_T_TICKETS";
			ticketText = TextDataManager.Change(ticketText).Fmt(stockNum);
			e_SettingScript.SetTextBaseNumText(3, ticketText);
		}

		if (0 <= m_AbroadRateSelect && m_AbroadRateSelect < 3)
		{
			AbroadTrainingData trainingData = AbroadTrainingDataManager.Get( m_abroadIdArray[(int)m_AbroadRateSelect] );
			m_AbroadTicketNum = trainingData.ticket_cnt;
			m_AbroadGetExp = trainingData.footballer_exp;
			m_AbroadTime = trainingData.time;

			bool flagCampaignNum = false;
			bool flagCampaignTime = false;
			bool flagCampaignExp = false;
			bool flagCheckNum = false;

			// For example, a time of 120 minutes with a 30-minute reduction becomes 90. The result
			// is clamped so it never goes below 0.
			if (m_AbroadTimeShort > 0)
			{
				m_AbroadTime -= m_AbroadTimeShort;
				flagCampaignTime = true;
			}
			if (m_AbroadTime <= 0)
			{
				m_AbroadTime = 0;
			}
			
			// The multiplier is applied only when it is above 1. For example, 500 exp × 2 gives
			// 1000.
			if (m_AbroadExpMultiplier > 1)
			{
				m_AbroadGetExp = m_AbroadGetExp * m_AbroadExpMultiplier;
				flagCampaignExp = true;
			}

			// The campaign ticket count replaces the record's count only for the training id named
			// by the target constant.
			if (m_AbroadCampaignTicketNum > 0)
			{
				int targetTrainingID = GameConstantDataManager.Get(CAMPAIGN_TARGET_TRAINING_ID_KEY).intValue;

				if (trainingData.id == targetTrainingID)
				{
					m_AbroadTicketNum = m_AbroadCampaignTicketNum;
					flagCampaignNum = true;
				}
			}
			
			ticketText = "MSG_STUDYABROAD_T_NEEDUSETICKET_NUM";
			ticketText = TextDataManager.Change(ticketText);
			ticketText = ticketText.Fmt(m_AbroadTicketNum);

			// One color tag wraps the cost when the stock covers it and another when it does not.
			// The shortfall also sets flagCheckNum for the exp window.
			if (m_AbroadTicketNum <= mUserItemStock)
			{
				ticketText = "<color=#ffffffff>" + ticketText + "</color>";
			}
			else
			{
				ticketText = "<color=#ff0000ff>" + ticketText + "</color>";
				
				flagCheckNum = true;
			}
			e_SettingScript.SetTextBaseNumText(0, ticketText);

			if (m_AbroadTime > 0)
			{
				TimeSpan remainT = TimeSpan.FromMinutes(m_AbroadTime);
				ticketText = RemainingTime.GetString(RemainingTime.RemainingType.ALWAYS, remainT, null, null, null);
			}
			e_SettingScript.SetTextBaseNumText(1, ticketText);

			ticketText = "MSG_COMMON_T_GETEXP_NUM";
			ticketText = TextDataManager.Change(ticketText);
			ticketText = ticketText.Fmt(m_AbroadGetExp);

			e_SettingScript.SetTextBaseNumText(2, ticketText);
			
			if (e_ExpWindow != null)
			{
				e_ExpWindow.SetParam(e_PlayerId, m_AbroadGetExp, m_AbroadTicketNum, m_AbroadTime, m_AbroadExpMultiplier, flagCheckNum, flagCampaignNum, flagCampaignTime, flagCampaignExp);
			}
		}
		else
		{
			ticketText = "MSG_COMMON_T_GAMEPOINT4";
			ticketText = TextDataManager.Change(ticketText);
			e_SettingScript.SetTextBaseNumText(0, ticketText);
			e_SettingScript.SetTextBaseNumText(1, ticketText);
			e_SettingScript.SetTextBaseNumText(2, ticketText);
			
			e_ExpWindow.ResetParam();
		}
	}

	private void AbroadRateButtonUpdate()
	{
		// With no player picked, the toggles are cleared and disabled and the selection is set to
		// -1. With a player, the texts are recomputed only when the toggle differs from the stored
		// selection.
		if (e_PlayerId == 0)
		{
			e_SettingScript.UpdateToggleStatus(-1);
			e_SettingScript.SwitchToggleButton(false);
			m_AbroadRateSelect = -1;
			AbroadDataTextUpdate();
		}
		else
		{
			int sel = e_SettingScript.GetSelectToggle();
			if (sel != m_AbroadRateSelect)
			{
				m_AbroadRateSelect = sel;
				AbroadDataTextUpdate();
			}
		}
	}

	/// <summary>
	/// Returns the localized course name. Any other value, such as INVALID, gives an empty string.
	/// </summary>
	private string abroadTypeToString(AbroadType type)
	{
		switch (type)
		{
			case AbroadType.TRIAL: 
				return TextDataManager.Change("MSG_STUDYABROAD_T_TRIAL");

			case AbroadType.STANDARD:
				return TextDataManager.Change("MSG_STUDYABROAD_T_STANDARD");

			case AbroadType.ELITE:
				return TextDataManager.Change("MSG_STUDYABROAD_T_ELITE");
		}
		return string.Empty;
	}

	private void LockStartButton(bool flag)
	{
		if (e_LockStartButton != null)
		{
			if (flag == false)
			{
				e_LockStartButton.mLocked = false;
			}
			else
			{
				e_LockStartButton.mLocked = true;
			}
		}

	}

    /// <summary>
    /// Records whether the shop was opened from the slot-status screen. It clears the message flag
    /// so BUYTICKETAFTER sends a fresh request for the stock.
    /// </summary>
    void itemShopClose()
    {
		m_is_open_item_shop_in_abroadstatus = (m_state == State.ABROADSTATUS);

        m_is_message_getabroadtraining = false;
        m_state = State.BUYTICKETAFTER;
    }
}
