/*
 * Runs the individual (lifting) training menu as a per-frame state machine in Update. procInit
 * resets values and builds the campaign telop, procPlayerDataInit shows the chosen player, and
 * procPlayerData reacts to the buttons. Starting runs the cheat-tool check, a training-point check
 * with an optional item detour, a start message to the server and then a switch to the lifting
 * scene. Costs and experience come from level rows of IndividualTrainingData, count constants from
 * COEFFICIENT_KEY_TABLE and any campaign schedules that are running. Network and dialog callbacks
 * only set flags or m_state, which the next Update acts on, and GameStateManager fields and the
 * static avatar carry data into the next scene.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/*
 * 個人練習シーンのシーン制御クラス
 */
public class IndividualTrainingScene : SceneBaseInMenuCommon
{
    // リフティング回数の子アイテムのパラメータキー
    private static readonly string[] TRAINING_GAME_TYPE_KEY_TABLE = new string[]
    {
        "INDIVIDUAL_TRAINING_TYPE_1",
    };

    // ゲーム共通のコメントテキストID
    private static readonly string[] INDIVIDUAL_GAME_COMMENT_TABLE = new string[]
    {
        "MSG_PERSONALTRAINING_T_INFORMATION01"
    };

    /// <summary>
    /// Constant keys for the training count behind each toggle, indexed by toggle offset 0 to 3
    /// (RATE_BUTTON_SET1 to RATE_BUTTON_SETMAX). The master value of the last key is the "max"
    /// count that GetTrainingCostMyPlayer and getCalcTrainingNum compare against.
    /// </summary>
    private static readonly string[] COEFFICIENT_KEY_TABLE = new string[]
    {
        "INDIVIDUAL_TRAINING_COEFFICIENT_POINT_1",
        "INDIVIDUAL_TRAINING_COEFFICIENT_POINT_2",
        "INDIVIDUAL_TRAINING_COEFFICIENT_POINT_3",
        "INDIVIDUAL_TRAINING_COEFFICIENT_POINT_MAX"
    };

    // ボタンの位置を開始位置からの差分で固定
    private static int RATE_BUTTON_SET1 = 0;
    private static int RATE_BUTTON_SET2 = 1;
    private static int RATE_BUTTON_SET3 = 2;
    /// <summary>
    /// SETMAX is 3, the last COEFFICIENT_KEY_TABLE index, and checkTrainingCost compares the
    /// selected offset with it to switch to the "spend all points" rule.
    /// </summary>
    private static int RATE_BUTTON_SETMAX = 3;

    /// <summary>
    /// Order matters: buidCampaignList and GetTrainingCostMyPlayer cast each index to
    /// MyCampaignType, and getCampaignExpRate and IsSpecialCost read indices 0, 5 and 6 directly.
    /// Each key maps through GameConstantDataManager to a schedule ID, and a campaign counts as
    /// running when CampaignSchedulesDataManager returns non-null data for it.
    /// </summary>
    private static readonly string[] INDIVIDUAL_CAMPAIGN_TABLE = new string[]
    {
        "CAMPAIGN_TYPE_INDIVIDUAL_FOOTBALLER_EXP_UP",       // 個別練習用プレイヤー経験値アップキャンペーン
        "CAMPAIGN_TYPE_INDIVIDUAL_TRICK_MAX",               // 個別練習用効果MAXキャンペーン
        "CAMPAIGN_TYPE_INDIVIDUAL_TRICK_POINT_UP",          // 個別練習用効果アップキャンペーン
        "CAMPAIGN_TYPE_INDIVIDUAL_MAX_COST",                // 個別練習最大コストキャンペーン
        "CAMPAIGN_TYPE_INDIVIDUAL_GUILD_POINT_UP",          // 個別練習用ギルドポイントアップキャンペーン
        "CAMPAIGN_TYPE_INDIVIDUAL_TRAINING_NO_POINT",       // 個別練習用練習ポイント不要キャンペーン
        "CAMPAIGN_TYPE_INDIVIDUAL_COST_UP",                 // 個別練習用コストアップキャンペーン
    };

    // キャンペーン種別
    private enum MyCampaignType
    {
        /// <summary>
        /// Values must match INDIVIDUAL_CAMPAIGN_TABLE position for position, because a table index
        /// is cast straight to this enum.
        /// </summary>
        EXP_UP = 0,         // 経験値アップ
        TRICK_MAX,          // 素早さ最大
        TRICK_UP,           // 素早さ倍率
        COST_MAX,           // 練習回数最大
        GUILD_UP,           // ギルドポイント倍率
        NO_COST,            // 練習回数不要
        COST_UP,            // 練習コストアップ
    }

    // 状態
    private enum State
    {
      /// <summary>
      /// Main flow: INIT, PLAYERDATA_INIT, PLAYERDATA. Start then goes through CHEAT_TOOL_CHECK,
      /// PLAYERSTART, STARTMESSAGE, START and GAMES. CHECKITEM and USEITEM are a detour when points
      /// are short, MASTER_CHECK and MASTER_CHECK_WAIT run after a master mismatch, and
      /// PLAYERLIST_INIT and PLAYERLIST pick a player. CHEAT_TOOL_CHECK_WAIT, PROFILE and END have
      /// no handler in Update, so only a callback can move the scene out of them.
      /// </summary>
      INIT = 0,
      PLAYERDATA_INIT,
      PLAYERDATA,
      CHEAT_TOOL_CHECK,
      CHEAT_TOOL_CHECK_WAIT,
      MASTER_CHECK,
      MASTER_CHECK_WAIT,
      PLAYERSTART,
      CHECKITEM,
      USEITEM,
      PLAYERLIST_INIT,
      PLAYERLIST,
      PROFILE,
      STARTMESSAGE,
      START,
      GAMES,
      END
    }

    // 個別練習ゲームタイプ
    private enum TrainingGameType
    {
        /// <summary>
        /// Used as the index into TRAINING_GAME_TYPE_KEY_TABLE; NUM is the bound that
        /// ClickStartButton checks m_gameType against.
        /// </summary>
        LIFTING = 0,
        NUM
    }

    // チュートリアル用
    private static readonly string[] TUTORIAL_SECRETARY_MSG_TABLE = new string[]
    {
        "MSG_TUTORIAL_S_SECRETARY75000",
        "MSG_TUTORIAL_S_SECRETARY75001",
    };

    // チュートリアルシーケンス
    private enum TutorialSeq
    {
        /// <summary>
        /// Steps of tutorialCheck: INIT reads the saved flag, START opens the advice dialog, WAIT
        /// holds until it closes, END stores the flag.
        /// </summary>
        INIT = 0,
        START,
        WAIT,
        END
    }

    // アイテムの効果表示更新時間
    private static float UPDATE_TIME = (float)1; // 1秒

    private static int COEFFICIENT_TYPE_POINT_MAX;

    // 練習回数の状態の総数
    private static int COEFFICIENT_TYPE_NUM = 4;

    // キャンペーンリスト
    public CampaignTelopScroll e_CampaignTelopScroll;

    // シーンのタイトル
    public Text e_CampaignSceneTitle;

    // 選手一覧リストの表示
    public GameObject e_CanvasListObj;

    // 選手情報の表示オブジェクト
    public GameObject e_CanvasDetailObj;

    // 選手一覧リスト
    public TrainingPlayerPanelList e_PlayerList;

    // 選手情報
    public TrainingPlayerDetail e_DataScript;

    // 練習回数切り替えボタン
    public TrainingSettingPanel e_SettingScript;

    /// <summary>
    /// Optional; setExpWindowParam does nothing when it is not assigned.
    /// </summary>
    public IndividualExpWindow e_ExpWindow;

    /// <summary>
    /// Optional; lockStartButton ignores a missing button.
    /// </summary>
    public LockButton e_LockStartButton;

    // アイテム使用アイコンの背景
    public Image e_TimeBackPanel;

    // アイテム使用中アイコン
    public GameObject e_TimeIcon;

    // アイテム使用時間テキスト
    public Text e_TimeText;

    // アイテム使用中アイコン残り時間
    public RemainingTime e_RemainingTime;

    // スタートボタンテキスト
    public Text e_StartButtonText;

    // アイテムボタンテキスト
    public Text e_ItemButtonText;

    // アイテム効果表示の背景パネル
    public GameObject e_TrainingEffectBackPanel;

    // アイテム効果表示テキスト
    public Text e_TrainingEffectText;

    // プレイヤーID(プレイヤー一覧で選択されたプレイヤー)
    private long m_playerId = 0;

    // 選択中のゲームタイプ
    private int m_gameType = 0;

    // 練習コスト
    private int m_trainingCost = 0;

    // 設定した練習回数
    private int m_trainingNumSelect = 0;

    // 練習回数MAXキャンペーンフラグ
    private bool m_trainingCostMaxFlag = false;

