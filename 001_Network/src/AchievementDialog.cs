/*
 * Runs an achievement dialog that fetches the user's achievements from the server, sorts them into
 * normal, daily, event and already-earned lists, and shows each list in its own tab. Update drives
 * a state machine through INIT, NETWORK_START, NETWORK_WAIT, NETWORK_WAIT2 and MAIN. RESULT_WAIT
 * holds it while the reward dialogs are open, and it then returns to NETWORK_START so the lists
 * are fetched again. Button handlers only record requests in flags while the state is MAIN, and
 * ProcMain acts on those flags in the next frame. Claiming a reward may first report progress to
 * an external achievement service, then sends a server request and chains result dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Network;
using System;
using DataBase;

// 育成 - 実績
public class AchievementDialog : Dialog
{
    /// <summary>
    /// Values are used as indexes into e_AchievementPanelLists, e_ToggleObj and e_LabelToggle, so
    /// the first four must stay 0 to 3. All is the tab count that ChangeAllToggle loops to.
    /// </summary>
    public enum ListType
    {
        NORMAL = 0,
        DAILY = 1,
        EVENT = 2,
        ALREADY = 3,
        All = 4,
    } ;
    /// <summary>
    /// The order of these values matters: Update compares states with &gt;= and &lt;, and treats
    /// MAIN and RESULT_WAIT as the span in which the back button and close requests are handled.
    /// </summary>
    private enum State
    {
        INIT = 0,
        NETWORK_START = 1,
        NETWORK_WAIT = 2,
        NETWORK_WAIT2 = 3,
        MAIN = 4,
        RESULT_WAIT = 5,
        CLOSE = 6,
        END = 7,
    }
    public Text e_TitleText;
    public Toggle[] e_ToggleObj;
    public LabelToggle[] e_LabelToggle;
    public GameObject[] e_ToggleBadge;
    public Text[] e_ToggleBadgeText;
    /// <summary>
    /// One panel per ListType value, indexed by it; ChangeDispAchievementList loops over exactly
    /// four entries.
    /// </summary>
    public AchievementPanelList[] e_AchievementPanelLists = new AchievementPanelList[4];
    /// <summary>
    /// Upper bound for the number written on a tab badge; it caps only the text, not whether the
    /// badge is shown.
    /// </summary>
    public int e_BadgeNumLimit = 999;
	// 更新リスト用ページ関連
	public GameObject e_PageObj = null;
	// GameCenterボタン
	public GameObject e_GameCenterButton;
	// GameCenterボタン表示用テキスト
	public Text e_GameCenterOffTextIos;	
	public Text e_GameCenterOnTextIos;
	public Text e_GameCenterOffTextAndroid;
	public Text e_GameCenterOnTextAndroid;	
	public GameObject e_GameCenterPadObj;
    public ScrollRect e_UngetScrollRect;
    /// <summary>
    /// Desired on/off state of the external service button, set from sign-in callbacks and the
    /// periodic login check; ProcMain pushes it to the UI every frame.
    /// </summary>
    public bool e_gamecenter_flag;

    /// <summary>
    /// Current step of the state machine; OnEnable resets it to INIT each time the dialog is
    /// enabled.
    /// </summary>
    private State m_state;
    /// <summary>
    /// ListType index of the list currently on screen.
    /// </summary>
    private int m_DispListNo;
    /// <summary>
    /// Extra notices, such as storage-full messages, queued by getAwardDialogString and shown one
    /// by one after the main reward dialog.
    /// </summary>
    private List<string> m_getAwardSubStringList = new List<string>();
    /// <summary>
    /// Result handed to Finish; only BaseDialog.Result.Close is ever assigned here.
    /// </summary>
    private int m_Result = 0;
    /// <summary>
    /// Close request set by ClickCloseButton; Update checks it only while the state is MAIN or
    /// RESULT_WAIT.
    /// </summary>
    private bool m_is_close;
    /// <summary>
    /// Requested unclaimed tab, stored as ListType index + 1 so that 0 can mean no unclaimed tab,
    /// which is the value used while the already-earned tab is shown.
    /// </summary>
    private int m_is_unget_changelist;
    private bool m_is_already_changelist;
    private bool m_is_gamecenter;
    /// <summary>
    /// Button state last applied to the UI; SetEnableGameCenterButton compares against it so it
    /// changes the UI only when the state differs.
    /// </summary>
    private bool m_gamecenter_checkflag;
    /// <summary>
    /// Frames counted in MAIN since the last login check; reset each time it reaches
    /// GAMECENTER_CHECK_BORDER.
    /// </summary>
    private int m_gamecenter_check_count;
    /// <summary>
    /// Pending claim request; the id to claim is kept in m_get_achievement_id.
    /// </summary>
    private bool m_is_achievementaward;
    private int m_get_achievement_id;
    private List<int> m_NormalList = new List<int>();
	private List<int> m_DailyList = new List<int>();
    private List<int> m_EventList = new List<int>();
    private List<int> m_AlreadyList = new List<int>();
    /// <summary>
    /// Set only by a successful list callback; ProcNetworkWait polls it.
    /// </summary>
    private bool m_is_message_get_list;
    private bool m_is_message_receive_award;
    private int m_result_cnt;
    private List<GetItem> m_AwardResults;
    /// <summary>
    /// Last server response for the achievement list; list building, badge counts and the lookup
    /// helpers all read from it.
    /// </summary>
    private MessageGetUserAchievements m_GetUserAchievement;
    /// <summary>
    /// Message keys indexed by GetItem.get_result, the result code of each awarded entry.
    /// </summary>
    private readonly string[] m_result_msg = {
        "MSG_ACHIEVEMENT_D_GETITEM",
        "MSG_ACHIEVEMENT_D_GETPLAYER",
        "MSG_ACHIEVEMENT_D_GETPLAYER",
        "MSG_ACHIEVEMENT_D_GETPLAYER",
        "MSG_ACHIEVEMENT_D_GETPLAYER",
        "MSG_ACHIEVEMENT_D_GETITEM",
        "MSG_ACHIEVEMENT_D_ITEMFULL",
        "MSG_ACHIEVEMENT_D_ITEMFULL",
        "MSG_ACHIEVEMENT_D_GETITEM",
        "MSG_ACHIEVEMENT_D_GETTITLE",
        "MSG_ACHIEVEMENT_D_GETITEM"
    };
    
    public static int GET_ACHIEVEMENT_C_LICENCE;
    public static int GET_ACHIEVEMENT_B_LICENCE;
    // GameCenter接続攻防ルーチンを走らせる間隔
    public static int GAMECENTER_CHECK_BORDER = 30;
    /// <summary>
    /// Holds the sort keys for one achievement while SetupAchievementList orders it. seq is either
    /// the catalogue order or, for earned entries, seconds since a fixed epoch; progress is a 0 to
    /// 100 bucket.
    /// </summary>
    public class idseq
    {
        private int m_id;
        private int m_seq;
        private int m_progress;
        private int m_category;
        private int m_max_value;

        public idseq(int v0, int v1, int v2)
        {
            id = v0;
            seq = v1;
            progress = v2;
        }
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public int seq
        {
            get { return m_seq; }
            set { m_seq = value; }
        }
        public int progress
        {
            get { return m_progress; }
            set { m_progress = value; }
        }
        public int category
        {
            get { return m_category; }
            set { m_category = value; }
        }
        public int max_value
        {
            get { return m_max_value; }
            set { m_max_value = value; }
        }
    }
    
    /// <summary>
    /// Returns the DAILY slot of the panel array.
    /// </summary>
    public AchievementPanelList e_UngetPanelList
    {
        get { return e_AchievementPanelLists[(int)ListType.DAILY]; }
    }

    public AchievementPanelList e_AlreadyPanelList
    {
        get { return e_AchievementPanelLists[(int)ListType.ALREADY]; }

    }

    private static readonly string[] tutorial_secretary_msg1 = {
		"MSG_TUTORIAL_S_SECRETARY00510",	// チャレンジミッション リスト表示_1
	};

    private static readonly string[] tutorial_secretary_msg2 = {
		"MSG_TUTORIAL_S_SECRETARY00520",	// チャレンジミッション リスト表示_2
	};

    #region Unity Function
    /// <summary>
    /// Sets the localized title and tab labels, shows the Android-style external service texts
    /// according to current login, and always hides the iOS texts. If the saved data says the user
    /// was signed in before, it restores that sign-in, or marks the flag on when a session already
    /// exists.
    /// </summary>
    public void Awake()
    {
        string tmpstr = string.Empty;

        if(e_TitleText != null)
        {
            tmpstr = "MSG_ACHIEVEMENT_T_TITLE";
            tmpstr = TextDataManager.Change(tmpstr);
            e_TitleText.text = tmpstr;
        }

        string[] magstr = { 
            "MSG_ACHIEVEMENT_B_NORMAL",	
            "MSG_ACHIEVEMENT_B_DAILY", 
            "MSG_ACHIEVEMENT_B_EVENT",
            "MSG_ACHIEVEMENT_B_GOT"
        };

        for (int j = 0; j < magstr.Length; j++)
        {
            // Labels are written into e_LabelToggle by position, so that array needs at least four
            // entries.
            if(magstr[j]!= null)
                e_LabelToggle[j].view.text = TextDataManager.Change(magstr[j]);
        }

		bool is_login = ExternalAchievementManager.GetIsLogin ();
        // Android 用
        {
			tmpstr = TextDataManager.Change(
				"MSG_ACHIEVEMENT_B_ANDROID");

			if (e_GameCenterPadObj != null) {
				e_GameCenterPadObj.SetActive (true);
			}
			if (e_GameCenterOffTextAndroid != null) {
				e_GameCenterOffTextAndroid.gameObject.SetActive (!is_login);
				e_GameCenterOffTextAndroid.text = tmpstr;
			}
			if (e_GameCenterOnTextAndroid != null) {
				e_GameCenterOnTextAndroid.gameObject.SetActive (is_login);
				e_GameCenterOnTextAndroid.text = tmpstr;
			}
        }        

        // iOS 用
        {
			if (e_GameCenterOffTextIos != null) {
				e_GameCenterOffTextIos.gameObject.SetActive (false);
			}
			if (e_GameCenterOnTextIos != null) {
				e_GameCenterOnTextIos.gameObject.SetActive (false);
			}
        }

        if (SaveDataManager.Data.m_IsExternalAchievementLogin)
        {
            //ログイン認証継続
            if (!ExternalAchievementManager.GetIsLogin())
            {
                // Sign-in is asynchronous; the callback result becomes e_gamecenter_flag, and
                // ProcMain later passes that to the button.
                ExternalAchievementManager.SignIn((value) =>
                {
                    ExternalAchievementManager.ProcessAuthenticate(value);
                    e_gamecenter_flag = value;
                });
            }
            else
            {
                e_gamecenter_flag = true;
            }

        }
    }
    protected void OnEnable()
    {

        // Registers the claim callback on every panel except the already-earned one, so tapping an
        // earned entry never starts a claim. Loads the achievement, title and external-mapping
        // tables only when they are empty, then restarts the state machine at INIT so each opening
        // fetches fresh data.
        for (int j = 0; j < e_AchievementPanelLists.Length;j++)
        {
            if(j!=(int)ListType.ALREADY)
                e_AchievementPanelLists[j].SetSelectAchievementCallback(clickAchievementButton);
        }

		//!	実績リスト.
		if (AchievementsDataManager.Count == 0)
		{
			AchievementsDataManager.Instance.Load(-1);
		}

		//!	称号リスト.
		if (NickNameDataManager.Count == 0)
		{
			NickNameDataManager.Instance.Load(-1);
		}

		//!	外部取得用実績リスト.
		if (ExternalAchievementsDataManager.Count == 0)
		{
			ExternalAchievementsDataManager.Instance.Load(-1);
		}

        //ダイアログを開くたびに初期化する
        m_state = State.INIT;
    }
	protected void OnDestroy()
	{
        // Clears the three tables loaded in OnEnable, checking for an instance first so that no
        // manager is created just to reset it.
        if (AchievementsDataManager.IsExistInstance) {
			AchievementsDataManager.Instance.Reset ();
		}
		if (NickNameDataManager.IsExistInstance) {
			NickNameDataManager.Instance.Reset ();
		}
		if (ExternalAchievementsDataManager.IsExistInstance) {
			ExternalAchievementsDataManager.Instance.Reset ();
		}
	}





    /// <summary>
    /// 閉じる
    /// </summary>
    public void ClickCloseButton()
    {
        // Ignores repeated presses until Update acts on the request; the request takes effect only
        // in MAIN or RESULT_WAIT.
        if (m_is_close == true)
        {
            return;
        }
        m_is_close = true;
        m_Result = (int)BaseDialog.Result.Close;
        Sound.PlayCancelSE();
    }






    /// <summary>
    /// 未取得リスト切り替え
    /// </summary>
    /// <param name="id"></param>
    public void clickUngetListButton(int id)
    {
        // Switches tabs only in MAIN, only to a tab other than the current one, and only when the
        // matching toggle is already on. id is ListType index + 1; for example, the event tab
        // passes 3 and reads e_ToggleObj[2].
        if (m_state != State.MAIN)
        {
            return;
        }

        if (m_is_unget_changelist == id)
        {

            return;
        }

        if (!e_ToggleObj[id - 1].isOn)
        {
            return;
        }

        m_is_unget_changelist = id;
        Sound.PlayDecideSE();
    }

    /// <summary>
    /// Each wrapper adds 1 to its ListType index to match the encoding of m_is_unget_changelist.
    /// </summary>
    public void clickDailyListButton()
    {
        clickUngetListButton((int)ListType.DAILY + 1);
    }
    public void clickEventListButton()
    {
        clickUngetListButton((int)ListType.EVENT + 1);
    }
    public void clickNormalListButton()
    {
        clickUngetListButton((int)ListType.NORMAL + 1);
    }


    public void clickAlreadyListButton()
    {
        // Only records the request; ProcMain performs the switch and clears the unclaimed-tab
        // selection.
        if (m_state != State.MAIN)
        {
            return;
        }
        if (m_is_already_changelist == true)
        {
            return;
        }

        m_is_already_changelist = true;
        Sound.PlayDecideSE();
    }
    /// <summary>
    /// 達成可能項目一覧（取得可能実績リスト）をタッチしたら実績を取得する
    /// </summary>
    /// <param name="_id"></param>
    public void clickAchievementButton(int _id)
    {
        // Only one claim can be pending. A second tap before ProcMain sends the request is
        // ignored, and the request is only sent while the state is MAIN.
        if (m_state != State.MAIN)
        {
            return;
        }
        if (m_is_achievementaward == true)
        {
            return;
        }
        m_get_achievement_id = _id;
        m_is_achievementaward = true;
        Sound.PlayDecideSE();
    }

    public void clickGameCenterButton()
    {
        // If the user is signed in, this opens the service's achievement screen; otherwise it
        // starts sign-in. The flag it sets only blocks further presses until ProcMain clears it in
        // the next frame.
        if (m_state != State.MAIN)
        {
            return;
        }
        if (m_is_gamecenter == true)
        {
            return;
        }
        if (ExternalAchievementManager.GetIsLogin())
        {
            ExternalAchievementManager.ShowAchievementUI();
        }
        else
        {
            ExternalAchievementManager.SignIn((value) =>
            {
                ExternalAchievementManager.ProcessAuthenticate(value);
                e_gamecenter_flag = value;
            });
        }

        m_is_gamecenter = true;


        Sound.PlayDecideSE();
    }

    #endregion
    #region メッセージ通信用

    #region 実績
    /// <summary>
    /// 通信
    /// </summary>
    void SendMessageGetUserAchievements()
    {
        // Clears the success flag before sending so that ProcNetworkWait waits for this response
        // rather than an earlier one.
        m_is_message_get_list = false;
        var message = new MessageGetUserAchievements(this.CallbackMessageGetUserAchievements);
        message.Send();
    }

    /// コールバック
    private bool CallbackMessageGetUserAchievements(MessageBase message) {
        // The response is stored even on failure. Only a success raises the flag that lets
        // ProcNetworkWait continue.
        MessageGetUserAchievements _msg = (MessageGetUserAchievements)message;
        m_GetUserAchievement = _msg;
        if (_msg.isSuccess) {
			
            m_is_message_get_list = true;
            return true;
        }
        return false;
    }
    #endregion
    #region 実績受け取り
    /// <summary>
    /// 通信
    /// </summary>
    void SendMessageReceiveAchievementAward(int achievement_id)
    {
		// If the user is signed in and the achievement maps to an external id, its progress is
		// reported first. The server request is sent only when that report succeeds, and the early
		// return keeps the request from being sent twice. In every other case the server request
		// is sent directly with no external id.
		var achievement_id_const = achievement_id;
		m_is_message_receive_award = false;

		//!	外部実績.
		if (ExternalAchievementManager.GetIsLogin())
		{
			//!	外部実績を取得する.

			//!	サーバー実績IDから端末実績IDを取得.
			var table = ExternalAchievementsDataManager.GetWithAchievementsId(achievement_id_const);
			if (table != null)
			{
				string externalAchievementId = table.external_name;

				ExternalAchievementManager.ReportProgress(externalAchievementId, true, (value) => {
					if (value)
					{
						// 成功したらネットワーク接続.
                        new MessageReceiveAchievementAward(CallbackMessageReceiveAchievementAward, achievement_id_const, externalAchievementId).Send();

					}
				});
				return;
			}
        }
		else
		{
			//!	未ログイン.
		}

		//!	社内実績.
		new MessageReceiveAchievementAward(this.CallbackMessageReceiveAchievementAward, achievement_id_const, null).Send();
	}

    /// コールバック
    private bool CallbackMessageReceiveAchievementAward(MessageBase message) {
        // On success this merges any returned footballers into the owned data (keyed by id, so ids
        // must be unique), adds them to the reserves, updates team data, and shows the reward
        // summary. Closing it either refetches the lists or starts the queue of extra notices.
        // Setting RESULT_WAIT stops Update from processing MAIN while the dialogs are open.
        MessageReceiveAchievementAward _msg = (MessageReceiveAchievementAward)message;

        if (_msg.isSuccess) {
            m_is_message_receive_award = true;
            m_AwardResults = _msg.mAwardResults;
            if (_msg.mUserFootballers != null && _msg.mUserFootballers.Count > 0)
            {
                List<OwnedFootballerData> list = _msg.mUserFootballers;

                Dictionary<long, OwnedFootballerData> dict =
                    list.ToDictionary(data => data.id, data => data);
                GameStateManager.mOwnedFootballerData.UpdateData(dict);

                TeamManager.mInstance.AddPlayerReserves(GameStateManager.mOwnedFootballerData.mValue.Values.ToList());
            }

            GameStateManager.UpdateTeamData(_msg.mUserTeams);
            string body = getAwardDialogString();
            DialogManager.mInstance.CallAppliDialogBase(
                body,
                BaseDialog.ButtonType.Ok,
                (dialog, result) => {
                    if (m_getAwardSubStringList.Count == 0){
                        m_state = State.NETWORK_START;
                    }
                    else
                    {
                        SetAwardResultAddMessage();
                    }
                }
            );
            m_state = State.RESULT_WAIT;

			//!	成功.
			return true;
        }

        string body0 = string.Empty;
        // REQUIREMENTS_NOT_ACHIEVED shows an error with the status code and closes the dialog once
        // it is confirmed. ALREADY_RECEIVED just returns to MAIN. Any other failure leaves the
        // state unchanged.
        switch (_msg.statusCode) {
        case StatusCode.REQUIREMENTS_NOT_ACHIEVED:
            //タイミングによっては更新前にServerが受け取り終わってるので受け取れない
            m_state = State.MAIN;
            body0 = TextDataManager.Change("MSG_ERROR_62");
            body0 = StringFormatter.Format(body0, (int)_msg.statusCode);
            DialogManager.mInstance.CallAppliDialogError(
                body0,
                BaseDialog.ButtonType.Ok,
                (dialog, result) => {
                    m_state = State.CLOSE;
                },
                _msg.statusCode);
			return true;		// 予期せぬエラー.
        case StatusCode.ALREADY_RECEIVED:
            m_state = State.MAIN;
			break;
        }

		//!	失敗.
		return false;

    }
    /// <summary>
    /// Builds the reward text: a header with the mission name, then title lines, then player lines,
    /// then item lines, each section after the other whatever order the results arrived in. It also
    /// refills m_getAwardSubStringList with notices for entries that went to overflow storage. For
    /// example, one item sent to the present box because storage is full adds an item line here and
    /// queues one ITEMFULL notice.
    /// </summary>
    string getAwardDialogString()
    {
        m_getAwardSubStringList.Clear();
        string strBlock = TextDataManager.Change("MSG_ACHIEVEMENT_D_MISSIONCLEAR");
        string strMissionName=string.Empty;
        AchievementsData data = AchievementsDataManager.Get(m_get_achievement_id);
        if(data != null)
            strMissionName = data.name;
        strBlock = StringFormatter.Format(strBlock, strMissionName);
        strBlock += "\n";
		string tmpstr0 = string.Empty;
        string res_str1 = string.Empty;
        string res_str2 = string.Empty;
        string res_str3 = string.Empty;
        if (m_AwardResults != null)
        {
            m_result_cnt = 0;
            while (m_result_cnt < m_AwardResults.Count)
            {
                    GetItem result = m_AwardResults[m_result_cnt];
                    // The message key is chosen by the result's position in m_result_msg, and the
                    // same value is then cast to SendType to pick which kind of target it names.
                    tmpstr0 = m_result_msg[result.get_result];
                    tmpstr0 = TextDataManager.Change(tmpstr0);
                    GetItem.SendType type = (GetItem.SendType)result.get_result;
                    switch (type)
                    {
                        case GetItem.SendType.PLAYER_FRAME:
                        case GetItem.SendType.STOCK_YARD:
                        case GetItem.SendType.PRESENT_BOX_FOR_STOCK_YARD_OVER:
                        case GetItem.SendType.PRESENT_BOX_FOR_DUPLICATION_PLAYER:
                            int pc_footballer_id = 0;
                            // A target_type of 1 gives the footballer id directly, 3 is converted
                            // through the max-footballer table, and any other value leaves the
                            // switch without adding a line.
                            if (result.target_type == 1)
                            {
                                pc_footballer_id = result.target_value;
                            }else if(result.target_type == 3)
                            {
                                // max_footballer_idからpc_footballer_idを取得する
                                if (MaxFootballerDataManager.Count == 0)
                                {
                                    MaxFootballerDataManager.Instance.Load(-1);
                                }
                                MaxFootballerData tmp = MaxFootballerDataManager.Get(result.target_value);
                                if (tmp != null)
                                {
                                    pc_footballer_id = tmp.pc_footballer_id;
                                }
                            }
                            else
                            {
                                break;
                            }
                            CommonFootballerData card = PcFootballerDataManager.Get(pc_footballer_id);
                            if(card != null)
                            {
                                res_str2 += "\n";
                                PcFootballerSpecialtiesData specialData = PcFootballerSpecialtiesDataManager.Get(card.other_pc_footballers_specialty_id);
                                string specialtiesName = string.Empty;
                                string tmpstr1 = string.Empty;
                                // With a specialty name the line uses the result message with
                                // specialty, name and year. Without one, it falls back to the
                                // plain player-name format, and the overflow notice drops the
                                // specialty as well.
                                if( specialData != null && specialData.name != null)
                                {
                                    specialtiesName = specialData.name;
                                    res_str2 += StringFormatter.Format(tmpstr0, specialtiesName, card.name, card.playing_year);
                                    if (type == GetItem.SendType.PRESENT_BOX_FOR_STOCK_YARD_OVER)
                                    {
                                        tmpstr1 = TextDataManager.Change("MSG_ACHIEVEMENT_D_PLAYERFULL");
                                        tmpstr1 = StringFormatter.Format(tmpstr1, specialtiesName, card.name, card.playing_year);
                                    }
                                }
                                else
                                {
                                    tmpstr0 = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
                                    res_str2 += StringFormatter.Format(tmpstr0, card.name, card.playing_year);
                                    if (type == GetItem.SendType.PRESENT_BOX_FOR_STOCK_YARD_OVER)
                                    {
                                        tmpstr1 = TextDataManager.Change("MSG_ACHIEVEMENT_D_PLAYERFULL_NOSP");
                                        tmpstr1 = StringFormatter.Format(tmpstr1, card.name, card.playing_year);
                                    }
                                }
                                if (!string.IsNullOrEmpty(tmpstr1))
                                {
                                    m_getAwardSubStringList.Add(tmpstr1);
                                }
                            }
                            break;
                        case GetItem.SendType.POSSESSION_ITEM:
                        case GetItem.SendType.PRESENT_BOX_FOR_POSSESSION_ITEM_OVER:
                        case GetItem.SendType.PRESENT_BOX_FOR_BONUS_ITEM:
                        case GetItem.SendType.ADD_TO_POINT:
                            // Only target_type 2 is treated as an item here; entries with another
                            // target type add nothing.
                            if (result.target_type == 2)
                            {
                                ItemData itemData = ItemDataManager.Get(result.target_value);
                                if (itemData != null)
                                {
                                    res_str3 += "\n";
                                    res_str3 += StringFormatter.Format(
                                        tmpstr0,
                                        itemData.name,
                                        result.cnt
                                    );
                                    if (type == GetItem.SendType.PRESENT_BOX_FOR_POSSESSION_ITEM_OVER || type == GetItem.SendType.PRESENT_BOX_FOR_BONUS_ITEM)
                                    {
                                        string tmpstr1 = TextDataManager.Change("MSG_ACHIEVEMENT_D_ITEMFULL");
                                        tmpstr1 = StringFormatter.Format(tmpstr1, itemData.name, result.cnt);
                                        m_getAwardSubStringList.Add(tmpstr1);
                                    }
                                }
                            }
                            break;
                        case GetItem.SendType.GET_TITLE:
                            // Titles are written only for target_type 4 and only when the title
                            // exists in the table.
                            if (result.target_type == 4)
                            {
                                int nickname_id = result.target_value;
                                NickNameData data2 = NickNameDataManager.Get(nickname_id);
                                if (data2 != null)
                                {
                                    res_str1 += "\n";
                                    res_str1 += StringFormatter.Format(tmpstr0, data2.text);
                                }
                            }
                            break;
                        case GetItem.SendType.GET_FOMATION:
                            break;
                        default:
                            break;
                    }
                m_result_cnt++;
            }
        }
        strBlock += res_str1;
        strBlock += res_str2;
        strBlock += res_str3;
        return strBlock;
    }

    /// <summary>
    /// 追加メッセージを順に表示する
    /// </summary>
    private void SetAwardResultAddMessage()
    {
        // Shows the first queued notice, removes it once confirmed, and calls itself again. After
        // the last one it returns to NETWORK_START so the lists reflect the claimed reward.
        if (m_getAwardSubStringList.Count > 0)
        {
            DialogManager.mInstance.CallAppliDialogBase(
                m_getAwardSubStringList[0],
                BaseDialog.ButtonType.Ok,
                (dialog, result) => {
                    m_getAwardSubStringList.RemoveAt(0);
                    SetAwardResultAddMessage();
                }
            );
        }
        else
        {
            m_state = State.NETWORK_START;
        }
    }

    #endregion
    #region ゲームセンター
    //GameCenterのオンオフ状態セット
    public void ResetGameCenterButton()
    {
        // Setting the cached state to true and then asking for false forces one real update, so
        // the button always starts in its off appearance.
        m_gamecenter_checkflag = true;
        SetEnableGameCenterButton(false);
    }
    /// <summary>
    /// Does nothing when the requested state matches the cached one, so calling it every frame from
    /// ProcMain is cheap. Otherwise it shows the Android on or off text and keeps the iOS texts
    /// hidden.
    /// </summary>
    public void SetEnableGameCenterButton(bool flag)
    {
        //攻防状態にかわって無い場合は何もしない
        if (m_gamecenter_checkflag == flag)
        {
            return;
        }
        m_gamecenter_checkflag = flag;

			if(e_GameCenterPadObj != null){
				e_GameCenterPadObj.SetActive(true);
			}
			if(e_GameCenterOffTextAndroid != null){
				e_GameCenterOffTextAndroid.gameObject.SetActive(!flag);
			}
			if(e_GameCenterOnTextAndroid != null){
				e_GameCenterOnTextAndroid.gameObject.SetActive(flag);
			}
			if(e_GameCenterOffTextIos != null){
				e_GameCenterOffTextIos.gameObject.SetActive(false);
			}
			if(e_GameCenterOnTextIos != null){
				e_GameCenterOnTextIos.gameObject.SetActive(false);
			}

    }
    #endregion
    #endregion
    #region リストの更新

    /// <summary>
    /// Activates only the panel whose index equals the chosen list, and shows the page object only
    /// for the already-earned list.
    /// </summary>
    private void ChangeDispAchievementList(int _displistno)
    {
        for (int j = 0; j < 4; j++)
        {
            e_AchievementPanelLists[j].gameObject.SetActive(j - _displistno == 0);
        }

        e_PageObj.SetActive(_displistno == (int)ListType.ALREADY);    // 実績達成リスト
    }
    /// <summary>
    /// Pushes the matching id list into its panel, passing true for the three unclaimed lists and
    /// false for the already-earned list. Panels that are null are skipped.
    /// </summary>
    private void UpdateAchievementList(int _displistno)
    {
        switch ((ListType)_displistno)
        {
            case ListType.DAILY:
				if (e_AchievementPanelLists [_displistno] != null) {
					e_AchievementPanelLists [_displistno].GetIdList2SetList (m_DailyList,true);
				}
				break;
			case ListType.NORMAL:
				if (e_AchievementPanelLists [_displistno] != null) {
					e_AchievementPanelLists [_displistno].GetIdList2SetList (m_NormalList,true);
				}
				break;
			case ListType.EVENT:
				if (e_AchievementPanelLists [_displistno] != null) {
					e_AchievementPanelLists [_displistno].GetIdList2SetList (m_EventList,true);
				}
				break;
			case ListType.ALREADY:
				if (e_AlreadyPanelList != null) {
                    e_AlreadyPanelList.GetIdList2SetList (m_AlreadyList, false);
				}
				break;
		}
	}


	#region Toggle制御
	/// <summary>
	/// 全てのToggleを制御 チェンジリスナーを消してセットした後にまたチェンジリスナーをつける
	/// </summary>
	public void ChangeAllToggle(int tglon) {
        // Turns on the toggle at index tglon and turns off the other three.
        for (int j = 0; j < (int)ListType.All;j++)
        {
            SetToggleControl(j, tglon == j);
        }
	}

	/// <summary>
	/// Toggle制御 チェンジリスナーを消してセットした後にまたチェンジリスナーをつける
	/// </summary>
	public void SetToggleControl(int ofs,bool is_on) {

        // Leaves only when the index is out of range for both arrays.
        if (ofs < 0 || ofs >= e_ToggleObj.Length)
        {
            if (ofs < 0 || ofs >= e_LabelToggle.Length)
            {
                return;
            }
        }
		
		Toggle tgl = e_ToggleObj[ofs];
		if( tgl != null ) {
			// 戻す前に解除
			if( is_on == true ) {
				// The selected toggle is set on and disabled so that it cannot be switched off by
				// clicking it again; the others are set off and enabled again.
				tgl.isOn = true;
				tgl.enabled = false;
            }
            else
            {
				tgl.isOn = false;
				tgl.enabled = true;
			}
            if (e_LabelToggle[ofs] != null)
            {
                e_LabelToggle[ofs].UpdateView();
            }
        }
    }
	#endregion
    #endregion



    #region　実績リストの並び替え
    /// <summary>
    /// Rebuilds all four id lists from the last response. The outer index of mGetAchievements picks
    /// the target list: 0 is normal, 1 is daily, 2 is event, and any other index gets no list,
    /// although its earned entries are still collected. Earned entries from every type go to the
    /// already-earned list, newest first.
    /// </summary>
    void SetupAchievementList()
    {
        const int completed = 3;
        const int listed = 2;
        m_NormalList.Clear();
        m_DailyList.Clear();
        m_EventList.Clear();
        m_AlreadyList.Clear();

        List<idseq> compliteList = new List<idseq>();

        // Completion times are stored as whole seconds since this epoch so they fit in an int sort
        // key; a value that is missing or cannot be parsed leaves seq at 0, which sorts such
        // entries last.
        DateTime epoch = new DateTime(2015, 1, 1);

        for (int achievement_type = 0; achievement_type < m_GetUserAchievement.mGetAchievements.Count; achievement_type++)
        {
            List<int> list = null;
            switch (achievement_type)
            {
                case (int)ListType.NORMAL: list = m_NormalList; break;
                case (int)ListType.DAILY: list = m_DailyList; break;
                case (int)ListType.EVENT: list = m_EventList; break;
            }

            var listcanget = new List<idseq>();
            var listeventcanget = new List<idseq>();
            var list_notget = new List<idseq>();
            var event_list_notget = new List<idseq>();

            foreach (var item in m_GetUserAchievement.mGetAchievements[achievement_type])
            {
                int id = item.id;
                if (item.achievement_status == completed)
                {
                    var completedItem = new idseq(id, 0, 0);
                    DateTime last_updated;
                    if (item.last_updated != null && DateTime.TryParse(item.last_updated, out last_updated))
                    {
                        completedItem.seq = (int)((last_updated - epoch).Ticks / (10000000L));
                    }
                    compliteList.Add(completedItem);
                    continue;
                }

                // 明示的な【全て】のリストには、データベースに存在しないidが出回ることがあるので除外
                var data = AchievementsDataManager.Get(id);
                // Entries that are not earned are dropped when the catalogue has no such id or
                // when their unlock stage is still locked.
                if (data == null
                    || UnlockContentStageManager.IsLocked((UnlockContentStageManager.UnlockStage)data.unlock_content_id)
                ) {
                    continue;
                }

                var status = GetDataAchievementStatus(id);
                int progress = 0;
                int max_value = data.desired_value;
                if (status != null && max_value>0)
                {
		                // Progress is value divided by target, times 10, clamped to 0 to 100. For
		                // example, value 5 of target 10 gives 5, and value 30 of target 10 gives
		                // 30. When there is no status or the target is 0, progress stays 0.
		                progress = (int)(((float)status.value / max_value)*10);
		                progress = progress < 0 ? 0 : progress;
		                progress = progress > 100 ? 100 : progress; 
                }
                var successList = new idseq(id, data.seq, progress);
                successList.category = data.category;
                successList.max_value = data.desired_value;
                bool is_limited = false;
                // 期限付きのお知らせしたい実績であるか
                DateTime end_at;
                // An end date that parses and counts as a limited-time offer moves the entry into
                // the time-limited groups. Its category becomes -1 and its max_value 0 to mark it.
                if (data.end_at != null && DateTime.TryParse(data.end_at, out end_at))
                {
                    if (GameStateManager.IsLimitedTimeOffer(end_at)) {
                        is_limited = true;
                        successList.category = -1;  //期限付きであることを識別させるため
                        successList.max_value = 0;
                    }
                }

                // Status 2 (listed) means the reward can be claimed now. Every other status that
                // is not completed goes into the not-yet groups.
                if (item.achievement_status == listed) {
                    if (is_limited) { 
                        listeventcanget.Add(successList);
                    } else {
                        listcanget.Add(successList);
                    }
                } else {
                    if (is_limited) {
                        event_list_notget.Add(successList); 
                    } else {
                        list_notget.Add(successList);
                    }
                }
            }

            if (list != null)
            {
                // Claimable entries are sorted by catalogue seq. Not-yet entries are sorted by
                // progress, highest first, then by seq; for example, progress 7 comes before
                // progress 3.
                listcanget.Sort((a, b) => (a.seq - b.seq));
                listeventcanget.Sort((a, b) => (a.seq - b.seq));
                event_list_notget.Sort((a, b) => {
                    var progressComp = b.progress.CompareTo(a.progress);
                    return (progressComp != 0) ? progressComp : (a.seq - b.seq);
                });
                list_notget.Sort((a, b) => {
                    var progressComp = b.progress.CompareTo(a.progress);
                    return (progressComp != 0) ? progressComp : (a.seq - b.seq);
                });

                // Final order: time-limited claimable, claimable, time-limited not-yet, not-yet.
                // Only the ids are copied into the list.
                listeventcanget.AddRange(listcanget);
                listeventcanget.AddRange(event_list_notget);
                listeventcanget.AddRange(list_notget);

                foreach (var item in listeventcanget)
                {
                    list.Add(item.id);
                }
            }
        }

        // 昔達成したもの、の一覧 -> 最終達成日時順に
        compliteList.Sort((a, b) => (b.seq - a.seq));
        // The list is sorted by completion seconds in descending order, so the most recently
        // earned entry comes first.
        foreach (var item in compliteList)
        {
            m_AlreadyList.Add(item.id);
        }
    }
    #region        
    /// <summary>
    /// Linear search across all type lists of the last response, returning the first entry with the
    /// id. It returns null before any response has arrived or when the id is not found.
    /// </summary>
    public GetAchievement GetDataGetAchievement(int search_id)
    {
        if (m_GetUserAchievement != null)
        {
            foreach (List<GetAchievement> cList in m_GetUserAchievement.mGetAchievements)
            {
                foreach(GetAchievement result in cList)
                {
                    if (result.id == search_id)
                    {
                        return result;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Same linear search over the status list; SetupAchievementList uses it for the progress
    /// values.
    /// </summary>
    public AchievementStatus GetDataAchievementStatus(int search_id)
    {
        if (m_GetUserAchievement != null)
        {
            foreach (AchievementStatus result in m_GetUserAchievement.mAchievementStatuses)
            {
                if (result.achievement_id == search_id)
                {
                    return result;
                }
            }
        }
        return null;
    }
    
    #endregion

    #endregion

    // Update is called once per frame
    public void Update()
    {
        // RESULT_WAIT does nothing here, because the dialog callbacks move the state on. CLOSE
        // finishes once and moves to END, so later frames do nothing.
        switch (m_state)
        {
            case State.INIT:
                ProcInit();
                break;
            case State.NETWORK_START:
                ProcNetworkStart();
                break;
            case State.NETWORK_WAIT:
                ProcNetworkWait();
                break;
            case State.NETWORK_WAIT2:
                ProcNetworkWait2();
                break;
            case State.MAIN:
                ProcMain();
                break;
            case State.RESULT_WAIT:
                break;
            case State.CLOSE:
                m_state = State.END;
                m_is_close = false;
                m_Result = (int)BaseDialog.Result.Close;
                Finish(m_Result);
                break;
        }
        // The back button is handled and close requests are honored only in MAIN and RESULT_WAIT,
        // which depends on the numeric order of State.
        if (m_state >= State.MAIN
            && m_state < State.CLOSE
        ) {
            BackButtonManager.Instance.BackButtonProc(this.gameObject,new BackButtonManager.Callback(ClickCloseButton));
            if (m_is_close)
            {
                Finish(m_Result);
            }
        }

    }
    #region メインロジック
    private void ProcInit()
    {
        // Every opening starts on the daily tab.
        m_DispListNo = (int)ListType.DAILY;
        ChangeAllToggle(m_DispListNo);
        ResetGameCenterButton();

        m_state = State.NETWORK_START;
    }
    private void ProcNetworkStart()
    {
        SendMessageGetUserAchievements();
        m_state = State.NETWORK_WAIT;
    }

    private void ProcNetworkWait()
    {
        // Waits until a successful list response arrives; a failed response leaves the state in
        // NETWORK_WAIT.
        if (m_is_message_get_list)
        {
            GameStateManager.GetInstance().SetLoadingCircle(true,true);
            m_state = State.NETWORK_WAIT2;
        }
    }
    private void ProcNetworkWait2()
    {
        const int listed = 2;

        // 実績達成リストを作る
        SetupAchievementList();

        // 実績リストの更新
        UpdateAchievementList((int)ListType.NORMAL);
        // The already-earned panel is not filled here; ProcMain fills it when that tab is first
        // chosen.
        UpdateAchievementList((int)ListType.DAILY);
        UpdateAchievementList((int)ListType.EVENT);

        ChangeDispAchievementList(m_DispListNo);
        // Converts the displayed index to the flag encoding, so the already-earned tab becomes 0
        // and the others index + 1. This keeps ProcMain from treating the current tab as a new
        // request. Pending claim and service requests are also cleared.
        int tgllist = (m_DispListNo == (int)ListType.ALREADY) ? 0 : m_DispListNo + 1;
        m_is_unget_changelist = tgllist;
        m_is_already_changelist = (m_DispListNo == (int)ListType.ALREADY);
        m_is_achievementaward = false;
        m_is_gamecenter = false;

        GameStateManager.GetInstance().SetLoadingCircle(false,true);

        m_state = State.MAIN;

        // Each tab badge counts the entries in that list whose status is listed, meaning claimable
        // now. For example, two claimable daily entries show badge 2, and 1200 would be shown as
        // 999 under the default limit.
        int[] badgeCounts = { 0, 0, 0 };
        for (int i = 0; i < (int)ListType.ALREADY; i++)
        {
            List<int> list = null;
            GameObject badge = null;
            Text badgeText = null;
            switch ((ListType)i)
            {
                case ListType.NORMAL:
                    list = m_NormalList;
                    break;
                case ListType.EVENT:
                    list = m_EventList;
                    break;
                case ListType.DAILY:
                    list = m_DailyList;
                    break;
            }

            if (e_ToggleBadge.Length > i)
            {
                badge = e_ToggleBadge[i];
            }
            if (e_ToggleBadgeText.Length > i)
            {
                badgeText = e_ToggleBadgeText[i];
            }
            badgeCounts[i] = 0;
            if (list != null)
            {
                foreach (int itemID in list)
                {
                    var item = GetDataGetAchievement(itemID);
                    if (item != null && item.achievement_status == listed) {
                        badgeCounts[i]++;
                    }
                }
            }

            if (badge != null)
            {
                // Visibility is decided before the count is capped, so any positive count shows
                // the badge.
                badge.SetActive(badgeCounts[i] > 0);
            }

            if (badgeText != null)
            {
				if (badgeCounts[i] > e_BadgeNumLimit) {
					badgeCounts[i] = e_BadgeNumLimit;
				}
                badgeText.text = badgeCounts[i].ToString();
            }
        }

    }

    private void ProcMain()
    {
        // Applies a pending unclaimed-tab switch: shows and fills that panel, updates the toggles,
        // and drops any pending switch to the earned tab.
        if (m_is_unget_changelist > 0 && m_DispListNo != (m_is_unget_changelist - 1))
        {
            m_DispListNo = (m_is_unget_changelist - 1);
            ChangeDispAchievementList(m_DispListNo);
            UpdateAchievementList(m_DispListNo);
            ChangeAllToggle(m_DispListNo);
            m_is_already_changelist = false;
        }
        // The switch to the earned tab works the same way but clears the unclaimed selection to 0,
        // keeping the two flags exclusive.
        if (m_is_already_changelist && m_DispListNo != (int)ListType.ALREADY)
        {
            m_DispListNo = (int)ListType.ALREADY;
            ChangeDispAchievementList(m_DispListNo);
            UpdateAchievementList(m_DispListNo);
            ChangeAllToggle(m_DispListNo);
            m_is_unget_changelist = 0;
        }

        //実績達成
        if (m_is_achievementaward)
        {
            // The request is sent once and the flag cleared right away. State stays MAIN until the
            // callback moves it.
            SendMessageReceiveAchievementAward(m_get_achievement_id);
            m_is_achievementaward = false;
        }
        
        //GameCenter
        if (m_is_gamecenter)
        {
            // The sign-in or achievement screen was already started by the click handler, so
            // clearing the flag only allows the next press.
            m_is_gamecenter = false;
        }

        //今GameCenterにログインしてるか
        m_gamecenter_check_count++;
        // Every GAMECENTER_CHECK_BORDER frames in MAIN (30 by default), this checks whether a
        // session shown as signed in has been lost.
        if (m_gamecenter_check_count >= GAMECENTER_CHECK_BORDER)
        {
            //GameCenterのログインしているかどうかチェック
            if (m_gamecenter_checkflag && !ExternalAchievementManager.GetIsLogin())
            {
                // Turns the flag off and reports the lost session to the manager, so the button
                // switches to off in the call below.
                e_gamecenter_flag = false;
                ExternalAchievementManager.ProcessAuthenticate(false);
            }
            m_gamecenter_check_count = 0;
        }

        SetEnableGameCenterButton(e_gamecenter_flag);
    }
    #endregion
}
