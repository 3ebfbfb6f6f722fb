/*
 * Runs a training menu scene where the player picks one of three cost tiers, sees the cost,
 * multipliers and rewards for that pick, and starts the training through the EntireTraining
 * singleton. Update drives a state machine. In WAIT it takes input and refreshes boost-item and
 * campaign info once per second. After a successful send it walks APIWAIT, SCENE, CUTSCENE,
 * ATARI_RESULT and RESULT by polling EntireTraining, then returns to WAIT. mSelectCostId is shared
 * by the toggle handler, the per-second refresh and the start button, and SetSelectCostId is where
 * the toggles switch and the detail panel is redrawn. On a first visit a secretary tutorial runs
 * before the training and again after the result.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 総合レーニング
/// </summary>
public class EntireTrainingScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// Six toggle slots: three selectable tiers, then their locked counterparts at the same
	/// position plus three. VIEW_NUM (3) is the number of real tiers, and id % VIEW_NUM maps a lock
	/// slot back to its tier; for example, BUTTON_2_LOCK (4) % 3 = 1 = BUTTON_2.
	/// </summary>
	enum COST_TYPE
	{
		BUTTON_1 = 0,
		BUTTON_2,
		BUTTON_3,
		BUTTON_1_LOCK,
		BUTTON_2_LOCK,
		BUTTON_3_LOCK,
		NUM,

		VIEW_NUM = BUTTON_3+1
	}
	/// <summary>
	/// Indexes passed to OnButtonClick from the UI; NUM sizes eButton.
	/// </summary>
	enum BUTTON_TYPE
	{
		HELP = 0,
		START,
		ITEM,
		NUM
	}

	/// <summary>
	/// Phases of Update. Only WAIT handles the back button and item refresh; every later phase just
	/// polls EntireTraining until it moves on.
	/// </summary>
	enum STATE
	{
		WAIT,
		APIWAIT,
		SCENE,
		CUTSCENE,
		ATARI_RESULT,
		RESULT
	}

	/// <summary>
	/// All four keys are joined into a single secretary dialog by openSecretaryStart.
	/// </summary>
	private readonly string[] TUTORIAL_MESSAGE_START_TBL = new string[] {
		"MSG_TUTORIAL_S_SECRETARY74000",
		"MSG_TUTORIAL_S_SECRETARY74001",
		"MSG_TUTORIAL_S_SECRETARY74002",
		"MSG_TUTORIAL_S_SECRETARY74003",
	};

	/// <summary>
	/// Shown one key per dialog after the tutorial training ends, stepped through by
	/// m_tutorialMessageStep.
	/// </summary>
	private readonly string[] TUTORIAL_MESSAGE_END_TBL = new string[] {
		"MSG_TUTORIAL_S_SECRETARY74004"
	};

	/// <summary>
	/// Seconds between updateItem refreshes while in WAIT.
	/// </summary>
	readonly float UPDATE_TIME = 1.0f;
	public Text eSubTitleText;

	public Button[] eButton = new Button[(int)BUTTON_TYPE.NUM];
	/// <summary>
	/// Indexed by COST_TYPE; lock slots may be unassigned, which costObjectUpdate checks before
	/// use.
	/// </summary>
	public Toggle[] eToggle = new Toggle[(int)COST_TYPE.NUM];
	public LabelToggle[] eLabelToggle = new LabelToggle[(int)COST_TYPE.NUM];


	public Text eCostText;
	public Text eCostNum;
	public Text eFootballerExpText;
	public Text eFootballerExpNum;
	public Text eSupporterText;
	public Text eSupporterNum;
	public GameObject eUnionBase;
	public Text eUnionText;
	public Text eUnionNum;
	public Text eLimitText;



	public GameObject e_ItemTextBase;
	public Text eItemText;
	public GameObject eTimeIcon;
	public RemainingTime e_RemainTime;

	public Image eTimeBg;

	public Text eRateText;
	public Text eRateAnimText;

	public Text eExpText;
	public Text e_ClubExpText;
	public Text eExpSubTitleText;	// <トレーニングの効果>
	public GameObject e_TotalCostBase;
	public GameObject e_TotalCostAnimBase;
	public Text eTotalCostNum;
	public Text eTotalCostAnimNum;

	public GameObject e_TotalRateBase;
	public GameObject e_TotalRateAnimBase;
	public Text eTotalRateNum;
	public Text eTotalRateAnimNum;

	public Text eTotalFootballerExpNum;
	public Text eTotalLvNum;
	public Text eItemButtonText;
	public Text eOldLvText;
	public GameObject e_LevelUpArrow;

	public Text eNewLvText;

	public Button eStartBtn;
	public Text eStartBtnText;
	public GameObject eStartDisable;

	public GameObject e_TapHere;

	public RectTransform eExpGuageBase;
	public RectTransform eExpUpGuage;
	public RectTransform eExpGuage;
	public Image eExpUpGuageImage;
	public Image eExpGuageImage;

	public CampaignTelopScroll eCampaignTelopScroll;
	public Image eCampaignBg;

	/// <summary>
	/// Current toggle index in COST_TYPE terms and may be a lock slot, so every lookup into tier
	/// data takes it modulo VIEW_NUM.
	/// </summary>
	int mSelectCostId = 0;

	/// <summary>
	/// Countdown for updateItem; starting at zero makes the first WAIT frame refresh at once.
	/// </summary>
	float m_subUpdateTime = 0.0f;
	/// <summary>
	/// Boost item last seen by updateItem; when it changes, the panel is redrawn so the new
	/// multiplier shows.
	/// </summary>
	int mUseItemId = 0;
	/// <summary>
	/// End time of the boost found by updateItem, read by updateTimeCount for the countdown.
	/// </summary>
	string mEndAt = string.Empty;

	// > TUTORIAL API
	int m_tutorialMessageStep = 0;
	/// <summary>
	/// True from a first visit until resultProc finishes the tutorial training; SendApiCallback
	/// also uses it to save the tutorial flag.
	/// </summary>
	bool m_tutorialEnable = false;
	STATE mState = STATE.WAIT;

	private void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ENTIRE_TRAINING, this);
		// Registers with SceneChanger first, then starts hidden until the scene is activated.
		ActivateScene(false, false);
	}

	private void Start()
	{
		// Master data for experience tickets is loaded only when the table is empty; it is needed
		// to look up boost multipliers.
		if(ExperienceTicketsDataManager.Count == 0)
		{
			ExperienceTicketsDataManager.Instance.Load(-1);
		}
		// Only the three unlocked tier labels are refreshed here; lock labels get their text in
		// costObjectUpdate.
		for(int i=(int)COST_TYPE.BUTTON_1; i<(int)COST_TYPE.VIEW_NUM; ++i)
		{
			eLabelToggle[i].UpdateView();
		}

		if(eLimitText != null){
			eLimitText.gameObject.SetActive(false);
		}
		SetSelectCostId((int)COST_TYPE.BUTTON_1);
		campaignInit();

		// > TUTORIAL API
        bool descriptionDone = SaveDataManager.Data.m_TutorialEventData.GetEventFlag("TUTORIAL_STATUS_ENTIRE_TRAINING_DESCRIPTION");
		// The saved event flag is set only after a successful training send, so leaving early
		// repeats the tutorial on the next visit.
		if(!descriptionDone){
			// 説明やる
			m_tutorialEnable = true;
			m_tutorialMessageStep = 0;

			MenuCommon.Instance.SetHeaderTutorialParts(MenuCommon.HeaderTutorialParts.FOCUS_TARINING_COST, true, false);

			openSecretaryStart();
		}

		mState = STATE.WAIT;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	override protected void init()
	{
		// Runs on each entry to the scene: reloads ticket data if empty, sets music and menu mode,
		// and fills static labels.
		base.init();
		if(ExperienceTicketsDataManager.Count == 0)
		{
			ExperienceTicketsDataManager.Instance.Load(-1);
		}

		Sound.Play(Sound.BGM.ID_001, true);

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);

		eRateText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_RATE");
		eRateAnimText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_RATE");
		eExpText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_EXPTEXT");
		e_ClubExpText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_SUPPORTERS");
		eSubTitleText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_COSTSERECT");
		eExpSubTitleText.text = TextDataManager.Change("MSG_COMMON_T_TRAININGGEFFECT");
		eItemButtonText.text = TextDataManager.Change("MSG_COMMON_B_ITEM02");
		eStartBtnText.text = TextDataManager.Change("MSG_COMMON_B_START");
		// Clearing this makes the next updateItem redraw the selection if a boost item is still
		// active.
		mUseItemId = 0;
		if(mState != STATE.WAIT){
			SetSelectCostId(mSelectCostId);
		}
		// Shows or locks each tier by the player's club level every time the scene is entered.
		costObjectUpdate();
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		switch(mState)
		{
		case STATE.WAIT:
			BackButtonManager.Instance.BackButtonProc(this.gameObject);
			updateItem();
			break;

		case STATE.APIWAIT:
			apiWaitProc();
			break;
		
		case STATE.SCENE:
			sceneProc();
			break;
		
		case STATE.CUTSCENE:
			cutSceneProc();
			break;
		
		case STATE.ATARI_RESULT:
			atariResultProc();
			break;
		
		case STATE.RESULT:
			resultProc();
			break;
		}
	}

	// > Secretary
	private void openSecretaryStart()
	{
		// Shows all start messages in one dialog; on close it restores the header controls, drops
		// the header focus and points the tutorial at the start button.
		DialogManager.mInstance.CallSecretaryDialogClear(TextDataManager.Change("MSG_TOP_S_ADVICE"),
				GameCommonManager.SecretaryMessageConcat(TUTORIAL_MESSAGE_START_TBL),
				delegate(Dialog dialog, int result)
		{
			MenuCommon.Instance.SetHeaderGaugeEnable(true);
			MenuCommon.Instance.SetBackButtonEnable(true, false);
			MenuCommon.Instance.SetEmblemButtonEnable(true, false);

			MenuCommon.Instance.SetHeaderTutorialParts(MenuCommon.HeaderTutorialParts.FOCUS_TARINING_COST, false, false);
			if(e_TapHere != null){
				e_TapHere.SetActive(true);
			}
			TutorialManager.GetInstance().SetButton(eStartBtn.gameObject, true);
			if(e_TapHere != null){
				e_TapHere.SetActive(false);
			}
		}, false);
	}

	private void openSecretaryEnd()
	{
		// Each close advances the step and reopens the dialog until the table runs out. With the
		// one entry here, step 0 shows, the step becomes 1, 1 < 1 fails, and the back button
		// cursor appears.
		DialogManager.mInstance.CallSecretaryDialogClear(TextDataManager.Change("MSG_TOP_S_ADVICE"), GameStateManager.GetAssistantMessage(TUTORIAL_MESSAGE_END_TBL[m_tutorialMessageStep]),
        delegate(Dialog dialog, int result)
        {
            m_tutorialMessageStep += 1;
            if (m_tutorialMessageStep < TUTORIAL_MESSAGE_END_TBL.Length)
            {
                openSecretaryEnd();
            }
            else
            {
				MenuCommon.Instance.SetBackButtonTapCursor(true);
            }
        }, false);
	}

	private void campaignInit()
	{
		// Clears old entries before adding the current campaign types and the info text, so
		// reopening does not duplicate them.
		eCampaignTelopScroll.AllClear();

		eCampaignTelopScroll.AddType(EntireTraining.mCampaignTypeTbl);
		
		eCampaignTelopScroll.AddString(TextDataManager.Change("MSG_TEAMTRAINING_T_INFORMATION"));


		eCampaignTelopScroll.startTelop(0);
	}

	/// <summary>
	/// アイテム更新
	/// </summary>
	private void updateItem()
	{
		// Unscaled time keeps the refresh interval independent of Time.timeScale.
		m_subUpdateTime -= Time.unscaledDeltaTime;
		if(m_subUpdateTime > 0.0f) return;

		m_subUpdateTime = UPDATE_TIME;

		bool flg = false;
		int itemId = 0;
		string endAt = string.Empty;
		// Boosts are checked in a fixed priority (footballer, then club, then guild point) and
		// only the first active one is shown.
		if(GameStateManager.mUserData.mValue.footballer_exp_item_id > 0 && GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.footballer_exp_up_time))
		{
			flg = true;
			itemId = GameStateManager.mUserData.mValue.footballer_exp_item_id;
			endAt = GameStateManager.mUserData.mValue.footballer_exp_up_time;
		}
		else if(GameStateManager.mUserData.mValue.club_exp_item_id > 0 && GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.club_exp_up_time))
		{
			flg = true;
			itemId = GameStateManager.mUserData.mValue.club_exp_item_id;
			endAt = GameStateManager.mUserData.mValue.club_exp_up_time;
		}
		else if(GameStateManager.mUserData.mValue.guild_point_item_id > 0 && GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.guild_point_up_time))
		{
			flg = true;
			itemId = GameStateManager.mUserData.mValue.guild_point_item_id;
			endAt = GameStateManager.mUserData.mValue.guild_point_up_time;
		}
		
		if(flg)
		{
			mEndAt = endAt;
			ItemData itemData = ItemDataManager.Get(itemId);
			if(itemData != null)
			{
				string text = string.Empty;
				text = "MSG_TEAMTRAINING_T_USEDITEMNAME";
				text = TextDataManager.Change(text);
				// Redraws the selection panel only when the active boost changes, not every
				// second.
				if(mUseItemId != itemId)
				{
					mUseItemId = itemId;
					SetSelectCostId(mSelectCostId);
				}

				e_ItemTextBase.SetActive(true);
				eItemText.gameObject.SetActive(true);
				eItemText.text = text;
			}

			updateTimeCount();
		}
		else
		{
			mEndAt = string.Empty;
			if(mUseItemId != 0)
			{
				mUseItemId = 0;
				SetSelectCostId(mSelectCostId);
			}

			e_ItemTextBase.SetActive(false);
			eItemText.gameObject.SetActive(false);
			e_RemainTime.gameObject.SetActive(false);
			eTimeIcon.SetActive(false);
			eTimeBg.enabled = false;
		}

		// The modulo maps a selected lock slot to its tier's cost.
		int cost = EntireTraining.GetInstance().GetCostNum(mSelectCostId % (int)COST_TYPE.VIEW_NUM);
		bool costError = false;
		bool costHalf = false;
		
		GameStateParam<UserData> user = GameStateManager.mUserData;
		CampaignSchedulesData csData;
		// costHalf only chooses the highlighted cost display; the number itself comes unchanged
		// from GetCostNum.
		if(EntireTraining.GetInstance().GetCampaignFlg(EntireTraining.CAMPAIGN.COST_HALF, out csData)){
			costHalf = true;
		}
		int level = 0;
		if(user != null){
			UserData uData = user.mValue;
			level = uData.level;
			// Players at or below the rookie level limit also get the highlighted cost when that
			// campaign is active.
			if(level <= GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue){
				if(EntireTraining.GetInstance().GetCampaignFlg(EntireTraining.CAMPAIGN.CLUB_UNDER_10_COST_0, out csData)){
					costHalf = true;
				}
			}
			// A cost above the player's training points turns the cost red; starting is not
			// blocked here.
			if(uData != null && cost > uData.training_point)
			{
				costError = true;
			}
		}

		eCostText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_NEEDPRACTICECOST");
		eCostNum.text = string.Format(TextDataManager.Change("MSG_COMMON_T_NEEDPRACTICECOST_NUM"), cost.ToString());
		if(!costError){
			eCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
		} else {
			eCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_RED;
		}
		
		// The rate starts at 1, is multiplied by the boost ticket's experience_value and then by
		// the campaign target_value, with each product truncated to int. For example, ticket 2.0
		// and campaign 3 give 6, while a ticket of 1.5 alone gives 1. Here the ticket is whichever
		// boost was found above, whereas SetSelectCostId counts only the footballer boost.
		int rate = 1;
		if(itemId > 0 && GameStateManager.IsWithinTheTime(0, string.Empty, endAt)){
			ExperienceTicketsData expTData = ExperienceTicketsDataManager.GetItemId(itemId);
			if(expTData != null){
				rate = (int)(rate * expTData.experience_value);
			}
		}
		if(EntireTraining.GetInstance().GetCampaignFlg(EntireTraining.CAMPAIGN.POINT_UP, out csData)){
			rate *= (int)csData.target_value;
		}

		string format = TextDataManager.Change("MSG_TEAMTRAINING_T_RATENUM");
		eTotalRateNum.text = string.Format(format, rate);
		eTotalRateAnimNum.text = string.Format(format, rate);

		// Any rate above 1 switches to the animated base in yellow; otherwise the plain base shows
		// in white.
		if(rate > 1){
			eTotalRateAnimNum.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
			e_TotalRateBase.SetActive(false);
			e_TotalRateAnimBase.SetActive(true);
		} else {
			eTotalRateNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
			e_TotalRateBase.SetActive(true);
			e_TotalRateAnimBase.SetActive(false);
		}

		eTotalCostNum.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_COSTNUMBER"), cost.ToString());
		eTotalCostAnimNum.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_COSTNUMBER"), cost.ToString());
		// Red on the animated base for too little points, yellow on it for a cost campaign,
		// otherwise white on the plain base; an error takes priority over the campaign.
		if(!costError){
			if(costHalf){
				eTotalCostAnimNum.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
				e_TotalCostBase.SetActive(false);
				e_TotalCostAnimBase.SetActive(true);
			} else {
				eTotalCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
				e_TotalCostBase.SetActive(true);
				e_TotalCostAnimBase.SetActive(false);
			}
		} else {
			eTotalCostAnimNum.color = GameCommonManager.TRAINING_TEXT_COLOR_RED;
			e_TotalCostBase.SetActive(false);
			e_TotalCostAnimBase.SetActive(true);
		}
	}

	/// <summary>
	/// 時間カウント更新
	/// </summary>
	private void updateTimeCount()
	{
		// Shows the timer parts, then counts down to mEndAt, or shows zero once the end time has
		// passed.
		e_RemainTime.gameObject.SetActive(true);
		eTimeIcon.SetActive(true);
		eTimeBg.enabled = true;

		string timeLimit = mEndAt;
		System.TimeSpan sTime;
		if(GameStateManager.IsWithinTheTime(0, string.Empty, timeLimit, out sTime)){
			e_RemainTime.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.MINUTE_3);
			e_RemainTime.SetTimer(sTime);
		} else {
			e_RemainTime.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.MINUTE_3);
			e_RemainTime.SetTimer(0);
		}
	}


	/// <summary>
	/// Buttonクリック
	/// </summary>
	public void OnButtonClickCost(int no)
	{
        // The decide sound plays only when the toggle is on. no must be a valid COST_TYPE index
        // because eToggle[no] is read before the switch.
        if (eToggle[no].isOn)
        {
            Sound.PlayDecideSE();
        }
		COST_TYPE type = (COST_TYPE)no;
		switch(type)
		{
		case COST_TYPE.BUTTON_1:
			SetSelectCostId((int)COST_TYPE.BUTTON_1);
			break;
		case COST_TYPE.BUTTON_2:
			SetSelectCostId((int)COST_TYPE.BUTTON_2);
			break;
		case COST_TYPE.BUTTON_3:
			SetSelectCostId((int)COST_TYPE.BUTTON_3);
			break;

		case COST_TYPE.BUTTON_1_LOCK:
			SetSelectCostId((int)COST_TYPE.BUTTON_1_LOCK);
			break;
		case COST_TYPE.BUTTON_2_LOCK:
			SetSelectCostId((int)COST_TYPE.BUTTON_2_LOCK);
			break;
		case COST_TYPE.BUTTON_3_LOCK:
			SetSelectCostId((int)COST_TYPE.BUTTON_3_LOCK);
			break;
		}
	}

	public void OnButtonClick(int no)
	{
        Sound.PlayDecideSE();
		// HELP does nothing. START refuses to send if the cheat check fails, and sends the tier,
		// not the raw slot index. ITEM opens the ticket item dialog.
		BUTTON_TYPE type = (BUTTON_TYPE)no;
		switch(type)
		{
		case BUTTON_TYPE.HELP:
			break;
		case BUTTON_TYPE.START:
			if (CheatToolChecker.GetInstance().FraudActIfBackToTitle())
			{
				return;
			}
			SendApi(mSelectCostId % (int)COST_TYPE.VIEW_NUM);
			break;
		case BUTTON_TYPE.ITEM:
            ItemManager.mInstance.ItemUseTicket(true, true, true, null);
			break;
		}
	}

	private void SendApi(int costId)
	{
		// The outcome arrives asynchronously in SendApiCallback.
		EntireTraining.GetInstance().SendApi(costId, null, SendApiCallback);
	}

    /// <summary>
    /// On failure the state stays WAIT so the player can try again. On success the tutorial is
    /// marked done and saved, and Update starts polling in APIWAIT.
    /// </summary>
    public void SendApiCallback(bool flg)
	{
		if(flg){
			// > TUTORIAL API
			if(m_tutorialEnable)
			{
				TutorialManager.GetInstance().EndButton();

                SaveDataManager.Data.m_TutorialEventData.SetEventFlag("TUTORIAL_STATUS_ENTIRE_TRAINING_DESCRIPTION");
                SaveDataManager.Data.m_TutorialEventData.SendUserSaveData(null);
			}
			mState = STATE.APIWAIT;
		}
	}

	/// <summary>
	/// Returns without change when no user data is present. Assumes the training master list holds
	/// at least three entries in tier order, because it indexes them by tier.
	/// </summary>
	private void costObjectUpdate()
	{
		int level = 0;
		GameStateParam<UserData> user = GameStateManager.mUserData;
		if(user == null)
		{
			return;
		}
		UserData uData = user.mValue;
		if(uData == null)
		{
			return;
		}
		level = uData.level;

		if(EntireTraningsDataManager.Count == 0)
		{
			EntireTraningsDataManager.Instance.Load(-1);
		}

		EntireTraningsData[] dataArray = EntireTraningsDataManager.MakeList();

		for(int i = 0; i < (int)COST_TYPE.VIEW_NUM; i++)
		{
			// A tier is open when club level is at least its unlock level. Open tiers show the
			// normal toggle labelled with their cost; closed tiers hide it and show the lock
			// toggle labelled with the unlock level.
			if(level >= dataArray[i].unlock_club_level)
			{
				eToggle[(int)COST_TYPE.BUTTON_1+i].enabled = true;
				eToggle[(int)COST_TYPE.BUTTON_1+i].gameObject.SetActive(true);
				if(eToggle[(int)COST_TYPE.BUTTON_1_LOCK+i] != null)
				{
					eToggle[(int)COST_TYPE.BUTTON_1_LOCK+i].gameObject.SetActive(false);
				}
				if(eLabelToggle[i] != null
				&& eLabelToggle[i].view != null)
				{
					eLabelToggle[i].view.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_B_MAGNIFICATION"), dataArray[i].training_point_cost.ToString());
				}
			}else{
				eToggle[(int)COST_TYPE.BUTTON_1+i].enabled = false;
				eToggle[(int)COST_TYPE.BUTTON_1+i].gameObject.SetActive(false);
				if(eToggle[(int)COST_TYPE.BUTTON_1_LOCK+i] != null)
				{
					eToggle[(int)COST_TYPE.BUTTON_1_LOCK+i].gameObject.SetActive(true);
					if(eLabelToggle[(int)COST_TYPE.BUTTON_1_LOCK+i] != null
					&& eLabelToggle[(int)COST_TYPE.BUTTON_1_LOCK+i].view != null)
					{
						eLabelToggle[(int)COST_TYPE.BUTTON_1_LOCK+i].view.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_B_OPENLEVEL"), dataArray[i].unlock_club_level);
					}
				}
			}
		}
	}

	/// <summary>
	/// First releases the old toggle if a different one was on, turning it off and making it
	/// clickable again. The detail panel is redrawn only if eToggle[id] is already on; otherwise
	/// only mSelectCostId changes.
	/// </summary>
	private void SetSelectCostId(int id)
	{
		EntireTraningsData[] dataArray = EntireTraningsDataManager.MakeList();
		if(mSelectCostId != -1
		&& mSelectCostId != id
		&& eToggle[mSelectCostId].isOn){
			eToggle[mSelectCostId].isOn=false;
			eToggle[mSelectCostId].enabled=true;
			if(eLabelToggle[mSelectCostId] != null)
			{
				eLabelToggle[mSelectCostId].UpdateView();
			}
		}

		if(id != -1
		&& eToggle[id].isOn){
			bool costError = false;
			bool costHalf = false;
			// Cost, error and campaign logic mirror updateItem so both paths show the same cost
			// state.
			int cost = EntireTraining.GetInstance().GetCostNum(id % (int)COST_TYPE.VIEW_NUM);

			CampaignSchedulesData csData;

			if(EntireTraining.GetInstance().GetCampaignFlg(EntireTraining.CAMPAIGN.COST_HALF, out csData)){
				costHalf = true;
			}
			
			GameStateParam<UserData> user = GameStateManager.mUserData;
			int level = 0;
			if(user != null){
				UserData uData = user.mValue;
				level = uData.level;
				if(level <= GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue){
					if(EntireTraining.GetInstance().GetCampaignFlg(EntireTraining.CAMPAIGN.CLUB_UNDER_10_COST_0, out csData)){
						costHalf = true;
					}
				}

				if( uData != null &&
                    cost > uData.training_point)
                {
					costError = true;
				}
			}

			eCostText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_NEEDPRACTICECOST");
			eCostNum.text = string.Format(TextDataManager.Change("MSG_COMMON_T_NEEDPRACTICECOST_NUM"), cost.ToString());
			if(!costError){
				eCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
			} else {
				eCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_RED;
			}

			// Club experience for the tier; it is boosted below only by an active club boost
			// ticket.
			long totalClubExp = dataArray[id % (int)COST_TYPE.VIEW_NUM].club_exp;

			eFootballerExpText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_PLAYERSEXP");
			eFootballerExpNum.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERSEXP_NUM"), dataArray[id % (int)COST_TYPE.VIEW_NUM].all_footballer_exp_min.ToString());

			eSupporterText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_SUPPORTERS");
			eSupporterNum.text = string.Format(TextDataManager.Change("MSG_COMMON_T_SUPPORTERS_NUM"), totalClubExp.ToString());

			bool unionCheck = false;
			// The union row shows whenever DISABLE_UNION_FLG is false, because unionCheck is set
			// to true after the guild_id test.
			if(!GameStateManager.DISABLE_UNION_FLG){
				unionCheck = (GameStateManager.mUserData.mValue.guild_id == 0 ? false : true);
				unionCheck = true;
			}

			if(unionCheck)
			{
				eUnionBase.gameObject.SetActive(true);
				eUnionText.gameObject.SetActive(true);
				eUnionText.text = TextDataManager.Change("MSG_TEAMTRAINING_T_UNIONPENNANT_DROP");
				// The tier's drop rate is divided by 100 before being put into the percent text.
				eUnionNum.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_PERCENT_NUM"), (dataArray[id % (int)COST_TYPE.VIEW_NUM].drop_guild_point_rate/100).ToString());
			}
			else
			{
				eUnionBase.gameObject.SetActive(false);
			
				eUnionText.gameObject.SetActive(false);
				eUnionText.text = string.Empty;
				eUnionNum.text = string.Empty;		
			}						

			if(GameStateManager.mUserData.mValue.club_exp_item_id > 0 
			&& GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.club_exp_up_time))
			{
				int itemId = GameStateManager.mUserData.mValue.club_exp_item_id;
				
				ExperienceTicketsData expTData = ExperienceTicketsDataManager.GetItemId(itemId);
				if(expTData != null)
				{
					// Truncated to long after scaling; for example, 1000 with a 1.5 ticket gives
					// 1500.
					totalClubExp = (long)(totalClubExp * expTData.experience_value);
				}
			}

			// Built like rate in updateItem but only from the footballer boost and the POINT_UP
			// campaign; for example, ticket 2 and campaign 3 give 6.
			int footballerRate = 1;
			if(GameStateManager.mUserData.mValue.footballer_exp_item_id > 0 
			&& GameStateManager.IsWithinTheTime(0, string.Empty, GameStateManager.mUserData.mValue.footballer_exp_up_time))
			{
				int itemId = GameStateManager.mUserData.mValue.footballer_exp_item_id;
				ExperienceTicketsData expTData = ExperienceTicketsDataManager.GetItemId(itemId);
				if(expTData != null)
				{
					footballerRate = (int)(footballerRate * expTData.experience_value);
				}
			}

			if(EntireTraining.GetInstance().GetCampaignFlg(EntireTraining.CAMPAIGN.POINT_UP, out csData)){
				footballerRate *= (int)csData.target_value;
			}

			if(footballerRate > 1){
				eTotalRateAnimNum.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
				e_TotalRateBase.SetActive(false);
				e_TotalRateAnimBase.SetActive(true);
			} else {
				eTotalRateNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
				e_TotalRateBase.SetActive(true);
				e_TotalRateAnimBase.SetActive(false);
			}

			string format = TextDataManager.Change("MSG_TEAMTRAINING_T_RATENUM");
			eTotalCostNum.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_COSTNUMBER"), cost.ToString());
			eTotalCostAnimNum.text = string.Format(TextDataManager.Change("MSG_TEAMTRAINING_T_COSTNUMBER"), cost.ToString());
			if(!costError){
				if(costHalf){
					eTotalCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
					e_TotalCostBase.SetActive(false);
					e_TotalCostAnimBase.SetActive(true);
				} else {
					eTotalCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
					e_TotalCostBase.SetActive(true);
					e_TotalCostAnimBase.SetActive(false);
				}
			} else {
				eTotalCostNum.color = GameCommonManager.TRAINING_TEXT_COLOR_RED;
				e_TotalCostBase.SetActive(false);
				e_TotalCostAnimBase.SetActive(true);
			}
			eTotalRateNum.text     = string.Format(format, footballerRate);
			eTotalRateAnimNum.text = string.Format(format, footballerRate);
			if(footballerRate > 1){
				eTotalRateAnimNum.color = GameCommonManager.TRAINING_TEXT_COLOR_YELLOW;
				e_TotalRateBase.SetActive(false);
				e_TotalRateAnimBase.SetActive(true);
			} else {
				eTotalRateNum.color = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
				e_TotalRateBase.SetActive(true);
				e_TotalRateAnimBase.SetActive(false);
			}
			// The shown footballer experience is the tier minimum times footballerRate; for
			// example, 200 at rate 6 shows 1200.
			eTotalFootballerExpNum.text = (dataArray[id % (int)COST_TYPE.VIEW_NUM].all_footballer_exp_min * footballerRate).ToString();
			eTotalLvNum.text = totalClubExp.ToString();
			// Level-up preview parts are hidden every time a tier is selected.
			if(eOldLvText != null)
			{
				eOldLvText.gameObject.SetActive(false);
			}
			if(e_LevelUpArrow != null)
			{
				e_LevelUpArrow.SetActive(false);
			}
			if(eNewLvText != null)
			{
				eNewLvText.gameObject.SetActive(false);
			}
			if(eExpGuageBase != null)
			{
				eExpGuageBase.gameObject.SetActive(false);
			}

			// Selecting a lock slot below its unlock level shows the limit text and disables
			// start. The start button state changes only when eLimitText is assigned.
			if(eLimitText != null){
				if(GameStateManager.mUserData.mValue.level < dataArray[id % (int)COST_TYPE.VIEW_NUM].unlock_club_level){
					eLimitText.gameObject.SetActive(true);
					string limitFormat = TextDataManager.Change("MSG_TEAMTRAINING_T_OPENLEVEL");
					eLimitText.text = string.Format(limitFormat, dataArray[id % (int)COST_TYPE.VIEW_NUM].unlock_club_level);
					eStartBtn.interactable = false;
					eStartDisable.SetActive(true);
				} else {
					eLimitText.gameObject.SetActive(false);
					eStartBtn.interactable = true;
					eStartDisable.SetActive(false);
				}
			}
			if(eLabelToggle[id] != null)
			{
				eLabelToggle[id].UpdateView();
			}
			// Disabling the selected toggle stops a second tap from turning it off, so one tier
			// always stays selected.
			eToggle[id].enabled = false;
		}

		// Stored even when no redraw happened, so the next call knows which toggle to release.
		mSelectCostId = id;

	}

	/// <summary>
	/// Waits for EntireTraining to report ApiOk (then hides players and moves to SCENE) or Error
	/// (then goes back to WAIT); other states keep polling.
	/// </summary>
	private void apiWaitProc()
	{
		if(EntireTraining.GetInstance().mState == EntireTraining.State.ApiOk){
			mState = STATE.SCENE;
			TeamManager.HidePlayers();
		} else if(EntireTraining.GetInstance().mState == EntireTraining.State.Error){
			mState = STATE.WAIT;
		}
	}

	private void sceneProc()
	{
		// Each phase moves on once the training's step leaves the step that phase waits on.
		if(EntireTraining.GetInstance().GetStep() != EntireTraining.TRAINING_SCENE.START){
			mState = STATE.CUTSCENE;
		}
	}

	private void cutSceneProc()
	{
		if(EntireTraining.GetInstance().GetStep() != EntireTraining.TRAINING_SCENE.PLAY){
			// A special (atari) result adds an extra phase before the normal result.
			if(EntireTraining.GetInstance().IsAtariResult()){
				mState = STATE.ATARI_RESULT;
			} else {
				mState = STATE.RESULT;
			}
		}
	}

	private void atariResultProc()
	{
		if(EntireTraining.GetInstance().GetStep() != EntireTraining.TRAINING_SCENE.RESULT){
			mState = STATE.RESULT;
		}
	}

	private void resultProc()
	{
		// When the result step ends, the menu comes back, the training closes, and on a tutorial
		// run the end messages play once with the flag cleared.
		if(EntireTraining.GetInstance().GetStep() != EntireTraining.TRAINING_SCENE.END){
			mState = STATE.WAIT;

			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

			EntireTraining.Close();

			// > TUTORIAL
			if(m_tutorialEnable)
			{
				m_tutorialEnable = false;
				m_tutorialMessageStep = 0;
				openSecretaryEnd();
			}
		}
	}


}