    // 経験値(クラブ)
    private int m_trainingClubExp = 0;

    // 経験値(ギルド)
    private int m_trainingUnionExp = 0;

    // 表示した練習ポイント
    private int m_oldTrainingPoint = -1;

    // 状態
    private State m_state = State.INIT;

    // 戻る
    private bool m_isBack = false;

    // スタートボタン
    private bool m_isStart = false;

    // プレイヤー編集
    private bool m_isPlayerSelect = false;

    // 練習ポイントの確認
    private bool m_isCostCheckClear = false;

    // プレイヤーデータ
    private Player m_playerData = null;

    // プレイヤーデータの設定完了フラグ
    private bool m_playerSetFlag = false;

    // 試合の画面へ
    private SceneChanger.SceneName mScene = SceneChanger.SceneName.JUST_MEET;

    // UI表示間隔
    private float m_subUpdateTime = 0.0f;

    // スタートメッセージ
    private bool m_isMessageStartTraining = false;

    // メッセージ送信完了フラグ 
    private bool m_isSendStartMessage = false;

    // アイテム
    private bool m_isUseItem = false;

    // アイテムダイアログ
    private bool m_isUseItemDialog = false;

    // チュートリアルフラグ
    private bool m_isTutorialFlag = false;
    /// <summary>
    /// Paired with m_isTutorialFlag; init and procInit both reset it, so the check reruns on each
    /// entry until the saved first flag stops it.
    /// </summary>
    private TutorialSeq m_tutorialSeq = TutorialSeq.INIT;

    /// <summary>
    /// End time of the experience item being shown. Empty means no item banner is set up, and
    /// updateItem fills it only on the change from none to active.
    /// </summary>
    private string m_itemEndTime = string.Empty;

    //マスタチェック
    bool m_isMasterCheck;
    /// <summary>
    /// Both are cleared by sendMessageMasterCheck, set by callbackMessageMasterCheck and polled by
    /// procMasterVersionCheck.
    /// </summary>
    bool m_isMasterSetup;

    //--------------------------------------------
    private static IndividualTrainingData s_individualTrainingData = null;
    /// <summary>
    /// Static so it outlives the scene switch. procStart captures it from e_DataScript before
    /// changing scene, and GetAvater hands it out. ClickBackButton and OnDestroy clear it.
    /// </summary>
    private static PlayerAvatar.AvatarController s_avatar = null;

    //--------------------------------------------------------------------------
    void Awake()
    {
        // Registers this object under INDIVIDUAL_TRAINING so SceneChanger can find it when the
        // scene is switched to.
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.INDIVIDUAL_TRAINING, this);

