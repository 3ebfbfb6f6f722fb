/*
 * Runs the coaching screen as a per-frame state machine: Update calls one Proc step for the
 * current m_state, and each step either waits or moves m_state on. UI handlers only raise flags,
 * and the Proc methods read and clear them on the next frame. The normal path goes INIT, then
 * PLAYERDATA_INIT, then PLAYERDATA, where the user can open the player list or the coach list, or
 * press start. Start runs through the cheat check, COACHING_STARTCHECK and COACHINGRESULT_INIT,
 * which sends the use-coach request. Its callback shows a level-up report, and closing that report
 * returns to INIT. A COACH_MASTER_NOT_MATCH reply takes a detour through MASTER_CHECK to refresh
 * master data and then retries. The chosen coaches live in m_UseCoachItemList, and CalcCoachExp
 * derives the money, experience and max-level flag from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;

public class CoachingScene : SceneBaseInMenuCommon {

    /// <summary>
    /// Update dispatches on these values; most *_INIT steps set up a panel and then move to the
    /// state of the same name, which polls flags each frame.
    /// </summary>
    enum State
    {
        INIT = 0,
        PLAYERDATA_INIT,
        PLAYERDATA,
        CHEAT_TOOL_CHECK,
        CHEAT_TOOL_CHECK_WAIT,
        MASTER_CHECK,
        MASTER_CHECK_WAIT,
        COACHING_STARTCHECK,
        COACHINGRESULT_INIT,
        COACHINGRESULT,
        PLAYERLIST_INIT,
        PLAYERLIST,
        COACHLIST_INIT,
        COACHLIST_GET,
        COACHLIST,
        END,
    };
    /// <summary>
    /// Item IDs of the selected coaches, one per slot, where 0 marks an empty slot. The 10 slots
    /// cap how many coaches one request can carry and how many slot objects SelectedCoachDisp looks
    /// up.
    /// </summary>
    private int[] m_UseCoachItemList = new int[10];                 // 利用するコーチアイテムID
    public static int USE_COACH_ITEM_MAX = 0;
    public CampaignTelopScroll e_CampaignTelopScroll;               // キャンペーンテキスト

    public Text e_CampaignSceneTitle;                               // キャンペーンシーンタイトル

    /// <summary>
    /// Owned footballer ID of the chosen player; 0 means none. A positive value is required to
    /// unlock the start button and to show the coach setting button.
    /// </summary>
    public long e_PlayerId;                                         // プレイヤーID
    public TrainingPlayerPanelList e_PlayerList;                    // 選手リスト
    public TrainingPlayerDetail e_DataScript;                       // 操作データスクリプト
    public GameObject e_CoachPanel;                                 // コーチ設定パネル
    public CoachingItemList e_CoachList;                            // コーチリスト
    public CoachingExpWindow e_ExpWindow;                           // スライダーと経験値表示

    public Text e_CoachListText;                                    // コーチ設定タイトル
    public Text e_CoachNumText;                                     // コーチ設定本数
    public Text e_TapCoachSelect;                                   // コーチピッカー説明
    public LockButton e_LockStartButton;                            // ロックボタン
    public Text e_LockStartText;                                    // はじめるボタンテキスト


    private GameObject m_CanvasListObj;                             // プレイヤーリスト表示オブジェクト
    private GameObject m_CanvasDetailObj;                           // 操作パネル表示オブジェクト
    private GameObject m_CanvasCoachObj;                            // コーチリスト表示オブジェクト

    /// <summary>
    /// Current step; Update reads it every frame, and callbacks from network replies and dialogs
    /// also write it.
    /// </summary>
    private State m_state = State.INIT;
    /// <summary>
    /// Click flags raised by the Click* handlers and consumed by ProcPlayerData, ProcPlayerList and
    /// ProcCoachList, so input is handled in Update rather than inside the UI callback.
    /// </summary>
    private bool m_is_back = false;
    private bool m_is_start = false;
    private bool m_is_help = false;
    private bool m_is_coach = false;

    /// <summary>
    /// Raised by clickButtonEvent when the player list reports a selection; ProcPlayerList acts on
    /// it.
    /// </summary>
    private bool m_is_player_select = false;
    private bool m_is_coach_ok = false;
    private bool m_is_profile = false;
    /// <summary>
    /// True while the over-max-level confirm dialog is open, so ProcPlayerData returns early
    /// instead of opening it again every frame.
    /// </summary>
    private bool m_is_maxlevel_dialog = false;
    /// <summary>
    /// True from a successful use-coach reply until its report closes; ProcPlayerData ignores input
    /// while it is set.
    /// </summary>
    private bool m_is_message_use_coach = false;

    /// <summary>
    /// Guard so ProcCoachingResultInit sends the request only once, plus the flag the report's
    /// close handler raises.
    /// </summary>
    private bool m_is_request_result_start = false;
    private bool m_is_request_result_end = false;
    /// <summary>
    /// Coach item fetch state: request sent, and reply received successfully.
    /// </summary>
    private bool m_is_request_item = false;
    private bool m_is_message_get_user_itemstack = false;

    /// <summary>
    /// Player ID at the moment the list opened; picking a different player clears the coach
    /// selection.
    /// </summary>
    private long m_old_PlayerId = 0;
    private int m_UseCoach_Money = 0;
    private int m_UseCoach_Exp = 0;
    /// <summary>
    /// Set by CalcCoachExp: true when the selected experience would carry the player to the level
    /// cap, so start first asks for confirmation.
    /// </summary>
    private bool m_UseCoachMaxLevelFlag = false;  // 上限のため、コーチ不可フラグ
    private int m_UseCoachNum = 0;  //　選択しているコーチの本数

    private List<ItemStack> m_Items = null;
    private Player m_PlayerData = null;
    /// <summary>
    /// Footballer data returned by the use-coach reply; it replaces the stored copy in
    /// GameStateManager once the report is closed.
    /// </summary>
    private OwnedFootballerData m_Result_OwnedFootballerData;

    /// <summary>
    /// Master check flags: reply received, master data set up from a versions list, and whether the
    /// check was triggered by a COACH_MASTER_NOT_MATCH reply.
    /// </summary>
    private bool m_is_master_check = false;
    private bool m_is_master_setup = false;
    private bool m_is_master_check_after_not_match = false;

    /// <summary>
    /// Registers the scene with SceneChanger, starts it hidden and clears every coach slot.
    /// </summary>
    void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.COACHING, this);
        ActivateScene(false, false);

        for (int i = 0; i < this.m_UseCoachItemList.Length; i++)
        {
            this.m_UseCoachItemList[i] = 0;
        }
        this.m_UseCoachNum = 0;
    }
    // Use this for initialization
    void Start()
    {
        // The three canvases are toggled so that the Proc steps show exactly one of them at a
        // time.
        m_CanvasListObj = this.transform.Find("CanvasPlayerList").gameObject;
        m_CanvasDetailObj = this.transform.Find("CanvasDetailNEW3").gameObject;
        m_CanvasCoachObj = this.transform.Find("CanvasCoachListNew2").gameObject;

        string tmp_text = String.Empty;

        // Each label takes its text from a key via TextDataManager.Change and TextUtility.Replace;
        // the null checks let the scene run when a label is not assigned.
        if (this.e_CampaignSceneTitle != null)
        {
            tmp_text = "MSG_COACHING_T_TITLE";
            tmp_text = TextUtility.Replace((TextDataManager.Change(tmp_text)));
            e_CampaignSceneTitle.text = tmp_text;
        }

        if (this.e_TapCoachSelect != null)
        {
            tmp_text = "MSG_COACHING_T_COACHSELECT";
            tmp_text = TextUtility.Replace((TextDataManager.Change(tmp_text)));
            e_TapCoachSelect.text = tmp_text;
        }

        if (this.e_CoachListText != null)
        {
            tmp_text = "MSG_COACHING_T_COACH_SELECT_HEADLINE";
            tmp_text = TextUtility.Replace((TextDataManager.Change(tmp_text)));
            e_CoachListText.text = tmp_text;
        }

        if (this.e_LockStartText != null)
        {
            tmp_text = "MSG_COMMON_B_OK";
            tmp_text = TextUtility.Replace((TextDataManager.Change(tmp_text)));
            e_LockStartText.text = tmp_text;
        }
        
        
        MenuCommon.Instance.SetBackButtonEnable(true);
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Ends any tutorial button and mask and resets the coach data manager before the base class
    /// exit runs.
    /// </summary>
    protected override void exit()
    {
        if (global::TutorialManager.IsExistInstance)
        {
            TutorialManager manager = global::TutorialManager.GetInstance();
            manager.EndButton();
            manager.EndMask();
        }

        if (CoachesDataManager.IsExistInstance)
        {
            CoachesDataManager.Instance.Reset();
        }

        base.exit();
    }

    /// <summary>
    /// Each re-enable starts over from INIT with no player selected.
    /// </summary>
    void OnEnable()
    {
        this.e_PlayerId = 0L;
        m_state = State.INIT;
    }

    /// <summary>
    /// Hooks the player list and coach list callbacks to the flag-raising handlers, loads and sorts
    /// coach data when the manager holds none, then restarts the state machine.
    /// </summary>
    protected override void init()
    {
        base.init();
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
        // Deck check is switched off on the player list used by this scene.
        this.e_PlayerList.SetSelectPlayerCallback(clickButtonEvent);
        this.e_PlayerList.GetComponent<TrainingPlayerPanelList>().SetDeckCheckFlag(false);
        this.e_CoachList.SetOKButtonCallback(clickButtonEvent_CoachList);

        // Loading runs only when no coach data is held, so a reopened scene reuses what is already
        // loaded.
        if (CoachesDataManager.Count == 0)
        {
            CoachesDataManager.Instance.Load(-1);
            CoachesDataManager.Instance.MakeSortItemList();
        }

        Sound.Play(Sound.BGM.ID_001, true);

        SimpleTutorialManager.CheckShow(SimpleTutorialManager.Mode.UseCoach, null);

        m_state = State.INIT;
    }

    /// <summary>
    /// キャンペーンテロップ設定
    /// </summary>
    void BuidCampaignList()
    {
        // Replaces the scrolling telop with a single information message and starts it from index
        // 0.
        if (this.e_CampaignTelopScroll != null)
        {
            this.e_CampaignTelopScroll.AllClear();

            string text = "MSG_COACHING_T_INFOMATION";
            text = TextDataManager.Change(text);
            this.e_CampaignTelopScroll.AddString(text);
            this.e_CampaignTelopScroll.startTelop(0);
        }
    }

    /// <summary>
    /// ユーザーアイテムスタック取得
    /// </summary>
    void SendMessageGetUserItemStacks()
    {
        // Cleared before sending, so ProcCoachListGet keeps waiting until a successful reply sets
        // it again.
        this.m_is_message_get_user_itemstack = false;

        int type = 7;

        new Network.MessageGetUserItemStacks(CallbackMessageGetUserItemStacks, type, null).Run();

    }
    /// <summary>
    /// On success, stores the items, hands them to the coach list and marks the fetch done. On
    /// error it returns false and the done flag stays false.
    /// </summary>
    bool CallbackMessageGetUserItemStacks(Network.Message message)
    {
        bool is_success = false;

        Network.MessageGetUserItemStacks response_message = (Network.MessageGetUserItemStacks)message;

        if (response_message.isError == false)
        {
            this.m_Items = response_message.mItems;

            // ToDictionary needs every item_id to be unique; a repeated ID throws before the list
            // is passed on.
            Dictionary<int, ItemStack> items_table =
                    this.m_Items
                        .ToDictionary(data => (data.item_id),
                        data => (data));

            if (items_table != null)
            {
                this.e_CoachList.SetListData(this.m_Items);
            }

            this.m_is_message_get_user_itemstack = true;
            is_success = true;
        }

        return (is_success);
    }


    /// <summary>
    /// 育成相談実行
    /// </summary>
    void SendMessageUseCoach(int _userFootballerId, List<UserTicket> _itemIds)
    {
        // Sends the chosen footballer and coach tickets along with the master versions that
        // SceneDefine supplies for this request.
        m_is_message_use_coach = false;

        // Cleared on every send, so a later master check shows the not-match dialog only when this
        // request was the one rejected.
        m_is_master_check_after_not_match = false;

        List<MasterVersion> tmp_list = SceneDefine.GetMessageUseCoachMasterVersions();
        
        new Network.MessageUseCoach(CallbackMessageUseCoach, _userFootballerId, _itemIds, tmp_list).Run();
    }
    /// <summary>
    /// On success, stores the new footballer data, blocks input in PLAYERDATA and shows a
    /// before/after level-up report. On error, it picks the next state from the status code, and
    /// most codes fall back to PLAYERDATA.
    /// </summary>
    bool CallbackMessageUseCoach(Network.Message message)
    {
        bool is_success = false;
        string error_message = string.Empty;
        Network.MessageUseCoach response_message = (Network.MessageUseCoach)message;

        if (response_message.isError == false)
        {
            this.m_Result_OwnedFootballerData = response_message.mUserFootballer;

            this.m_is_message_use_coach = true;
            
            string tmp_msg = "MSG_COMMON_D_PRACTICE01";
            tmp_msg = TextUtility.Replace((TextDataManager.Change(tmp_msg)));

            LevelUpReportList tmp_list = new LevelUpReportList();

            // Old values are read from GameStateManager before the overwrite in the report's close
            // handler, which is what lets the report show both.
            Dictionary<long, OwnedFootballerData> table = GameStateManager.mOwnedFootballerData.mValue;

            // The footballer is matched by owned ID; if no entry matches, the report is shown with
            // no entries.
            foreach (OwnedFootballerData data in table.Values)
            {
                if (this.m_PlayerData.m_OwnedFootballerID == data.id)
                {
                    LevelUpReportData tmp_data = 
                        LevelUpReportData
                            .CreateFootballerLevelUp(tmp_msg, 
                                                     data.footballer_id, 
                                                     data.commonData.name,
                                                     data.level, 
                                                     m_Result_OwnedFootballerData.level,
                                                     (int)data.experience,
                                                     (int)m_Result_OwnedFootballerData.experience,
                                                     data.level_experience, 
                                                     m_Result_OwnedFootballerData.level_experience,
                                                     m_Result_OwnedFootballerData.limit_break);
                    tmp_list.Add(tmp_data);
                    break;
                }
            }

            tmp_list.SetTitle(TextDataManager.Change("MSG_COACHING_T_RESULT_TITLE"));

            // Runs when the report is closed: it stores the new data, reloads team parameters and
            // restarts from INIT. e_PlayerId is kept, so the same player is shown again with an
            // empty coach selection.
            tmp_list.StartReport((delegate()
            {
                m_is_request_result_end = true;

                m_is_back = false;
                m_is_start = false;
                m_is_help = false;
                m_is_maxlevel_dialog = false;

                // Overwriting here, after the report, keeps the before values valid while the
                // report is displayed.
                GameStateManager.OverwriteOwnedFootballerData(m_Result_OwnedFootballerData);
                TeamManager.GetInstance().ReloadPlayerTeamParameter();
                // Returning to INIT clears the selected coaches, so the next run starts with none.
                m_state = State.INIT;

                m_is_message_use_coach = false;
            }));

            is_success = true;
        }
        else
        {
            // All listed codes except two set PLAYERDATA and return false. NOT_ENOUGH_GAME_POINT
            // and COACH_MASTER_NOT_MATCH return true.
            switch (response_message.statusCode)
            {
                case Network.StatusCode.USER_FOOTBALLER_NOT_FOUND:
                    m_state = State.PLAYERDATA;
                    break;
                // Yes in this dialog changes to the PLAYER_SELL_LIST scene; the state still
                // returns to PLAYERDATA, so No just leaves the user on the screen.
                case Network.StatusCode.NOT_ENOUGH_GAME_POINT:
                    {
                        string dt = TextDataManager.Change("MSG_SHOP_D_GAMEPOINTSHORT");
                        DialogManager.GetInstance().CallAppliDialogBase(dt, BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
                        {
                            if (result == (int)BaseDialog.Result.Yes)
                            {
                                SceneChanger.Instance.SceneChange(SceneChanger.SceneName.PLAYER_SELL_LIST,true);
                            }
                        });
                    }
                    m_state = State.PLAYERDATA;
                    return (true);
                case Network.StatusCode.TRAINING_FOOTBALLER_MAX_LEVEL:
                    m_state = State.PLAYERDATA;
                    break;
                case Network.StatusCode.CANNOT_TRAINING_ON_ABROAD:
                    m_state = State.PLAYERDATA;
                    break;
                case Network.StatusCode.CANNOT_TRAINING_ON_TRADE:
                    m_state = State.PLAYERDATA;
                    break;
                // The server rejected the coach master, so master data is refreshed through
                // MASTER_CHECK before the request is retried.
                case Network.StatusCode.COACH_MASTER_NOT_MATCH:
                    m_state = State.MASTER_CHECK;
                    m_is_master_check_after_not_match = true;
                    // Pairs with the SubNetworkAccess that ProcMasterVersionCheck calls just
                    // before sending the versions request.
                    DialogManager.GetInstance().AddNetworkAccess();
                    return (true);
                default:
                    m_state = State.PLAYERDATA;
                    break;
            }

            if (!string.IsNullOrEmpty(error_message))
            {
                DialogManager.GetInstance().CallAppliDialogBase(error_message, BaseDialog.ButtonType.Ok,
                    (Dialog dialog, int result) =>
                    {
                        m_state = State.PLAYERDATA;
                    });
                is_success = true;
            }
        }

        return (is_success);
    }

    /// <summary>
    /// マスターチェック
    /// </summary>
    void SendMessageMasterCheck()
    {
        // Both flags are cleared so ProcMasterVersionCheck waits for this reply.
        m_is_master_check = false;

        m_is_master_setup = false;
        
        new Network.MessageGetVersions(CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[6], false).Run();
    }
    /// <summary>
    /// A null or error reply sends the screen back to PLAYERDATA and returns false. On success the
    /// check flag is set, and setup counts as done only when a versions list came back.
    /// </summary>
    bool CallbackMessageMasterCheck(Network.Message message)
    {
        bool isSuccess = false;

        if (message == null)
        {
            return isSuccess;
        }

        Network.MessageGetVersions msg = message as Network.MessageGetVersions;

        if (msg != null && msg.isError == false)
        {
            m_is_master_check = true;

            if (msg.mVersionsList != null)
            {
                GameTotalDataManager.GetInstance().SetupAll(msg.mVersionsList, true);
                m_is_master_setup = true;
            }
            else
            {
                m_is_master_setup = false;
            }

            isSuccess = true;
        }

        if (false == isSuccess)
        {
            m_state = State.PLAYERDATA;
        }

        return (isSuccess);
    }

    /// <summary>
    /// Player list callback: stores the player, and its owned ID becomes e_PlayerId; the flag is
    /// read by ProcPlayerList.
    /// </summary>
    public void clickButtonEvent(Player _player)
    {
        this.m_PlayerData = _player;
        this.e_PlayerId = this.m_PlayerData.m_OwnedFootballerID;
        m_is_player_select = true;
    }

    public void clickButtonEvent_CoachList()
    {
        m_is_coach_ok = true;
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

    /// <summary>
    /// Unlocks start only when a player is chosen and at least one coach is selected.
    /// </summary>
    void LockStartButton()
    {
        if (e_LockStartButton != null)
        {
            if ((e_PlayerId > 0) && (m_UseCoachNum > 0))
            {
                this.e_LockStartButton.mLocked = false;
            }
            else
            {
                this.e_LockStartButton.mLocked = true;
            }
        }
    }
    public void ClickHelpButton()
    {
        m_is_help = true;
    }
    public void ClickCoachSettingButton()
    {
        m_is_coach = true;
        Sound.PlayDecideSE();
    }

    /// <summary>
    /// The first switch runs the step for the current state, and END has no case, so the scene
    /// idles there until a dialog callback moves it. The second switch is evaluated after the step,
    /// so the back button is processed only while the screen rests in PLAYERDATA, PLAYERLIST or
    /// COACHLIST.
    /// </summary>
    public void Update()
    {
        switch (m_state)
        {
            case State.INIT:
                ProcInit();
                break;
            case State.PLAYERDATA_INIT:
                ProcPlayerDataInit();
                break;
            case State.PLAYERDATA:
                ProcPlayerData();
                break;
            case State.CHEAT_TOOL_CHECK:
                ProcCheatToolCheck();
                break;
            // No step runs here, so once the cheat checker has acted, the scene stays parked.
            case State.CHEAT_TOOL_CHECK_WAIT:
                break;
            case State.MASTER_CHECK:
            case State.MASTER_CHECK_WAIT:
                ProcMasterVersionCheck();
                break;
            case State.COACHING_STARTCHECK:
                ProcCoachingStartCheck();
                break;
            case State.COACHINGRESULT_INIT:
                ProcCoachingResultInit();
                break;
            case State.COACHINGRESULT:
                ProcCoachingResult();
                break;
            case State.PLAYERLIST_INIT:
                ProcPlayerListInit();
                break;
            case State.PLAYERLIST:
                ProcPlayerList();
                break;
            case State.COACHLIST_INIT:
                ProcCoachListInit();
                break;
            case State.COACHLIST_GET:
                ProcCoachListGet();
                break;
            case State.COACHLIST:
                ProcCoachList();
                break;
        }
        switch (m_state)
        {
            case CoachingScene.State.PLAYERDATA:
            case CoachingScene.State.PLAYERLIST:
            case CoachingScene.State.COACHLIST:
                BackButtonManager.GetInstance().BackButtonProc(gameObject);
                break;
        }
    }

    //==========================================================================================
    //      INIT
    //==========================================================================================
    /// <summary>
    /// 初期化
    /// </summary>
    void ProcInit()
    {
        // Hides all three canvases, rebuilds the telop, clears both the list widget's selection
        // and the local slots and totals, and relocks start.
        m_CanvasListObj.SetActive(false);
        m_CanvasDetailObj.SetActive(false);
        m_CanvasCoachObj.SetActive(false);

        BuidCampaignList();
        // Clearing the widget as well as the slots keeps them in step; otherwise the coach list
        // would reopen with the old choices.
        this.e_CoachList.ResetSelectedList();
        this.InitUseCoachItem();
        LockStartButton();

        m_state = State.PLAYERDATA_INIT;
    }
    //==========================================================================================
    //      PLAYERDATA_INIT
    //==========================================================================================
    /// <summary>
    /// 選手データの初期化
    /// </summary>
    void ProcPlayerDataInit()
    {
        // Shows the detail canvas and validates the chosen player. A player found in the owned
        // data enables the coach setting button unless they are already at the level cap, in which
        // case a dialog clears the player when dismissed.
        m_CanvasListObj.SetActive(false);
        m_CanvasDetailObj.SetActive(true);
        m_CanvasCoachObj.SetActive(false);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);

        bool tmp_is_enable = false;
        if (e_PlayerId > 0)
        {
            bool tmp_is_level_max = false;
            // The cap comes from rarity and limit break; for example, a player at level 50 whose
            // cap is 50 triggers the LVMAX dialog.
            foreach (OwnedFootballerData tmp_data in GameStateManager.mOwnedFootballerData.mValue.Values)
            {
                if (tmp_data.id == e_PlayerId)
                {
                    tmp_is_enable = true;
                    int tmp_level_max = FootballerLevelDataManager.GetLevelMax(tmp_data.commonData.rarity_id, 
                                                                                tmp_data.limit_break);
                    if (tmp_data.level >= tmp_level_max)
                    {
                        tmp_is_level_max = true;
                        break;
                    }
                }
            }

            // The dialog callback runs later, so this pass still refreshes the display with the
            // current player; the OK handler then blanks the player and the exp window.
            if (tmp_is_level_max)
            {
                tmp_is_enable = false;

                string tmp_text = "MSG_COACHING_D_LVMAX";
                DialogManager.GetInstance().CallAppliDialogBase(TextDataManager.Change(tmp_text), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
                {
                    e_PlayerId = 0;
                    m_PlayerData = null;

                    e_DataScript.SetNoPlayer();

                    m_UseCoach_Money = 0;
                    m_UseCoach_Exp = 0;
                    CoachExpSet();
                });
            }
            else
            {
                // e_PlayerId and m_PlayerData are set together in clickButtonEvent, so a positive
                // ID implies player data to display.
                this.e_DataScript.SetPlayerParams(this.m_PlayerData);
            }
        }
        else
        {
            tmp_is_enable = false;
            e_DataScript.SetNoPlayer();
        }

        // The setting button is shown only for a valid player below the cap.
        GameObject coach_setting_obj = e_CoachPanel.transform.Find("SettingButton").gameObject;
        coach_setting_obj.SetActive(tmp_is_enable);
        
        
        LockStartButton();
        CoachExpSet();
        SelectedCoachDisp();
        
        // Pending clicks are dropped on entry, so presses made on another panel do not act here.
        this.m_is_message_use_coach = false;

        m_is_back = false;
        m_is_start = false;
        m_is_help = false;
        m_is_coach = false;
        m_is_maxlevel_dialog = false;

        m_state = State.PLAYERDATA;
    }
    //==========================================================================================
    //      PLAYERDATA
    //==========================================================================================
    void ProcPlayerData()
    {
        // Waits while the max-level dialog or a coaching result is pending. Otherwise it handles
        // one request per frame in priority order: coach setting, start, help, player select, then
        // profile.
        if (m_is_maxlevel_dialog)
        {
            return;
        }
        if (m_is_message_use_coach)
        {
            return;
        }

        if (m_is_coach)
        {
            m_is_coach = false;
            m_state = State.COACHLIST_INIT;
        }
        else if (m_is_start)     //  開始
        {
            // Start also needs a player and at least one coach; without them the press is
            // discarded.
            if ((e_PlayerId > 0) && (m_UseCoachNum > 0))
            {
                // When the selected experience reaches the level cap, the user must confirm. Yes
                // continues to the cheat check, while No or Close returns to PLAYERDATA with the
                // flags cleared.
                if (m_UseCoachMaxLevelFlag == true) // 上限の場合
                {
                    string tmp_text = "MSG_COACHING_T_COACHLVMAX";
                    DialogManager.GetInstance().CallAppliDialogBase(TextDataManager.Change(tmp_text),
                                                                    BaseDialog.ButtonType.YesNoClose,
                                                                    (dialog, result) =>
                                                                    {
                                                                        if (result == (int)BaseDialog.Result.Yes)
                                                                        {
                                                                            // Each AddNetworkAccess on this path is matched by
                                                                            // the SubNetworkAccess issued just before the next
                                                                            // request is sent.
                                                                            DialogManager.GetInstance().AddNetworkAccess();
                                                                            m_state = State.CHEAT_TOOL_CHECK;
                                                                        }
                                                                        else if (result == (int)BaseDialog.Result.No ||
                                                                                  result == (int)BaseDialog.Result.Close)
                                                                        {
                                                                            m_is_maxlevel_dialog = false;
                                                                            m_is_start = false;
                                                                            m_is_start = false;
                                                                            m_is_help = false;
                                                                            m_is_coach = false;
                                                                            m_state = State.PLAYERDATA;
                                                                        }
                                                                    });
                    m_is_maxlevel_dialog = true;
                }
                else // 実行
                {
                    DialogManager.GetInstance().AddNetworkAccess();
                    m_state = State.CHEAT_TOOL_CHECK;
                }
            }
            else
            {
                m_is_start = false;
            }
        }
        else if (m_is_help)
        {
            m_is_help = false;
        }
        else if (e_DataScript.GetSelectButton())
        { // プレイヤー選択
            // The loading circle is turned off in ProcPlayerListInit once the team is set up.
            GameStateManager.GetInstance().SetLoadingCircle(true);
            this.m_state = State.PLAYERLIST_INIT;
        }
        else if (e_DataScript.GetProfileButton())
        { // プレイヤープロフィール
            if (e_PlayerId > 0)
            {
                m_is_profile = true;

                ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
                if (profileWindow != null)
                {
                    profileWindow.gameObject.SetActive(true);
                    // The close callback applies any player data the window returns to the detail
                    // panel and then destroys the window.
                    profileWindow.Init(this.m_PlayerData, delegate (Player _player)
                    {
                        // 送られて来たデータで表示に反映
                        if (_player != null)
                        {
                            this.e_DataScript.SetPlayerParams(_player);
                        }

                        ProfileWindow.DeleteProfileWindow(profileWindow);

                        m_is_profile = false;
                    },
                    ProfileWindow.Type.DEFAULT, null, false, null, null);
                }
            }
        }

        // Leaving PLAYERDATA disables the detail panel's controls.
        if (m_state != State.PLAYERDATA)
        {
            this.e_DataScript.SetDisable();
        }
    }

    /// <summary>
    /// If the checker reports fraud, it releases the network access, parks in CHEAT_TOOL_CHECK_WAIT
    /// and clears start. Otherwise it moves on to the start check.
    /// </summary>
    void ProcCheatToolCheck()
    {
        if (CheatToolChecker.GetInstance().FraudActIfBackToTitle())
        {
            DialogManager.GetInstance().SubNetworkAccess();
            m_state = State.CHEAT_TOOL_CHECK_WAIT;
            m_is_start = false;     // 再開回避用
        }
        else
        {
            m_state = State.COACHING_STARTCHECK;
        }
    }

    /// <summary>
    /// Runs for both MASTER_CHECK and MASTER_CHECK_WAIT. The first frame sends the request; later
    /// frames poll until the reply arrives and setup reports success. When setup did not run, or
    /// the master check was not caused by a not-match, it re-raises start and goes back to
    /// COACHING_STARTCHECK to retry.
    /// </summary>
    void ProcMasterVersionCheck()
    {
        if (m_state == State.MASTER_CHECK)
        {
            DialogManager.GetInstance().SubNetworkAccess();
            SendMessageMasterCheck();
            m_state = State.MASTER_CHECK_WAIT;
        }
        else if (m_is_master_check)
        {
            if (false == m_is_master_setup)
            { // マスターセットアップ失敗
                DialogManager.GetInstance().AddNetworkAccess();
                // Re-raising start lets ProcCoachingStartCheck continue straight into a new
                // request.
                m_is_start = true;      // 再開可能
                m_state = State.COACHING_STARTCHECK;
            }
            else if (GameTotalDataManager.GetInstance().IsSetupSuccess())
            {
                m_is_master_setup = false;
                if (GameTotalDataManager.GetInstance().mIsDlAstMaster)
                {
                    DialogManager.GetInstance().CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
                    {
                        if (result == (int)BaseDialog.Result.Ok)
                        {
                            GameStateManager.GotoTitle();
                        }
                    });
                    // END has no step, so nothing runs until the dialog's OK sends the game to the
                    // title.
                    m_state = State.END;
                }
                else if (m_is_master_check_after_not_match)
                {
                    m_is_master_check_after_not_match = false;
                    DialogManager.GetInstance().CallAppliDialogBase(TextDataManager.Change("MSG_MASTER_CHECK_COACH"), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
                    {
                        e_PlayerId = 0;
                        m_state = State.INIT;
                    });
                    // After a not-match the player is cleared and the screen restarts from INIT
                    // once the dialog closes.
                    m_state = State.END;
                }
                else
                {
                    DialogManager.GetInstance().AddNetworkAccess();
                    m_is_start = true;      // 再開可能
                    m_state = State.COACHING_STARTCHECK;
                }
            }
        }
     }
    /// <summary>
    /// 育成相談開始チェック
    /// </summary>
    void ProcCoachingStartCheck()
    {
        // Consumes the start flag and resets the result flags before the request step. Without a
        // raised start flag, this state waits.
        if (m_is_start)
        {
            m_is_start = false;

            m_is_message_use_coach = false;

            m_is_request_result_start = false;
            m_is_request_result_end = false;
            this.m_state = State.COACHINGRESULT_INIT;
        }

    }
    /// <summary>
    /// 初期化
    /// </summary>
    void ProcCoachingResultInit()
    {
        // Sends the request once, then stays in this state until the report's close handler sets
        // INIT. Repeated item IDs in the slots are merged into ticket counts; for example, slots
        // {101, 101, 205, 0, ...} become tickets (101, 2) and (205, 1).
        if (m_is_request_result_start == false)
        {
            int tmp_footballerId = (int)this.m_PlayerData.m_OwnedFootballerID;

            List<UserTicket> tmp_itemIds = new List<UserTicket>();
            
            // 選択したアイテムIDリストをチケットリストに変換
            for (int i = 0; i < this.m_UseCoachItemList.Length; i++)
            {
                if (this.m_UseCoachItemList[i] == 0)
                {
                    continue;
                }

                bool is_exist = false;

                // はいっているか検索
                for (int j = 0; j < tmp_itemIds.Count; j++ )
                {
                    if (tmp_itemIds[j].item_id == this.m_UseCoachItemList[i])
                    {
                        tmp_itemIds[j].cnt++;
                        is_exist = true;
                        break;
                    }
                }

                if (is_exist == false)
                {
                    UserTicket tmp_ticket = new UserTicket(this.m_UseCoachItemList[i],1);
                    tmp_itemIds.Add(tmp_ticket);
                }
            }

            // Releases the network access added before entering this path, then sends.
            DialogManager.GetInstance().SubNetworkAccess();
            this.SendMessageUseCoach(tmp_footballerId, tmp_itemIds);
            m_is_request_result_start = true;
        }
    }
    /// <summary>
    /// 育成相談結果
    /// </summary>
    void ProcCoachingResult()
    {
        // Once the report end flag is set, stores the result data, reloads the team and restarts
        // from INIT.
        if (m_is_request_result_end == true)
        {
            GameStateManager.OverwriteOwnedFootballerData(m_Result_OwnedFootballerData);
            TeamManager.GetInstance().ReloadPlayerTeamParameter();
            m_state = State.INIT;
        }
    }

    /// <summary>
    /// リストの初期化
    /// </summary>
    void ProcPlayerListInit()
    {
        // Waits, with the loading circle still on, until the player team is set up; then it shows
        // the list canvas and routes the return button to ClickBackButton.
        if (TeamManager.GetInstance().mPlayerTeam.TeamSetUp == false)
        {
            return;
        }
        m_CanvasListObj.SetActive(true);
        m_CanvasDetailObj.SetActive(false);
        m_CanvasCoachObj.SetActive(false);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(ClickBackButton);

        m_is_back = false;
        m_is_player_select = false;
        // Remembered so that ProcPlayerList can tell whether the selection changed.
        m_old_PlayerId = e_PlayerId;
        e_PlayerList.DispInit();

        GameStateManager.GetInstance().SetLoadingCircle(false);

        m_state = State.PLAYERLIST;
    }
    /// <summary>
    /// プレイヤーリスト
    /// </summary>
    void ProcPlayerList()
    {
        // A selection returns to the detail panel, and the coach choices are cleared only when a
        // different player was picked. Back returns with the previous player.
        if (m_is_player_select)
        {
            if (e_PlayerId > 0)
            {
                // Coaches chosen for one player are dropped when switching players, because
                // experience and the cap check depend on the player.
                if (e_PlayerId != m_old_PlayerId)
                {
                    this.e_CoachList.ResetSelectedList();
                    this.InitUseCoachItem();
                }

                m_state = State.PLAYERDATA_INIT;
            }
        }
        else if (m_is_back == true)
        {
            m_state = State.PLAYERDATA_INIT;
        }

        if (m_state != State.PLAYERLIST)
        {
            this.e_PlayerList.SetDisable();
        }
    }
    /// <summary>
    /// プレイヤーリスト
    /// </summary>
    void ProcCoachListInit()
    {
        // Shows the coach canvas, routes the return button to ClickBackButton and resets the fetch
        // flags so the items are requested again.
        m_CanvasListObj.SetActive(false);
        m_CanvasDetailObj.SetActive(false);
        m_CanvasCoachObj.SetActive(true);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(ClickBackButton);

        m_is_coach_ok = false;
        m_is_request_item = false;
        m_is_message_get_user_itemstack = false;
        
        m_state = State.COACHLIST_GET;
    }
    /// <summary>
    /// コーチリスト
    /// </summary>
    void ProcCoachListGet()
    {
        // Requests the user's coach items once and then polls each frame until the callback marks
        // them received.
        if (m_is_request_item == false)
        {
            SendMessageGetUserItemStacks();
            m_is_request_item = true;
        }

        if (m_is_message_get_user_itemstack == false)
        {
            return;
        }

        // Clicks made while loading are discarded.
        m_is_back = false;
        m_is_coach_ok = false;

        m_state = State.COACHLIST;
    }

    /// <summary>
    /// コーチリスト
    /// </summary>
    void ProcCoachList()
    {
        // Both OK and back end the coach list; back first restores the widget's backup selection,
        // so the earlier choice is applied again.
        bool isProc = false;
        if (m_is_coach_ok)
        {

            m_is_coach_ok = false;
            isProc = true;
        }
        else if (m_is_back == true)
        {
            this.e_CoachList.CoachRestoreBackupList();
            m_is_back = false;
            isProc = true;
        }

        // Compares m_UseCoach_Money, the total from the most recent CalcCoachExp, with the user's
        // game points. If it is larger, a dialog is shown and the screen stays in COACHLIST.
        if (isProc)
        {
            // 所持金額
            long haveMoney = GameStateManager.mUserData.mValue.game_point;
            // 所持金額チェック
            if (this.m_UseCoach_Money > haveMoney)      // コーチ選択時
            {
                string dt = "MSG_COMMON_D_SHORTAGE_MONEY";
                DialogManager.GetInstance().CallAppliDialogBase(TextDataManager.Change(dt), BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
                {

                });
            }
            else
            {
                // Converts the widget's selection to item IDs, copies them into the slots, and
                // recalculates money and experience before returning to the detail panel.
                List<int> tmp_list = new List<int>();
                e_CoachList.CoachOffestList2ItemList(tmp_list);
                SetSelectedCoach(tmp_list);
                CalcCoachExp();
                this.e_CoachList.SetDisable();
                m_state = State.PLAYERDATA_INIT;
            }
        }
    }

    /// <summary>
    /// 選択コーチリスト初期化
    /// </summary>
    void InitUseCoachItem()
    {
        // Empties every slot and zeroes the count and both totals.
        for (int i = 0; i < this.m_UseCoachItemList.Length; i++)
        {
            this.m_UseCoachItemList[i] = 0;
        }
        this.m_UseCoachNum = 0;
        this.m_UseCoach_Money = 0;
        this.m_UseCoach_Exp = 0;
    }

    /// <summary>
    /// 選択済みコーチリストセット
    /// </summary>
    public void SetSelectedCoach(List<int> _coach_item_list)
    {
        // Copies up to 10 IDs into the slots and zero-fills the rest, so a list of 3 fills slots 0
        // to 2 and gives a count of 3. Extra entries are ignored, and a null list leaves the slots
        // as they were while setting the count to 0.
        int tmp_num = 0;

        if (_coach_item_list != null)
        {
            // The count covers every copied entry, including any 0 in the input.
            for (int i = 0; i < this.m_UseCoachItemList.Length; i++)
            {
                if (_coach_item_list.Count > i)
                {
                    this.m_UseCoachItemList[i] = _coach_item_list[i];
                    tmp_num++;
                }
                else
                {
                    this.m_UseCoachItemList[i] = 0;
                }
            }
        }
        this.m_UseCoachNum = tmp_num;
    }

     /// <summary>
    /// 選択済みコーチリスト表示
    /// </summary>
    void SelectedCoachDisp()
    {
        // Refreshes each slot window: empty slots and unknown items show the NoSelect cover, while
        // known items show their icon. It then recounts the selection and shows the selection
        // prompt only when nothing is chosen.
        GameObject menu_area = e_CoachPanel.transform.Find("MenuArea").gameObject;
        bool is_exist = false;
        int cnt = 0;
        for (int i = 0; i < this.m_UseCoachItemList.Length; i++)
        {
            // The slot object's name is built from the slot index, giving one window per entry of
            // m_UseCoachItemList.
            string tmp_index = TextUtility.Replace("CoachWindow0{0}", i);
            GameObject select_obj = menu_area.transform.Find(tmp_index).gameObject;
            if (select_obj == null)
            {
                continue;
            }
            select_obj.SetActive(true);
            GameObject no_select_obj = select_obj.transform.Find("NoSelect").gameObject;
            if (this.m_UseCoachItemList[i] == 0)    // 空領域
            {
                if (no_select_obj != null)
                {
                    no_select_obj.SetActive(true);
                }
            }
            else
            {
                is_exist = true;
                // Counted before the item lookup, so a nonzero ID with no item data still counts
                // toward the total.
                cnt++;

                int nItemID = m_UseCoachItemList[i];
                ItemData itemData = ItemDataManager.Get(nItemID);
                if (itemData == null)
                {
                    if (no_select_obj != null)
                    {
                        no_select_obj.SetActive(true);
                    }
                    
                    continue;
                }

                Texture tex = itemData.LoadIcon();

                GameObject raw_image_obj = select_obj.transform.Find("RawImage").gameObject;
                RawImage raw_image = raw_image_obj.GetComponent<RawImage>();
                if (raw_image != null)
                {
                    if (tex != null)
                    {
                        // The new icon takes the anisotropic level of the texture it replaces, or
                        // 0 when the slot had none.
                        int ansio = 0;
                        if (raw_image.texture != null)
                        {
                            ansio = raw_image.texture.anisoLevel;
                        }
                        raw_image.texture = tex;
                        raw_image.texture.anisoLevel = ansio;
                    }
                }

                if (no_select_obj != null)
                {
                    no_select_obj.SetActive(false);
                }
            }
        }

        // Overwrites the count set by SetSelectedCoach with the number of nonzero slots.
        this.m_UseCoachNum = cnt;

        if (this.e_CoachNumText != null)
        {
            string tmp_text = "MSG_COACHING_T_COACH_SELECT_NUM";
            tmp_text = TextUtility.Replace(TextDataManager.Change(tmp_text), cnt);
            this.e_CoachNumText.text = tmp_text;
        }

        // The prompt and its telop are visible only when no coach is selected.
        GameObject telop_base = e_CoachPanel.transform.Find("SettingButton/TelopBase").gameObject;
        GameObject text = e_CoachPanel.transform.Find("SettingButton/CoachSelectText").gameObject;
        if (telop_base != null)
        {
            telop_base.SetActive(!is_exist);
        }

        if (text != null)
        {
            text.SetActive(!is_exist);
        }
    }

    /// <summary>
    /// Pushes the player ID and the current money and experience totals to the exp window.
    /// </summary>
    void CoachExpSet()
    {
        if (this.e_ExpWindow != null)
        {
            this.e_ExpWindow.CoachExpSet(this.e_PlayerId, this.m_UseCoach_Money, this.m_UseCoach_Exp);
        }
    }

    /// <summary>
    /// Recalculates first, so callers always receive totals for the current slots; the return value
    /// is the max-level flag.
    /// </summary>
    public bool GetCoachExpParam(ref long playerid, ref int money, ref int exp)
    {
        this.CalcCoachExp();
        playerid = this.e_PlayerId;
        money = this.m_UseCoach_Money;
        exp = this.m_UseCoach_Exp;
        return this.m_UseCoachMaxLevelFlag;
    }

    /// <summary>
    /// Adds up money and experience for every selected coach found in the coach data. A coach for
    /// any position, or for the player's position category, gets an experience bonus.
    /// </summary>
    public void CalcCoachExp()
    {
        this.m_UseCoach_Money = 0;
        this.m_UseCoach_Exp = 0;

        // The constant is scaled by 1/10. For example, a value of 15 gives 1.5, so a matching
        // coach worth 200 experience yields 300, and one worth 333 yields 499 after truncation.
        int tmp_ratio = GameConstantDataManager.Get("COACH_POSITIONMATCH_POINT_RATIO").intValue;
        float tmp_ratio_exp = (float)tmp_ratio/(float)10;

        // With no player the totals stay 0, and the max-level flag keeps its previous value.
        if (this.m_PlayerData == null)
        {
            return;
        }

        int tmp_userFootballerPositioncategory = this.m_PlayerData.mPositionCategory;

        for (int i = 0; i < this.m_UseCoachItemList.Length; i++)
        {
            if (this.m_UseCoachItemList[i] > 0)
            {
                // アイテムから、
                int ItemId = m_UseCoachItemList[i];

                CoachesData tmp_coachData = CoachesDataManager.GetCoachFromItemID(ItemId);

                if (tmp_coachData == null)
                {
                    continue;
                }

                this.m_UseCoach_Money += tmp_coachData.club_money_cost;

                int tmp_exp = tmp_coachData.footballer_exp;

                // 経験値のみ計算
                if ((tmp_coachData.position_id == 0) ||
                    (tmp_coachData.position_id == tmp_userFootballerPositioncategory))
                {
                    float tmp_calc = (float)tmp_exp * tmp_ratio_exp;
                    tmp_exp = (int)tmp_calc;
                }
                this.m_UseCoach_Exp += tmp_exp;
            }
        }

        // The flag is derived from the new experience total, after every slot has been added.
        this.m_UseCoachMaxLevelFlag = CalcPlayerMaxLevel(this.m_UseCoach_Exp);
    }

    /// <summary>
    /// Simulates level-ups from the player's current level and progress, and returns true when the
    /// experience would reach the level cap. It returns false for experience of 0 or less and for a
    /// player ID that is not found.
    /// </summary>
    public bool CalcPlayerMaxLevel(int expval)
    {
        bool is_max_lv = false;
        int level = 0;
       
        if (expval > 0)
        {
            foreach (OwnedFootballerData tmp_data in GameStateManager.mOwnedFootballerData.mValue.Values)
            {
                if (tmp_data.id == e_PlayerId)
                {
                    int tmp_max_level =
                        FootballerLevelDataManager.GetLevelMax(tmp_data.commonData.rarity_id,
                                                                tmp_data.limit_break);

                    int tmp_level = (int)tmp_data.level;
                    int tmp_exp = expval;
                    int tmp_lv_exp = tmp_data.level_experience;
                    int tmp_lv_maxexp = 0;
                    // Each pass uses the level's required experience minus the progress already
                    // made; the first level uses level_experience, and later levels start from 0.
                    // For example, starting at level 48 (cap 50) with progress 30, and
                    // requirements of 100, 120 and 150, 200 experience leaves 130 after level 48
                    // and 10 after level 49. Level 50 is then the last level tried, so the result
                    // is true. With 100 experience, the loop stops at 49 and the result is false.
                    for (; tmp_level < (tmp_max_level + 1); tmp_level++)
                    {
                        FootballerLevelData t_level_data = FootballerLevelDataManager.Get(tmp_data.commonData.rarity_id, tmp_level);
                        tmp_lv_maxexp = t_level_data.experience;
                        level = tmp_level;

                        // A negative value means the remaining experience cannot finish this
                        // level, so the loop stops with level set to the level reached.
                        int tmp_calc_exp = tmp_exp - (tmp_lv_maxexp - tmp_lv_exp);

                        if (tmp_calc_exp >= 0)
                        {
                            tmp_exp = tmp_calc_exp;
                            tmp_lv_exp = 0;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Reaching the cap counts even when its own requirement is not filled. If the
                    // current level is already above the cap, the loop never runs, level stays 0
                    // and the result is false.
                    if (level >= tmp_max_level)
                    {
                        is_max_lv = true;
                    }
                    break;
                }
            }
        }
         return is_max_lv;
    }
}
