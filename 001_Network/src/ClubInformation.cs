/*
 * Runs a singleton club-information screen that shows either the player's own club or another
 * user's club, and drives each action on it through a per-frame state machine. CreateInstance
 * loads and instantiates the prefab. A caller then picks the view with SetMyClubInfo or
 * SetOtherClubInfo, which set INIT so that Update waits for the helper image before entering
 * NORMAL. Most button handlers act only in NORMAL: they move to a start state, and Update calls
 * the matching state method each frame until a window closes, a scene returns, or a network
 * callback sets the next state. Callbacks raise m_clubInfoAreaUpdateRequest so the next Update
 * rebuilds the panels, and Close releases the helper UIs, the cached word data and the object
 * itself.
 */
using Network;
using APIResponse = Network.MessageBase;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クラブ情報.
/// </summary>
public class ClubInformation : MonoBehaviour
{
    #region define

    /// <summary>
    /// モード.
    /// </summary>
    private enum Mode
    {
        /// <summary>
        /// Reads GameStateManager.mUserData and shows the editable name fields, the design buttons
        /// and the own-currency panel; diff checks against m_userDataOld apply only in this mode.
        /// </summary>
        MY_CLUB,                // 自分クラブ.
        /// <summary>
        /// Renders m_otherUser in full on each refresh and enables the social buttons (friend,
        /// chat, present, trade, enrolling) according to the relationship helpers in
        /// FriendList.OtherUserUtil.
        /// </summary>
        OTHER_CLUB,             // 他人クラブ.
    }

    /// <summary>
    /// ステート.
    /// </summary>
    private enum State
    {
        /// <summary>
        /// Update does nothing here. OnEnable, SetActive(false) and the SNS failure and end
        /// handlers land here, and the back button is not processed in this state or in INIT.
        /// </summary>
        NONE,                           // なし.
        /// <summary>
        /// Entered from SetMyClubInfo or SetOtherClubInfo; stateInit holds here until the basic
        /// panel finishes setting the helper image, then moves to NORMAL.
        /// </summary>
        INIT,                           // 初期化.
        /// <summary>
        /// The state in which most button handlers respond; each handler leaves it, and its chain
        /// of states returns here.
        /// </summary>
        NORMAL,                         // 通常.
        PROPOSE_FRIEND_START,           // 申請する開始.
        PROPOSE_FRIEND_WAIT,            // 申請する待機.
        CANCEL_FRIEND_START,            // キャンセルする開始.
        CANCEL_FRIEND_WAIT,             // キャンセルする待機.
        RAID_BATTLE_LOG_WINDOW_OPEN,    // レイド戦績ウィンドウ表示.
        RAID_BATTLE_LOG_WINDOW_WAIT,    // レイド戦績ウィンドウ待機.
        CLUB_PHRASE_SETTING_WINDOW_OPEN,// 挨拶設定ウィンドウオープン.
        CLUB_PHRASE_SETTING_WINDOW_WAIT,// 挨拶設定ウィンドウ待機.
        /// <summary>
        /// stateClubPhraseSaveWait does nothing; callbackMessageSaveUser ends this state by setting
        /// NORMAL.
        /// </summary>
        CLUB_PHRASE_SAVE_WAIT,          // 挨拶設定保存待機.
        NICKNAME_SETTING_WINDOW_OPEN,   // 称号選択ウィンドウ表示.
        NICKNAME_SETTING_WINDOW_WAIT,   // 称号選択ウィンドウ待機.
        /// <summary>
        /// Ended by callbackMessageSaveUserNicknames, which sets NORMAL whether or not the save
        /// succeeded.
        /// </summary>
        NICKNAME_SAVE_WAIT,             // 称号保存待機.
        /// <summary>
        /// Idle in Update; callbackMessageItemStack moves on to the OPEN state on success or back
        /// to NORMAL on failure.
        /// </summary>
        EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT,// エンブレム、ユニフォーム設定ウィンドウメッセージ待機.
        EMBLEM_UNIFORM_SETTING_WINDOW_OPEN, // エンブレム、ユニフォーム設定ウィンドウ表示.
        EMBLEM_UNIFORM_SETTING_WINDOW_WAIT, // エンブレム、ユニフォーム設定ウィンドウ待機.
        GET_USER_NICKNAME_START,            // ユーザー称号取得開始.
        /// <summary>
        /// Ended by callbackMessageGetUserNicknames, which goes to NICKNAME_SETTING_WINDOW_OPEN on
        /// success or NORMAL on failure.
        /// </summary>
        GET_USER_NICKNAME_WAIT,             // ユーザー称号取得待機.
        HELPER_SETTING_WINDOW_OPEN,     // ヘルパー設定ウィンドウ表示.
        HELPER_SETTING_WINDOW_WAIT,     // ヘルパー設定ウィンドウ待機.
        MY_FORMATION_START,                 // 自分フォーメーション開始.
        MY_FORMATION_WAIT,                  // 自分フォーメーション待機.
        OTHER_FORMATION_START,              // 他人フォーメーション開始.
        OTHER_FORMATION_WAIT,               // 他人フォーメーション待機.
        GET_TRADE_START,                // トレード情報取得開始.
        /// <summary>
        /// Ended by callbackMessageGetTrade, which sets NORMAL and then TRADE_WINDOW_WAIT if the
        /// trade canvas opens.
        /// </summary>
        GET_TRADE_WAIT,                 // トレード情報取得待機.
        TRADE_WINDOW_WAIT,              // トレードウィンドウ待機.
        SNS_PROPOSE_FRIEND_START,           // SNS申請処理開始.
        /// <summary>
        /// Idle in Update while the confirmation dialog is open; the dialog's callback picks WAIT
        /// or FAILURE. stateSnsClubProposeStart sets this state before raising the dialog, so the
        /// dialog is not raised again on the next frame.
        /// </summary>
        SNS_CLUBINFO_PROPOSE_FRIEND_START,  // SNS申請処理開始(Club).
        SNS_CLUBINFO_PROPOSE_FRIEND_WAIT,   // SNS申請処理中待機(Club).
        SNS_CLUBINFO_PROPOSE_FRIEND_LOGIN_WAIT,// SNS申請処理ログイン待機(Club).
        SNS_CLUBINFO_PROPOSE_FRIEND_REFRESH_WAIT,// SNS申請処理リフレッシュ待機(Club).
        /// <summary>
        /// Idle in Update after the social friendship request is sent; callbackSnsFriend picks
        /// SUCCESS or FAILURE, either directly or from its error dialog.
        /// </summary>
        SNS_CLUBINFO_PROPOSE_FRIEND_CONNECT_WAIT,// SNS申請処理サーバ通信待機(Club).
        /// <summary>
        /// CANCEL and FAILURE share one handler in Update, so a cancelled SNS login ends the same
        /// way as a failed one.
        /// </summary>
        SNS_CLUBINFO_FRIEND_CANCEL,         // SNS申請キャンセル(Club).
        SNS_CLUBINFO_FRIEND_FAILURE,        // SNSフレンド申請失敗(Club).
        SNS_CLUBINFO_FRIEND_SUCCESS,        // SNSフレンド申請成功(Club).
        SNS_CLUBINFO_FRIEND_END,            // SNS結果表示待機（TOP画面更新）(Club).

    }

    #endregion

    #region Definition
    /// <summary>
    /// Added once for each active panel in calcScrollAreaSize, together with that panel's height.
    /// </summary>
    static private float PANEL_SPACE = 17;              // パネル間の隙間.
    /// <summary>
    /// Number of Updates that stateClubPhraseSettingWindowOpen counts down, with the loading circle
    /// shown, before it builds the phrase list.
    /// </summary>
    static private int DEFAULT_LOADING_WAIT_FRAME = 10; // デフォルトのロード待機フレーム数.
    #endregion

    #region Editor Parameter
    /// <summary>
    /// クラブ情報ウィンドウ全体.
    /// </summary>
    public GameObject e_ClubInfoWindow = null;
    /// <summary>
    /// ChoiceWindowPrefab.
    /// </summary>
    public GameObject e_ChoiceWindowPrefab = null;
    /// <summary>
    /// トレードウィンドウPrefab.
    /// </summary>
    public GameObject e_TradeWindowPrefab = null;
    /// <summary>
    /// レイド戦績ウィンドウ.
    /// </summary>
    public RaidBattleLogWindow e_RaidBattleLogWindow = null;
    /// <summary>
    /// クラブ基本情報パネル.
    /// </summary>
    public ClubBasicInfoPanel e_ClubBasicInfoPanel = null;
    /// <summary>
    /// 自分のクラブ情報パネル.
    /// </summary>
    public ClubMyInfoPanel e_ClubMyInfoPanel = null;
    /// <summary>
    /// ギルド情報パネル(他人のクラブ情報ウィンドウのみ表示).
    /// </summary>
    public ClubGuildInfoPanel e_ClubGuildInfoPanel = null;
    /// <summary>
    /// デザイン選択ウィンドウ.
    /// </summary>
    public ClubInfoClient.ClubInfoDesignSelectWindow e_DesignSelectWindow = null;
    /// <summary>
    /// クラブ情報エリアスクロールビュー.
    /// </summary>
    public ScrollRect e_ScrollRectClubInfoArea = null;
    /// <summary>
    /// クラブ情報エリアスクロールビュー内の背景.
    /// </summary>
    public RectTransform e_RectTransClubInfoArea = null;
    /// <summary>
    /// クラブ基本情報パネルPrefab.
    /// </summary>
    public RectTransform e_RectTransBasicInfoPanel = null;
    /// <summary>
    /// マイパネルPrefab.
    /// </summary>
    public RectTransform e_RectTransMyInfoPanel = null;
    /// <summary>
    /// ギルドパネルPrefab.
    /// </summary>
    public RectTransform e_RectTransGuildInfoPanel = null;
    /// <summary>
    /// タイトル.
    /// </summary>
    public Text e_TextTitle = null;
    /// <summary>
    /// サブタイトル.
    /// </summary>
    public Text e_TextSubTitle = null;
    /// <summary>
    /// SNSプレハブ.
    /// </summary>
    public GameObject e_snsprefab = null;
    /// <summary>
    /// クラブ名入力.
    /// </summary>
    public InputField e_InputClubName = null;
    /// <summary>
    /// チャットネーム入力.
    /// </summary>
    public InputField e_InputChatName = null;
    #endregion

    #region Member Variable
    /// <summary>
    /// Prefabの名前.
    /// </summary>
    private static readonly string PREFAB_NAME   = "Common/ClubInformation/ClubInformation_New";
    /// <summary>
    /// インスタンス名.
    /// </summary>
    private static readonly string INSTANCE_NAME = "ClubInformation";

    /// <summary>
    /// インスタンス.
    /// </summary>
    private static ClubInformation s_instance = null;

    /// <summary>
    /// モード.
    /// </summary>
    private Mode m_mode;
    /// <summary>
    /// ステート.
    /// </summary>
    private State m_state;
    /// <summary>
    /// ユーザーデータ初期化フラグ.
    /// </summary>
    private bool m_initUserData;
    /// <summary>
    /// 更新済み自分ユーザーデータ.
    /// </summary>
    private UserData m_userDataOld = new UserData();
    /// <summary>
    /// 取得済み他人ユーザーデータ.
    /// </summary>
    private OtherUser m_otherUser = new OtherUser();
    /// <summary>
    /// デザイン選択ウィンドウモード.
    /// </summary>
    private ClubInfoClient.ClubInfoDesignSelectWindow.Mode m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.INVALID;
    /// <summary>
    /// ChoiceWindow.
    /// </summary>
    private ChoiceWindow m_choiceWindow;
    /// <summary>
    /// 挨拶リスト.
    /// </summary>
    private List<ClubPhraseData> m_clubPhraseSelectList = new List<ClubPhraseData>();
    /// <summary>
    /// 称号選択リスト.
    /// </summary>
    private List<NickNameData> m_nicknameSelectList = new List<NickNameData>();
    /// <summary>
    /// トレード画面.
    /// </summary>
    private CanvasTrade m_canvasTrade;
    /// <summary>
    /// アイテムリスト.
    /// </summary>
    private List<ItemStack> m_itemStack = null;
    /// <summary>
    /// フレーム待機.
    /// </summary>
    private int m_loadingWaitFrame = 0;
    /// <summary>
    /// クラブ情報エリアアップデートリクエストフラグ.
    /// </summary>
    private bool m_clubInfoAreaUpdateRequest = false;
    /// <summary>
    /// SNSフレンド申請フラグ.
    /// </summary>
    private bool m_snsFriendFlag = false;
    /// <summary>
    /// SNSフレンド申請フラグ2.
    /// </summary>
    private bool m_snsProposeFlag = false;
    /// <summary>
    /// SNSフレンド申請対象ユーザー
    /// </summary>
    private SnsFriend m_snsTargetUser = new SnsFriend();
    /// <summary>
    /// NGワードをロードしたかどうか.
    /// </summary>
    private bool    m_isNgWordLoad = false;
    /// <summary>
    /// 公開表
    /// </summary>
    private MenuCommon.MENU_TYPE    m_commonMenuType = MenuCommon.MENU_TYPE.NUM;

    /// <summary>
    /// Set on the first Update and not cleared anywhere in this class, so the scroll reset in
    /// Update happens once per instance, not once per enable.
    /// </summary>
    private bool m_isAlreadyInitScroll = false;
    #endregion

    #region プロパティ
    /// <summary>
    /// インスタンス取得.
    /// </summary>
    public static ClubInformation Instance
    {
        // Reading Instance creates the screen if it does not exist. Code that only wants to know
        // whether a screen is open must use IsInstance, or it will instantiate the prefab.
        get
        {
            CreateInstance();
            return s_instance;
        }
    }
        
    /// <summary>
    /// インスタンスが存在しているか.
    /// </summary>
    public static bool IsInstance
    {
        get
        {
            return s_instance != null;
        }
    }
    #endregion