        ActivateScene(false, false);
    }

    // Initialization
    void Start()
    {
        // Clears the preselected player once at start-up. procInit adopts a nonzero value of this
        // field as the selected player.
        GameStateManager.mIndividualTrainingPlayerId = 0;
    }

    // Quit
    void OnApplicationQuit()
    {

    }
    //--------------------------------------------------------------------------
    void OnDestroy()
    {
        // Drops the static avatar so it does not keep pointing at objects from a destroyed scene.
        s_avatar = null;
    }

    void OnEnable()
    {
        // procInit also resets this; it is overwritten there when a preselected ID is present.
        m_playerId = 0;
    }

    //--------------------------------------------------------------------------
    protected override void init()
    {
        // Runs on each entry to the scene. It sets labels, starts the BGM, sets m_state to INIT so
        // the next Update runs procInit, and loads the three tables that exit resets.
        base.init();
    
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

        // 各種コールバック設定
        e_PlayerList.SetSelectPlayerCallback(clickButtonEvent);
        // Registers clickButtonEvent so a pick from the player list reaches this scene.
        e_PlayerList.SetDeckCheckFlag(false);

        string title_text = string.Empty;
        if(e_CampaignSceneTitle != null)
        {
            // Each label key goes through TextDataManager.Change; the main labels are also passed
            // through StringUtil.Format with no arguments.
            title_text = "MSG_PERSONALTRAINING_T_TITLE";  
            title_text = Protocol.StringUtil.Format(TextDataManager.Change(title_text));
            e_CampaignSceneTitle.text  = title_text;
        }

        if ( e_StartButtonText != null ) {
            title_text = "MSG_COMMON_B_START";  
            title_text = Protocol.StringUtil.Format(TextDataManager.Change(title_text));
            e_StartButtonText.text = title_text;
        }

        if ( e_ItemButtonText != null ) {
            title_text = "MSG_COMMON_B_ITEM";
            title_text = Protocol.StringUtil.Format(TextDataManager.Change(title_text)); 
            e_ItemButtonText.text = title_text;
        }

        if ( e_TrainingEffectText != null ) {
            title_text = "MSG_PERSONALTRAINING_T_USEDITEMNAME";
            title_text = Protocol.StringUtil.Format(TextDataManager.Change(title_text));
            e_TrainingEffectText.text = title_text;
        }

        if ( e_SettingScript != null ) {
            
            // Rows 0 to 3 of the settings panel are cost, lifting point, supporters and union
            // pennant, the same indices setTrainingCostText fills with values.
            title_text = "MSG_PERSONALTRAINING_T_COSTSERECT";
            title_text = TextDataManager.Change(title_text);
            e_SettingScript.SetSubTitle(title_text);

            title_text = "MSG_TRAINING_T_NEEDPRACTICECOST";
            title_text = TextDataManager.Change(title_text);
            e_SettingScript.SetTextBaseTitleText(0, title_text);

            title_text = "MSG_PERSONALTRAINING_T_LIFTINGPOINT";
            title_text = TextDataManager.Change(title_text);
            e_SettingScript.SetTextBaseTitleText(1,title_text);

            title_text = "MSG_TRAINING_T_SUPPORTERS";
            title_text = TextDataManager.Change(title_text);
            e_SettingScript.SetTextBaseTitleText(2, title_text);

            title_text = "MSG_TRAINING_T_UNIONPENNANT";
            title_text = TextDataManager.Change(title_text);
            e_SettingScript.SetTextBaseTitleText(3, title_text);

            title_text = "MSG_COMMON_T_PARTITION4INDEX";
            title_text = TextDataManager.Change(title_text);
            // All four rows use the same separator text.
            for(int i = 0; i < 4; ++i) {
                e_SettingScript.SetTextBaseColonText(i, title_text);
            }
        }

        // BGMの再生
        Sound.Play( Sound.BGM.ID_001, true );

        // 初期化
        m_isTutorialFlag = false;
        m_tutorialSeq = TutorialSeq.INIT;

        // シーンの状態を変更
        m_state = State.INIT;

        // game_type(テーブル
        if ( DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Count == 0 )
        {
            // Loads only when the table is empty. exit resets it, so each new entry reloads it,
            // while a table that is still loaded is reused.
            DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Instance.Load( -1 );
        }

        // game_type(ロード
        if ( DataBase.ManagerBase<IndividualTrainingGameDataManager,IndividualTrainingGameData>.Count == 0 )
        {
            DataBase.ManagerBase<IndividualTrainingGameDataManager,IndividualTrainingGameData>.Instance.Load( -1 );
        }

        // experiences_tickets(ロード)
        if (DataBase.ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.Count == 0)
        {
            DataBase.ManagerBase<ExperienceTicketsDataManager, ExperienceTicketsData>.Instance.Load(-1);
        }
    }

    /// <summary>
    /// Undoes the table loads from init, only for managers that have an instance, and calls
    /// base.exit last.
    /// </summary>
    protected override void exit()
    {
        // テーブル消す
        if ( DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.IsExistInstance )
        {
            DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Instance.Reset();
        }

        // テーブル消す
        if ( DataBase.ManagerBase<IndividualTrainingGameDataManager,IndividualTrainingGameData>.IsExistInstance )
        {
            DataBase.ManagerBase<IndividualTrainingGameDataManager,IndividualTrainingGameData>.Instance.Reset();
        }

        // テーブル消す
        if ( DataBase.ManagerBase<ExperienceTicketsDataManager,ExperienceTicketsData>.IsExistInstance )
        {
            DataBase.ManagerBase<ExperienceTicketsDataManager,ExperienceTicketsData>.Instance.Reset();
        }

        base.exit();
    }

    /// <summary>
    /// Rebuilds the campaign telop and sets m_trainingCostMaxFlag. That flag decides whether the
    /// third toggle or the max toggle is shown.
    /// </summary>
    private void buidCampaignList()
    {
        // Cleared first so that a COST_MAX campaign that has ended brings the third toggle back.
        m_trainingCostMaxFlag = false;

        if (e_CampaignTelopScroll != null)
        {
            e_CampaignTelopScroll.AllClear();
            // The telop gets every campaign type plus the common comment, and starts from index 0.
            e_CampaignTelopScroll.AddType(INDIVIDUAL_CAMPAIGN_TABLE);

            // 共通コメントを追加
            string coment = INDIVIDUAL_GAME_COMMENT_TABLE[0];
            coment = TextDataManager.Change(coment);
            e_CampaignTelopScroll.AddString(coment);

            e_CampaignTelopScroll.startTelop(0);
        }

        // キャンペーンを調べる
        for( int n = 0 ; n < INDIVIDUAL_CAMPAIGN_TABLE.Length ; n++ )
        {
            // キャンペーンスケジュールIDを取得
            int sch_id = GameConstantDataManager .Get(INDIVIDUAL_CAMPAIGN_TABLE[n]).intValue;

            // キャンペーンスケジュールデータを取得
            CampaignSchedulesData sch = CampaignSchedulesDataManager.GetSchduleData( sch_id );
            if ( sch == null )
            {
                // キャンペーンなし
                continue;
            }

            // 各種キャンペーン
            MyCampaignType campType = (MyCampaignType)n;
            switch ( campType )
            {
                case MyCampaignType.EXP_UP       :
                    break;
                case MyCampaignType.TRICK_MAX    :
                    break;
                case MyCampaignType.TRICK_UP     :
                    break;
                case MyCampaignType.COST_MAX     :
                    // 回数は勝手に決められる
                    m_trainingCostMaxFlag = true;
                    break;
                case MyCampaignType.GUILD_UP     :
                    break;
                case MyCampaignType.NO_COST      :
                    break;
                case MyCampaignType.COST_UP      :
                    break;
            }
        }

        if ( e_SettingScript != null )
        {
            // Exactly one of toggle 2 and the max toggle is visible: the max toggle only while
            // COST_MAX is running.
            e_SettingScript.SetToggleDisp(RATE_BUTTON_SET3, !m_trainingCostMaxFlag);

            e_SettingScript.SetToggleDisp(RATE_BUTTON_SETMAX, m_trainingCostMaxFlag);
        }
    }

    // 開始メッセージ送信
    private void sendMessageStartIndividualTraining(int playerid, int training_num, int game_id)
    {
        // Stored in GameStateManager so the values outlive the scene switch, and the message below
        // reads them back from there.
        GameStateManager.mIndividualTrainingGameId = game_id;
        GameStateManager.mIndividualTrainingPlayerId = playerid;
        GameStateManager.mIndividualTrainingCoefficeient = training_num;

        // 経験値アップアイテムを取得
        int clubExpItemId = 0;
        int footballerExpItemId = 0;
        int guildItemId = 0;
        // An item ID is sent only when it is positive and its end time is still ahead according to
        // IsBeforeTimeUtc; otherwise 0 is sent for that slot.
        if (GameStateManager.mUserData.mValue.club_exp_item_id > 0
            && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.club_exp_up_time))
        {
            clubExpItemId = GameStateManager.mUserData.mValue.club_exp_item_id;
        }
        if (GameStateManager.mUserData.mValue.footballer_exp_item_id > 0
            && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.footballer_exp_up_time))
        {
            footballerExpItemId = GameStateManager.mUserData.mValue.footballer_exp_item_id;
        }
        if (GameStateManager.mUserData.mValue.guild_point_item_id > 0
            && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.guild_point_up_time))
        {
            guildItemId = GameStateManager.mUserData.mValue.guild_point_item_id;
        }
        GameStateManager.mIndividualTrainingClubExpItemId = clubExpItemId;
        GameStateManager.mIndividualTrainingFootballerExpItemId = footballerExpItemId;
        GameStateManager.mIndividualTrainingGuildPointItemId = guildItemId;

        // Master versions and running campaign IDs go with the request; a server-side mismatch
        // comes back as INDIVIDUAL_TRAINING_MASTER_NOT_MATCH.
        List<MasterVersion> cDMasterVersion = SceneDefine.GetIndividualTrainingSceneMasterVersions();
        List<int> cIdList = CampaignSchedulesDataManager.GetIndividualTrainingCampaignScheduleIDs();

        GameStateManager.mIndividualTrainingSpecialCostFlag = IsSpecialCost();

        //メッセージ送信
        m_isMessageStartTraining = false;
        new Protocol.IndividualTrainingStartMessage(
            new Protocol.MessageBase.Callback(callbackMessageStartIndividualTraining),
            GameStateManager.mIndividualTrainingGameId,
            GameStateManager.mIndividualTrainingPlayerId,
            GameStateManager.mIndividualTrainingCoefficeient,
            GameStateManager.mIndividualTrainingClubExpItemId,
            GameStateManager.mIndividualTrainingFootballerExpItemId,
            GameStateManager.mIndividualTrainingGuildPointItemId,
            cDMasterVersion,
            cIdList
        ).Send();
        GameStateManager.mDailyTrainingGameId = 0;
    }

    /// <summary>
    /// On success it sets m_isMessageStartTraining and applies the response to the user data.
    /// NOT_ENOUGH_TRAINING_POINT goes to CHECKITEM and a master mismatch goes to MASTER_CHECK, both
    /// returning true. Max level, abroad and trade go back to PLAYERDATA but return false, as do
    /// the not-found, expired and unknown codes.
    /// </summary>
    private bool callbackMessageStartIndividualTraining(Protocol.MessageBase message)
    {
        Protocol.IndividualTrainingStartMessage Msg = (Protocol.IndividualTrainingStartMessage)message;
        if (Msg.IsSuccess)
        {
            m_isMessageStartTraining = true;
            Protocol.UserDataUpdater.GetInstance().Apply(Msg.Response);
            return true;
        }
        else
        {
            string errMsg = string.Empty;
            switch (Msg.ResultCode)
            {
                case Network.StatusCode.USER_FOOTBALLER_NOT_FOUND:
                case Network.StatusCode.CAMPAIGN_EXPIRED:
                    break;
                case Network.StatusCode.NOT_ENOUGH_TRAINING_POINT:
                    m_state = State.CHECKITEM;
                    return true;
                case Network.StatusCode.TRAINING_FOOTBALLER_MAX_LEVEL:
                    m_state = State.PLAYERDATA;
                    break;
                case Network.StatusCode.CANNOT_TRAINING_ON_ABROAD:
                    m_state = State.PLAYERDATA;
                    break;
                case Network.StatusCode.CANNOT_TRAINING_ON_TRADE:
                    m_state = State.PLAYERDATA;
                    break;

                case Network.StatusCode.CLUB_EXP_UP_ITEM_TIME_OVER:
                    errMsg = TextDataManager.Change("MSG_ERROR_127");
                    break;
                case Network.StatusCode.FOOTBALLER_EXP_UP_ITEM_TIME_OVER:
                    errMsg = TextDataManager.Change("MSG_ERROR_127");
                    break;
                case Network.StatusCode.GUILD_POINT_UP_ITEM_TIME_OVER:
                    errMsg = TextDataManager.Change("MSG_ERROR_127");
                    break;
                case Network.StatusCode.INDIVIDUAL_TRAINING_MASTER_NOT_MATCH:
                    m_state = State.MASTER_CHECK;
                    return true;
                default:
                    // どうしようもない
                    break;
            }
            // Only the three item-expired codes fill errMsg. The state stays STARTMESSAGE until OK
            // on the dialog returns to PLAYERDATA.
            if (!string.IsNullOrEmpty(errMsg))
            {
                DialogManager.mInstance.CallAppliDialogBase(errMsg, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
                {
                    m_state = State.PLAYERDATA;
                }, true);
                return true;
            }
        }
        return false;
    }

    // マスタチェック
    private void sendMessageMasterCheck()
    {
        // Cleared before the request so procMasterVersionCheck keeps waiting until this reply has
        // arrived.
        m_isMasterCheck = false;
		m_isMasterSetup = false;
        //メッセージ送信
        new Protocol.MasterCheckMessage(new Protocol.MessageBase.Callback(callbackMessageMasterCheck), SceneDefine.m_MasterCheckList[(int)(SceneDefine.SCENE_KIND.INDIVIDUAL_TRAINING)]).Send();
    }

    /// <summary>
    /// A null or failed message returns false and leaves m_isMasterCheck false, so
    /// MASTER_CHECK_WAIT keeps waiting. On success, a non-null versions list triggers SetupAll and
    /// sets m_isMasterSetup, which tells procMasterVersionCheck to wait for IsSetupSuccess.
    /// </summary>
    private bool callbackMessageMasterCheck(Protocol.MessageBase message)
    {
        bool Ret = false;
        if(message == null){
            return Ret;
        }
        Protocol.MasterCheckMessage MasterCheckMessage = message as Protocol.MasterCheckMessage;
		if (MasterCheckMessage != null && MasterCheckMessage.IsSuccess)
		{
			m_isMasterCheck = true;
            if (MasterCheckMessage.mVersionsList != null)
            {
                // マスタ更新
                GameTotalDataManager.mInstance.SetupAll(MasterCheckMessage.mVersionsList, true);
                m_isMasterSetup = true;
            }
            else
            {
                m_isMasterSetup = false;
            }
            Ret = true;
        }
        return Ret;
    }

    //--------------------------------------------------------------------------
    // 選手一覧選択
    public void clickButtonEvent(Player _player)
    {
        // procPlayerList moves on only when this ID is positive; m_playerData is what
        // procPlayerDataInit shows.
        m_playerData = _player;
        m_playerId = m_playerData.mNumberInTheClub;

        m_isPlayerSelect = true;
    }

    // 戻る
    public void ClickBackButton()
    {
        // m_isBack is read by procPlayerList; the current m_playerId is kept, so the earlier
        // choice stays shown.
        s_avatar = null;

        m_isBack = true;
    }

    // 開始
    public void ClickStartButton()
    {
        // Set before the range check, so procPlayerData still sees it even when no scene is
        // loaded. It then moves to CHEAT_TOOL_CHECK only if a player is selected.
        m_isStart = true;

        // シーン切り替え
        if ( m_gameType >= (int)TrainingGameType.LIFTING && m_gameType < (int)TrainingGameType.NUM )
        {
            TrainingGameType type = (TrainingGameType)m_gameType;

            switch ( type )
            {
                case TrainingGameType.LIFTING:
                    // リフティング
                    mScene = SceneChanger.SceneName.LIFTING;
                    break;
            }
        }
        else
        {
            return;
        }

        // シーン切り替え
        SceneChanger.Instance.SceneLoad( mScene );

        Sound.PlayDecideSE();
    }

    // ヘルプ
    public void ClickHelpButton()
    {
        
    }
    
    // アイテム
    public void ClickItemButton()
    {
        Sound.PlayDecideSE();
        // The callback ignores its result; a changed item state shows up on the next timed refresh
        // in procPlayerData.
        ItemManager.mInstance.ItemUseTicket(true, true, true, 
            new ItemManager.Callback((bool flg) => {
                // no-op
            }
        ));
    }

    //--------------------------------------------------------------------------
    public void Update()
    {
        // UI関連の表示更新間隔調整用
        m_subUpdateTime -= Time.unscaledDeltaTime;

        // m_subUpdateTime falls by unscaled frame time, and is reset to UPDATE_TIME after the
        // state handler once it reaches 0. At 60 fps procPlayerData therefore does its full
        // refresh about every 60 frames.
        switch(m_state)
        {
            case State.INIT:
                procInit();
                // Moves on in the same frame, so procInit runs only once per entry.
                m_state = State.PLAYERDATA_INIT;
                break;
            case State.PLAYERDATA_INIT:
                procPlayerDataInit();
                break;
            case State.PLAYERDATA:
                procPlayerData();
                break;
            case State.CHEAT_TOOL_CHECK:
                procCheatToolCheck();
                break;
            case State.CHEAT_TOOL_CHECK_WAIT:
                break;
            case State.MASTER_CHECK:
            // Both states share one handler, which branches on m_state between sending and
            // waiting.
            case State.MASTER_CHECK_WAIT:
                procMasterVersionCheck();
                break;
            case State.PLAYERSTART:
                procPlayerStart();
                break;
            case State.CHECKITEM:
                procCheckItem();
                break;
            case State.USEITEM:
				procUseItem();
                break;
            case State.PLAYERLIST_INIT:
                procPlayerListInit();
                break;
            case State.PLAYERLIST:
                procPlayerList();
                break;
            case State.PROFILE:
                break;
            case State.STARTMESSAGE:
                procStartMessage();
                break;
            case State.START:
                procStart();
                break;
            case State.GAMES:
                procGames();
                break;
        }

        // チュートリアルチェック
        tutorialCheck();

        // UIの表示更新間隔調整
        if(m_subUpdateTime <= 0.0f)
        {
            // Reset only after the handler has run, so procPlayerData sees the expired timer in
            // the frame where it reaches zero.
            m_subUpdateTime = UPDATE_TIME;
        }

        // BackButton
        BackButtonManager.Instance.BackButtonProc(this.gameObject);
    }

    /// <summary>
    /// Runs every frame until m_isTutorialFlag is set. If the guide was already seen, INIT may set
    /// and save TUTORIAL_STATUS_COMPLETE once the cup description flag is set, then stops. If it
    /// was not seen, the sequence goes START, WAIT, END and saves the first flag.
    /// </summary>
    private void tutorialCheck()
    {
        //すでにチュートリアル終了している
        if ( m_isTutorialFlag ) return;

        switch ( m_tutorialSeq )
        {
        //ダイアログ設定
        case TutorialSeq.INIT:
            //すでに見ている
            m_isTutorialFlag = SaveDataManager.Data.m_TutorialEventData.GetFirstFlag("one_practice_guide_end");

            if ( m_isTutorialFlag == false )
            {
                m_tutorialSeq = TutorialSeq.START;
            }
            else if ( SaveDataManager.Data.m_TutorialEventData.GetEventFlag("TUTORIAL_STATUS_CUP_DESCRIPTION") == true &&
                SaveDataManager.Data.m_TutorialEventData.GetEventFlag("TUTORIAL_STATUS_COMPLETE") == false )
            {
                //終了時コメントif
                {
                    SaveDataManager.Data.m_TutorialEventData.SetEventFlag("TUTORIAL_STATUS_COMPLETE");
                    // 即保存
                    SaveDataManager.Data.m_TutorialEventData.SendUserSaveData(null);
                }
            }
            break;
        //ダイアログ終了待ち
        case TutorialSeq.START:
            {
                // The advice dialog opens only once the scene is in PLAYERDATA, not while it is
                // loading or showing the list.
                if ( m_state == State.PLAYERDATA )
                {
                    string str = GameCommonManager.SecretaryMessageConcat( TUTORIAL_SECRETARY_MSG_TABLE );

                    //ダイアログコール
                    DialogManager.mInstance.CallSecretaryDialogClear(
                        TextDataManager.Change("MSG_TOP_S_ADVICE"),
                        str,
                        (Dialog dialog, int result) =>
                        {
                            if ( SaveDataManager.Data.m_TutorialEventData.GetEventFlag("TUTORIAL_STATUS_CUP_DESCRIPTION") == true &&
                                SaveDataManager.Data.m_TutorialEventData.GetEventFlag("TUTORIAL_STATUS_COMPLETE") == false )
                            {
                                //終了時コメントif
                                {
                                    SaveDataManager.Data.m_TutorialEventData.SetEventFlag("TUTORIAL_STATUS_COMPLETE");
                                    // 即保存
                                    SaveDataManager.Data.m_TutorialEventData.SendUserSaveData(null);
                                }
                            }
                            //シーケンス移行
                            m_tutorialSeq = TutorialSeq.END;
                        },
                        false
                    );
                    // WAIT is set right away so the dialog is not opened again next frame; only
                    // its close callback moves on to END.
                    m_tutorialSeq = TutorialSeq.WAIT;
                }
            }
            break;
        //クリア待ち
        case TutorialSeq.WAIT:
            break;
        case TutorialSeq.END:
            {
                //ダイアログ終了
                SaveDataManager.Data.m_TutorialEventData.SetFirstFlag("one_practice_guide_end");

                m_isTutorialFlag = true;
            }
            break;
        }
    }

    /// <summary>
    /// The first call sends the start message once, guarded by m_isSendStartMessage. Later calls
    /// only poll for the success flag before moving to START.
    /// </summary>
    private void procStartMessage()
    {
        if(m_isSendStartMessage == false)
        {
            m_isMessageStartTraining = false;

            int master_training_num = 0;

            // 練習回数
            master_training_num = GetMasterTrainingNum(m_trainingNumSelect);

            // ゲームテーブル取得
            int game_id = GameConstantDataManager.Get( TRAINING_GAME_TYPE_KEY_TABLE[m_gameType] ).intValue;

            sendMessageStartIndividualTraining((int)m_playerId, master_training_num, game_id);
            m_isSendStartMessage = true;
        }

        // 送信完了待ち
        if(m_isMessageStartTraining == true)
        {
            m_state = State.START;
        }

    }

    /// <summary>
    /// Waits for the load that ClickStartButton began. After a successful change it captures the
    /// avatar and clears the send flag so a later run can send again.
    /// </summary>
    private void procStart()
    {
        // ファイルロード待ち
        if(SceneChanger.Instance.IsLoaded(mScene))
        {
            if(SceneChanger.Instance.SceneChange(mScene, true))
            {
                s_avatar = e_DataScript.GetAvatar();
                m_isSendStartMessage = false;

                m_state = State.GAMES;
            }
        }
    }

    private void procGames()
    {
        // Keeps the start flag cleared while the training scene is active.
        m_isStart = false;
    }


    /// <summary>
    /// Resets selection values and rebuilds the campaign list, which may swap toggle 2 for the max
    /// toggle. It then labels the toggles with their master counts and disables them through
    /// resetTrainingNumButton.
    /// </summary>
    private void procInit()
    {
        // 各種パラメータの初期化
        m_trainingCost = 0;
        m_trainingNumSelect = 0;
        m_oldTrainingPoint = -1;
        m_trainingClubExp = 0;
        // -1 stands for "no guild"; setTrainingCostText hides row 3 while this is negative.
        m_trainingUnionExp = -1;
        m_playerId = 0;
        m_playerSetFlag = false;
        m_gameType = 0;
        m_isTutorialFlag = false;
        m_tutorialSeq = TutorialSeq.INIT;

        // The campaign list
        buidCampaignList();

        //練習ポイントのトグルをもとに戻しておく
        int master_training_num = GetMasterTrainingNum(0);
        string text_toggle =
            Protocol.StringUtil.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_COSTNUMBER_01"),  master_training_num);
        e_SettingScript.SetToggleText(RATE_BUTTON_SET1, text_toggle);

        master_training_num = GetMasterTrainingNum(1);
        text_toggle =
            Protocol.StringUtil.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_COSTNUMBER_02"), master_training_num);
        e_SettingScript.SetToggleText(RATE_BUTTON_SET2, text_toggle);

        master_training_num = GetMasterTrainingNum(2);
        text_toggle =
            Protocol.StringUtil.Format(TextDataManager.Change("MSG_PERSONALTRAINING_T_COSTNUMBER_02"), master_training_num);
        e_SettingScript.SetToggleText(RATE_BUTTON_SET3, text_toggle);

        // 回数MAX
        text_toggle = TextDataManager.Change("MSG_PERSONALTRAINING_T_COSTNUMBER_MAX");
        e_SettingScript.SetToggleText(RATE_BUTTON_SETMAX, text_toggle);

        resetTrainingNumButton();

        // 各ウインドウのフラグを下げておく
        m_isBack = false;
        m_isStart = false;

        // A nonzero preselected ID is adopted once and cleared, so it does not carry over into the
        // next entry.
        if (GameStateManager.mIndividualTrainingPlayerId != 0)
        {
            m_playerId = GameStateManager.mIndividualTrainingPlayerId;
            m_playerSetFlag = true;
            GameStateManager.mIndividualTrainingPlayerId = 0;
        }
    }

    /// <summary>
    /// Switches to the detail view and restores the default return action. With a player it fills
    /// the panel, unlocks Start and, for an owned player, enables the toggles at offset 0. With no
    /// player it shows the empty panel and locks Start. Both paths refresh the item banner and
    /// figures, then enter PLAYERDATA.
    /// </summary>
    private void procPlayerDataInit()
    {
        // プレイヤーリストの表示を無効にする
        e_CanvasListObj.SetActive(false);

        // 選手情報の表示を有効にする
        e_CanvasDetailObj.SetActive(true);

        MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);
        // 起動時に選手が指定されていたか
        if ( m_playerId > 0 )
        {
            // パラメータ設定
            e_DataScript.SetPlayerParams(m_playerData);
            //スタートボタンロック
            lockStartButton(false);

            // The toggles are enabled only when the ID is found among the owned footballers.
            foreach (var item in GameStateManager.mOwnedFootballerData.mValue)
            {
                if (item.Value.id == m_playerId)
                {
                    m_trainingNumSelect = 0;
                    e_SettingScript.SwitchToggleButton(true);
                    e_SettingScript.UpdateToggleStatus(m_trainingNumSelect);
                    // トレーニングポイント
                    m_oldTrainingPoint = -1;
                    trainingRateButtonUpdate();
                    break;
                }
            }
        }
        else
        {
            // 誰もいない表示
            e_DataScript.SetNoPlayer();

            m_trainingClubExp = 0;
            m_trainingUnionExp = -1;

            lockStartButton(true);

            // With no player this is set to true so that trainingRateButtonUpdate sees a
            // "deselected" change and resets the toggles.
            m_playerSetFlag = true;
        }

        updateItem();
        updateDispInfo();

        // 各ウインドウのフラグを下げておく
        m_isBack = false;
        m_isStart = false;

        // シーンの状態を変更
        m_state = State.PLAYERDATA;
    }

    /// <summary>
    /// Per-frame handler for the detail view: toggle changes every frame, a full refresh about once
    /// a second, then Start, player select and profile in that order of priority.
    /// </summary>
    private void procPlayerData()
    {
        // トレーニングポイント
        trainingRateButtonUpdate();
            
        //表示中の値が異なっている場合は再表示を行う(トレーニングのみタイミングが違い消費した必要dataが取れない)
        if ( m_subUpdateTime <= 0.0f ) {
            updateItem();
            updateDispInfo();
        }

        // 開始ボタンを押されたら開始処理へ
        if ( m_isStart )
        {
            // Start is acted on only with a player selected; the flag is cleared either way, so a
            // press without a player is dropped.
            if ( m_playerId > 0 )
            {
                // Cleared so procPlayerStart runs its point check again for this attempt.
                m_isCostCheckClear = false;
                // 選択した選手のマスターデータのバージョンが最新化チェック
                m_state = State.CHEAT_TOOL_CHECK;
            }
            m_isStart = false;
        }
        // プレイヤー選択が押された
        else if ( e_DataScript.GetSelectButton() )
        {
            // The loading circle stays up until procPlayerListInit finds the team set up.
            GameStateManager.GetInstance().SetLoadingCircle(true, true);

            // プレイヤーリスト作成
            m_state = State.PLAYERLIST_INIT;
        }
        // プロフィールボタンが押されたら
        else if (e_DataScript.GetProfileButton() && m_playerId > 0 )
        {
            // The profile window deletes itself through the close callback passed to Init.
            ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
            if(profileWindow != null)
            {
                profileWindow.gameObject.SetActive(true);
                profileWindow.Init(m_playerData, (Player _player) =>
                {
                    ProfileWindow.DeleteProfileWindow(profileWindow);
                }, ProfileWindow.Type.DEFAULT);
            }
        }
        else
        {
        }

        // プレイヤー選択中以外はデータを無効にしておく
        if ( m_state != State.PLAYERDATA )
        {
            // Runs whenever this frame moved the scene to another state.
            e_DataScript.SetDisable();
        }
    }

    /// <summary>
    /// When FraudActIfBackToTitle returns true the scene parks in CHEAT_TOOL_CHECK_WAIT, which
    /// Update never leaves; otherwise it goes on to the point check.
    /// </summary>
    private void procCheatToolCheck()
    {
        // チートツールのチェックを行うためタイトルに戻る
        if (CheatToolChecker.GetInstance().FraudActIfBackToTitle())
        {
            m_state = State.CHEAT_TOOL_CHECK_WAIT;
            return;
        }
        m_state = State.PLAYERSTART;
    }

    /// <summary>
    /// The first call sends the check and moves to waiting. With no master update, the start is
    /// retried from PLAYERSTART. With an update, it waits for IsSetupSuccess and then shows a
    /// dialog while in END, which no handler leaves. OK on that dialog restarts the scene from
    /// INIT, or goes to the title when mIsDlAstMaster is set.
    /// </summary>
    private void procMasterVersionCheck()
    {
        if (m_state == State.MASTER_CHECK)
        {
            // ここで問合せる
            sendMessageMasterCheck();
            m_state = State.MASTER_CHECK_WAIT;
        }
        else
        {
            // 受信待ち
            if (m_isMasterCheck)
            {
                // マスタチェック終了
				if (!m_isMasterSetup)
				{
					// Cleared so the retried start repeats its point check with the current
					// values.
					m_isCostCheckClear = false;
					//数字を更新せずそのまま処理を続行
					m_state = State.PLAYERSTART;
				}
				else
				{
					// 更新待ち
					if (GameTotalDataManager.mInstance.IsSetupSuccess())
					{
						//完了
						m_isMasterSetup = false;

                        string textId = "MSG_MASTER_CHECK_INDIVIDUAL_TRAINING";
                        Dialog.Callback donecb = (Dialog dialog, int result) =>
                        {
                            if (result == 0)
                            {
                                // sendMessageStartIndividualTraining stored the player ID here, so
                                // clearing it stops procInit from selecting that player again.
                                GameStateManager.mIndividualTrainingPlayerId = 0;
                                m_state = State.INIT;
                            }
                        };

                        // When mIsDlAstMaster is set, this replaces both the dialog text and its
                        // callback.
                        if (GameTotalDataManager.mInstance.mIsDlAstMaster)
                        {
                            // アプリケーション更新のダイアログ
                            textId = "MSG_COMMON_D_VER_UP_02";
                            donecb = (Dialog dialog, int result) =>
                            {
                                if (result == 0)
                                {
                                    // タイトルへ戻る
                                    GameStateManager.GotoTitle(false, false);
                                }
                            };
                        }

						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(textId),
                            BaseDialog.ButtonType.Ok,
                            donecb,
                            true
                        );

                        // Holds the scene in a state with no handler until the dialog callback
                        // sets INIT or leaves for the title.
                        m_state = State.END;
					}
				}
            }
        }
    }
    /// <summary>
    /// Runs the point check once per attempt, guarded by m_isCostCheckClear. Enough points lead to
    /// STARTMESSAGE with both message flags cleared, too few lead to CHECKITEM. With no player, or
    /// once the check is done, the state stays PLAYERSTART.
    /// </summary>
    private void procPlayerStart()
    {
        if (!m_isCostCheckClear && m_playerId > 0)
        {
            // 練習ポイントの再確認
            m_isCostCheckClear = true;
            // Uses m_trainingCost from the last recompute and the selected toggle offset.
            if (checkTrainingCost(m_trainingCost, m_trainingNumSelect))
            {
                m_isSendStartMessage = false;
                m_isMessageStartTraining = false;
                m_state = State.STARTMESSAGE;
            }
            else
            {
                // アイテム使用(練習ポイント)
                m_state = State.CHECKITEM;
            }
        }
    }
    /// <summary>
    /// m_state is set before GetItemStacks is called, so a callback that runs during that call is
    /// not overwritten afterwards.
    /// </summary>
    private void procCheckItem()
    {
        m_isUseItem = false;
        m_isUseItemDialog = false;
        // GetItemStack sets m_isUseItem once the training items are fetched (procUseItem then
        // offers one, or the shop when none is held). A failed fetch returns to PLAYERDATA.
        m_state = State.USEITEM;

        ItemManager.mInstance.GetItemStacks(ItemCategoryId.FOR_TRAINING, new ItemManager.Callback(GetItemStack));
    }

    /// <summary>
    /// Public callback for GetItemStacks: true lets procUseItem open the item dialog, false returns
    /// to PLAYERDATA with the point check reset.
    /// </summary>
    public void GetItemStack(bool flg)
    {
        if (flg)
        {
            m_isUseItem = true;
        }
        else
        {
            m_isCostCheckClear = false;
            m_state = State.PLAYERDATA;
        }
    }

    /// <summary>
    /// Opens the training item dialog once, guarded by m_isUseItemDialog. If an item was used the
    /// whole start chain reruns from CHEAT_TOOL_CHECK with the new point total; otherwise it
    /// returns to PLAYERDATA.
    /// </summary>
    private void procUseItem()
    {
        if (m_isUseItem && m_isUseItemDialog == false)
        {
            m_isUseItemDialog = true;
            ItemManager.mInstance.ItemUseCategory(ItemCategoryId.FOR_TRAINING,
                new ItemManager.Callback((bool flg) =>
                {
                    // 練習ポイントの再確認
                    if (flg)
                    {
                        m_isCostCheckClear = false;
                        m_state = State.CHEAT_TOOL_CHECK;
                    }
                    else
                    {
                        m_isCostCheckClear = false;
                        m_state = State.PLAYERDATA;
                    }
                })
            );
        }
    }

    /// <summary>
    /// Returns early every frame until the team is set up, then shows the list and hides the
    /// detail. The return button is pointed at ClickBackButton, and the loading circle raised in
    /// procPlayerData is removed.
    /// </summary>
    private void procPlayerListInit()
    {
        if (!TeamManager.mInstance.mPlayerTeam.mTeamSetUp)
        {
            return;
        }

        // プレイヤーリストの表示を
        e_CanvasListObj.SetActive(true);

        // 選手情報の表示を
        e_CanvasDetailObj.SetActive(false);

        MenuCommon.Instance.SetOnButtonClickReturnCallback(ClickBackButton);

        // 選択画面へ
        m_isBack = false;
        m_isPlayerSelect = false;
        e_PlayerList.DispInit();

        GameStateManager.GetInstance().SetLoadingCircle(false, true);

        m_state = State.PLAYERLIST;
    }

    /// <summary>
    /// A pick with a positive ID and a back press both lead to PLAYERDATA_INIT; on back, the
    /// earlier m_playerId is still the one shown.
    /// </summary>
    private void procPlayerList()
    {
        // 一覧から選手が選択された
        if ( m_isPlayerSelect && m_playerId > 0)
        {
            m_state = State.PLAYERDATA_INIT;
        }

        // 戻るが押された
        if ( m_isBack )
        {
            m_state = State.PLAYERDATA_INIT;
        }

        // 編集中以外は選手リストを無効
        if ( m_state != State.PLAYERLIST )
        {
            e_PlayerList.SetDisable();
        }
    }

    // トレーニング比率ボタンテーブルアップデート
    private void trainingRateButtonUpdate()
    {
        // 初期値関連
        if(GameStateManager.mUserData == null)
        {
            return;
        }

        UserData user = GameStateManager.mUserData.mValue;
        if( user == null )
        {
            return;
        }

        // If the toggle changed, the new offset is stored and m_oldTrainingPoint becomes -1, so
        // the next frame's else branch recomputes. Otherwise it recomputes when a player was
        // picked or cleared, or when training_point changed, for example from 30 to 20.
        int button_offset = e_SettingScript.GetSelectToggle();

        if ( m_trainingNumSelect != button_offset )
        {
            // 押された
            m_trainingNumSelect = button_offset;
            m_oldTrainingPoint = -1;
        }
        else
        {
            // 押されて無いので (NULLと試合開始Callbackで通る)

            // 再表示フラグ
            bool flag = false;

            // m_playerSetFlag records whether the cost shown matches the current selection state.
            if (m_playerId > 0)
            {
                if(m_playerSetFlag == false)
                {
                    // プレイヤー再選択
                    flag = true;
                    m_playerSetFlag = true;
                }
            }
            else if (m_playerId == 0)
            {
                if(m_playerSetFlag == true)
                {
                    // プレイヤー選択解除
                    flag = true;
                    m_playerSetFlag = false;
                }
            }

            // トレーニング条件変更
            if (m_oldTrainingPoint != user.training_point)
            {
                // 練習ポイント
                flag = true;
                m_oldTrainingPoint = user.training_point;
            }

            // 更新フラグが有効だった
            if (flag)
            {
                if (m_playerId > 0)
                {
                    // With a player the cost is recomputed; with none the toggles are disabled and
                    // the figures reset.
                    int master_training_count = GetMasterTrainingNum(m_trainingNumSelect);

                    m_trainingCost = getTrainingData(master_training_count);
                }
                else
                {
                    resetTrainingNumButton();
                }
            }
        }
    }

    // 状態リセット
    private void resetTrainingNumButton()
    {
        // 押されてるのはない
        e_SettingScript.UpdateToggleStatus(-1);

        // 押せないように
        e_SettingScript.SwitchToggleButton(false);

        // 練習回数はなし
        m_trainingNumSelect = 0;

        // 表示更新
        updateDispInfo();
    }

    // 未加工のマスター値を取得
    public static int GetMasterTrainingNum(int button_offset)
    {
        // 初期値
        int master_training_num = 0;

        // Offsets outside 0 to 3, such as -1, give 0.
        if ( button_offset >= 0 && button_offset < COEFFICIENT_TYPE_NUM )
        {
            master_training_num = GameConstantDataManager.Get( COEFFICIENT_KEY_TABLE[button_offset] ).intValue;
        }

        return master_training_num;
    }

    /// <summary>
    /// Cost comes from GetTrainingCostMyPlayer and the usable count from getCalcTrainingNum. Club
    /// experience is the level row's club_exp times that count, for example 5 × 3 = 15. Union
    /// experience is 0 with a guild and -1 without.
    /// </summary>
    private int getTrainingData(int master_training_num)
    {
        // トレーニングコスト
        int cost = GetTrainingCostMyPlayer(master_training_num, m_playerId);

        // For the max count this becomes the number of runs the points can pay for; other counts
        // are unchanged.
        int training_num = getCalcTrainingNum(master_training_num);

        foreach (var item in GameStateManager.mOwnedFootballerData.mValue)
        {
            if (item.Value.id == m_playerId)
            {
                int player_level = item.Value.level;

                s_individualTrainingData =
                    DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Get( player_level );

                // When the level row is missing, the club experience is shown as 0. A missing
                // player leaves the previous experience values in place.
                m_trainingClubExp = (s_individualTrainingData != null) ? s_individualTrainingData.club_exp * training_num : 0;

                // クラブにギルドの有無で経験値ギルド
                if (GameStateManager.mUserData.mValue.guild_id != 0)
                {
                    m_trainingUnionExp = 0;
                }
                else
                {
                    m_trainingUnionExp = -1;
                }
            }
        }

        // コスト返す
        return cost;
    }

    /// <summary>
    /// Returns -1 when the level table is empty. Among running campaigns, NO_COST for a user at or
    /// below ROOKIE_LIMIT_CLUB_LEVEL makes the cost 0. Otherwise COST_MAX with the max count
    /// charges all points. Otherwise the cost is the level cost times the count times any COST_UP
    /// multiplier. An unknown player or a missing level row gives 0.
    /// </summary>
    public static int GetTrainingCostMyPlayer(int master_training_num, long player_id)
    {
        // 経験テーブルがない場合は計算できないので
        if ( DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Count == 0 )
        {
            return -1;
        }

        // キャンペーンデータ
        bool trainingCostMax = false;
        bool nothingFlag = false;
        int  coefficient_decay = 1;

        // キャンペーンを調べる
        for( int n = 0 ; n < INDIVIDUAL_CAMPAIGN_TABLE.Length ; n++ )
        {
            // キャンペーンスケジュールIDを取得
            int sch_id = GameConstantDataManager .Get(INDIVIDUAL_CAMPAIGN_TABLE[n]).intValue;

            // キャンペーンスケジュールデータを取得
            CampaignSchedulesData sch = CampaignSchedulesDataManager.GetSchduleData( sch_id );
            if ( sch == null )
            {
                // キャンペーンなし
                continue;
            }

            // 各種キャンペーン
            MyCampaignType campType = (MyCampaignType)n;
            switch ( campType )
            {
                case MyCampaignType.EXP_UP       :
                    break;
                case MyCampaignType.TRICK_MAX    :
                    break;
                case MyCampaignType.TRICK_UP     :
                    break;
                case MyCampaignType.COST_MAX     :
                    // 回数は勝手に決められる
                    int cost_type_num = GameConstantDataManager .Get(COEFFICIENT_KEY_TABLE[(int)(COEFFICIENT_TYPE_NUM - 1)]).intValue;
                    if (master_training_num == cost_type_num)
                    {
                        trainingCostMax = true;
                    }
                    break;
                case MyCampaignType.GUILD_UP     :
                    break;
                case MyCampaignType.NO_COST      :
                    int special_club_level_max = GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue;
                    UserData user = GameStateManager.mUserData.mValue;
                    if ( user.level <= special_club_level_max )
                    {
                        nothingFlag = true;
                    }
                    break;
                case MyCampaignType.COST_UP      :
                    // バリアブルコスト
                    coefficient_decay = sch.target_value;
                    break;
            }
        }

        // 無料
        int cost = 0;
        // チート対策で最初にnothingチェックを行うようにします
        if (nothingFlag)
        {
            return cost;
        }
        // 練習回数MAXの場合はトレーニングポイントとオーバーフローしているトレーニングポイント
        else if (trainingCostMax)
        {
            // 1でもトレーニングポイントがあれば開始出来るように仕様変更
            UserData user = GameStateManager.mUserData.mValue;
            // All held points including overflow, with a minimum of 1: 25 + 5 gives 30, and 0 + 0
            // gives 1.
            cost = user.training_point + user.training_point_over_flow;
            if (cost < 1)
            {
                cost = 1;
            }
            return cost;
        }

        // 選択選手の状態チェック
        foreach (var item in GameStateManager.mOwnedFootballerData.mValue)
        {
            if (item.Value.id == player_id)
            {
                // 選手選択
                int player_level = item.Value.level;

                IndividualTrainingData data =
                    DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Get( player_level );

                if ( data != null )
                {
                    // そのレベルのコスト
                    cost = data.training_point_cost;

                    // 設定の練習回数比率を処理
                    cost *= master_training_num;

                    // バリアブルコストの確認
                    if (coefficient_decay > 1)
                    {
                        // Applied only above 1, so a multiplier of 0 or 1 leaves the cost alone.
                        // Example: cost 10, count 3, multiplier 2 gives 60.
                        cost *= coefficient_decay;
                    }
                }

                break;
            }
        }

        return cost;
    }

    /// <summary>
    /// Only for the max count: usable runs are (training_point + overflow) / level cost, rounded
    /// down, for example 47 / 10 gives 4. Zero points or zero cost give 0. Other counts, or a
    /// player not found, pass through unchanged.
    /// </summary>
    private int getCalcTrainingNum(int master_training_num)
    {
        int training_num = master_training_num;

        // 特例処理
        int calc_constant_num = GameConstantDataManager .Get(COEFFICIENT_KEY_TABLE[(int)(COEFFICIENT_TYPE_NUM - 1)]).intValue;
        if (master_training_num == calc_constant_num)
        {
            foreach (var item in GameStateManager.mOwnedFootballerData.mValue)
            {
                if (item.Value.id == m_playerId)
                {
                    // 選手選択
                    int player_level = item.Value.level;

                    IndividualTrainingData data =
                        DataBase.ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>.Get(player_level);

                    if (data != null)
                    {
                        // そのレベルのコスト
                        int cost = data.training_point_cost;

                        // 所有している練習ポイント
                        UserData user = GameStateManager.mUserData.mValue;
                        int owner_point = user.training_point + user.training_point_over_flow;

                        // 実際に使える回数
                        if (owner_point > 0 && cost > 0)
                        {
                            training_num = owner_point / cost;
                        }
                        else
                        {
                            training_num = 0;
                        }

                    }
                }
            }
        }

        return training_num;
    }

    // スタート時の練習ポイントチェック
    private bool checkTrainingCost(int cost, int button_offset)
    {
        // For normal toggles, the result of UserDataAddCostTraining with the negated cost decides
        // whether the cost can be paid. For the max toggle, any nonzero point total passes.
        bool check = true;

        if ( button_offset != RATE_BUTTON_SETMAX )
        {
            // 練習ポイントの再確認
            check = GameStateManager.UserDataAddCostTraining(-cost, true);
        }
        else
        {
            UserData user = GameStateManager.mUserData.mValue;
            int trainingpoint = user.training_point + user.training_point_over_flow;
            if (trainingpoint == 0)
            {
                check = false;
            }
        }

        return check;
    }

    //使用ポイント
    private void setTrainingCostText(int cost, int button_offset)
    {
        // Every row starts with the GAMEPOINT4 text and a white cost colour, which stay when no
        // player is selected.
        string costText = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
        Color costColor = GameCommonManager.TRAINING_TEXT_COLOR_WHITE;
        string pointText = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
        string clubText = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
        string unionText = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
        //必要トレーニングポイント

        if (m_playerId > 0) {
            costText = Protocol.StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_NEEDPRACTICECOST_NUM"), cost);
            // Re-run on every refresh, so the cost turns red as soon as the points no longer cover
            // it.
            if ( checkTrainingCost(cost, button_offset) == false )
            {
                costColor = GameCommonManager.TRAINING_TEXT_COLOR_RED;
            }
            pointText = TextDataManager.Change("MSG_PERSONALTRAINING_T_EFFECTGETPLAYEREXP");
            clubText = Protocol.StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_SUPPORTERS_NUM"), m_trainingClubExp);
            // Formatted even when -1; the next statements hide row 3 in that case.
            unionText = Protocol.StringUtil.Format(TextDataManager.Change("MSG_COMMON_T_UNIONPENNANTDROP_NUM"), m_trainingUnionExp);
        }

        e_SettingScript.SetTextBaseNumText(0, costText);
        e_SettingScript.SetTextBaseNumColor(0, costColor);

        e_SettingScript.SetTextBaseNumText(1, pointText);
        e_SettingScript.SetTextBaseNumText(2, clubText);
        e_SettingScript.SetTextBaseNumText(3, unionText);
        // ギルド加入してなければ「－」
        e_SettingScript.SetTextBaseDisp(3, (m_trainingUnionExp >= 0));
    }


    //経験値ウインドウがあれば計算結果
    private void setExpWindowParam(int cost)
    {
        // Fills the experience window for the selected player, or resets it without one. costUP
        // gets the affordability result and noCost gets IsSpecialCost.
        if(e_ExpWindow != null)
        {
            if (m_playerId > 0 )
            {
                bool costUP = checkTrainingCost(cost, m_trainingNumSelect);
                bool noCost = IsSpecialCost();
                int campaign_exp_up_rate = getCampaignExpRate();
                int item_exp_up_rate = getItemExpRate();
                // Campaign and item rates multiply, for example 2 × 3 = 6 sets itemFlag; with both
                // at 1 the result is 1 and itemFlag is false.
                int finalRate = campaign_exp_up_rate * item_exp_up_rate;
                bool itemFlag = (finalRate > 1);
                int master_training_num = getTrainingNum();
                int player_level_rate = getFootballerLevelRate();
                // The level row's club_exp times the usable count, which for the max toggle is the
                // affordable number of runs.
                int footballerExp = getClubExp() * master_training_num;
                //最終の係数
                e_ExpWindow.SetParam(
                    m_playerId,
                    cost,
                    master_training_num,
                    player_level_rate,
                    finalRate,
                    footballerExp,
                    costUP,
                    noCost,
                    itemFlag);
            }
            else
            {
                e_ExpWindow.ResetParam();
            }
        }
    }

    //スタートボタンのロック解除
    private void lockStartButton(bool flag)
    {
        // true locks and false unlocks; a missing button is ignored.
        if(e_LockStartButton != null)
        {
            if (!flag)
            {
                e_LockStartButton.mLocked = false;
            }
            else
            {
                e_LockStartButton.mLocked = true;
            }
        }
    }

    // 所有アイテムによる計算結果を表示する
    private void updateDispInfo()
    {
        // 未加工のトレーニングポイント
        int master_training_num = GetMasterTrainingNum(m_trainingNumSelect);

        // 各ボタンに表示する回数
        m_trainingCost = getTrainingData(master_training_num);

        // テキスト更新
        setTrainingCostText(m_trainingCost, m_trainingNumSelect);

        // 経験値ウインドウの設定
        setExpWindowParam(m_trainingCost);

    }

    // アイテム効果のサイン更新
    private void updateItem()
    {
        // Footballer, club and guild items are checked in that order, and the first one still
        // active supplies the end time. Banner and timer are set up only when no end time is
        // stored yet, and that end time is kept until all three have expired.
        bool isTrainingItem = false;
        string tmepTime = string.Empty;

        // 選手経験値
        if (GameStateManager.mUserData.mValue.footballer_exp_item_id > 0
            && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.footballer_exp_up_time))
        {
            isTrainingItem = true;
            tmepTime = GameStateManager.mUserData.mValue.footballer_exp_up_time;
        }
        // クラブ経験値
        else if (GameStateManager.mUserData.mValue.club_exp_item_id > 0
            && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.club_exp_up_time))
        {
            isTrainingItem = true;
            tmepTime = GameStateManager.mUserData.mValue.club_exp_up_time;
        }
        // ギルドポイント
        else if (GameStateManager.mUserData.mValue.guild_point_item_id > 0
            && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.guild_point_up_time))
        {
            isTrainingItem = true;
            tmepTime = GameStateManager.mUserData.mValue.guild_point_up_time;
        }

        // どれかのアイテムが有効
        if (isTrainingItem)
        {
            if (string.IsNullOrEmpty(m_itemEndTime))
            {
                // アイテムの有効時間を保存
                m_itemEndTime = tmepTime;

                string temp_text = "MSG_PERSONALTRAINING_T_USEDITEMNAME";
                temp_text = TextDataManager.Change(temp_text);
                e_TrainingEffectText.gameObject.SetActive(true);
                e_TrainingEffectText.text = temp_text;
                e_TimeBackPanel.enabled = true;
                e_TrainingEffectBackPanel.SetActive(true);
                // The timer is set once per activation, not on each refresh.
                updateTimeCount();
            }
        }
        // どれも無効
        else
        {
            // アイテムの有効時間をクリア
            m_itemEndTime = string.Empty;

            // With no active item the banner, icon, panels and timer are all hidden.
            e_TrainingEffectText.gameObject.SetActive(false);
            e_TimeText.text = string.Empty;
            e_TimeIcon.SetActive(false);
            e_TimeBackPanel.enabled = false;
            e_TrainingEffectBackPanel.SetActive(false);
            if (e_RemainingTime != null)
            {
                e_RemainingTime.enabled = false;
            }
        }
    }

    /// <summary>
    /// IsWithinTheTime gives the time left until the stored end; when it reports false the timer is
    /// set to zero instead.
    /// </summary>
    private void updateTimeCount()
    {
        e_TimeText.text = string.Empty;
        e_TimeIcon.SetActive(true);

        string coff = m_itemEndTime;
        TimeSpan span;
        if (!GameStateManager.IsWithinTheTime(GameStateManager.CalcTimeDayMode.NONE, null, coff, out span))
        {
            // 期限切れならゼロで
            span = new TimeSpan(0);
        }
        // 残り時間表示
        if (e_RemainingTime != null)
        {
            e_RemainingTime.enabled = true;
	        e_RemainingTime.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.MINUTE_3);
	        e_RemainingTime.SetTimer(span);
        }
    }

    // 回数のみ取得
    private int getTrainingNum()
    {
        // The same count setExpWindowParam multiplies experience by: the raw master value, or the
        // affordable runs for the max toggle.
        int master_training_num = GetMasterTrainingNum(m_trainingNumSelect);
        master_training_num = getCalcTrainingNum(master_training_num);

        return master_training_num;
    }

    //プレイヤーレベルによるキャンペーン補正を取得
    private int getFootballerLevelRate()
    {
        // Stays 1 when the player is not owned or has no level row; the loop breaks only once a
        // row is found.
        int rate = 1;

        foreach (var item in GameStateManager.mOwnedFootballerData.mValue)
        {
            if (item.Value.id == m_playerId)
            {
                // 選手選択
                int player_level = item.Value.level;

                IndividualTrainingData data =
                    DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Get( player_level );

                if ( data != null )
                {
                    rate = data.footballer_level_coefficient;
                    break;
                }
            }
        }

        return rate;
    }

    //クラブ経験値が選手に渡る倍率
    private int getClubExp()
    {
        // Stays 0 when the player or the level row is missing, which makes footballerExp 0.
        int exp = 0;
        foreach (var item in GameStateManager.mOwnedFootballerData.mValue)
        {
            if (item.Value.id == m_playerId)
            {
                // 選手選択
                int player_level = item.Value.level;

                IndividualTrainingData data =
                    DataBase.ManagerBase<IndividualTrainingDataManager,IndividualTrainingData>.Get( player_level );

                if ( data != null )
                {
                    exp = data.club_exp;
                    break;
                }
            }
        }

        return exp;
    }

    // キャンペーンによる経験値の計算 （常時とイベント時
    private int getCampaignExpRate()
    {
        // Multiplies the target_value of the EXP_UP (index 0) and COST_UP (index 6) campaigns that
        // are running: 2 and 3 give 6, and none running gives 1.
        int rate = 1;

        // キャンペーン中かどうか
        int sch_id = GameConstantDataManager .Get(INDIVIDUAL_CAMPAIGN_TABLE[0]).intValue;

        // キャンペーンスケジュールデータを取得
        CampaignSchedulesData sch = CampaignSchedulesDataManager.GetSchduleData( sch_id );
        if ( sch != null )
        {
            rate *= sch.target_value;
        }

        // コストアップキャンペーン
        sch_id = GameConstantDataManager .Get(INDIVIDUAL_CAMPAIGN_TABLE[6]).intValue;

        // キャンペーンスケジュールデータを取得
        sch = CampaignSchedulesDataManager.GetSchduleData( sch_id );
        if ( sch != null )
        {
            rate *= sch.target_value;
        }

        return rate;
    }

    private int getItemExpRate()
    {
        // Uses only the footballer experience item, and only while its end time is ahead; the
        // (int) cast drops any fraction of experience_value.
        int rate = 1;
        // 経験値アップアイテムを取得
        if (GameStateManager.mUserData.mValue.footballer_exp_item_id > 0 && GameStateManager.IsBeforeTimeUtc(GameStateManager.mUserData.mValue.footballer_exp_up_time))
        {

            int footballerExpItemId = GameStateManager.mUserData.mValue.footballer_exp_item_id;

            ExperienceTicketsData data = ExperienceTicketsDataManager.GetItemId(footballerExpItemId);
            if(data != null)
            {
                rate = (int)(rate * data.experience_value);
            }
        }
        return rate;
    }

    /// <summary>
    /// True when NO_COST is running and the user level is at most ROOKIE_LIMIT_CLUB_LEVEL, or
    /// whenever COST_UP is running. It is sent as mIndividualTrainingSpecialCostFlag and shown as
    /// noCost in the experience window.
    /// </summary>
    public static bool IsSpecialCost()
    {
        bool nothingFlag = false;

        // キャンペーン中かどうか
        int sch_id = GameConstantDataManager.Get(INDIVIDUAL_CAMPAIGN_TABLE[5]).intValue;

        // キャンペーンスケジュールデータを取得
        CampaignSchedulesData sch = CampaignSchedulesDataManager.GetSchduleData( sch_id );
        if ( sch != null )
        {
            int special_club_level_max = GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue;
            if (GameStateManager.mUserData.mValue.level <= special_club_level_max)
            {
                nothingFlag = true;
            }
        }

        // コストアップキャンペーン
        sch_id = GameConstantDataManager .Get(INDIVIDUAL_CAMPAIGN_TABLE[6]).intValue;

        // キャンペーンスケジュールデータを取得
        sch = CampaignSchedulesDataManager.GetSchduleData( sch_id );
        if ( sch != null )
        {
            nothingFlag = true;
        }

        return nothingFlag;
    }

    /// <summary>
    /// Null before the first start and after a back press or OnDestroy; otherwise it is the avatar
    /// captured in procStart.
    /// </summary>
    public static PlayerAvatar.AvatarController GetAvater()
    {
        return s_avatar;
    }
}