    #region static関数.
    /// <summary>
    /// インスタンス生成.
    /// </summary>
    public static void CreateInstance()
    {
        if( s_instance == null )
        {
            // If the prefab cannot be loaded or instantiated, the method returns with s_instance
            // still null, so Instance then returns null and callers must check for it.
            GameObject prefab = Resources.Load( PREFAB_NAME ) as GameObject;
            if( prefab == null )
            {
                return;
            }
            GameObject obj = Instantiate<GameObject>( prefab );
            if( obj == null )
            {
                return;
            }
            // Naming the clone replaces the default name Unity gives instantiated objects.
            obj.name = INSTANCE_NAME;
            // s_instance comes from the clone's root component. If that component is missing,
            // s_instance stays null and the next call instantiates the prefab again.
            s_instance = obj.GetComponent<ClubInformation>();
            if( s_instance == null )
            {
            }
        }
    }

    /// <summary>
    /// クラブ情報を破棄する.
    /// </summary>
    public static void Close()
    {
        if( s_instance != null )
        {
            // closeProc runs first, while the panels and the design window still exist.
            // SetActive(false) then disposes of the choice and trade UIs and unregisters the back
            // button, before the GameObject is destroyed and the static reference is cleared.
            s_instance.closeProc();
            s_instance.SetActive( false );

            Destroy( s_instance.gameObject );
            s_instance = null;
        }
    }
    #endregion
    
    #region MonoBehaviour関数
    /// <summary>
    /// 起動時処理.
    /// </summary>
    void Awake()
    {
        // FacebookSDK初期化.
        FacebookManager.Instance.FBMInit();
    }

    /// <summary>
    /// 終了.
    /// </summary>
    private void closeProc()
    {
        // Cancels the basic panel's helper handling and resets RenderPlayer's texture backup
        // before the screen goes away.
        e_ClubBasicInfoPanel.HelperCancel();
        RenderPlayer.mInstance.ResetTextureBackUp();
        // TOP画面広告リロード(顔アイコン対応).
        if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TOP &&
            e_DesignSelectWindow.m_IsUniformChange)
        {
            // The TOP scene's advertisement is reloaded only when the current scene is TOP and the
            // design window recorded a uniform change. The scene object and its TopScene component
            // are each null-checked, and if either is missing the reload is skipped.
            GameObject sceneObj = SceneChanger.Instance.GetScene( SceneChanger.SceneName.TOP );
            if( sceneObj != null )
            {
                TopScene top_scene = sceneObj.GetComponent<TopScene>();
                if( top_scene != null )
                {
                    top_scene.ReloadAdvertise();
                }
            }
        }

        // The NG word cache is reset only when updateBasicInfoPanel loaded it for this screen
        // because the table was empty, so a cache loaded elsewhere is left in place.
        if( m_isNgWordLoad == true)
        {
            // NGワードのキャッシュを削除.
            DataBase.ManagerBase< NgWordDataManager, NgWordData >.Instance.Reset();
            m_isNgWordLoad = false;
        }

		// Removes the club-name validator that OnEnable attached.
		e_InputClubName.onValidateInput = null;
    }

    /// <summary>
    /// 有効になった時の処理.
    /// </summary>
    void OnEnable()
    {
        // Starting in NONE keeps Update idle until SetMyClubInfo or SetOtherClubInfo chooses a
        // mode and sets INIT.
        m_state = State.NONE;

        // Shows the inner window again, since a formation start state may have hidden it before
        // the screen was last deactivated.
        setVisible( true );
        // Global flag marking the screen as open; SetActive(false) clears it. m_initUserData is
        // set just after, so the next refresh writes every panel field instead of only the changed
        // ones.
        GameStateManager.mIsClubInformation = true;

        // ユーザ情報初期化フラグセット.
        m_initUserData = true;

        // Registers this screen with the back-button manager; Update routes back presses here only
        // after INIT has finished.
        BackButtonManager.Instance.AddList( gameObject, false );

        if( e_TextTitle != null )
        {
            // テキスト設定(タイトル).
            e_TextTitle.text = TextDataManager.Change( "MSG_CLUBINFO_T_TITLE" );
        }

        if( e_TextSubTitle != null )
        {
            // テキスト設定(サブタイトル).
            e_TextSubTitle.text = TextDataManager.Change( "MSG_CLUBINFO_T_SUBTITLE" );
        }
        
        // ニックネームのデータがあるかどうか.
        if( DataBase.ManagerBase< NickNameDataManager, NickNameData >.Count == 0 )
        {
            // なければロードしておく.
            DataBase.ManagerBase< NickNameDataManager, NickNameData >.Instance.Load(-1);
        }
        // Like the nickname table above, the web-view URL table is loaded only when it is empty,
        // so reopening the screen reuses data already in memory.
        if (DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Count == 0)
        {
            DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Instance.Load();
        }
        // 挨拶の選択UIを生成.
        if (m_choiceWindow == null)
        {
            // The choice window is parented to this object and kept inactive until it is needed.
            // The same instance serves both the greeting-phrase list and the nickname list.
            GameObject obj = GameObject.Instantiate(e_ChoiceWindowPrefab) as GameObject;
            obj.transform.SetParent(gameObject.transform, false);
            obj.SetActive(false);
            m_choiceWindow = obj.GetComponent<ChoiceWindow>();
        }

        // 交換UI生成.
        if (m_canvasTrade == null)
        {
            // The trade canvas is instantiated without a parent, so it is not destroyed along with
            // this object. SetActive(false) closes and destroys it explicitly, and OnEnable
            // creates a new one on the next activation.
            GameObject obj = GameObject.Instantiate(e_TradeWindowPrefab) as GameObject;
            m_canvasTrade = obj.GetComponent<CanvasTrade>();
            m_canvasTrade.SetActive(false);
        }

        // クラブ名は4バイト文字を入力できないようにする.
        e_InputClubName.onValidateInput = LanguageDataManager.Trim4ByteValidateInput;
        // Makes the chat-name field open the touch keyboard in its email-address layout.
        e_InputChatName.keyboardType    = TouchScreenKeyboardType.EmailAddress;
    }

    /// <summary>
    /// アクティブ切り替え.
    /// </summary>
    /// <param name="active">アクティブ状態.</param>
    public void SetActive( bool active )
    {
        // Reactivating the object runs OnEnable again, which recreates the choice window and trade
        // canvas that are destroyed below when hiding.
        gameObject.SetActive( active );

        // The advertise-mode timer runs only while this screen is hidden and is paused while it is
        // shown.
        GameStateManager.m_advertiseModeTimerEnable = !active;

        if( !active )
        {
            // Resetting to NONE and re-showing the inner window mean the next activation starts
            // fresh instead of resuming a half-finished state.
            m_state = State.NONE;
            setVisible( true );

            // 選択UI片付け.
            if (m_choiceWindow != null)
            {
                GameObject.Destroy(m_choiceWindow.gameObject);
                m_choiceWindow = null;
            }
            // 交換UI片付け.
            if (m_canvasTrade != null)
            {
                m_canvasTrade.Close();
                GameObject.Destroy(m_canvasTrade.gameObject);
                m_canvasTrade = null;
            }

            // Unregistered when hiding; OnEnable adds the object back on the next activation.
            BackButtonManager.Instance.DeleteList( gameObject );

            GameStateManager.mIsClubInformation = false;
        }
    }

    //==============================以下Update状態系=========================================

    /// <summary>
    /// Update関数.
    /// </summary>
    void Update()
    {
        // Network callbacks only raise this flag; the rebuild is done here inside the frame loop,
        // and the flag is cleared after the rebuild.
        if( m_clubInfoAreaUpdateRequest )
        {
            updateClubInfoArea();
            m_clubInfoAreaUpdateRequest = false;
        }

        if (!m_isAlreadyInitScroll)
        {
            m_isAlreadyInitScroll = true;
            if (e_ScrollRectClubInfoArea != null)
            {
                // A vertical normalized position of 1.0 is the top of a ScrollRect.
                e_ScrollRectClubInfoArea.verticalNormalizedPosition = 1.0f;
            }
        }

        // Each case calls one state method per frame. Start-style methods do their work once and
        // move on; wait-style methods return early until their condition is met. The empty cases
        // wait for a dialog or network callback to change m_state.
        switch( m_state )
        {
            // ------------------------------------------------------------
            case State.NONE:
            default:

                break;

            // ------------------------------------------------------------
            case State.INIT:

                stateInit();

                break;

            // ------------------------------------------------------------
            case State.NORMAL:

                break;

            // ------------------------------------------------------------
            case State.PROPOSE_FRIEND_START:

                stateProposeFriendStart();

                break;

            // ------------------------------------------------------------
            case State.PROPOSE_FRIEND_WAIT:

                stateProposeFriendWait();

                break;

            // ------------------------------------------------------------
            case State.CANCEL_FRIEND_START:

                stateCancelFriendStart();

                break;

            // ------------------------------------------------------------
            case State.CANCEL_FRIEND_WAIT:

                stateCancelFriendWait();

                break;

            // ------------------------------------------------------------
            case State.RAID_BATTLE_LOG_WINDOW_OPEN:

                stateRaidBattleLogWindowOpen();

                break;

            // ------------------------------------------------------------
            case State.RAID_BATTLE_LOG_WINDOW_WAIT:

                stateRaidBattleLogWindowWait();

                break;
                
            // ------------------------------------------------------------
            case State.CLUB_PHRASE_SETTING_WINDOW_OPEN:

                stateClubPhraseSettingWindowOpen();

                break;

            // ------------------------------------------------------------
            case State.CLUB_PHRASE_SETTING_WINDOW_WAIT:

                stateClubPhraseSettingWindowWait();

                break;

            // ------------------------------------------------------------
            case State.CLUB_PHRASE_SAVE_WAIT:

                stateClubPhraseSaveWait();

                break;
                
            // ------------------------------------------------------------
            case State.NICKNAME_SETTING_WINDOW_OPEN:

                stateNicknameSettingWindowOpen();

                break;

            // ------------------------------------------------------------
            case State.NICKNAME_SETTING_WINDOW_WAIT:

                stateNicknameSettingWindowWait();

                break;

            // ------------------------------------------------------------
            case State.NICKNAME_SAVE_WAIT:

                stateNicknameSaveWait();

                break;

            // ------------------------------------------------------------
            case State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT:

                break;

            // ------------------------------------------------------------
            case State.EMBLEM_UNIFORM_SETTING_WINDOW_OPEN:

                stateEmblemUniformSettingWindowOpen();

                break;

            // ------------------------------------------------------------
            case State.EMBLEM_UNIFORM_SETTING_WINDOW_WAIT:

                stateEmblemUniformSettingWindowWait();

                break;

            // ------------------------------------------------------------
            case State.GET_USER_NICKNAME_START:

                stateGetUserNicknameStart();

                break;

            // ------------------------------------------------------------
            case State.GET_USER_NICKNAME_WAIT:

                stateGetUserNicknameWait();

                break;
                
            // ------------------------------------------------------------
            case State.HELPER_SETTING_WINDOW_OPEN:

                stateHelperSettingWindowOpen();

                break;

            // ------------------------------------------------------------
            case State.HELPER_SETTING_WINDOW_WAIT:

                stateHelperSettingWindowWait();

                break;
                
            // ------------------------------------------------------------
            case State.MY_FORMATION_START:

                stateMyFormationStart();

                break;

            // ------------------------------------------------------------
            case State.MY_FORMATION_WAIT:

                stateMyFormationWait();

                break;
                
            // ------------------------------------------------------------
            case State.OTHER_FORMATION_START:

                stateOtherFormationStart();

                break;

            // ------------------------------------------------------------
            case State.OTHER_FORMATION_WAIT:

                stateOtherFormationWait();

                break;

            // ------------------------------------------------------------
            case State.GET_TRADE_START:

                stateGetTradeStart();

                break;

            // ------------------------------------------------------------
            case State.GET_TRADE_WAIT:

                stateGetTradeWait();

                break;

            // ------------------------------------------------------------
            case State.TRADE_WINDOW_WAIT:

                stateTradeWindowWait();

                break;

            // ------------------------------------------------------------
            case State.SNS_PROPOSE_FRIEND_START:

                stateSnsClubProposeStart();

                break;
            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_PROPOSE_FRIEND_START:

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_PROPOSE_FRIEND_WAIT:

                stateSnsClubInfoProposeFriendWait();

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_PROPOSE_FRIEND_LOGIN_WAIT:

                stateSnsClubInfoProposeFriendLoginWait();

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_PROPOSE_FRIEND_REFRESH_WAIT:

                stateSnsClubInfoProposeFriendRefreshWait();

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_PROPOSE_FRIEND_CONNECT_WAIT:

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_FRIEND_CANCEL:
            case State.SNS_CLUBINFO_FRIEND_FAILURE:

                stateGetSnsClubInfoFriendFilure();

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_FRIEND_SUCCESS:

                stateGetSnsClubInfoFriendSuccess();

                break;

            // ------------------------------------------------------------
            case State.SNS_CLUBINFO_FRIEND_END:

                stateGetSnsClubInfoFriendEnd();

                break;
        }

        // 戻るボタン処理.
        if( m_state != State.NONE &&
            m_state != State.INIT )
        {
            // 戻るボタン処理.
            BackButtonManager.Instance.BackButtonProc( gameObject, OnClickClose );
        }
    }


    //==============================以下ボタン系=========================================

    /// <summary>
    /// クラブ登録ボタンクリック通知.
    /// </summary>
    public void OnClickEnrolling(){
        if( m_state != State.NORMAL )
        {
            return;
        }

        Sound.PlayDecideSE();

        // 自分のユーザー情報を取得.
        UserData my_user = GameStateManager.mUserData.mValue;
        // If the player's own data is missing, the click only plays the sound.
        if( my_user != null )
        {
            // 自分が弟子になれる状態なのかチェック.
            int? my_teacher_id = my_user.teacher_user_id;
            // A null or 0 teacher_user_id means the player has no teacher. For example, null or 0
            // opens the enrolling confirmation, while a value such as 57 shows the
            // already-apprenticed dialog and stops.
            if( my_teacher_id != null )
            {
                if( my_teacher_id != 0 )
                {
                    procTeacherEnableDialog();
                    return;
                }
            }

            // The enrolling request is sent only from the dialog's Yes callback, and the reply
            // goes to callbackMessageInvite; m_state stays NORMAL throughout.
            procDiscipleDialog();
        }

    }

    /// <summary>
    /// フォーメーションボタンクリック通知.
    /// </summary>
    public void OnClickFormation(){
        if( m_state != State.NORMAL )
        {
            return;
        }

        Sound.PlayDecideSE();

        // The common menu type is saved before leaving, so the formation wait states can restore
        // it when the screen comes back.
        m_commonMenuType = MenuCommon.Instance.GetMenuType();

        if( m_mode == Mode.MY_CLUB )
        {
            // マイチームのフォーメーション
            GameStateManager.mGameMode = GameStateManager.GameMode.ClubInformation;
            // For the player's own club the formation scene is requested directly;
            // MY_FORMATION_START then polls until that scene is current.
            SceneChanger.Instance.SceneChange( SceneChanger.SceneName.FORMATION, true );
            m_state = State.MY_FORMATION_START;
        }
        else if( m_mode == Mode.OTHER_CLUB )
        {
            // 他人のチーム取得.
            int team_type_id = GameConstantDataManager.Get( "DECK_TYPE_MAIN" ).intValue;
            // For another club the scene change waits for callbackMessageGetUserTeam, which builds
            // the opposing team from the reply before switching scenes; OTHER_FORMATION_START
            // polls meanwhile.
            new MessageGetUserTeam(
                callbackMessageGetUserTeam,
                m_otherUser.user_id,
                team_type_id
            ).Send();
            m_state = State.OTHER_FORMATION_START;
        }
    }

    /// <summary>
    /// フレンド申請ボタンクリック通知.
    /// </summary>
    public void OnClickFriendApply()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        // SEを再生.
        Sound.PlayDecideSE();

        //申請する開始処理に移行
        if ( m_snsFriendFlag ) 
        {
            // m_snsFriendFlag, set through SNSClubInfoSnsSet, routes the request through the SNS
            // login flow instead of FriendshipApplicationProcess.
            m_state = State.SNS_PROPOSE_FRIEND_START;
        }
        else
        {
            m_state = State.PROPOSE_FRIEND_START;
        }
    }

    /// <summary>
    /// フレンド解除ボタンクリック通知.
    /// </summary>
    public void OnClickFriendRelease()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        // SEを再生.
        Sound.PlayDecideSE();

        //キャンセルする開始処理に移行
        m_state = State.CANCEL_FRIEND_START;
    }

    /// <summary>
    /// チャットボタンクリック通知.
    /// </summary>
    public void OnClickChat()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        // No decide sound is played here; the chat opens directly on the other user's room number.
        ChatWindow.Open( m_otherUser.friend_chat_room_no );
    }

    /// <summary>
    /// プレゼントボタンクリック通知.
    /// </summary>
    public void OnClickPresent()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        // SEを再生.
        Sound.PlayDecideSE();

        // 自身のプレイ時間(day）
        int my_total_login_day = GameStateManager.mUserData.mValue.total_login_day;
        // 相手のプレイ時間(day）
        int other_total_login_day = m_otherUser.total_login_day;
        // 必要プレイ時間(day）.
        int play_day_limit = GameConstantDataManager.Get("PRESENT_LIMIT_LOGIN_DAY").intValue;

        // 自身のプレイ時間が必要日数未満の場合は、送る事が出来ません
        if (my_total_login_day < play_day_limit)
        {
            // メッセージ.
            string message = TextFormatter.Format(TextDataManager.Change("MSG_FRIENDSHIP_D_PLAYERPLAYTIMESHORTAGE02"),
                play_day_limit);

            // Both players need at least play_day_limit login days, and the check uses "less
            // than". With a limit of 7, a count of exactly 7 passes and 6 shows this dialog;
            // either dialog returns before the present list opens.
            DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
            {
                // 特になし.
            }, true);
            return;
        }

        // 相手のプレイ時間が必要日数未満の場合は、送る事が出来ません
        if (other_total_login_day < play_day_limit)
        {
            // メッセージ.
            string message = TextFormatter.Format(TextDataManager.Change("MSG_FRIENDSHIP_D_TARGETPLAYERPLAYTIMESHORTAGE02"),
                play_day_limit);

            // Checked only after the player's own count passes, so when both players are short
            // only the own-shortage dialog appears. For example, limit 7, own 10 and other 3
            // reaches this dialog.
            DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
            {
                // 特になし.
            }, true);
            return;
        }

        // The present list opens without changing m_state, so the screen stays in NORMAL
        // underneath; closing the list plays the cancel sound.
        DialogManager.mInstance.CallPresentListDialog( m_otherUser, delegate( Dialog dialog, int result )
        {
            Sound.PlayCancelSE();
        });
    }

    /// <summary>
    /// トレードボタンクリック通知.
    /// </summary>
    public void OnClickTrade()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        // SEを再生.
        Sound.PlayDecideSE();

        // トレード開放チェック(自分).
        if (!TradeUtil.CheckMyTotalLoginDay(true))
        {
            // The player's own login days are checked before the other user's; a failed check ends
            // the click without a state change.
            return;
        }
        // トレード開放チェック(相手).
        if (!TradeUtil.CheckTotalLoginDay(m_otherUser, true))
        {
            return;
        }

        // The trade request itself is sent by stateGetTradeStart on the next Update.
        m_state = State.GET_TRADE_START;
    }
    
    /// <summary>
    /// ヘルパークリック通知.
    /// </summary>
    public void OnClickHelper()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }
        
        // チーム登録済みかどうか
        if( isLockPlayerButton() )
        {
            // 表示用アンロック条件テキスト取得
            string messageText = UnlockContentStageManager.GetUnlockConditionText( UnlockContentStageManager.UnlockStage.FINAL );
            // ダイアログ表示
            DialogManager.mInstance.CallAppliDialogBase( messageText, BaseDialog.ButtonType.Ok, delegate( Dialog dialog, int result )
            {
                // 特になにもしない
            }, true );

            // When isLockPlayerButton reports a lock, only the unlock-condition dialog is shown;
            // no decide sound plays and the helper scene is not loaded.
            return;
        }

        Sound.PlayDecideSE();

        // Loading starts here; stateHelperSettingWindowOpen waits each frame until RentalPlayer
        // reports the scene is loaded.
        RentalPlayer.SceneLoad();

        m_state = State.HELPER_SETTING_WINDOW_OPEN;
    }

    /// <summary>
    /// エンブレムボタンクリック通知.
    /// </summary>
    public void OnClickEmblem()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // m_desWinMode is recorded before the request because callbackMessageItemStack reads
            // it to decide on filtering, and the design window receives the same value when it
            // opens. Emblems are requested by the EMBLEM category and used unfiltered.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.EMBLEM;
            // While in this state every other NORMAL-gated button is ignored until the item-stack
            // reply arrives.
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.EMBLEM
            ).Send();
        }
    }

    /// <summary>
    /// 秘書ボタンクリック通知.
    /// </summary>
    public void OnClickSecretary()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Assistant items are requested by the ASSISTANT category and, like emblems, shown
            // without part filtering.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.SECRETARY;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.ASSISTANT
            ).Send();
        }
    }

    /// <summary>
    /// フィールドプレイヤー用ユニフォームシャツボタンクリック通知.
    /// </summary>
    public void OnClickShirt()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Each of the six uniform buttons requests the whole AVATAR category;
            // callbackMessageItemStack then keeps only items whose player type and part match the
            // mode, here field player and SHIRT.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SHIRT;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.AVATAR
            ).Send();
        }
    }

    /// <summary>
    /// フィールドプレイヤー用ユニフォームパンツボタンクリック通知.
    /// </summary>
    public void OnClickPants()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Same AVATAR request; this mode makes the callback keep field-player TROUSERS items.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_PANTS;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.AVATAR
            ).Send();
        }
    }

    /// <summary>
    /// フィールドプレイヤー用ユニフォームソックスボタンクリック通知.
    /// </summary>
    public void OnClickSocks()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Same AVATAR request; this mode makes the callback keep field-player SOCKS items.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SOCKS;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.AVATAR
            ).Send();
        }
    }

    /// <summary>
    /// キーパー用ユニフォームシャツボタンクリック通知.
    /// </summary>
    public void OnClickGkShirt()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Same AVATAR request; this mode makes the callback keep GoalKeeper SHIRT items.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SHIRT;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.AVATAR
            ).Send();
        }
    }

    /// <summary>
    /// キーパー用ユニフォームパンツボタンクリック通知.
    /// </summary>
    public void OnClickGkPants()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Same AVATAR request; this mode makes the callback keep GoalKeeper TROUSERS items.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_PANTS;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.AVATAR
            ).Send();
        }
    }

    /// <summary>
    /// キーパー用ユニフォームソックスボタンクリック通知.
    /// </summary>
    public void OnClickGkSocks()
    {
        if( m_state == State.NORMAL )
        {
            Sound.PlayDecideSE();

            // Same AVATAR request; this mode makes the callback keep GoalKeeper SOCKS items.
            m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SOCKS;
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_MSG_WAIT;
            new MessageGetUserItemStacks(
                callbackMessageItemStack,
                (int)ItemCategoryId.AVATAR
            ).Send();
        }
    }

    /// <summary>
    /// レイドバトル戦績ボタンクリック通知.
    /// </summary>
    public void OnClickBattleDetail()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        Sound.PlayDecideSE();

        // The window opens in stateRaidBattleLogWindowOpen on the next Update, which sets the
        // titles before showing it.
        m_state = State.RAID_BATTLE_LOG_WINDOW_OPEN;
    }
    
    /// <summary>
    /// 挨拶ボタンクリック通知.
    /// </summary>
    public void OnClickClubPhrase()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        Sound.PlayDecideSE();

        // ロード開始.
        GameStateManager.GetInstance().SetLoadingCircle( true, true );
        // The loading circle stays up for DEFAULT_LOADING_WAIT_FRAME Updates before
        // stateClubPhraseSettingWindowOpen reads the phrase table and hides the circle.
        m_loadingWaitFrame = DEFAULT_LOADING_WAIT_FRAME;

        m_state = State.CLUB_PHRASE_SETTING_WINDOW_OPEN;
    }

    /// <summary>
    /// 称号ボタンクリック通知.
    /// </summary>
    public void OnClickNickname()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        Sound.PlayDecideSE();

        // The list of owned nicknames is fetched from the server each time, before the choice
        // window opens.
        m_state = State.GET_USER_NICKNAME_START;
    }
    
    /// <summary>
    /// クローズボタン押下通知.
    /// </summary>
    public void OnClickClose()
    {
        if( m_state != State.NORMAL )
        {
            return;
        }

        Sound.PlayCancelSE();

        // Close destroys this object. The back button also routes here, so back presses are
        // ignored outside NORMAL.
        Close();
    }

    /// <summary>
    /// エンブレム、ユニフォーム設定ウィンドウのクローズボタン押下通知.
    /// </summary>
    public void OnClickCloseEmblemUniformWindow()
    {
        // Valid only while the design window is being waited on. Whether this handler hides the
        // window or the window deactivates itself, stateEmblemUniformSettingWindowWait sees it
        // inactive and finishes.
        if( m_state != State.EMBLEM_UNIFORM_SETTING_WINDOW_WAIT )
        {
            return;
        }

        Sound.PlayCancelSE();

        // m_desWinMode returns to INVALID, its initial value, before the window is hidden.
        m_desWinMode = ClubInfoClient.ClubInfoDesignSelectWindow.Mode.INVALID;
        e_DesignSelectWindow.SetActive( false );
    }

    //==============================以下セット系=========================================

    /// <summary>
    /// 自分クラブ情報設定.
    /// </summary>
    public void SetMyClubInfo()
    {
        // INIT is set first so the buttons stay inactive until stateInit sees the helper image
        // finished.
        m_state = State.INIT;

        dumpScrollInfo();   // スクロール情報ダンプ.
        m_mode = Mode.MY_CLUB;

        // もう一度表示内容更新..
        updateClubInfoArea();

        dumpScrollInfo();   // スクロール情報ダンプ.

        // The view is reset to the top after the content height changes, so a reused screen does
        // not keep the previous club's scroll position.
        e_ScrollRectClubInfoArea.verticalNormalizedPosition = 1.0f; // スクロール位置リセット.

        dumpScrollInfo();   // スクロール情報ダンプ.
    }
    
    /// <summary>
    /// 他人クラブ情報設定.
    /// </summary>
    /// <param name="other_user">他人ユーザー情報</param>
    public void SetOtherClubInfo( OtherUser other_user )
    {
        // 自分の情報なら自分情報に変更.
        UserData my_data = GameStateManager.mUserData.mValue;
        // An OtherUser that is actually the player is shown as MY_CLUB, which gives the editable
        // fields instead of the friend and trade buttons.
        if( my_data.user_id == other_user.user_id )
        {
            SetMyClubInfo();
            return;
        }
        
        m_state = State.INIT;

        dumpScrollInfo();   // スクロール情報ダンプ.

        m_mode = Mode.OTHER_CLUB;
        // m_otherUser is read by the panel refresh and by the friend, chat, present, trade,
        // formation and enrolling actions, so it must be set before updateClubInfoArea runs.
        m_otherUser = other_user;
        
        // もう一度表示内容更新..
        updateClubInfoArea();

        dumpScrollInfo();   // スクロール情報ダンプ.

        e_ScrollRectClubInfoArea.verticalNormalizedPosition = 1.0f; // スクロール位置リセット.

        dumpScrollInfo();   // スクロール情報ダンプ.
    }

    /// <summary>
    /// 他ユーザ情報取得.
    /// </summary>
    /// <returns></returns>
    public OtherUser GetOtherUser()
    {
        return m_otherUser;
    }

    /// <summary>
    /// クラブ情報エリア更新.
    /// </summary>
    private void updateClubInfoArea()
    {
        // The basic panel's helper handling is cancelled before the panels are refilled, since
        // updateBasicInfoPanel may call SetHelper again.
        e_ClubBasicInfoPanel.HelperCancel();

        // クラブ基本情報パネルセット.
        updateBasicInfoPanel();
        // 自分のクラブ情報パネルセット.
        updateMyInfoPanel();
        // ギルド情報パネルセット.
        updateGuildInfoPanel();

        // エリア計算.
        e_RectTransClubInfoArea.sizeDelta = calcScrollAreaSize();

        // 自分のクラブ情報表示中のとき.
        if( m_mode == Mode.MY_CLUB )
        {
            // 自分のデータを取得.
            UserData my_user = GameStateManager.mUserData.mValue;
            // The snapshot is taken only after all three panels have been compared against the
            // previous one, and only in MY_CLUB; in OTHER_CLUB both m_userDataOld and
            // m_initUserData are left as they were.
            if( my_user != null )
            {
                // ユーザーデータを保存.
                m_userDataOld = my_user;
            }
            // 初期読み込みフラグをクリア.
            if( m_initUserData )
            {
                // Clearing the flag after the first full write makes later refreshes update only
                // the fields that differ from m_userDataOld.
                m_initUserData = false;
            }
        }
    }

    /// <summary>
    /// クラブ基本情報パネル更新.
    /// </summary>
    private void updateBasicInfoPanel()
    {
        // Every flag starts false, so any button or icon the chosen mode does not set ends up
        // hidden or disabled; in MY_CLUB that includes the friend, chat, present, trade and
        // enrolling buttons.
        bool visible = false;
        bool enable_emblem_button = false;
        bool enable_player_button = false;
        bool lock_player_button = false;
        bool visible_friend_icon = false;
        bool visible_guild_icon = false;
        bool visible_title_button = false;
        bool enable_enrolling_button = false;
        bool visible_enrolling_button = false;
        bool lock_enrolling_button = false;
        bool enable_formation_button = false;
        bool visible_formation_button = false;
        bool enable_friend_apply_button = false;
        bool visible_friend_apply_button = false;
        bool enable_friend_release_button = false;
        bool visible_friend_release_button = false;
        bool enable_chat_button = false;
        bool visible_chat_button = false;
        bool enable_present_button = false;
        bool visible_present_button = false;
        bool enable_trade_button = false;
        bool visible_trade_button = false;
        bool visible_greeting_button = false;

        // パネル全体の表示.
        // ユーザ情報
        if( m_mode == Mode.MY_CLUB )
        {
            // 自分のクラブ情報.
            // 自分のデータを取得.
            UserData my_user = GameStateManager.mUserData.mValue;
            if( my_user != null )
            {
                visible = true;

                // Nullable ids are compared through GetValueOrDefault, so null and 0 count as
                // equal and do not trigger a rewrite.
                if( m_initUserData || m_userDataOld.emblem_item_id.GetValueOrDefault() != my_user.emblem_item_id.GetValueOrDefault() )
                {
                    // IDでエンブレムをセット.
                    e_ClubBasicInfoPanel.SetEmblem( my_user.emblem_item_id.GetValueOrDefault() );
                }
                if( m_initUserData || m_userDataOld.helper_pc_footballer_id != my_user.helper_pc_footballer_id )
                {
                    // ヘルパー設定.
                    e_ClubBasicInfoPanel.SetHelper( my_user.helper_pc_footballer_id, null );
                }
                if( m_initUserData || m_userDataOld.club_name != my_user.club_name )
                {
                    // クラブネームをセット.
                    e_ClubBasicInfoPanel.SetClubName( my_user.club_name );
                }
                if( m_initUserData || m_userDataOld.division_id != my_user.division_id )
                {
                    // ディビジョンの位置をセット.
                    e_ClubBasicInfoPanel.SetDivision( my_user.division_id );
                }
                if( m_initUserData || m_userDataOld.short_club_name != my_user.short_club_name )
                {
                    // ショートクラブネームセット.
                    e_ClubBasicInfoPanel.SetChatName( my_user.short_club_name );
                }
                
                // クラブレベルセット.
                e_ClubBasicInfoPanel.SetClubLevel(
                    my_user.level, my_user.level_supporter_cnt, my_user.clubLevelData.supporter_cnt
                );
                
                // The club level above is written on each MY_CLUB refresh with no diff check. The
                // guild name is rewritten when either its name or its id changed.
                if( m_initUserData ||
                    m_userDataOld.guild_name != my_user.guild_name ||
                    m_userDataOld.guild_id   != my_user.guild_id
                  )
                {
                    // ギルドネームセット.guild_name
                    e_ClubBasicInfoPanel.SetGuildName( my_user.guild_name, my_user.guild_id );
                }
                if( m_initUserData ||
                    m_userDataOld.nickname_id.GetValueOrDefault() != my_user.nickname_id.GetValueOrDefault() )
                {
                    e_ClubBasicInfoPanel.SetNickname( my_user.nickname_id.GetValueOrDefault() );
                }
                if( m_initUserData ||
                    m_userDataOld.nationality_id.GetValueOrDefault() != my_user.nationality_id.GetValueOrDefault() )
                {
                    e_ClubBasicInfoPanel.SetNationality( my_user.nationality_id.GetValueOrDefault() );
                }
                if( m_initUserData || m_userDataOld.hometown_id != my_user.hometown_id )
                {
                    e_ClubBasicInfoPanel.SetHometown( my_user.hometown_id );
                }
                // The friend count is rewritten when either the count or the level's maximum
                // changes. For example, a level-up that raises the maximum from 30 to 35 updates
                // the display even though the count stays the same.
                if( m_initUserData ||
                    m_userDataOld.friend_count != my_user.friend_count ||
                    m_userDataOld.clubLevelData.friend_cnt_max != my_user.clubLevelData.friend_cnt_max )
                {
                    // フレンド人数をセット.
                    e_ClubBasicInfoPanel.SetFriendNum(
                        my_user.friend_count, my_user.clubLevelData.friend_cnt_max
                    );
                }
                if( m_initUserData || m_userDataOld.played_at != my_user.played_at )
                {
                    e_ClubBasicInfoPanel.SetLastLogin( my_user.played_at );
                }
                if( m_initUserData || m_userDataOld.total_login_day != my_user.total_login_day )
                {
                    e_ClubBasicInfoPanel.SetTotalLogin( my_user.total_login_day );
                }
                if( m_initUserData || m_userDataOld.club_phrase_id.GetValueOrDefault() != my_user.club_phrase_id.GetValueOrDefault() )
                {
                    e_ClubBasicInfoPanel.SetGreeting( my_user.club_phrase_id.GetValueOrDefault() );
                }
				// The input fields are shown and refilled on each MY_CLUB refresh. m_prevClubName
				// and m_prevChatName record what the end-edit handlers compare against, so
				// unchanged input is skipped.
				e_InputClubName.gameObject.SetActive(true);
                e_InputChatName.gameObject.SetActive(true);
                // クラブ名、チャットネームの表示.
                e_InputClubName.text = my_user.club_name;
                e_InputChatName.text = my_user.short_club_name;
                // 入力フィールドの値を控えておく.
                m_prevClubName  = my_user.club_name;
                m_prevChatName  = my_user.short_club_name;

                enable_emblem_button = true;
                enable_player_button = true;
                // The lock comes from the same cup check that OnClickHelper uses to refuse the
                // helper screen.
                lock_player_button = isLockPlayerButton();
                // The guild icon is shown only for a non-zero guild_id.
                visible_guild_icon = (my_user.guild_id != 0);
                visible_title_button = true;

                enable_formation_button = true;
                visible_formation_button = true;

                visible_greeting_button = true;

                // m_isNgWordLoad records that this screen loaded the NG word table, so closeProc
                // resets only a cache the screen loaded itself.
                if( DataBase.ManagerBase< NgWordDataManager, NgWordData >.Count == 0 )
                {
                    DataBase.ManagerBase< NgWordDataManager, NgWordData >.Instance.Load(-1); 
                    m_isNgWordLoad = true;
                }
            }
        }
        else if( m_mode == Mode.OTHER_CLUB )
        {
            // 他人のクラブ情報.
            visible = true;

            // クラブレベルデータ取得設定.
            ClubLevelData lvData = DataBase.ManagerBase< ClubLevelDataManager, ClubLevelData >.Get( m_otherUser.level );

            // フレンド数.
            int friend_count = ( ( m_otherUser.friend_count != null )? (int)m_otherUser.friend_count: lvData.friend_cnt_max );

            // IDでエンブレムをセット.
            e_ClubBasicInfoPanel.SetEmblem( m_otherUser.emblem_item_id );
            // ヘルパー設定.
            e_ClubBasicInfoPanel.SetHelper( m_otherUser.helper_pc_footballer_id, m_otherUser );
            // クラブネームをセット.
            e_ClubBasicInfoPanel.SetClubName( m_otherUser.club_name );
            // ディビジョンの位置をセット.
            e_ClubBasicInfoPanel.SetDivision( m_otherUser.division_id );
            // ショートクラブネームセット.
            e_ClubBasicInfoPanel.SetChatName( m_otherUser.short_club_name );

            // クラブレベルセット.
            e_ClubBasicInfoPanel.SetClubLevel(
                (int)m_otherUser.level,
                m_otherUser.level_supporter_cnt,
                lvData.supporter_cnt
            );
            // ギルドネームセット.
            e_ClubBasicInfoPanel.SetGuildName( m_otherUser.guild_name, m_otherUser.guild_id );
            // Another user's fields are written unconditionally on each refresh, with no
            // m_userDataOld comparison. The friend count above falls back to the level's maximum
            // when it is null; for example, null at a level allowing 40 shows 40 of 40.
            e_ClubBasicInfoPanel.SetNickname( m_otherUser.nickname_id );
            e_ClubBasicInfoPanel.SetNationality( m_otherUser.nationality_id );
            e_ClubBasicInfoPanel.SetHometown( m_otherUser.hometown_id );
            // フレンド人数をセット.
            e_ClubBasicInfoPanel.SetFriendNum( friend_count, lvData.friend_cnt_max );
            e_ClubBasicInfoPanel.SetLastLogin( m_otherUser.played_at );
            e_ClubBasicInfoPanel.SetTotalLogin( m_otherUser.total_login_day );
            e_ClubBasicInfoPanel.SetGreeting( m_otherUser.club_phrase_id );

            // TEXTFIELDを見えなくする.
			e_InputClubName.gameObject.SetActive(false);
			// Hiding the fields means club and chat names can be edited only in MY_CLUB.
			e_InputChatName.gameObject.SetActive(false);

            // フレンドかどうか.
            bool is_friend = FriendList.OtherUserUtil.IsFriendship( m_otherUser );
            // ギルドメンバーかどうか.
            bool is_guild_member = FriendList.OtherUserUtil.IsGuildMember( m_otherUser );
            // 弟子登録出来るかどうか.
            bool is_can_erolling = FriendList.OtherUserUtil.IsCanEnrolling( m_otherUser );
            // パブリッシャーが同じかどうか.
            bool is_same_publisher = FriendList.OtherUserUtil.IsSamePublisher( m_otherUser );
            // ディビジョンが同じかどうか.
            bool is_same_division = FriendList.OtherUserUtil.IsSameDivision( m_otherUser );
            // フレンドの場合は解除.
            visible_friend_icon = is_friend;    // フレンド表示.
            // The guild icon here follows guild membership with the viewing player, not just
            // whether the other user has a guild.
            visible_guild_icon = is_guild_member;      // ギルド人表示.
            visible_enrolling_button = is_can_erolling;     // クラブ登録ボタンを表示するか.
            enable_enrolling_button = is_can_erolling;       // クラブ登録ボタンを押せるか.
            visible_formation_button = true;     // フォーメーション画面ボタンを表示するか.
            enable_formation_button = true;       // フォーメーション画面ボタンを押せるか.
            // Apply is enabled only when friendship is 0 but is visible whenever the users are not
            // friends, so a pending proposal leaves the button visible but disabled.
            enable_friend_apply_button = ( m_otherUser.friendship == 0 );   // フレンド申請ボタンを押せるか.
            visible_friend_apply_button = !is_friend;   // フレンド申請ボタンを表示するか.
            enable_friend_release_button = is_friend;    // フレンド解除ボタンを押せるか.
            visible_friend_release_button = is_friend;      // フレンド解除ボタンを表示するか.
            // Chat is available to friends and guild members alike.
            enable_chat_button = (( is_friend ) || ( is_guild_member ));           // チャットボタンを押せるか.
            visible_chat_button = (( is_friend ) || ( is_guild_member ));             // チャットボタンを表示するか.

            // 自分が弟子になれて居るかどうか.
            UserData my_user = GameStateManager.mUserData.mValue;
            // A player who already has a teacher (non-null, non-zero teacher_user_id) sees the
            // enrolling button locked on other clubs.
            if( my_user != null )
            {
                int? my_teacher_id = my_user.teacher_user_id;
                if( my_teacher_id != null )
                {
                    if( my_teacher_id != 0 )
                    {
                        //弟子になっている時は、ボタンを常に押せなくする
                        lock_enrolling_button = true;
                    }
                }
            }

            // パブリッシャーとディビジョンが同じユーザー.
            if( is_same_publisher && is_same_division )
            {
                // Trade needs the same publisher and the same division; the present button also
                // needs friendship or guild membership on top of those.
                enable_present_button = is_friend || is_guild_member;      // プレゼントボタンを押せるか.
                visible_present_button = is_friend || is_guild_member;     // プレゼントボタンを表示するか.
                enable_trade_button = true;       // トレードボタンを押せるか.
                visible_trade_button = true;      // トレードボタンを表示するか.
            }
        }

        // 各ボタンの表示セット.
        e_ClubBasicInfoPanel.SetEnableEmblemButton( enable_emblem_button );
        // プレイヤーボタンの制御.
        e_ClubBasicInfoPanel.SetEnablePlayerButton( enable_player_button, lock_player_button );
        e_ClubBasicInfoPanel.SetVisibleFriendIcon( visible_friend_icon );
        e_ClubBasicInfoPanel.SetVisibleGuildIcon( visible_guild_icon );
        e_ClubBasicInfoPanel.SetVisibleTitleButton( visible_title_button );
        e_ClubBasicInfoPanel.SetEnableEnrollingButton( enable_enrolling_button );
        e_ClubBasicInfoPanel.SetVisibleEnrollingButton( visible_enrolling_button );
        e_ClubBasicInfoPanel.SetLockEnrollingButton( lock_enrolling_button );
        e_ClubBasicInfoPanel.SetEnableFormationButton( enable_formation_button );
        e_ClubBasicInfoPanel.SetVisibleFormationButton( visible_formation_button );
        e_ClubBasicInfoPanel.SetEnableFriendApplyButton( enable_friend_apply_button );
        e_ClubBasicInfoPanel.SetVisibleFriendApplyButton( visible_friend_apply_button );
        e_ClubBasicInfoPanel.SetEnableFriendReleaseButton( enable_friend_release_button );
        e_ClubBasicInfoPanel.SetVisibleFriendReleaseButton( visible_friend_release_button );
        e_ClubBasicInfoPanel.SetEnableChatButton( enable_chat_button );
        e_ClubBasicInfoPanel.SetVisibleChatButton( visible_chat_button );
        e_ClubBasicInfoPanel.SetEnablePresentButton( enable_present_button );
        e_ClubBasicInfoPanel.SetVisiblePresentButton( visible_present_button );
        e_ClubBasicInfoPanel.SetEnableTradeButton( enable_trade_button );
        e_ClubBasicInfoPanel.SetVisibleTradeButton( visible_trade_button );
        e_ClubBasicInfoPanel.SetVisibleGreetingButton( visible_greeting_button );

        // The panel's own visibility is set last. In MY_CLUB with no user data it is hidden, and
        // calcScrollAreaSize then leaves out its height.
        e_ClubBasicInfoPanel.gameObject.SetActive( visible );
    }

    /// <summary>
    /// 自分のクラブ情報パネル更新.
    /// </summary>
    private void updateMyInfoPanel()
    {
        // Stays false in OTHER_CLUB, so the own currency, raid record and uniforms are never shown
        // for another user.
        bool visible = false;

        // パネル全体の表示.
        // ユーザ情報
        if( m_mode == Mode.MY_CLUB )
        {
            // 自分のクラブ情報.
            // 自分のデータを取得.
            UserData my_user = GameStateManager.mUserData.mValue;
            if( my_user != null )
            {
                visible = true;

                if( m_initUserData || m_userDataOld.invitation_id != my_user.invitation_id )
                {
                    // 招待番号セット.
                    e_ClubMyInfoPanel.SetInvitationId( my_user.invitation_id );
                }
                if( m_initUserData || m_userDataOld.toll_money != my_user.toll_money )
                {
                    // 有償メダルセット.
                    e_ClubMyInfoPanel.SetTollMoney( my_user.toll_money );
                }
                if( m_initUserData || m_userDataOld.free_money != my_user.free_money )
                {
                    // 無償メダルセット.
                    e_ClubMyInfoPanel.SetFreeMoney( my_user.free_money );
                }
                // The total is recomputed when either part changes. For example, if toll 100 and
                // free 20 become toll 100 and free 50, SetTotalMoney receives 100 and 50.
                if( m_initUserData || m_userDataOld.toll_money != my_user.toll_money || m_userDataOld.free_money != my_user.free_money )
                {
                    // 合計メダルを算出してセット.
                    e_ClubMyInfoPanel.SetTotalMoney( my_user.toll_money, my_user.free_money );
                }
                if( m_initUserData || m_userDataOld.game_point != my_user.game_point )
                {
                    // ゲームポイントセット.
                    e_ClubMyInfoPanel.SetGamePoint( my_user.game_point );
                }
                if( m_initUserData || m_userDataOld.guild_point != my_user.guild_point )
                {
                    // ギルドポイントセット.
                    e_ClubMyInfoPanel.SetGuildPoint( my_user.guild_point );
                }
                if( m_initUserData || m_userDataOld.medal != my_user.medal )
                {
                    // メダル総数セット.
                    e_ClubMyInfoPanel.SetMedal( my_user.medal );
                }
                // The raid record is rewritten when any one of the win, lose or draw counts
                // changes.
                if( m_initUserData ||
                    m_userDataOld.total_raid_win != my_user.total_raid_win ||
                    m_userDataOld.total_raid_lose != my_user.total_raid_lose ||
                    m_userDataOld.total_raid_draw != my_user.total_raid_draw
                )
                {
                    // レイド戦績セット.
                    e_ClubMyInfoPanel.SetRaidLog(
                        my_user.total_raid_win, my_user.total_raid_lose, my_user.total_raid_draw
                    );
                }
                if( m_initUserData || m_userDataOld.assistant_item_id != my_user.assistant_item_id )
                {
                    // IDで秘書セット.
                    e_ClubMyInfoPanel.SetSecretary( my_user.assistant_item_id );
                }
                // Uniform parts are compared by item id, with the field-player and keeper sets
                // checked separately.
                if( m_initUserData || m_userDataOld.field_uniform_items.shirt_item_id != my_user.field_uniform_items.shirt_item_id )
                {
                    // IDで通常ユニフォームセット.
                    e_ClubMyInfoPanel.SetShirt( my_user.field_uniform_items.shirt_item_id );
                }
                if( m_initUserData || m_userDataOld.field_uniform_items.pants_item_id != my_user.field_uniform_items.pants_item_id )
                {
                    // IDで通常ユニフォームセット.
                    e_ClubMyInfoPanel.SetPants( my_user.field_uniform_items.pants_item_id );
                }
                if( m_initUserData || m_userDataOld.field_uniform_items.socks_item_id != my_user.field_uniform_items.socks_item_id )
                {
                    // IDで通常ユニフォームセット.
                    e_ClubMyInfoPanel.SetSocks( my_user.field_uniform_items.socks_item_id );
                }
                if( m_initUserData || m_userDataOld.keeper_uniform_items.shirt_item_id != my_user.keeper_uniform_items.shirt_item_id )
                {
                    // IDでキーパー用ユニフォームセット.
                    e_ClubMyInfoPanel.SetGkShirt( my_user.keeper_uniform_items.shirt_item_id );
                }
                if( m_initUserData || m_userDataOld.keeper_uniform_items.pants_item_id != my_user.keeper_uniform_items.pants_item_id )
                {
                    // IDでキーパー用ユニフォームセット.
                    e_ClubMyInfoPanel.SetGkPants( my_user.keeper_uniform_items.pants_item_id );
                }
                if( m_initUserData || m_userDataOld.keeper_uniform_items.socks_item_id != my_user.keeper_uniform_items.socks_item_id )
                {
                    // IDでキーパー用ユニフォームセット.
                    e_ClubMyInfoPanel.SetGkSocks( my_user.keeper_uniform_items.socks_item_id );
                }
            }
        }


        e_ClubMyInfoPanel.gameObject.SetActive( visible );
    }

    /// <summary>
    /// ギルドパネル更新.
    /// </summary>
    private void updateGuildInfoPanel()
    {
        bool visible = false;

        // パネル全体の表示.
        // ユーザ情報
        if( (m_mode == Mode.OTHER_CLUB) &&
            FriendList.OtherUserUtil.IsGuildMember( m_otherUser ) )
        {
            // 他クラブ情報表示中かつ
            // ギルドメンバーの場合->表示
            visible = true;

            // ギルドポイントセット.
            e_ClubGuildInfoPanel.SetGuildPoint( m_otherUser.guild_point );
        }
        // mIsHideGuildInfo overrides the membership check and hides the panel even for a guild
        // member.
        if( GameStateManager.mIsHideGuildInfo )
        {
            visible = false;
        }

        e_ClubGuildInfoPanel.gameObject.SetActive( visible );
    }

    /// <summary>
    /// スクロールエリアのサイズを算出.
    /// </summary>
    /// <returns></returns>
    private Vector2 calcScrollAreaSize()
    {
        // Width is kept and height is rebuilt from zero. For example, with a 600-high basic panel
        // and a 400-high own panel active, height = 17 + 600 + 17 + 400 = 1034. activeSelf
        // reflects what the three update methods just set, so this must run after them.
        Vector2 size = new Vector2(e_RectTransClubInfoArea.sizeDelta.x, 0.0f);

        // クラブ基本情報パネルセット.
        if( e_ClubBasicInfoPanel.gameObject.activeSelf )
        {
            size.y += PANEL_SPACE + e_RectTransBasicInfoPanel.sizeDelta.y;
        }
        // 自分のクラブ情報パネルセット.
        if( e_ClubMyInfoPanel.gameObject.activeSelf )
        {
            size.y += PANEL_SPACE + e_RectTransMyInfoPanel.sizeDelta.y;
        }
        // ギルド情報パネルセット.
        if( e_ClubGuildInfoPanel.gameObject.activeSelf )
        {
            size.y += PANEL_SPACE + e_RectTransGuildInfoPanel.sizeDelta.y;
        }

        return size;
    }

    /// <summary>
    /// ステート.初期化.
    /// </summary>
    private void stateInit()
    {
        bool is_completed = false;

        // ヘルパー画像セット状態.
        if( !e_ClubBasicInfoPanel.GetIsHelperImageSetting() )
        {
            // ヘルパー画像セット完了.
            is_completed = true;
        }

        // Buttons become usable only from here on, so clicks made while the helper image is
        // loading are ignored.
        if( is_completed )
        {
            m_state = State.NORMAL;
        }
    }

    /// <summary>
    /// ステート.興味申請開始.
    /// </summary>
    private void stateProposeFriendStart()
    {
        // If the proposal cannot start, the state returns to NORMAL at once and nothing is waited
        // on.
        bool is_success = FriendshipApplicationProcess.StartPropose( m_otherUser );
        if( is_success )
        {
            m_state = State.PROPOSE_FRIEND_WAIT;
        }
        else
        {
            m_state = State.NORMAL;
        }
    }

    /// <summary>
    /// ステート.興味申請待機.
    /// </summary>
    private void stateProposeFriendWait()
    {
        // 興味申請中は待機.
        if( FriendshipApplicationProcess.IsBusy() )
        {
            // Polled each frame until the shared process finishes.
            return;
        }

        // 結果取得.
        MessageProposeFriendships message = FriendshipApplicationProcess.GetResultPropose();
        if( message != null )
        {
            // フレンド状態を申請中にする.
            if( message.succeed )
            {
                // Only a successful reply marks the proposal as pending and refreshes the panels,
                // which disables the apply button. A null or failed result just returns to NORMAL.
                m_otherUser.friendship = (int)OtherUser.Friendship.Proposing;
                updateClubInfoArea();
            }
        }

        m_state = State.NORMAL;
    }

    /// <summary>
    /// ステート.興味申請キャンセル開始.
    /// </summary>
    private void stateCancelFriendStart()
    {
        // Mirrors the proposal flow: a cancel that cannot start returns to NORMAL immediately.
        bool is_success = FriendshipApplicationProcess.StartCancel( m_otherUser );
        if( is_success )
        {
            m_state = State.CANCEL_FRIEND_WAIT;
        }
        else
        {
            m_state = State.NORMAL;
        }
    }

    /// <summary>
    /// ステート.興味申請キャンセル待機.
    /// </summary>
    private void stateCancelFriendWait()
    {
        // 興味申請キャンセル中は待機.
        if( FriendshipApplicationProcess.IsBusy() )
        {
            return;
        }

        // 結果取得.
        MessageCancelFriendships message = FriendshipApplicationProcess.GetResultCancel();
        if( message != null )
        {
            // フレンド状態を未フレンドにする.
            if( message.succeed )
            {
                // A successful cancel sets friendship back to None; after the refresh the apply
                // button is enabled again.
                m_otherUser.friendship = (int)OtherUser.Friendship.None;
                updateClubInfoArea();
            }
        }

        m_state = State.NORMAL;
    }

    /// <summary>
    /// ステート.レイド戦績ウィンドウオープン.
    /// </summary>
    private void stateRaidBattleLogWindowOpen()
    {
        string titleText    = TextDataManager.Change( "MSG_RAIDINFO_T_TITLE" );
        string subTitleText = TextDataManager.Change( "MSG_RAIDINFO_T_HEADLINE" );

        e_RaidBattleLogWindow.SetTextTitle( titleText );    // タイトル表示.
        e_RaidBattleLogWindow.SetTextSubTitle( subTitleText );    // サブタイトル表示.

        // The wait state only watches activeSelf, so the window is expected to deactivate its own
        // GameObject when it closes.
        e_RaidBattleLogWindow.OpenWindow( null, null );

        m_state = State.RAID_BATTLE_LOG_WINDOW_WAIT;
    }
            
    /// <summary>
    /// ステート.レイド戦績ウィンドウ待機.
    /// </summary>
    private void stateRaidBattleLogWindowWait()
    {
        // Returns while the window is still shown and goes back to NORMAL on the first frame after
        // it hides.
        if( e_RaidBattleLogWindow.gameObject.activeSelf != false )
        {
            return;
        }

        // 通常状態へ.
        m_state = State.NORMAL;
    }
    
	/// <summary>
    /// ステート.挨拶設定ウィンドウオープン.
    /// </summary>
    private void stateClubPhraseSettingWindowOpen()
    {
        // 指定フレーム待機.
        if( m_loadingWaitFrame > 0 )
        {
            // With DEFAULT_LOADING_WAIT_FRAME at 10, this returns for 10 Updates and builds the
            // list on the 11th.
            m_loadingWaitFrame--;
            return;
        }
        
        // 最新の挨拶データを取得.
        m_clubPhraseSelectList.Clear();

        // Phrases are copied into m_clubPhraseSelectList in table order, and the choice entries
        // below are added in that same order, so a choice index maps directly back to a phrase id.
        foreach( ClubPhraseData clubPhraseData in DataBase.ManagerBase< ClubPhraseDataManager, ClubPhraseData >.AllData )
        {
            m_clubPhraseSelectList.Add( clubPhraseData );
        }

        // ロード終了.
        GameStateManager.GetInstance().SetLoadingCircle( false, true );
        
        // 選択ウィンドゥ表示開始.
        m_choiceWindow.OpenWindow();
        m_choiceWindow.SetTitle( ChoiceWindow.TitleType.CLUB_PHRASE );
        m_choiceWindow.SetSubTitle( TextDataManager.Change( "MSG_SALUTATIONSELECT_T_SUBTITLE" ) );
        for( int i = 0; i < m_clubPhraseSelectList.Count; i++ )
        {
            m_choiceWindow.Add( m_clubPhraseSelectList[i].phrase );
        }

        m_state = State.CLUB_PHRASE_SETTING_WINDOW_WAIT;
    }

    /// <summary>
    /// ステート.挨拶設定ウィンドウ待機.
    /// </summary>
    private void stateClubPhraseSettingWindowWait()
    {
        if( !m_choiceWindow.IsEnd() )
        {
            return;
        }

        // NORMAL is set first, so a cancelled choice simply ends here.
        m_state = State.NORMAL;

        if( !m_choiceWindow.IsCancel() )
        {
            // The selected index is read from the list built when the window opened; only the
            // phrase id is sent, with both name arguments null.
            int select_id = m_clubPhraseSelectList[ m_choiceWindow.GetSelectedIndex() ].id;
            sendMessageSaveUser( null, null, select_id );
            m_state = State.CLUB_PHRASE_SAVE_WAIT;
        }
    }

    /// <summary>
    /// ステート.挨拶選択ウィンドウ保存待機.
    /// </summary>
    private void stateClubPhraseSaveWait()
    {
    }
    
	/// <summary>
    /// ステート.称号選択ウィンドウオープン.
    /// </summary>
    private void stateNicknameSettingWindowOpen()
    {
        m_choiceWindow.OpenWindow();
        m_choiceWindow.SetTitle( ChoiceWindow.TitleType.CLUB_NICKNAME );
        m_choiceWindow.SetSubTitle( TextDataManager.Change( "MSG_TITLESELECT_T_SUBTITLE" ) );
		// Entries are added by nickname id through the ChoiceNickNameWindow form of the shared
		// window, in the order callbackMessageGetUserNicknames built the list.
		for( int i = 0; i < m_nicknameSelectList.Count; i++ )
        {
            ( m_choiceWindow as ChoiceNickNameWindow ).Add( m_nicknameSelectList[i].id );
        }

        m_state = State.NICKNAME_SETTING_WINDOW_WAIT;
    }

    /// <summary>
    /// ステート.称号設定ウィンドウ待機.
    /// </summary>
    private void stateNicknameSettingWindowWait()
    {
        if( !m_choiceWindow.IsEnd() )
        {
            return;
        }

        m_state = State.NORMAL;

        if( !m_choiceWindow.IsCancel() )
        {
            // The chosen index maps back into m_nicknameSelectList, which was filled in the same
            // order as the window entries.
            int select_id = m_nicknameSelectList[ m_choiceWindow.GetSelectedIndex() ].id;

            // 称号保存メッセージ送信.
            new MessageSaveUserNicknames(
                callbackMessageSaveUserNicknames,
                select_id
            ).Send();

            // Stays here until callbackMessageSaveUserNicknames returns the screen to NORMAL.
            m_state = State.NICKNAME_SAVE_WAIT;
        }
    }

    /// <summary>
    /// ステート.称号選択ウィンドウ保存待機.
    /// </summary>
    private void stateNicknameSaveWait()
    {
    }

    /// <summary>
    /// アイテムスタック取得メッセージのコールバック.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageItemStack( APIResponse message )
    {
        MessageGetUserItemStacks message_get_user_item_stacks = (MessageGetUserItemStacks)message;

        if( message_get_user_item_stacks.succeed )
        {
            // Defaults mean no filtering. The default player type and part are read only when a
            // uniform mode turns filtering on; INVALID or any unlisted mode keeps the list
            // unfiltered.
            bool is_category_part_none = true;

            int player_type = (int)PlayerAvatarType.FieldPlayer;
            int part_type   = (int)ItemAvatarPartType.SHIRT;

            switch( m_desWinMode )
            {
            // Emblem and assistant requests were already made by a specific category, so their
            // list is used as returned.
            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.EMBLEM:
            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.SECRETARY:
                is_category_part_none = true;
                break;

            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SHIRT:
                is_category_part_none   = false;
                player_type             = (int)PlayerAvatarType.FieldPlayer;
                part_type               = (int)ItemAvatarPartType.SHIRT;
                break;

            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_PANTS:
                is_category_part_none   = false;
                player_type             = (int)PlayerAvatarType.FieldPlayer;
                part_type               = (int)ItemAvatarPartType.TROUSERS;
                break;

            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SOCKS:
                is_category_part_none   = false;
                player_type             = (int)PlayerAvatarType.FieldPlayer;
                part_type               = (int)ItemAvatarPartType.SOCKS;
                break;

            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SHIRT:
                is_category_part_none   = false;
                player_type             = (int)PlayerAvatarType.GoalKeeper;
                part_type               = (int)ItemAvatarPartType.SHIRT;
                break;

            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_PANTS:
                is_category_part_none   = false;
                player_type             = (int)PlayerAvatarType.GoalKeeper;
                part_type               = (int)ItemAvatarPartType.TROUSERS;
                break;

            case ClubInfoClient.ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SOCKS:
                is_category_part_none   = false;
                player_type             = (int)PlayerAvatarType.GoalKeeper;
                part_type               = (int)ItemAvatarPartType.SOCKS;
                break;
            }

            // The reply's list is kept as it is, without being copied into a new list.
            if( is_category_part_none )
            {
                // カテゴリ、パートフィルタなし.
                m_itemStack = message_get_user_item_stacks.mItems;
            }
            else
            {
                // アイテムをフィルタリング.
                m_itemStack = new List<ItemStack>();
                foreach( ItemStack itemStack in message_get_user_item_stacks.mItems )
                {
                    ItemData item = DataBase.ManagerBase< ItemDataManager, ItemData >.Get( itemStack.item_id );
                    // Item ids with no master data are skipped, so they never appear in the design
                    // window.
                    if( item == null )
                    {
                        continue;
                    }

                    // For example, in GK_UNIFORM_PANTS mode an item with GoalKeeper type and SHIRT
                    // part is dropped, while one with GoalKeeper type and TROUSERS part is kept.
                    if((int)item.avatar_player_type == player_type	      &&
		               (int)item.avatar_part_type   == part_type )
                    {
                        m_itemStack.Add( itemStack );
                    }
                }
            }

            // The design window itself opens on the next Update, in
            // stateEmblemUniformSettingWindowOpen.
            m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_OPEN;
            return true;
        }
        else
        {
            // On failure no window opens; the screen returns to NORMAL and false is returned.
            m_state = State.NORMAL;
            return false;
        }
    }

    /// <summary>
    /// ステート.選択ウィンドゥオープン(エンブレム、ユニフォーム).
    /// </summary>
    private void stateEmblemUniformSettingWindowOpen()
    {
        e_DesignSelectWindow.Init( m_desWinMode, m_itemStack );
        e_DesignSelectWindow.SetActive( true );

        // Registering the design window lets stateEmblemUniformSettingWindowWait route back
        // presses to OnClickCloseEmblemUniformWindow while the window is open.
        BackButtonManager.Instance.AddList( e_DesignSelectWindow.gameObject, false );

        // エンブレム選択ウィンドゥ表示開始.
        m_state = State.EMBLEM_UNIFORM_SETTING_WINDOW_WAIT;
    }

    /// <summary>
    /// ステート.選択ウィンドゥ待機(エンブレム、ユニフォーム).
    /// </summary>
    private void stateEmblemUniformSettingWindowWait()
    {
        // 戻るボタン処理.
        BackButtonManager.Instance.BackButtonProc( e_DesignSelectWindow.gameObject, OnClickCloseEmblemUniformWindow );

        // 表示中は待機.
        if( e_DesignSelectWindow.gameObject.activeSelf )
        {
            // Keeps waiting while the window is shown, whichever way it is later closed.
            return;
        }

        // The window is unregistered before the refresh, and the refresh then shows whatever
        // design choice was made.
        BackButtonManager.Instance.DeleteList( e_DesignSelectWindow.gameObject );

        // クラブ情報エリア更新.
        updateClubInfoArea();

        m_state = State.NORMAL;
    }

    /// <summary>
    /// ステート.ユーザー称号取得開始.
    /// </summary>
    private void stateGetUserNicknameStart()
    {
        // The reply is handled in callbackMessageGetUserNicknames, which moves the state on from
        // GET_USER_NICKNAME_WAIT.
        new MessageGetUserNicknames(
            callbackMessageGetUserNicknames
        ).Send();
        m_state = State.GET_USER_NICKNAME_WAIT;
    }

    /// <summary>
    /// ステート.ユーザー称号取得待機.
    /// </summary>
    private void stateGetUserNicknameWait()
    {
    }

    /// <summary>
    /// ステート.ヘルパー設定ウィンドウ表示.
    /// </summary>
    private void stateHelperSettingWindowOpen()
    {
        // Polled each frame until the scene that RentalPlayer.SceneLoad started has finished
        // loading, then shown in helper mode.
        if( RentalPlayer.IsLoaded() )
        {
            RentalPlayer.SceneSetActive( true );
            RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.HELPER, true );

            m_state = State.HELPER_SETTING_WINDOW_WAIT;
        }
    }

    /// <summary>
    /// ステート.ヘルパー設定ウィンドウ待機.
    /// </summary>
    private void stateHelperSettingWindowWait()
    {
        // An inactive RentalPlayer scene means the helper window has closed; the refresh then
        // shows the newly chosen helper.
        if( !RentalPlayer.IsActive() )
        {
            updateClubInfoArea();
            m_state = State.NORMAL;
        }
    }

    /// <summary>
    /// ステート.プレイヤー配置画面.
    /// </summary>
    private void stateMyFormationStart()
    {
        // Polls until the scene change requested in OnClickFormation has taken effect.
        SceneChanger.SceneName sceneName = SceneChanger.Instance.GetNowScene();
        if( sceneName == SceneChanger.SceneName.FORMATION )
        {
            // Only the inner window is hidden; this object stays active so Update keeps polling
            // the scene. Removing it from the back-button list leaves back presses to the
            // formation screen.
            setVisible( false );
            m_state = State.MY_FORMATION_WAIT;

            BackButtonManager.Instance.DeleteList( gameObject );
        }
    }

    /// <summary>
    /// ステート.プレイヤー配置画面.
    /// </summary>
    private void stateMyFormationWait()
    {
        SceneChanger.SceneName sceneName = SceneChanger.Instance.GetNowScene();
        // Any of these three scenes keeps it waiting. The first frame on another scene restores
        // the saved menu type, shows the window, refreshes and re-registers back handling.
        if( sceneName != SceneChanger.SceneName.FORMATION &&
            sceneName != SceneChanger.SceneName.STOCKYARD &&
            sceneName != SceneChanger.SceneName.PLAYER_LIST
        )
        {
            // 公開状態設定復元
            MenuCommon.Instance.ChangeMenuType(m_commonMenuType);
            setVisible( true );
            updateClubInfoArea();   // 現在のメインチームが更新されていないので.
            m_state = State.NORMAL;

            BackButtonManager.Instance.AddList( gameObject, false );
        }
    }

    /// <summary>
    /// ステート.プレイヤー配置画面.
    /// </summary>
    private void stateOtherFormationStart()
    {
        SceneChanger.SceneName sceneName = SceneChanger.Instance.GetNowScene();
        // Same polling as the own-club case; here the scene change comes from
        // callbackMessageGetUserTeam.
        if( sceneName == SceneChanger.SceneName.FORMATION )
        {
            setVisible( false );
            m_state = State.OTHER_FORMATION_WAIT;

            BackButtonManager.Instance.DeleteList( gameObject );
        }
    }

    /// <summary>
    /// ステート.プレイヤー配置画面.
    /// </summary>
    private void stateOtherFormationWait()
    {
        SceneChanger.SceneName sceneName = SceneChanger.Instance.GetNowScene();
        // Same return rule as stateMyFormationWait: the three listed scenes keep it waiting, and
        // any other scene brings the screen back.
        if( sceneName != SceneChanger.SceneName.FORMATION &&
            sceneName != SceneChanger.SceneName.STOCKYARD &&
            sceneName != SceneChanger.SceneName.PLAYER_LIST
        )
        {
            // 公開状態設定復元
            MenuCommon.Instance.ChangeMenuType(m_commonMenuType);
            setVisible( true );
            updateClubInfoArea();   // 現在のメインチームが更新されていないので.
            m_state = State.NORMAL;

            BackButtonManager.Instance.AddList( gameObject, false );
        }
    }

    /// <summary>
    /// ステート.トレード情報取得開始状態.
    /// </summary>
    private void stateGetTradeStart()
    {
        // The request carries the other user's id, and its reply is handled in
        // callbackMessageGetTrade.
        new MessageGetTrade(
            callbackMessageGetTrade, m_otherUser.user_id
        ).Send();
        m_state = State.GET_TRADE_WAIT;
    }

    /// <summary>
    /// ステート.トレード情報取得完了待ち状態.
    /// </summary>
    private void stateGetTradeWait()
    {
    }

    /// <summary>
    /// ステート.トレードウィンドウ待機.
    /// </summary>
    private void stateTradeWindowWait()
    {
        // If the trade canvas is missing, or is no longer active, the screen goes back to NORMAL.
        if( m_canvasTrade != null )
        {
            if( m_canvasTrade.gameObject.activeSelf )
            {
                // 表示中は待機.
                return;
            }
        }

        m_state = State.NORMAL;
    }

    /// <summary>
    /// クラブ名入力値のエンドエディット時に呼ばれるコールバック関数.
    /// </summary>
    /// <param name="name">入力文字列.</param>
    public void InputClubNameOnEndEdit( string name )
    {
        // 入力された文字列をチェックし、有効な文字だけ取り出す.
        name = GameCommonManager.ConvertClubNameString( name );

        // The name is normalized first, so the comparison and every step below use the cleaned
        // string. Writing it back when unchanged removes from the field any characters the
        // conversion dropped.
        if( m_prevClubName.Equals( name ) )
        {
            // 変更していないため通信しない.
			e_InputClubName.text = name;
            return;
        }

        // NGワードチェック.
        if( !NgWordDataManager.IsValid( name.Replace( "\r", string.Empty ).Replace( "\n", string.Empty ) ) )
        {
            // The NG check runs with CR and LF removed. On rejection the field keeps the typed
            // text and m_prevClubName keeps the last accepted name.
            DialogManager.mInstance.CallAppliDialogBase( TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_NGWORD" ) ), BaseDialog.ButtonType.Ok, delegate( Dialog dialog, int result )
            {
                // 特になし.
            }, true );
            return;
        }

        // The second check runs only after the NG check passes, and ends in the same
        // dialog-and-return way.
        if( !GameCommonManager.IsStringWordCheck( name ) )
        {
            DialogManager.mInstance.CallAppliDialogBase( TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_D_NGWORD_02" ) ), BaseDialog.ButtonType.Ok, delegate( Dialog dialog, int result )
            {
                // 特になし.
            }, true );
            return;
        }

        // クラブ名を変更.
        e_ClubBasicInfoPanel.SetClubName( name );
        // The panel, field and m_prevClubName are updated before sending, so a second end-edit
        // with the same text is skipped even while the save is in flight.
        e_InputClubName.text = name;
        m_prevClubName = name;

        // Only the club name is passed; the chat name and phrase id stay null.
        sendMessageSaveUser( name, null, null );
    }

    /// <summary>
    /// チャットネーム入力値のエンドエディット時に呼ばれるコールバック関数.
    /// </summary>
    /// <param name="name"></param>
    public void InputChatNameOnEndEdit( string name )
    {
        // 入力された文字列をチェックし、有効な文字だけ取り出す.
        string chatName = GameCommonManager.ConvertChatNameString( name );

        // Unlike the club-name handler, an unchanged chat name returns without rewriting the field
        // text.
        if( m_prevChatName.Equals( chatName ) )
        {
            // 変更していないため通信しない.
            return;
        }

        // NGワードチェック.
        if( !NgWordDataManager.IsValid( chatName.Replace( "\r", string.Empty ).Replace( "\n", string.Empty ) ) )
        {
            DialogManager.mInstance.CallAppliDialogBase( TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_NGWORD" ) ), BaseDialog.ButtonType.Ok, delegate( Dialog dialog, int result )
            {
                // 特になし.
            }, true );
            return;
        }

        if( !GameCommonManager.IsStringWordCheck( chatName ) )
        {
            DialogManager.mInstance.CallAppliDialogBase( TextFormatter.Format( TextDataManager.Change( "MSG_COMMON_D_NGWORD_02" ) ), BaseDialog.ButtonType.Ok, delegate( Dialog dialog, int result )
            {
                // 特になし.
            }, true );
            return;
        }

        // The panel and field are not written here; the chat name shown afterwards comes from the
        // refresh that callbackMessageSaveUser requests.
        m_prevChatName = chatName;

        sendMessageSaveUser( null, chatName, null );
    }

    //==============================以下通信系=========================================

    /// <summary>
    /// 入力フィールドの値を控えておくようのもの.
    /// </summary>
    private string m_prevClubName;
    /// <summary>
    /// Both are set by updateBasicInfoPanel in MY_CLUB and by end-edit input that passes all
    /// checks.
    /// </summary>
    private string m_prevChatName;

    /// <summary>
    /// ユーザー情報保存メッセージ送信.
    /// @caution: パラメータはnullを指定しない物だけオーバーライドする.
    /// </summary>
    /// <param name="club_name"></param>
    /// <param name="chat_name"></param>
    /// <param name="club_phrase_id"></param>
    private void sendMessageSaveUser( string club_name, string chat_name, int? club_phrase_id )
    {
        // メッセージ送信.
        new MessageSaveUser(
            callbackMessageSaveUser,

            club_name,              // クラブ名.
            chat_name,              // ショートクラブ名.
            null,                   // 国ID.
            null,                   // 地元ID.
            null,                   // 称号ID.
            club_phrase_id,         // 挨拶(クラブフレーズ)ID.

            null,                   // へルパーID.
            null,                   // マッチクラブ掲載期間日数.
            null,                   // キャラのタップ時\n再生済みアニメーションID.
            null,                     // フィールドプレイヤー用ユニフォーム.
            null,                   // キーパー用ユニフォーム.
            null,                   // エンブレムID.
            null                    // アシスタント(秘書)ID.
        ).Send();
    }
    
    /// <summary>
    /// ユーザー称号一覧メッセージのコールバック.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageGetUserNicknames( APIResponse message )
    {
        bool ret = true;
        MessageGetUserNicknames message_get_user_nicknames = (MessageGetUserNicknames)message;
        
        // The list is cleared before the success check, so a failed reply leaves it empty.
        m_nicknameSelectList.Clear();

        if( message_get_user_nicknames.succeed )
        {
            foreach( Nickname nickname in message_get_user_nicknames.mNicknames )
            {
                // Ids unknown to NickNameDataManager are skipped, so the window can list fewer
                // nicknames than the server returned.
                NickNameData nickNameData = NickNameDataManager.Get( nickname.id );
                if( nickNameData != null )
                {
                    m_nicknameSelectList.Add( nickNameData );
                }
            }
            
            m_state = State.NICKNAME_SETTING_WINDOW_OPEN;
        }
        else
        {
            ret = false;
            m_state = State.NORMAL;
        }
        
        return ret;
    }

    /// <summary>
    /// ユーザー情報保存メッセージのコールバック.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageSaveUser( APIResponse message )
    {
        MessageSaveUser message_save_user = (MessageSaveUser)message;
        bool ret = true;

        if( message_save_user.succeed )
        {
        }
        else
        {
            string msg = string.Empty;
            // Returns false only for a failure status outside the listed case; success and
            // USER_ITEM_NOT_FOUND return true.
            ret = true;
            switch( message_save_user.status_code )
            {
            // アイテム（エンブレム）が見つからない場合かエンブレムIDが指定されていない場合.
            case StatusCode.USER_ITEM_NOT_FOUND:
                // The error text is formatted with the numeric status code.
                msg = TextFormatter.Format( TextDataManager.Change( "MSG_ERROR_11" ), (int)message_save_user.status_code );
                DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.Ok, null, true );
                break;

            default:
                ret = false;
                break;
            }
        }

        // クラブ情報エリア更新リクエスト.
        m_clubInfoAreaUpdateRequest = true;
        // Each reply, success or failure, requests a refresh and returns to NORMAL, which also
        // ends CLUB_PHRASE_SAVE_WAIT.
        m_state = State.NORMAL;

        return ret;
    }

    /// <summary>
    /// 称号保存メッセージのコールバック.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageSaveUserNicknames( APIResponse message )
    {
        MessageSaveUserNicknames message_save_user_nicknames = (MessageSaveUserNicknames)message;

        // クラブ情報エリア更新リクエスト.
        m_clubInfoAreaUpdateRequest = true;
        // As with the user save, the refresh request and NORMAL are set whatever the reply; only
        // the return value reflects success.
        m_state = State.NORMAL;

        return message_save_user_nicknames.succeed;
    }

    /// <summary>
    /// チームメッセージのコールバック(フォーメーション確認用).
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageGetUserTeam( APIResponse message )
    {
        // A message of another type skips every branch and returns true without changing state.
        MessageGetUserTeam message_get_user_team = message as MessageGetUserTeam;
        if( message_get_user_team != null )
        {
            if( message_get_user_team.succeed )
            {
                // 正常終了/デイリートレーニングのチーム取得日跨ぎ警告.
                if( message_get_user_team.status_code == StatusCode.RC200 ||
                    message_get_user_team.status_code == StatusCode.DAILY_TRAINING_CHANGE_DATE )
                {
                    // Only the first team in the reply is used, together with the reply's
                    // footballer list and the other user's data converted to UserData.
                    OpponentData opponentData = new OpponentData( m_otherUser.GetConvertUserData(),
                                                            message_get_user_team.mUserTeams[0], message_get_user_team.mUserFootballers );

                    TeamManager.InstantiateOpposingTeam( opponentData, UserNPC_Flag.User );

                    // Set before the scene change; OTHER_FORMATION_START then sees FORMATION and
                    // hides this window.
                    TeamManager.mOtherClubInfo = true;

                    // ローカルチームの保存します.
                    TeamManager.mInstance.mEditTeam.m_IsEditing = false;

                    GameStateManager.mGameMode = GameStateManager.GameMode.ClubInformation;
                    SceneChanger.Instance.SceneChange( SceneChanger.SceneName.FORMATION, true );
                }
                else
                {
                    // 異常終了&表示をやめる.
                    Close();
                    // A successful reply with any other status closes the whole screen.
                    return false;
                }
            }
            else
            {
                switch( message_get_user_team.status_code )
                {
                // 不明なエラーであったり.
                case StatusCode.UNKNOWN_ERROR:
                // 対象ユーザー不在であったり.
                case StatusCode.USER_NOT_FOUND:
                // 対象ユーザーのチーム未生成(チュートリアル中).
                case StatusCode.USER_CLUB_NOT_FOUND:
                    // These three failures return the screen to NORMAL. Any other failure returns
                    // false and leaves m_state at OTHER_FORMATION_START.
                    m_state = State.NORMAL;
                    return false;

                default:
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// トレード情報取得メッセージのコールバック.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageGetTrade( APIResponse message )
    {
        MessageGetTrade message_get_trade = (MessageGetTrade)message;

        bool ret = true;

        // NORMAL is set first, so any path that does not open the trade window leaves the screen
        // usable.
        m_state = State.NORMAL;

        string msg = string.Empty;

        if( message_get_trade.succeed )
        {
            // 対象ユーザーの所持選手を一旦クリアしてからセットし直す.
            GameStateManager.OwnedFootballerDataReSetup( message_get_trade.mUserFootballers );

            // The owned footballer data is replaced with the reply's list, then the edit team
            // reloads and its reserves are removed, all before the trade window opens.
            TeamManager team_manager = TeamManager.mInstance;
            team_manager.mEditTeam.Reload();
            team_manager.RemovePlayerReserves( team_manager.mEditTeam.mReserves, true );


            // Without a trade canvas the state stays NORMAL. Otherwise an existing trade in the
            // reply opens the canvas on that trade; if there is none, a new one opens for
            // m_otherUser, in both cases with the item total.
            if( m_canvasTrade != null )
            {
                // 総アイテム数.
                int item_total_num = TradeUtil.CalcItemTotalNum(message_get_trade.mUserItemStacks);

                // 交換履歴.
                if( message_get_trade.mTrade != null )
                {
                    // 交換中.
                    m_canvasTrade.Open( item_total_num, message_get_trade.mTradeNotify, message_get_trade.mTrade );
                }
                else
                {
                    // 交換していない.
                    m_canvasTrade.Open(item_total_num, message_get_trade.mTradeNotify, m_otherUser);
                }

                // ステート更新.
                m_state = State.TRADE_WINDOW_WAIT;
            }
        }
        else
        {
            // 失敗時.
            switch( message_get_trade.status_code )
            {
                // On a publisher mismatch, pressing OK closes this screen and moves to TOP.
                case StatusCode.PUBLISHER_NOT_MATCH:

                    msg = TextFormatter.Format(TextDataManager.Change("MSG_ERROR_81"), (int)message_get_trade.status_code);

                    DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.Ok, delegate( Dialog dialog, int ret2 )
                            {
                                // クラブ情報を閉じる.
                                ClubInformation.Close();

                                // トップへ飛ばす.
                                SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
                            }, true );
                    break;

                        
                // The other user is already in a trade confirmation; the dialog names their club
                // and the screen stays open in NORMAL.
                case StatusCode.TRADE_ALREADY_OTHER_USER:

                    msg = TextFormatter.Format(TextDataManager.Change("MSG_TRADE_D_TRADEFAIL"), m_otherUser.club_name);

                    // エラーメッセージ（交換しようと思ったら、他人が交換確認中だった）
                    DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok,null, true);
                    break;

                default:
                    // Unlisted failures return false with no dialog from this method.
                    ret = false;
                    break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 招待・弟子関係から発行されるメッセージのコールバック.
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private bool callbackMessageInvite( APIResponse message )
    {
        bool result = false;

        InviteManager inviteManager = InviteManager.Instance;

        // One callback serves both the enrolling request and the follow-up teacher/disciple fetch,
        // so the handling is chosen by message id.
        switch( message.messageId )
        {
            // 弟子登録
            case MessageId.PROPOSE_DISCIPLES:
            {
                MessageProposeDisciples mes = (MessageProposeDisciples)message;

                if( mes.succeed )
                {
                    // Award items are stored in InviteManager before the success dialog is shown.
                    inviteManager.mAwardItems = mes.mAwardItems;

                    procDiscipleAfterDialog();
                    result = true;
                }
                else if( mes.status_code == StatusCode.MAX_STUDENTS )
                {
                    // A full teacher and an enrolling restriction each get their own dialog and
                    // count as handled; any other failure returns false.
                    procDiscipleOverDialog();
                    result = true;
                }
                else if(mes.status_code == StatusCode.EXCOMMUNICATION_TIME)
                {
                    procDiscipleLimitDialog();
                    result = true;
                }
            }
            break;

            // On success all teacher/disciple fields are copied into InviteManager and m_IsChange
            // is set; a failure returns false.
            case MessageId.GET_TEACHER_DISCIPLES:
            {
                MessageGetTeacherDisciples mes = (MessageGetTeacherDisciples)message;
                if( mes.succeed )
                {
                    inviteManager.mReStudiedTime = mes.mReStudiedTime;
                    inviteManager.mTeacherUser = mes.mTeacherUser;
                    inviteManager.mStudentCount = mes.mStudentCount;
                    inviteManager.mCheeringHistory = mes.mCheeringHistory;
                    inviteManager.mStudentUsers = mes.mStudentUsers;
                    inviteManager.mStudentGraduateCount = mes.mStudentGraduateCount;
                    inviteManager.mStudentTotalCount = mes.mStudentTotalCount;
                    inviteManager.mSpreadTime = mes.mSpreadTime;

                    inviteManager.m_IsChange = true;
                    result = true;
                }
            }
            break;
        }

        return result;
    }

    //==============================以下共通処理=========================================
    
    /// <summary>
    /// チームボタンをロック状態にするかの処理.
    /// </summary>
    /// <returns></returns>
    private bool isLockPlayerButton()
    {
        return BelleVoUtility.IsLockedCup();
    }

    /// <summary>
    /// 表示状態変更.
    /// </summary>
    /// <param name="is_visible"></param>
    private void setVisible( bool is_visible )
    {
        // UIを非表示.
        e_ClubInfoWindow.SetActive( is_visible );
    }

    /// <summary>
    /// スクロールビューの情報ダンプ.
    /// </summary>
    private void dumpScrollInfo()
    {
        // 確認用.
        string msg = TextFormatter.Format(
            "スクロール情報\nlocalPosition:({0}, {1})\nsizeDelta:({2}, {3})\nverticalNormalizedPosition:{4}\nactiveInHierarchy:{5}",
            e_RectTransClubInfoArea.localPosition.x, e_RectTransClubInfoArea.localPosition.y,
            e_RectTransClubInfoArea.sizeDelta.x, e_RectTransClubInfoArea.sizeDelta.y,
            e_ScrollRectClubInfoArea.verticalNormalizedPosition,
            e_ScrollRectClubInfoArea.gameObject.activeInHierarchy.ToString() );
    }

    /// <summary>
    /// SNSフレンド申請状態セット.
    /// </summary>
    /// <param name="flag"></param>
    public void SNSClubInfoSnsSet( bool flag )
    {
        // Read by OnClickFriendApply to choose between the SNS flow and the regular proposal flow.
        m_snsFriendFlag = flag;
    }

    /// <summary>
    /// SNSフレンド申請提案.
    /// </summary>
    void stateSnsClubProposeStart()
    {
        // The state is set before the dialog, so Update idles instead of calling this method
        // again.
        m_state = State.SNS_CLUBINFO_PROPOSE_FRIEND_START;
        // The mask is off while the dialog is shown; the dialog callback turns it back on.
        SNSSnsFriendMaskSet( false );

        // フレンド申請確認ダイアログ.
        string message = TextFormatter.Format( TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST01"),m_otherUser.club_name );
        DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, delegate (Dialog dialog, int result)
        {
            // Result 1 starts the login; any other result, including close, goes to FAILURE, which
            // hides the mask and ends in NONE.
            if (result == 1)
            {
                // 通信処理開始
                m_state = State.SNS_CLUBINFO_PROPOSE_FRIEND_WAIT;
            }
            else
            {
                // 通信処理キャンセル
                m_state = State.SNS_CLUBINFO_FRIEND_FAILURE;
            }
            SNSSnsFriendMaskSet( true );
        }, true);
    }

    /// <summary>
    /// SNSフレンド通信中マスク制御.
    /// </summary>
    void SNSSnsFriendMaskSet( bool flag )
    {
        // SNS通信中は連打出来ないようにマスクON.
        if( e_snsprefab != null )
        {
            // With no mask prefab assigned nothing is shown, and the flow continues the same way.
            e_snsprefab.SetActive( flag );
        }
    }

    /// <summary>
    /// フレンド申請データセットアップ.
    /// </summary>
    /// <param name="sns_user_info">SNSフレンド情報</param>
    public void SNSClubInfoUserDataSet( SnsFriend sns_user_info )
    {
        // The target's user_id is sent with the SNS request, and its club_name fills the
        // ALREADY_FRIEND and ALREADY_INVITED messages.
        m_snsTargetUser = sns_user_info;
    }

    /// <summary>
    /// SNSログイン処理開始.
    /// </summary>
    void SNSFriendLoginStart(ClubInformation.State _state)
    {
        // 通信開始するのでSNSフレンドマスクON.
        SNSSnsFriendMaskSet( true );
        // The state is set before login starts, so the next Update polls the login instead of
        // starting it again.
        m_state = _state;

        // ログアウト.
        FacebookManager.Instance.FBMLogout();

        // Logging out first forces a new login with these two permissions on each attempt.
        List< string > PermissionList = new List<string>();
        PermissionList.Add("public_profile");
        PermissionList.Add("user_friends");
        // ログイン処理実行.
        FacebookManager.Instance.FBMLogin(PermissionList);
    }

    /// <summary>
    /// SNSログイン処理待ち.
    /// </summary>
    void SNSFriendLoginWait(ClubInformation.State _state1, ClubInformation.State _state2, ClubInformation.State _state3)
    {
        // ログイン待ち.
        if (FacebookManager.Instance.FBMLoginFinishCheck())
        {
            // The flow continues toward the token refresh only when FBMLoginErrorCheck returns
            // true. A cancel plays the cancel sound if sounds are loaded, and any other finished
            // outcome takes the third state; stateSnsClubInfoProposeFriendLoginWait passes
            // REFRESH_WAIT, CANCEL and FAILURE.
            if (FacebookManager.Instance.FBMLoginErrorCheck())
            {
                m_state = _state1;
                FacebookManager.Instance.FBMAccessTokenRefresh();
            }
            else if ( FacebookManager.Instance.FBMLoginCancelCheck())
            {
                if (Sound.mIsSoundLoad)
                {
                    Sound.PlayCancelSE();
                }
                m_state = _state2;
            }
            else
            {
                m_state = _state3;
            }
        }
    }

    /// <summary>
    /// SNSリフレッシュ処理.
    /// </summary>
    void SNSFriendRefreshWait(ClubInformation.State _state1, ClubInformation.State _state2)
    {
        // リフレッシュ待ち.
        if (FacebookManager.Instance.FBMAccessTokenRefreshCheck())
        {
            // With the arguments from stateSnsClubInfoProposeFriendRefreshWait, a logged-in result
            // moves to CONNECT_WAIT and sends the request; otherwise it goes to FAILURE.
            if (FacebookManager.Instance.FBMLoginCheck())
            {
                // フレンド申請送信処理移行.
                m_state = _state1;
                SNSSnsFriendMaskSet( true );

                int type                = (int)MessageProposeSocialFriendships.SOSIAL_LOGIN.Facebook;
                string sns_access_token = FacebookManager.Instance.FBMAccessTokenRefreshGet();

                // The refreshed token and the target's user id go out as a social friendship
                // proposal of the Facebook login type.
                new MessageProposeSocialFriendships(
                    callbackSnsFriend,
                    type, 
                    sns_access_token, 
                    m_snsTargetUser.user_id
                    ).Send();
            }
            else
            {
                // ログインエラー.
                m_state = _state2;
            }
        }
    }

    /// <summary>
    /// 申請プロセスログイン開始.
    /// </summary>
    void stateSnsClubInfoProposeFriendWait()
    {
        SNSFriendLoginStart( State.SNS_CLUBINFO_PROPOSE_FRIEND_LOGIN_WAIT );
    }

    /// <summary>
    /// 申請プロセスログインwait.
    /// </summary>
    void stateSnsClubInfoProposeFriendLoginWait()
    {
        SNSFriendLoginWait( State.SNS_CLUBINFO_PROPOSE_FRIEND_REFRESH_WAIT, State.SNS_CLUBINFO_FRIEND_CANCEL, State.SNS_CLUBINFO_FRIEND_FAILURE );
    }

    /// <summary>
    /// 申請プロセスRefreshwait.
    /// </summary>
    void stateSnsClubInfoProposeFriendRefreshWait()
    {
        SNSFriendRefreshWait( State.SNS_CLUBINFO_PROPOSE_FRIEND_CONNECT_WAIT, State.SNS_CLUBINFO_FRIEND_FAILURE );
    }

    /// <summary>
    /// SNSフレンド申請キャンセル終了処理.
    /// </summary>
    void stateGetSnsClubInfoFriendFilure()
    {
        SNSSnsFriendMaskSet( false );
        // Ends the SNS flow in NONE, the same state OnEnable starts in; NORMAL-gated buttons
        // respond again only after SetMyClubInfo or SetOtherClubInfo sets INIT.
        m_state = State.NONE;
    }

    /// <summary>
    /// SNSフレンド申請成功処理.
    /// </summary>
    void stateGetSnsClubInfoFriendSuccess()
    {
        // END waits on m_snsProposeFlag, which is cleared here and set again only when the result
        // dialog is dismissed.
        m_state = State.SNS_CLUBINFO_FRIEND_END;
        SNSSnsFriendMaskSet( false );

        m_snsProposeFlag = false;
        DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_SNS_FRIENDREQUEST_RESULT"), BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
        {
            SNSSnsFriendMaskSet( true );

            // Because the flag is set from the dialog's OK, the friendship update in the END state
            // runs on the Update after the dialog closes.
            m_snsProposeFlag = true;
        },true);
    }

    /// <summary>
    /// SNSフレンド申請終了処理.
    /// </summary>
    void stateGetSnsClubInfoFriendEnd()
    {
        if (m_snsProposeFlag)
        {
            // Friendship 1 is written on both m_otherUser and m_snsTargetUser. Since the apply
            // button is enabled only when friendship is 0, the refresh leaves it disabled.
            m_otherUser.friendship = 1;
            m_snsTargetUser.friendship = 1;

            updateClubInfoArea();
            SNSSnsFriendMaskSet( false );
            m_state = State.NONE;
        }
    }

    /// <summary>
    /// フレンド申請結果メッセージのコールバック.
    /// </summary>
    /// <param name="message">結果</param>
    private bool callbackSnsFriend( APIResponse message )
    {
        bool ret = false;
        string msg = string.Empty;

        // ローディングを消す.
        SNSSnsFriendMaskSet( true );

        // Only replies with the PROPOSE_SOSIAL_FRIENDSHIPS id are handled; any other reply returns
        // false with no state change and the mask left on.
        if (message.messageId == MessageId.PROPOSE_SOSIAL_FRIENDSHIPS)
        {
            // フレンド申請送信.
            MessageProposeSocialFriendships mes = message as MessageProposeSocialFriendships;
            if (mes == null)
            {
                m_state = State.SNS_CLUBINFO_FRIEND_FAILURE;
                return ret;
            }
            if (mes.succeed)
            {
                m_state = State.SNS_CLUBINFO_FRIEND_SUCCESS;
                ret = true;
            }
            else if (mes.status_code == StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR ||
                     mes.status_code == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST ||
                     mes.status_code == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED ||
                     mes.status_code == StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST ||
                     mes.status_code == StatusCode.SOCIAL_LOGIN_DISABLED ||
                     mes.status_code == StatusCode.ALREADY_FRIEND ||
                     mes.status_code == StatusCode.ALREADY_INVITED)
            {
                // The mask is off while the error dialog is shown; pressing OK moves to FAILURE
                // and turns the mask on until that state's handler removes it.
                SNSSnsFriendMaskSet( false );
                // フレンド申請NG.
                msg = SNSFriendListErrorStringGet(mes.status_code);
                msg = TextFormatter.Format(msg, (int)mes.status_code);

                DialogManager.mInstance.CallAppliDialogError(msg, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
                {
                    m_state = State.SNS_CLUBINFO_FRIEND_FAILURE;
                    SNSSnsFriendMaskSet( true );
                }, mes.status_code);
                // Listed errors count as handled once the dialog is shown; other failures go
                // straight to FAILURE and return false.
                ret = true;
            }
            else
            {
                // フレンド連携設定更新エラー.
                m_state = State.SNS_CLUBINFO_FRIEND_FAILURE;
            }
        }

        return ret;
    }

    /// <summary>
    /// フレンド申請エラー文字列取得.
    /// </summary>
    /// <returns></returns>
    private string SNSFriendListErrorStringGet(StatusCode mStatusCode)
    {
        // Each status code maps to its own text key, and any code not listed falls back to the
        // same key as TERMINAL_CHANGE_UUID_ALREADY_EXIST. The caller then formats the result with
        // the numeric code.
        string retStstus = string.Empty;

        if (mStatusCode == StatusCode.SOCIAL_LOGIN_UNKNOWN_ERROR)
        {
            retStstus = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_07");
        }
        else if (mStatusCode == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST)
        {
            retStstus = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_04");
        }
        else if (mStatusCode == StatusCode.SOCIAL_LOGIN_SNS_IDENTIFICATION_UNREGISTERED)
        {
            retStstus = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_05");
        }
        else if (mStatusCode == StatusCode.TERMINAL_CHANGE_UUID_ALREADY_EXIST)
        {
            retStstus = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_02");
        }
        else if (mStatusCode == StatusCode.SOCIAL_LOGIN_DISABLED)
        {
            retStstus = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_08");
        }
        else if (mStatusCode == StatusCode.ALREADY_FRIEND)
        {
            // These two messages insert m_snsTargetUser's club name, not m_otherUser's.
            retStstus = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST03_2"),m_snsTargetUser.club_name);
        }
        else if (mStatusCode == StatusCode.ALREADY_INVITED)
        {
            retStstus = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST08"),m_snsTargetUser.club_name);
        }
        else if (mStatusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND)
        {
            retStstus = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST04"));
        }
        else if (mStatusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND)
        {
            retStstus = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_FRIENDREQUEST05"));
        }
        else
        {
            retStstus = TextDataManager.Change("MSG_SNS_FRIEND_MES_ERROR_02");
        }
        return retStstus;
    }


    /// <summary>
    /// ダイアログ：弟子登録確認.
    /// </summary>
    private void procDiscipleDialog()
    {
        string msg = TextFormatter.Format( TextDataManager.Change("MSG_PUPILS_D_CHECK"),
                                            m_otherUser.club_name);

        DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.YesNoClose, delegate ( Dialog dialog, int result )
        {
            // Only Yes sends the request; No and Close do nothing.
            if( result == (int)BaseDialog.Result.Yes )
            {
                // No処理なし.
                new MessageProposeDisciples( callbackMessageInvite, m_otherUser.user_id ).Send();
            }
        }, true );
    }

    /// <summary>
    /// ダイアログ：弟子登録有効性.
    /// </summary>
    private void procTeacherEnableDialog()
    {
        string msg = TextFormatter.Format( TextDataManager.Change("MSG_MENTOR_D_ALREADY_APPRENTICED") );

        DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int result )
        {
        }, true );
    }

    /// <summary>
    /// ダイアログ：登録成功.
    /// </summary>
    private void procDiscipleAfterDialog()
    {
		string msg = TextFormatter.Format( TextDataManager.Change("MSG_FOLLOWSEARCH_D_FOLLOWING"),m_otherUser.club_name);

        DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int result )
        {
            // 登録完了.

            // 招待画面が有効だったら、ステータスを更新する.
            if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.INVITE )
            {
                // Teacher/disciple data is fetched again only when the current scene is INVITE;
                // callbackMessageInvite copies the reply into InviteManager and sets m_IsChange.
                new MessageGetTeacherDisciples(
                    callbackMessageInvite,
                    1,
                    SceneDefine.m_MasterCheckList[16]
                ).Send();
            }
        }, true );
    }

    /// <summary>
    /// ダイアログ：登録上限達成済み.
    /// </summary>
    private void procDiscipleOverDialog()
    {
		// Shown when the enrolling reply reports MAX_STUDENTS; the dialog names the other club and
		// does nothing on OK.
		string msg = TextFormatter.Format( TextDataManager.Change("MSG_FOLLOWSEARCH_D_OVER"),m_otherUser.club_name);

        DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int result )
        {
            // 特に何もしない.
        }, true );
    }

    /// <summary>
    /// ダイアログ：登録制限中.
    /// </summary>
    private void procDiscipleLimitDialog()
    {
        // Shown for EXCOMMUNICATION_TIME; the message takes no club name.
        string msg = TextFormatter.Format(TextDataManager.Change("MSG_FOLLOWSEARCH_D_CANNOT"));
        DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, delegate (Dialog dialog, int result)
        {
            // 特に何もしない.
        }, true);
    }
    #endregion
}
