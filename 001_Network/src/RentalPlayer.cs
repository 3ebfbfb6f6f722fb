/*
 * Runs the screen for choosing which footballers are lent out: one of the user's own players on
 * the helper tab, or friend or guild members' helpers on the other two tabs. Update drives a state
 * machine: tab clicks, OK and close only set m_next_state, and each proc_* method runs an INIT
 * step (send a request or open a dialog), a MAIN step (read the result) and a TERM step before the
 * switch. Fetch states return to IDLE with m_inited cleared, so IDLE's INIT step rebuilds the
 * panels. The chosen ids sit in m_rental_list, which RentalOn, RentalOff and RentalSwap edit,
 * update_rental mirrors onto the list panels, and the save states send.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Registered with SceneChanger under RENTAL_PLAYER. Callers reach it through the static helpers at
/// the end of the class, then call Init to pick the tab whose data is fetched first.
/// </summary>
public class RentalPlayer : SceneBaseInMenuCommon
{
    /// <summary>
    /// Phase of the current STATE. INIT runs once after a state is entered, MAIN repeats until the
    /// state sets m_next_state, and TERM runs once before Update moves to the next state. NUM only
    /// counts the members.
    /// </summary>
    private enum INTERNAL_STATE
    {
        INIT = 0,
        MAIN,
        TERM,

        NUM,
    }

    /// <summary>
    /// Tabs of the screen. NUM is passed to init to mean "keep the current tab"; set_window has no
    /// case for it, so the toggles stay as they are.
    /// </summary>
    public enum WINDOW
    {
        HELPER =	0,
        FRIEND,
        GUILD,

        NUM,
    }

    /// <summary>
    /// Top-level states dispatched from Update. GET_* states return to IDLE with the panels marked
    /// for rebuild, SAVE_* states send m_rental_list, and the *_CONFIRM states open a Yes/No/Close
    /// dialog and wait for CallBackDialogCommon to store the answer.
    /// </summary>
    private enum STATE
    {
        IDLE = 0,
        GET_HELPER_FOOTBALLER,
		SAVE_HELPER_FOOTBALLER,
        GET_FRIEND_SETTING,
        SAVE_FRIEND_SETTING,
        GET_GUILD_SETTING,
        SAVE_GUILD_SETTING,
        SAVE_CONFIRM,
        SWITCH_CONFIRM,
        CLOSE_CONFIRM,

        NUM,
    }
    /// <summary>
    /// Blocks ClickSort while true. Start and InClickSort set it. It is cleared when IDLE runs its
    /// INIT or TERM phase and when the sort UI's callback runs.
    /// </summary>
    public bool mExclusion = true;

    // 要素
    public Canvas eCanvas;                                              // キャンバス
    public Text eListNumText;                                           // リスト数表示用テキスト
    public ToggleGroup eToggleGroup;                                    // タブToggleGroup
    public Toggle eHelperToggle;                                        // ヘルパータブ
    public LockToggle eHelperLockToggle;                                // ヘルパータブロック付きトグル
    public LabelToggle eHelperLabelToggle;                              // ヘルパータブ名付きトグル
    public Toggle eFriendToggle;                                        // 友人タブ
    public LockToggle eFriendLockToggle;                                // 友人タブロック付きトグル
    public LabelToggle eFriendLabelToggle;                              // 友人タブ名付きトグル
    public Toggle eGuildToggle;                                         // ギルドタブ
    public LockToggle eGuildLockToggle;                                 // ギルドタブロック付きトグル
    public LabelToggle eGuildLabelToggle;                               // ギルドタブ名付きトグル
    public DragBase eDragPanel;                                         // レンタル用ドラックパネル
    public GameObject eRentalPlayerPanel;                               // 代表選手レンタルパネルPrefab
    public GameObject eSelectList;                                      // 選手リスト本体
    public Scrollbar eSelectScrollbar;                                  // ヘルパー選手リストスクロールバー
	public ScrollRect eSelectScrollRect;                                // ヘルパー選手リストスクロールレクト
    public GridLayoutGroup eSelectLayout;                               // ヘルパー選手リストレイアウト
    public GameObject eInfoWindow;                                      // 情報ウィンドウ
    public RentalPlayerSetting.HelperPanel eHelperPanel;                // ヘルパー選手パネル
    public GameObject eRentalList;                                      // レンタル選手リスト本体	
    public GameObject eHelperList;                                      // レンタル選手リスト本体
    public Toggle eAutoToggle;                                          // オートフラグトグル
    public LabelToggle eAutoLabelToggle;                                // オートフラグ名付きトグル
    public GameObject eRentalListDisable;                               // レンタル選手リスト
    public GridLayoutGroup eRentalLayout;                               // レンタル選手リストレイアウト
    public GridLayoutGroup eHelperLayout;                               // ヘルパー選手リストレイアウト
    public GridLayoutGroup ePlayerLayout;                               // 選手リストレイアウト
    public RentalPlayerSetting.RentalPanel eRentalPanel;                // 友人・ギルド用リストパネル

	// 所属国旗
	public RawImage[] eBaseImage = null;		// 友人ギルドメンバー所属国旗画像用RawImage

    // UI要素
    public Text eTitleText;                                             // タイトルテキスト
    public Text eWindowTitleHelperText;                                 // レンタル作成ウィンドウタイトルヘルパーテキスト
    public Text eWindowTitleRentalText;                                 // レンタル作成ウィンドウタイトルレンタルテキスト
    public Text eAutoToggleText;                                        // オート設定ボタンテキスト
    public Text eHelperToggleText;                                      // ヘルパーボタンテキスト
    public Text eFriendToggleText;                                      // フレンドボタンテキスト
    public Text eGuildToggleText;                                       // クラブボタンテキスト
    public Text eInfoText;                                              // 情報ウィンドウテキスト
    public Text eHelperListTitleText;                                   // ヘルパー選手リストタイトルテキスト
    public Text eRentalListTitleText;                                   // レンタル選手リストタイトルテキスト
    public Text[] eRentalListDisableText;                               // レンタル選手リスト隠しテキスト

    /// <summary>
    /// Message shown by get_sort_list when the sorted player list is empty. init_friend and
    /// init_guild hide it, because those tabs do not show the sorted list.
    /// </summary>
    public TextObject e_TextSearchNotFind;                              // 検索見つからない表示用テキスト
    /// <summary>
    /// Pairs the object to show or hide with its Text, so Awake can localize the text and other
    /// methods can toggle the object separately.
    /// </summary>
    [Serializable]
    public class TextObject
    {
        public GameObject   e_Object;
        public Text         e_Text;
    }

    /// <summary>
    /// Indicator shown while the saved rental sort setting filters players. Set in init_helper and
    /// again after the sort UI applies a new setting.
    /// </summary>
    public GameObject e_SortFilteringObj;

    // 変数
    private STATE m_now_state;                                          // 現在の状態
    private STATE m_next_state;                                         // 遷移先ステート
    /// <summary>
    /// Fetch state held back while SWITCH_CONFIRM asks the user. It becomes m_next_state only when
    /// the user answers Yes; No or Close resets it to IDLE.
    /// </summary>
    private STATE m_request_state;                                      // リクエスト状態
    private INTERNAL_STATE m_internal_state;                            // 内部状態

    private WINDOW m_window;                                            // 現在のウィンドウ
    /// <summary>
    /// Differs from m_window only while a tab change is pending. The tab click handlers ignore
    /// clicks until the two match again. IDLE's INIT phase makes it the current tab, and a failed
    /// fetch or a No in SWITCH_CONFIRM resets it to m_window.
    /// </summary>
    private WINDOW m_req_window;                                        // リクエストウィンドウ
    /// <summary>
    /// 0 means automatic selection and any other value means manual. Only manual mode builds the
    /// slot panels on the friend and guild tabs.
    /// </summary>
    private int m_manual_mode;                                          // オート・フラグ
    /// <summary>
    /// On the helper tab, one slot holding a footballer_id. On friend and guild,
    /// MAX_RENTAL_SELECT_FRIEND slots, each holding a user_id. 0 marks an empty slot: RentalOn
    /// fills only slots equal to 0, and RentalOff writes 0 back.
    /// </summary>
    private int[] m_rental_list;                                        // レンタル・リスト
    /// <summary>
    /// These lists hold the panels built by the init_* methods and set_sort_list. clear destroys
    /// their game objects and sets each list back to null, so code reading them must allow null.
    /// </summary>
    private List<RentalPlayerSetting.RentalPanel> m_rentals;            // レンタル・パネル(友人・ギルド)
    private List<RentalPlayerSetting.HelperPanel> m_helpers;            // ヘルパー選手パネル
    private List<GridLayoutGroup> m_setting_layout;                     // リスト用レイアウト
    private List<GameObject> m_setting_list;                            // リスト用オブジェクト
    /// <summary>
    /// Slot panels, one per m_rental_list entry and in the same order. update_rental numbers each
    /// list entry by the slot j + 1 that holds it.
    /// </summary>
    private List<RentalPlayerSetting.PlayerPanel> m_rental_panel;       // 代表選手用パネル
    /// <summary>
    /// Cleared by the GET_* states and by failed saves, so that the next IDLE INIT phase rebuilds
    /// the tab. Set once init has run there.
    /// </summary>
    private bool m_inited;                                              // 初期化済みフラグ
    private bool m_edited;                                              // 編集フラグ
    /// <summary>
    /// True when the user already had a field guild uniform at Start. The screen then neither
    /// applies the guild's uniforms in init_guild nor clears them in Close.
    /// </summary>
    private bool m_already_set_union_uniform;                           // 唯一ユニフォーム上書き防止フラグ
    /// <summary>
    /// Localized label that update_rental passes to every helper panel. Cached once in Awake.
    /// </summary>
    private string m_rentalIconText = string.Empty;
    /// <summary>
    /// Static, so every instance shares it. SceneSetActive(true) latches it, and SetActive(false)
    /// consumes it by destroying this component and unregistering the scene.
    /// </summary>
    private static bool m_actived = false;

	// ソート
	public PlayerSort.SettingData mSortSetting = null;

    // 通信関連
	private RentalPlayerSetting.Messanger m_messanger;
    /// <summary>
    /// Recreated on every OnEnable. Update does nothing while it reports a connection, so each
    /// network state's MAIN phase runs only after the reply has arrived.
    /// </summary>
    public RentalPlayerSetting.Messanger mMessanger
    {
        get{ return m_messanger; }
        private set{ m_messanger = value; }
    }

    /// <summary>
    /// Tracks registration with BackButtonManager, so OnEnable adds this object once and
    /// SetActive(false) removes it once.
    /// </summary>
    private bool m_addList = false;


    /// <summary>
    /// Five texture paths. OnEnable loads them into eBaseImage by index, so image slot i reads
    /// MEMBER[i].
    /// </summary>
    private readonly string[] MEMBER = new string[] /** 友人・ギルドリスト用 メンバ画像 */
    {
        "Scene/Friend/Sprite/member01",
        "Scene/Friend/Sprite/member02",
        "Scene/Friend/Sprite/member03",
        "Scene/Friend/Sprite/member04",
        "Scene/Friend/Sprite/member05",
    };

    // Use this for initialization
    void Awake()
    {
		// Registered before anything else, so the static GetScene, IsActive and IsLoaded helpers
		// can find this scene.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RENTAL_PLAYER, this);

        m_rentalIconText = TextDataManager.Change("MSG_HELPER_T_HELPERSETTING");

		e_TextSearchNotFind.e_Text.text = TextDataManager.Change("MSG_SORT_NOT_FOUND_02");
		e_TextSearchNotFind.e_Object.SetActive(false);

        // Not registered with the back button manager yet; the first OnEnable does that.
        m_addList = false;
        ActivateScene( false );
    }

    void Start()
    {
        // ClickSort stays blocked until IDLE first runs its INIT phase.
        mExclusion = true;
        // 既にユニフォームが設定されていたら上書きしない
        if( GameStateManager.mPossessionItems.mFieldGuildUniform != null )
        {
            m_already_set_union_uniform = true;
        }
    }

    void OnEnable()
    {
        // 初期化
        m_now_state = STATE.IDLE;
        m_next_state = STATE.IDLE;
        // Starting in IDLE's MAIN phase, not INIT, skips the build. Until Init picks a fetch
        // state, MAIN only runs idle_update and the back button on empty lists.
        m_internal_state = INTERNAL_STATE.MAIN;
        m_window = WINDOW.HELPER;
        m_req_window = m_window;
        // No rental data until a tab is built. The RentalOn, RentalOff and RentalSwap checks all
        // treat null as "nothing to change".
        m_rental_list = null;

		if( !m_addList )
        {
			// Set before registering, so later enables do not add this object to the back button
			// list a second time.
			m_addList = true;
			// BackButtonManagerに自分を登録
            BackButtonManager.Instance.AddList( gameObject );
		}
		
		// 多国語対応
		localize();

		// 通信準備
		mMessanger = new RentalPlayerSetting.Messanger();

		// レンタル用ドラックパネル
        if( eCanvas != null )
            eCanvas.gameObject.SetActive( false);

        // m_Index -1 gives the drag panel no list entry before UpdateParam draws it. It is linked
        // to this screen so it can report drops.
        if( eDragPanel != null )
        {
            eDragPanel.InitLink();
            RentalPlayerSetting.PlayerPanel panel = eDragPanel.transform.GetComponent<RentalPlayerSetting.PlayerPanel>();
            panel.SetRentalPlayer( this );
            panel.m_Index = ( -1 );
            panel.UpdateParam();
        }

        //所属国旗
        if(eBaseImage != null)
        {
            // Each non-null image gets the texture at the same index of MEMBER, if that loads. The
            // image is then hidden whether the texture loaded or not.
            for(int i = 0;i < eBaseImage.Length;i++)
            {
                if(eBaseImage[i] != null)
                {
                    if(!string.IsNullOrEmpty(MEMBER[i]))
                    {
                        var nation_image = Resources.Load<Texture>(MEMBER[i]);
                        if(nation_image != null)
                        {
                            eBaseImage[i].texture = nation_image;
                        }
                    }
                    eBaseImage[i].gameObject.SetActive(false);

                }
            }
        }
    }

    /// <summary>
    /// Hiding tears the screen down: pending renders, generated panels, flag textures and every
    /// text are cleared, and the back button entry is removed. If SceneSetActive(true) had latched
    /// m_actived, the component is also destroyed and the scene unregistered. Showing only
    /// activates the game object; OnEnable does the set-up.
    /// </summary>
    public override void SetActive(bool active)
    {
        gameObject.SetActive(active);

        if(!active)
        {
            // Pending player renders are cancelled before clear destroys the panels that requested
            // them.
            RenderPlayer.mInstance.ClearRequest();
            clear();
            if(eBaseImage != null)
            {
                for(int i = 0;i < eBaseImage.Length;i++)
                {
                    if(eBaseImage[i] != null)
                    {
                        eBaseImage[i].texture = null;
                    }
                }
            }

            if(eListNumText != null)
            {
                eListNumText.text = string.Empty;
            }
            if(eTitleText != null)
            {
                eTitleText.text = string.Empty;
            }
            if(eWindowTitleHelperText != null)
            {
                eWindowTitleHelperText.text = string.Empty;
            }
            if(eWindowTitleRentalText != null)
            {
                eWindowTitleRentalText.text = string.Empty;
            }
            if(eAutoToggleText != null)
            {
                eAutoToggleText.text = string.Empty;
            }
            if(eHelperToggleText != null)
            {
                eHelperToggleText.text = string.Empty;
            }
            if(eFriendToggleText != null)
            {
                eFriendToggleText.text = string.Empty;
            }
            if(eGuildToggleText != null)
            {
                eGuildToggleText.text = string.Empty;
            }
            if(eInfoText != null)
            {
                eInfoText.text = string.Empty;
            }
            if(eHelperListTitleText != null)
            {
                eHelperListTitleText.text = string.Empty;
            }
            if(eRentalListTitleText != null)
            {
                eRentalListTitleText.text = string.Empty;
            }
            if(eRentalListDisableText != null)
            {
                for(int i = 0;i < eRentalListDisableText.Length;i++)
                {
                    var disable_text = eRentalListDisableText[i];
                    if(disable_text != null)
                    {
                        disable_text.text = string.Empty;
                    }
                }
            }

            if( m_addList )
            {
				m_addList = false;
                 // Removal matches the single AddList in OnEnable, guarded by m_addList.
                 BackButtonManager.Instance.DeleteList(this.gameObject);
            }

            if( m_actived )
            {
                // Reset before the destroy, so a second hide does not repeat the teardown.
                m_actived = false;
                GameObject.Destroy( this );
                SceneChanger.Instance.DeleteScene( SceneChanger.SceneName.RENTAL_PLAYER );
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The state machine does not advance while a screen fade runs.
        if( Fader.Instance.IsFade() )
        {
            return;
        }

		// 通信中またはエラー表示中は先に進まない
		if( mMessanger != null && mMessanger.IsConnect() || DialogManager.mInstance.IsExistErrorDialog )
        {
			return;
		}


		// A pending state change turns MAIN into TERM, so the current proc_* method gets its TERM
		// pass this frame. A state still in INIT is left to finish INIT first and moves to TERM on
		// a later frame.
		if( m_now_state != m_next_state )
        {
			if( m_internal_state == INTERNAL_STATE.MAIN ) {
				m_internal_state = INTERNAL_STATE.TERM;
			}
		}

        // Each proc_* method switches on m_internal_state itself, so it sees INIT once, MAIN until
        // it sets m_next_state, then TERM once.
        switch (m_now_state)
        {
            case STATE.IDLE:
                proc_idle();
                break;
            case STATE.GET_HELPER_FOOTBALLER:
                proc_get_helper_footballer();
                break;
            case STATE.SAVE_HELPER_FOOTBALLER:
                proc_save_helper_footballer();
                break;
            case STATE.GET_FRIEND_SETTING:
                proc_get_friend_setting();
                break;
            case STATE.SAVE_FRIEND_SETTING:
                proc_save_friend_setting();
                break;
            case STATE.GET_GUILD_SETTING:
                proc_get_guild_setting();
                break;
            case STATE.SAVE_GUILD_SETTING:
                proc_save_guild_setting();
                break;
			case STATE.SAVE_CONFIRM:
				proc_save_confirm();
				break;
            case STATE.SWITCH_CONFIRM:
                proc_switch_confirm();
                break;
            case STATE.CLOSE_CONFIRM:
                proc_close_confirm();
                break;
        }

        // Example: a state in MAIN sets m_next_state on frame 1. On frame 2 the check above turns
        // MAIN into TERM, the TERM branch runs and the switch happens here. The new state runs its
        // INIT branch on frame 3. Each change therefore takes at least one extra frame.
        if( m_now_state != m_next_state )
        {
            if( m_internal_state == INTERNAL_STATE.TERM )
            {
                m_now_state = m_next_state;
                m_internal_state = INTERNAL_STATE.INIT;
            }
        }
    }

    // 初期化
    public void Init(WINDOW window, bool team_create = true)
    {
		// Init picks the starting tab and queues its fetch. init(window, false) only sets the
		// toggles and flags; the lists are built after the fetch has returned to IDLE.
		if( team_create )
        {
			m_next_state = STATE.NUM;
		}
        init(window, false);
        // m_window is always one of the three tabs here. So this switch sets m_next_state in every
        // case, and the fetch for that tab runs next.
        switch (m_window)
        {
            case WINDOW.HELPER:
                m_next_state = STATE.GET_HELPER_FOOTBALLER;
                break;
            case WINDOW.FRIEND:
                m_next_state = STATE.GET_FRIEND_SETTING;
                break;
            case WINDOW.GUILD:
                m_next_state = STATE.GET_GUILD_SETTING;
                break;
        }
    }

    // 閉じる
    public void Close()
    {
        // Removes the guild uniforms that init_guild applied, unless the user already had a guild
        // uniform at Start.
        if( !m_already_set_union_uniform )
        {
            GameStateManager.mPossessionItems.ClearGuildUniform();
        }

        SceneSetActive(false);
    }

	// クリック：閉じる動作
	public void ClickClose()
	{
		// Unsaved edits go through CLOSE_CONFIRM; otherwise the screen closes at once. The cancel
		// sound plays either way.
		if( m_edited ) {
            m_next_state = STATE.CLOSE_CONFIRM;
		} else {
			Close();
		}
        Sound.PlayCancelSE();
    }

	// クリック：OK動作
	public void ClickOk()
	{
        // The save state is chosen for the current tab in proc_save_confirm, after the user
        // answers Yes.
        m_next_state = STATE.SAVE_CONFIRM;    // 設定
        Sound.PlayDecideSE();
    }

    // クリック：オート設定ボタン
    public void ClickAuto()
    {
        // Ignored until the first build. Flips the mode (0 becomes 1, any other value becomes 0)
        // and rebuilds the current tab with init false. That keeps m_rental_list, so slots chosen
        // in manual mode reappear after switching to auto and back.
        if (m_inited)
        {
            m_manual_mode = isAuto() ? 1 : 0;
            m_edited = true;

            if (eAutoToggleText != null)
            {
                eAutoToggleText.text = isAuto()
                    ? TextDataManager.Change("MSG_HELPER_B_PLAYERSPACE2")
					: TextDataManager.Change("MSG_COMMON_B_AUTO");
            }
            // Renders requested by panels that the rebuild is about to destroy are cancelled
            // first.
            RenderPlayer.mInstance.ClearRequest();
            switch (m_window)
            {
                case WINDOW.HELPER:
                    init_helper(false);
                    break;
                case WINDOW.FRIEND:
                    init_friend(false);
                    break;
                case WINDOW.GUILD:
                    init_guild(false);
                    break;
            }
            // Refreshes the auto labels and rental markers at once, without waiting for the next
            // idle frame.
            idle_update();
			Sound.PlayDecideSE();
		}
        // The label toggle is redrawn even before the first build, when the click changes nothing
        // else.
        if (eAutoLabelToggle != null)
        {
            eAutoLabelToggle.UpdateView();
        }
    }

    // クリック：ソート
    public void ClickSort()
    {
        // Re-entry guard. The sort UI holds mExclusion until its callback runs.
        if( mExclusion )
        {
            return;
        }
        StartCoroutine( InClickSort() );
    }

    /// <summary>
    /// Shows the loading circle, waits one frame, then opens the sort UI with the saved setting.
    /// Its callback gets null when the user backs out. Otherwise it stores the new setting in save
    /// data and rebuilds the helper list from it. Both paths destroy the sort UI and release
    /// mExclusion.
    /// </summary>
    public IEnumerator InClickSort()
    {
        mExclusion = true;
        GameStateManager.GetInstance().SetLoadingCircle( true );
        yield return 0;

		SaveDataManager.Data.m_PlayerSortSettingRental.Copy( out mSortSetting );
		var sortManager = PlayerSort.SortManager.InstantiateSort();
		sortManager.Init( mSortSetting
			, ( PlayerSort.SettingData _data ) =>
			{
				if( _data != null )
				{
					// 並び替え設定を適用
					mSortSetting.CopyFrom( _data );
					SaveDataManager.Data.m_PlayerSortSettingRental.CopyFrom( mSortSetting );
					SaveDataManager.Save();

					// get_sort_list reloads mSortSetting from save data, which now holds the new
					// setting, before set_sort_list rebuilds the helper panels.
					set_sort_list( get_sort_list() );
					update_rental();
					// The filtering indicator follows the newly applied setting.
					e_SortFilteringObj.SetActive( mSortSetting.IsFiltering() );
				}
				GameObject.Destroy( sortManager.gameObject );

				mExclusion = false;
			}
		);
        yield return 0;
    }

    // クリック：ヘルパー選手タブ
    public void ClickHelper(bool isOn)
    {
        // A locked cup rejects the tab: the unlock message is shown, and set_window puts the
        // toggles back on the current tab.
        if (isOn && BelleVoUtility.IsLockedCup())
        {
            // 未解放通知
            showContentLockedMessage(UnlockContentStageManager.UnlockStage.FINAL);
            // オフに戻す
            set_window(m_window);
            return;
        }

        // Acts only when switching away from another tab and no other switch is pending (m_window
        // equals m_req_window). With unsaved edits, the fetch state is parked in m_request_state
        // and SWITCH_CONFIRM asks first.
        if (isOn && m_window != WINDOW.HELPER && m_window == m_req_window)
        {
            RenderPlayer.mInstance.ClearRequest();
            m_next_state = STATE.GET_HELPER_FOOTBALLER;    // ヘルパー選手取得
            m_req_window = WINDOW.HELPER;
            if (m_edited)
            {
                m_request_state = m_next_state;
                m_next_state = STATE.SWITCH_CONFIRM;            // タブ切り替え確認
            }
            Sound.PlayDecideSE();
        }

        // Redrawn on both on and off events, so the deselected tab's label updates too.
        if (eHelperLabelToggle != null)
        {
            eHelperLabelToggle.UpdateView();
        }
    }

    // クリック：友人タブ
    public void ClickFriend(bool isOn)
    {
        if (isOn && BelleVoUtility.IsLockedCup())
        {
            // 未解放通知
            showContentLockedMessage(UnlockContentStageManager.UnlockStage.FINAL);
            // オフに戻す
            set_window(m_window);
            return;
        }

        // Same guard as the helper tab: only a switch from another tab, with no switch already
        // pending.
        if (isOn && m_window != WINDOW.FRIEND && m_window == m_req_window)
        {
            RenderPlayer.mInstance.ClearRequest();
            m_next_state = STATE.GET_FRIEND_SETTING;     // フレンド情報取得
            m_req_window = WINDOW.FRIEND;
            if (m_edited)
            {
                m_request_state = m_next_state;
                m_next_state = STATE.SWITCH_CONFIRM;    // タブ切り替え確認
            }
			Sound.PlayDecideSE();
		}

        if( eFriendLabelToggle != null )
        {
            eFriendLabelToggle.UpdateView();
        }
    }

    // クリック：ギルドタブ
    public void ClickGuild(bool isOn)
    {
        // The guild tab checks the union lock and names STAGE_5 in its message. The other two tabs
        // check the cup lock with FINAL.
        if (isOn && BelleVoUtility.IsLockedUnion())
        {
            // 未解放通知
            showContentLockedMessage(UnlockContentStageManager.UnlockStage.STAGE_5);
            // オフに戻す
            set_window(m_window);
            return;
        }

        // Same guard as the other tabs. A pending switch keeps further tab clicks from queueing
        // another fetch.
        if (isOn && m_window != WINDOW.GUILD && m_window == m_req_window)
        {
            RenderPlayer.mInstance.ClearRequest();
            m_next_state = STATE.GET_GUILD_SETTING;     // ギルド情報取得
            m_req_window = WINDOW.GUILD;
            if (m_edited)
            {
                m_request_state = m_next_state;
                m_next_state = STATE.SWITCH_CONFIRM;    // タブ切り替え確認
            }
			Sound.PlayDecideSE();
		}

        if (eGuildLabelToggle != null)
        {
            eGuildLabelToggle.UpdateView();
        }
    }

    /// <summary>
    /// Shows the unlock-condition text for the given stage in an OK-only dialog.
    /// </summary>
    private void showContentLockedMessage(UnlockContentStageManager.UnlockStage stage)
    {
        string cant_use_message = UnlockContentStageManager.GetUnlockConditionText(stage);
        DialogManager.mInstance.CallAppliDialogBase(cant_use_message, BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter);
    }

	// ヘルパー編成に戻ったとき更新させたい時に呼ばれる
	public void ReinitializeHelper()
	{
		// Rebuilds only while the helper tab is current. init false skips titles and visibility,
		// but the slot is still reloaded from the user's saved helper.
		if( IsHelperWindow() ) 
        {
            init_helper(false);
        }
	}

    // ヘルパー編成状態であるか
    public bool IsHelperWindow()
    {
        return m_window == WINDOW.HELPER;
    }

    // レンタルクリック
    public void RentalOn(int index, int no)
    {
        // Places list entry index into slot no. On the helper tab it stores the footballer_id and
        // sets the panel's mRental to 1. On friend and guild only an empty slot (0) accepts the
        // user_id, and mRental becomes no + 1, so slot 2 gives mRental 3. An out-of-range index or
        // no, or a null list, changes nothing.
        switch (m_window)
        {
            case WINDOW.HELPER:
                // The helper tab has one slot, so only no 0 passes this check.
                if (m_rental_list != null && 0 <= no && no < m_rental_list.Length
                    && m_helpers != null && 0 <= index && index < m_helpers.Count)
                {
                    if (m_helpers[index] != null && m_helpers[index].GetFootballer() != null)
                    {
                        m_rental_list[no] = m_helpers[index].GetFootballer().footballer_id;
                    }
                    if (m_helpers[index].GetPlayerPanel() != null)
                    {
                        m_helpers[index].GetPlayerPanel().mRental = 1;
                    }
                    m_edited = true;
                }
                break;
            case WINDOW.FRIEND:
            case WINDOW.GUILD:
                if (m_rental_list != null && 0 <= no && no < m_rental_list.Length
                    && m_rentals != null && 0 <= index && index < m_rentals.Count
                    && m_rentals[index] != null && m_rentals[index].GetFootballer() != null
                    && m_rental_list[no] == 0)
                {
                    m_rental_list[no] = m_rentals[index].GetFootballer().user_id;
                    if (m_rentals[index].GetPlayerPanel() != null)
                    {
                        m_rentals[index].GetPlayerPanel().mRental = no + 1;
                    }
                    m_edited = true;
                }
                break;
        }
    }

    // レンタルクリアー
    public void RentalOff(int index, bool panel_update = false)
    {
        // The helper tab always clears slot 0. Friend and guild clear the first slot holding the
        // entry's user_id; with panel_update, that slot's panel is also reset to show nobody. If
        // no slot holds the user, nothing changes and m_edited keeps its value.
        switch (m_window)
        {
            case WINDOW.HELPER:
                if (m_rental_list != null && m_helpers != null && 0 <= index && index < m_helpers.Count)
                {
                    m_rental_list[0] = 0;
                    if (m_helpers[index].GetPlayerPanel() != null)
                    {
                        m_helpers[index].GetPlayerPanel().mRental = 0;
                    }
                    m_edited = true;
                }
                break;
            case WINDOW.FRIEND:
            case WINDOW.GUILD:
                if (m_rental_list != null && m_rentals != null && 0 <= index && index < m_rentals.Count)
                {
                    for (int i = 0; i < m_rental_list.Length; i++)
                    {
                        if (m_rentals[index] != null && m_rentals[index].GetFootballer() != null
                            && m_rental_list[i] == m_rentals[index].GetFootballer().user_id)
                        {
                            m_rental_list[i] = 0;
                            if (m_rentals[index].GetPlayerPanel() != null)
                            {
                                m_rentals[index].GetPlayerPanel().mRental = 0;
                            }
                            m_edited = true;
                            if( panel_update )
                            {
                                if( m_rental_panel[i] != null )
                                {
                                    // m_Index -1 and a null helper make UpdateParam draw an empty
                                    // slot.
                                    m_rental_panel[i].m_Index = ( -1 );
                                    m_rental_panel[i].m_Helper = null;
                                    m_rental_panel[i].UpdateParam();
                                }
                            }
                            break;
                        }
                    }                    
                }
                break;
        }
    }

    // レンタルスワップ
    public void RentalSwap(int index, int no, bool panel_update = false)
    {
        // Moves entry index's user from its slot i into slot no, and puts slot no's previous value
        // into slot i. The helper tab has a single slot, so nothing happens there.
        switch (m_window)
        {
            case WINDOW.HELPER:     // スワップなし
                break;
            case WINDOW.FRIEND:
            case WINDOW.GUILD:
                if (m_rental_list != null && 0 <= no && no < m_rental_list.Length
                    && m_rentals != null && 0 <= index && index < m_rentals.Count)
                {
                    for (int i = 0; i < m_rental_list.Length; i++)
                    {
                        if (m_rentals[index] != null && m_rentals[index].GetFootballer() != null
                            && m_rental_list[i] == m_rentals[index].GetFootballer().user_id)
                        {
                            // Example: [11,0,22,0,0] with user 11 dropped on slot 2. work is 22,
                            // the list becomes [22,0,11,0,0], and the panels for users 11 and 22
                            // swap their mRental numbers. Dropping on empty slot 1 instead gives
                            // work 0 and [0,11,22,0,0]. No other panel changes unless some entry
                            // has user_id 0.
                            int work = m_rental_list[no];
                            m_rental_list[no] = m_rental_list[i];
                            m_rental_list[i] = work;
                            if (0 <= work)
                            {
                                for (int j = 0; j < m_rentals.Count; j++)
                                {
                                    if (m_rentals[j] != null && m_rentals[j].GetFootballer() != null
                                        && m_rentals[j].GetFootballer().user_id == work)
                                    {
                                        if (m_rentals[j].GetPlayerPanel() != null && m_rentals[index].GetPlayerPanel() != null)
                                        {
                                            // The two list panels exchange slot numbers, to match
                                            // the exchanged ids.
                                            int rental = m_rentals[j].GetPlayerPanel().mRental;
                                            m_rentals[j].GetPlayerPanel().mRental = m_rentals[index].GetPlayerPanel().mRental;
                                            m_rentals[index].GetPlayerPanel().mRental = rental;
                                        }
                                        if( panel_update )
                                        {
                                            if( m_rental_panel[i] != null )
                                            {
                                                m_rental_panel[i].m_Index = ( -1 );
                                                m_rental_panel[i].m_Helper = null;
                                                m_rental_panel[i].UpdateParam();
                                            }
                                            if( m_rental_panel[j] != null )
                                            {
                                                m_rental_panel[j].m_Index = ( -1 );
                                                m_rental_panel[j].m_Helper = null;
                                                m_rental_panel[j].UpdateParam();
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Reached only when slot no held a negative value. Slot i is
                                // emptied instead, and the entry's panel loses its number.
                                m_rental_list[i] = 0;
                                if (m_rentals[index].GetPlayerPanel() != null)
                                {
                                    m_rentals[index].GetPlayerPanel().mRental = 0;
                                }
                                if( panel_update )
                                {
                                    if( m_rental_panel[i] != null )
                                    {
                                        m_rental_panel[i].m_Index = ( -1 );
                                        m_rental_panel[i].m_Helper = null;
                                        m_rental_panel[i].UpdateParam();
                                    }
                                }
                            }
                            // Any swap counts as an edit, even one where slot no and slot i are
                            // the same.
                            m_edited = true;
                            break;
                        }
                    }
                }
                break;
        }
    }

    // レンタルチェック
    public bool IsRentalListFindID(int user_id, int footballer_id)
    {
        // The helper tab compares footballer_id with its single slot; friend and guild look for
        // user_id in any slot. With m_rental_list null the answer is false.
        bool ret = false;
        switch (m_window)
        {
            case WINDOW.HELPER:
                if (m_rental_list != null)
                {
                    if (m_rental_list[0] == footballer_id)
                    {
                        ret = true;
                    }
                }
                break;
            case WINDOW.FRIEND:
            case WINDOW.GUILD:
                if (m_rental_list != null)
                {
                    for (int i = 0; i < m_rental_list.Length; i++)
                    {
                        if (m_rental_list[i] == user_id)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
                break;
        }

        return ret;
    }

    // 編集チェック
    public bool IsEdit()
    {
        return m_edited;
    }

    // 初期化
    void init(WINDOW window, bool init = true)
    {
        // Applies a tab. Window NUM keeps m_window. The toggles follow the tab, and with init true
        // the tab's lists are built. Afterwards no switch is pending, all three lock toggles are
        // unlocked and the edit flag is cleared.
        if (eGuildToggle != null)
        {
            // The guild tab is hidden whenever GameStateManager.DisableUnion is true.
            eGuildToggle.gameObject.SetActive(GameStateManager.DisableUnion == false);
        }

        if (window != WINDOW.NUM)
            m_window = window;

        switch (m_window)
        {
            case WINDOW.HELPER:
                // set_window receives the argument, not m_window, so with NUM the toggles are left
                // unchanged.
                set_window(window);
                if( init )
                {
                    init_helper();
                }
                break;

            case WINDOW.FRIEND:
                set_window(window);
                if( init )
                {
                    init_friend();
                }
                break;

            case WINDOW.GUILD:
                set_window(window);
                if( init )
                {
                    init_guild();
                }
                break;
        }
        // Clears any pending switch now that the tab is applied.
        m_req_window = m_window;

        if (eHelperLockToggle != null)
        {
            eHelperLockToggle.mLocked = false;
        }

        if (eFriendLockToggle != null)
        {
            eFriendLockToggle.mLocked = false;
        }

        if (eGuildLockToggle != null)
        {
            eGuildLockToggle.mLocked = false;
        }

        // Freshly built data counts as unedited, so closing right after a fetch needs no
        // confirmation.
        m_edited = false;
    }

    // ウィンドウ設定
    void set_window(WINDOW window)
    {
        // Turns on the given tab's toggle and turns off the other two. NUM matches no case.
        switch (window)
        {
            case WINDOW.HELPER:
                if (eHelperToggle != null)
                {
                    eHelperToggle.isOn = true;
                }
                if (eFriendToggle != null)
                {
                    eFriendToggle.isOn = false;
                }
                if (eGuildToggle != null)
                {
                    eGuildToggle.isOn = false;
                }
                break;
            case WINDOW.FRIEND:
                if (eFriendToggle != null)
                {
                    eFriendToggle.isOn = true;
                }
                if (eHelperToggle != null)
                {
                    eHelperToggle.isOn = false;
                }
                if (eGuildToggle != null)
                {
                    eGuildToggle.isOn = false;
                }
                break;
            case WINDOW.GUILD:
                if (eGuildToggle != null)
                {
                    eGuildToggle.isOn = true;
                }
                if (eHelperToggle != null)
                {
                    eHelperToggle.isOn = false;
                }
                if (eFriendToggle != null)
                {
                    eFriendToggle.isOn = false;
                }
                break;
        }
    }

    // アイドル
    void proc_idle()
    {
        switch (m_internal_state)
        {
            // INIT returns early every frame until the player team is set up, keeping the loading
            // circle on. Then, if a fetch cleared m_inited, it builds the tab through init: with
            // m_req_window when a switch is pending, and with NUM to keep the current tab
            // otherwise. Finally it shows the canvas, which has been hidden since OnEnable.
            case INTERNAL_STATE.INIT:
                // Sorting opens here, so ClickSort works once IDLE has run its INIT phase.
                mExclusion = false;
                GameStateManager.GetInstance().SetLoadingCircle(true);
                if (!TeamManager.mInstance.mPlayerTeam.TeamSetUp)
                {
                    return;
                }
                // Unreferenced assets are unloaded before the rebuild creates new panels.
                Resources.UnloadUnusedAssets();
                if (!m_inited)
                {
                    WINDOW window;
                    if (m_req_window != m_window)
                    {
                        window = m_req_window;
                    }
                    else
                    {
                        window = WINDOW.NUM;
                    }
                    init(window);
                    // Set after init, so a later idle entry skips the rebuild until a fetch or a
                    // failed save clears the flag again.
                    m_inited = true;
                }
                if (eCanvas != null)
                {
                    eCanvas.gameObject.SetActive(true);
                }
                m_internal_state = INTERNAL_STATE.MAIN;
                break;

            // Every idle frame turns the loading circle off, refreshes the auto labels and rental
            // markers, and lets the back button act as ClickClose.
            case INTERNAL_STATE.MAIN:
                GameStateManager.GetInstance().SetLoadingCircle(false);
                idle_update();
                var back_callback = new BackButtonManager.Callback( ClickClose );
                BackButtonManager.Instance.BackButtonProc( this.gameObject, back_callback );
                break;

            case INTERNAL_STATE.TERM:
                // Leaving IDLE also reopens ClickSort.
                mExclusion = false;
                break;
        }
    }

    // ヘルパー編成
    void proc_get_helper_footballer()
    {
        // No request is sent for the helper tab. The state only clears m_inited and returns to
        // IDLE, whose INIT phase rebuilds the tab from local data.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                m_inited = false;
                m_next_state = STATE.IDLE;
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    // ヘルパー編成の保存
    void proc_save_helper_footballer()
    {
        // INIT sends the owned id of the footballer in slot 0 (see getNumberInTheClub). MAIN
        // closes the screen once the reply is in, whatever its status code.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                mMessanger.SaveUserCupHelperFootballer( getNumberInTheClub(m_rental_list[0]) );
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                Close();
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    /**
    * 所持選手の固有IDを取得する
    */
    int getNumberInTheClub( int footballer_id )
    {
        // Linear search of the owned footballers for the first one with this footballer_id.
        // Returns its owned id cast to int, or 0 when none matches; an empty slot 0 therefore
        // sends 0.
        foreach( OwnedFootballerData ofd in GameStateManager.mOwnedFootballerData.mValue.Values )
        {
            if(ofd.footballer_id == footballer_id )
            {
                return (int)ofd.id;
            }
        }
        return 0;
    }

    // フレンド・リスト取得
    void proc_get_friend_setting()
    {
        // On failure the pending tab is dropped and the toggles return to the current tab without
        // a rebuild. On success m_inited is cleared, so IDLE builds the friend tab from the
        // received data. Either way the state returns to IDLE.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                mMessanger.GetUserCupHelperSetting();
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                if (mMessanger.mStatusCode != Network.StatusCode.SUCCESS)
                {
                    m_req_window = m_window;
                    set_window(m_req_window);
                }
                else
                {
                    m_inited = false;
                }
                m_next_state = STATE.IDLE;
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    // フレンド・リストの保存
    void proc_save_friend_setting()
    {
        // INIT sends the mode and the first five slots, so m_rental_list needs at least five
        // entries. If the save fails, MAIN clears m_inited so IDLE rebuilds with init true, which
        // reloads the slots from the Messanger's friend fields and drops the local edits. A
        // successful save closes the screen.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                mMessanger.SaveUserCupHelperSetting(m_manual_mode, m_rental_list[0], m_rental_list[1], m_rental_list[2], m_rental_list[3], m_rental_list[4]);
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                if (mMessanger.mStatusCode != Network.StatusCode.SUCCESS)
                {
                    m_inited = false;
                    m_next_state = STATE.IDLE;
                }
                else
                {
                    Close();
                }
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    // ギルド・リスト取得
    void proc_get_guild_setting()
    {
        // Same flow as the friend fetch, using the guild request and rebuilding the guild tab on
        // success.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                m_inited = false;
                m_dialog_result = -1;
                mMessanger.GetUserGuildCupHelperSetting();
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                if (mMessanger.mStatusCode != Network.StatusCode.SUCCESS)
                {
                    m_req_window = m_window;
                    set_window(m_req_window);
                }
                else
                {
                    m_inited = false;
                }
                m_next_state = STATE.IDLE;
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    // ギルド・リストの保存
    void proc_save_guild_setting()
    {
        // Same flow as the friend save, using the guild request: close on success, rebuild from
        // the Messanger's guild fields on failure.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                mMessanger.SaveUserGuildCupHelperSetting(m_manual_mode, m_rental_list[0], m_rental_list[1], m_rental_list[2], m_rental_list[3], m_rental_list[4]);
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                if (mMessanger.mStatusCode != Network.StatusCode.SUCCESS)
                {
                    m_inited = false;
                    m_next_state = STATE.IDLE;
                }
                else
                {
                    Close();
                }
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }
	
	// 保存確認
	void proc_save_confirm()
	{
		// INIT resets m_dialog_result to -1 and opens the dialog. MAIN waits while the value is
		// still -1. Yes picks the save state for the current tab; No or Close returns to IDLE with
		// the edits kept.
		switch(m_internal_state)
		{
			case	INTERNAL_STATE.INIT:
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_HELPER_D_GUILDHELPER2").Fmt(), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			
			case	INTERNAL_STATE.MAIN:
				if( m_dialog_result == (int)BaseDialog.Result.Yes )
				{
			        switch (m_window)
			        {
			            case WINDOW.HELPER:
							m_next_state = STATE.SAVE_HELPER_FOOTBALLER;
							break;
			            case WINDOW.FRIEND:
							m_next_state = STATE.SAVE_FRIEND_SETTING;
							break;
			            case WINDOW.GUILD:
							m_next_state = STATE.SAVE_GUILD_SETTING;
							break;
			        }
				}
				else if( m_dialog_result == (int)BaseDialog.Result.No || m_dialog_result == (int)BaseDialog.Result.Close )
				{
					m_next_state = STATE.IDLE;
				}
				break;
			
			case	INTERNAL_STATE.TERM:
				break;
		}
	}

    // ウインドウ切り替え確認
    void proc_switch_confirm()
    {
        // Yes drops the edits and runs the parked fetch. No or Close restores the toggles and
        // clears both the parked state and the pending tab, so tab clicks work again.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_HELPER_D_GUILDHELPER3").Fmt(), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                if (m_dialog_result == (int)BaseDialog.Result.Yes)
                {
                    m_edited = false;
                    m_next_state = m_request_state;
                }
                else if (m_dialog_result == (int)BaseDialog.Result.No || m_dialog_result == (int)BaseDialog.Result.Close )
                {
                    set_window(m_window);
                    m_next_state = STATE.IDLE;
                    m_request_state = STATE.IDLE;
                    m_req_window = m_window;
                }
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    // 閉じる確認
    void proc_close_confirm()
    {
        // Yes closes without saving; No or Close returns to IDLE with the edits kept.
        switch (m_internal_state)
        {
            case INTERNAL_STATE.INIT:
                m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_HELPER_D_GUILDHELPER4").Fmt(), BaseDialog.ButtonType.YesNoClose, CallBackDialogCommon, true);
                m_internal_state = INTERNAL_STATE.MAIN;
                break;
            case INTERNAL_STATE.MAIN:
                if (m_dialog_result == (int)BaseDialog.Result.Yes)
                {
                    Close();
                }
                else if (m_dialog_result == (int)BaseDialog.Result.No || m_dialog_result == (int)BaseDialog.Result.Close)
                {
                    m_next_state = STATE.IDLE;
                }
                break;
            case INTERNAL_STATE.TERM:
                break;
        }
    }

    // クリア
    void clear()
    {
        // Destroys every generated panel and sets the five lists to null. Each element's
        // gameObject is read directly, so the lists must not hold null entries when this runs.
        if (m_rentals != null)
        {
            for (int i = 0; i < m_rentals.Count; i++)
            {
                GameObject.Destroy(m_rentals[i].gameObject);
                m_rentals[i] = null;
            }
            m_rentals = null;
        }
        if (m_helpers != null)
        {
            for (int i = 0; i < m_helpers.Count; i++)
            {
                GameObject.Destroy(m_helpers[i].gameObject);
                m_helpers[i] = null;
            }
            m_helpers = null;
        }
        if (m_setting_layout != null)
        {
            for (int i = 0; i < m_setting_layout.Count; i++)
            {
                GameObject.Destroy(m_setting_layout[i].gameObject);
                m_setting_layout[i] = null;
            }
            m_setting_layout = null;
        }
        if (m_setting_list != null)
        {
            for (int i = 0; i < m_setting_list.Count; i++)
            {
                GameObject.Destroy(m_setting_list[i].gameObject);
                m_setting_list[i] = null;
            }
            m_setting_list = null;
        }
        if (m_rental_panel != null)
        {
            for (int i = 0; i < m_rental_panel.Count; i++)
            {
                GameObject.Destroy(m_rental_panel[i].gameObject);
                m_rental_panel[i] = null;
            }
            m_rental_panel = null;
        }
    }

    // ヘルパー編成初期化
    void init_helper(bool init = true)
    {
        // Taken before clear and before the visibility block, because get_sort_list also reloads
        // mSortSetting, which the filtering indicator reads.
        var sort_list = get_sort_list();

        // クリア
        clear();

		// init true also sets titles and shows the helper list instead of the rental list.
		// ClickAuto and ReinitializeHelper pass false and keep the current layout.
		if( init )
        {
	        if( eTitleText != null )
	        {
	            eTitleText.text = TextDataManager.Change("MSG_HELPER_T_DISPATCHPLAYER");
	        }

	        if( eWindowTitleHelperText != null )
	        {
	            eWindowTitleHelperText.text = TextDataManager.Change("MSG_HELPER_T_LISTNAME01");
	            eWindowTitleHelperText.gameObject.SetActive(true);
	        }
	        if( eWindowTitleRentalText != null )
	        {
	            eWindowTitleRentalText.gameObject.SetActive(false);
	        }  

	        if( eSelectList != null )
	        {
	            eSelectList.SetActive(true);
	        }
	        if( eInfoWindow != null )
	        {
	            eInfoWindow.SetActive(false);
	        }
	        if( eRentalList != null )
	        {
	            eRentalList.SetActive(false);
	        }
	        if( eHelperList != null )
	        {
	            eHelperList.SetActive(true);
	        }
	        if( eRentalListDisable != null )
	        {
	            eRentalListDisable.SetActive(false);
	        }

            // The indicator follows the setting just reloaded by get_sort_list.
            e_SortFilteringObj.SetActive( mSortSetting.IsFiltering() );
        }

        // リストの作成
        set_sort_list(sort_list);

        UserData user_data = GameStateManager.mUserData.mValue;
        // リストの作成
        m_rental_list = new int[1];
        // The helper tab has one slot. It is always reloaded from the user's current helper
        // footballer, even when init is false.
        m_rental_list[0] = user_data.helper_pc_footballer_id;

        // レイアウト
        m_setting_layout = new List<GridLayoutGroup>();

        // 選手リスト
        m_setting_list = new List<GameObject>();

        // 代表選手リスト
        m_rental_panel = new List<RentalPlayerSetting.PlayerPanel>();

        // Builds the slot panel in eHelperLayout: a layout clone holding a player panel clone.
        // Both are reset to unit scale and z 0 after reparenting.
        for(int ii = 0;ii < m_rental_list.Length;ii++)
        {
            GridLayoutGroup layout = GameObject.Instantiate<GridLayoutGroup>(ePlayerLayout);
            if(layout != null)
            {
                layout.transform.SetParent(eHelperLayout.transform);
                RectTransform layout_transfrom = layout.gameObject.GetComponent<RectTransform>();
                layout_transfrom.localScale = Vector3.one;
                layout_transfrom.localPosition = new Vector3(layout_transfrom.localPosition.x, layout_transfrom.localPosition.y, 0.0f);
                layout.gameObject.SetActive(true);
                m_setting_layout.Add(layout);

                GameObject setting = GameObject.Instantiate<GameObject>(eRentalPlayerPanel);
                if (setting != null)
                {
                    setting.transform.SetParent(m_setting_layout[ii].transform);
                    RectTransform setting_transfrom = setting.gameObject.GetComponent<RectTransform>();
                    setting_transfrom.localScale = Vector3.one;
                    setting_transfrom.localPosition = new Vector3(setting_transfrom.localPosition.x, setting_transfrom.localPosition.y, 0.0f);
                    setting.gameObject.SetActive(true);

                    RentalPlayerSetting.PlayerPanel panel = setting.GetComponent<RentalPlayerSetting.PlayerPanel>();
                    if (panel != null)
                    {
                        panel.SetRentalPlayer(this);
                        // m_Index is the player's position in the sorted list, or -1. When listed,
                        // the CupHelper comes from the helper panels. Otherwise, for example when
                        // a filter hides the player, one is built from owned data with the user's
                        // own club as other_user; it stays null if the footballer is not owned.
                        panel.m_Index = searchIndex(m_rental_list[ii]);
                        if (panel.m_Index != (-1))
                        {
                            panel.m_Helper = searchCupHelper(WINDOW.HELPER, user_data.helper_pc_footballer_id);
                        }
                        else
                        {
                            OwnedFootballerData owned = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Pc, m_rental_list[ii]);
                            panel.m_Helper = ( owned != null ) ? getCupHelper( owned ) : null;
                        }
                        panel.m_ReserveIndex = ii;
                        panel.UpdateParam();
                        // The face panel is drawn from the player that UpdateParam resolved into
                        // panel.mPlayer, so UpdateParam must run first.
                        setting.GetComponent<PlayerFacePanel>().SetPlayer( panel.mPlayer, PlayerPanelBase.Category.Reserve, true );

                        m_setting_list.Add(setting);
                        m_rental_panel.Add(panel);
                        panel = null;
                    }
                    setting = null;
                }
                layout = null;
            }
        }

        // Refreshes the images of the helper panels that set_sort_list built.
        if( m_helpers != null )
        {
            for (int i = 0; i < m_helpers.Count; i++)
            {
                if( m_helpers[i] != null )
                {
                    m_helpers[i].ImageRefresh();
                }
            }
        }
    }

    // フレンド・リスト初期化	
	void init_friend(bool init = true)
    {
		// The not-found message belongs to the helper tab's sorted list, so it is hidden here.
		e_TextSearchNotFind.e_Object.SetActive( false );

        // クリア
        clear();
        // init true reloads the mode and slots from the last friend fetch; the five assignments
        // need MAX_RENTAL_SELECT_FRIEND to be at least five. false keeps the local mode and slots,
        // which ClickAuto relies on.
        if (init)
        {
            m_manual_mode = mMessanger.mFriendManualMode;
            m_rental_list = new int[GameConstantDataManager.Get("MAX_RENTAL_SELECT_FRIEND").intValue];
            m_rental_list[0] = mMessanger.mFriendHelperUserId1;
            m_rental_list[1] = mMessanger.mFriendHelperUserId2;
            m_rental_list[2] = mMessanger.mFriendHelperUserId3;
            m_rental_list[3] = mMessanger.mFriendHelperUserId4;
            m_rental_list[4] = mMessanger.mFriendHelperUserId5;
            if (eTitleText != null)
            {
                eTitleText.text = TextDataManager.Change("MSG_HELPER_T_FRIENDPLAYER");
            }
            if (eWindowTitleHelperText != null)
            {
                eWindowTitleHelperText.gameObject.SetActive(false);
            }
            if (eWindowTitleRentalText != null)
            {
                eWindowTitleRentalText.text = TextDataManager.Change("MSG_HELPER_T_LISTNAME05");
                eWindowTitleRentalText.gameObject.SetActive(true);
            }
            if (eListNumText != null)
            {
                UserData user_data = GameStateManager.mUserData.mValue;
                // Shows 0 of friend_count until helpers exist. With fetched helpers, it shows
                // their count of the club level's friend_cnt_max.
                eListNumText.text = TextDataManager.Change("MSG_HELPER_T_UNIONMEMBERNUM").Fmt(0 , user_data.friend_count );

                if( mMessanger.mFriendHelpers != null )
                {
                    eListNumText.text = TextDataManager.Change("MSG_HELPER_T_UNIONMEMBERNUM").Fmt( mMessanger.mFriendHelpers.Count  , user_data.clubLevelData.friend_cnt_max );
                }
                eListNumText.color = Color.white;
            }
            if (eSelectList != null)
            {
                eSelectList.SetActive(true);
            }
            if (eInfoWindow != null)
            {
                // The info window and the disable overlay appear in auto mode (0). update_friend
                // keeps them in step on later frames.
                eInfoWindow.SetActive(mMessanger.mFriendManualMode == 0);
            }
            if (eInfoText != null)
            {
                eInfoText.text = TextDataManager.Change("MSG_HELPER_T_AUTOGUID02");
            }
            if (eRentalList != null)
            {
                eRentalList.SetActive(true);
            }
            if (eHelperList != null)
            {
                eHelperList.SetActive(false);
            }
            if (eAutoToggle != null)
            {
                eAutoToggle.isOn = mMessanger.mFriendManualMode == 0;
            }
            if (eRentalListDisable != null)
            {
                eRentalListDisable.SetActive(mMessanger.mFriendManualMode == 0);
            }
        }

        // リストの作成
        if (mMessanger.mFriendHelpers != null)
        {
            // One RentalPanel per fetched helper, in fetch order, so m_rentals[i] and the
            // Messanger list share indexes. The footballer's user_id is overwritten with the
            // lender's, so user_id comparisons elsewhere match m_rental_list.
            m_rentals = new List<RentalPlayerSetting.RentalPanel>();
            for( int ii = 0; ii < mMessanger.mFriendHelpers.Count; ii++ )
            {
                RentalPlayerSetting.RentalPanel setting = GameObject.Instantiate<RentalPlayerSetting.RentalPanel>(eRentalPanel);
                if (setting != null)
                {
                    setting.transform.SetParent(eSelectLayout.transform);
                    RectTransform transfrom = setting.gameObject.GetComponent<RectTransform>();
                    transfrom.localScale = Vector3.one;
                    transfrom.localPosition = new Vector3(transfrom.localPosition.x, transfrom.localPosition.y, 0.0f);
                    setting.gameObject.SetActive(true);

                    setting.Init( ii , mMessanger.mFriendHelpers[ii] );
                    if (setting.GetFootballer() != null)
                    {
                        setting.GetFootballer().user_id = mMessanger.mFriendHelpers[ii].other_user.user_id;
                    }

                    m_rentals.Add(setting);
                }
            }

            float listScrollsize = 0 ;
            RectTransform selectLayoutTransform = eSelectLayout.GetComponent<RectTransform>() ;
            RectTransform selectTransform = eSelectScrollRect.GetComponent<RectTransform>() ;

            bool selectScroll = true ;

            if(selectLayoutTransform != null)
            {
                // Rows are count rounded up by constraintCount. Height is rows cells, plus one
                // spacing fewer than rows, plus padding. Example: 7 entries, 2 columns, cell 100,
                // spacing 10, padding 20 + 20 gives 4 rows and 400 + 30 + 40 = 470. With 0 entries
                // this becomes padding minus one spacing.
                listScrollsize =
                    (int)eSelectLayout.cellSize.y * ((m_rentals.Count+(eSelectLayout.constraintCount-1))/eSelectLayout.constraintCount)
                    + (int)eSelectLayout.spacing.y * ((m_rentals.Count+(eSelectLayout.constraintCount-1))/eSelectLayout.constraintCount-1)
                    + (eSelectLayout.padding.top+eSelectLayout.padding.bottom)  ;

                // The height is clamped to at least the viewport, so short lists still fill it.
                listScrollsize = 
                    (selectTransform.sizeDelta.y < listScrollsize)? listScrollsize:selectTransform.sizeDelta.y  ;


                
                selectLayoutTransform.sizeDelta =  new Vector2( selectLayoutTransform.sizeDelta.x , listScrollsize ) ;
                // Scrolls only when the content is taller than the viewport. With a 400 viewport,
                // the 470 example scrolls.
                selectScroll = (selectTransform.sizeDelta.y < listScrollsize) || 
                    (false) ;

                if (eSelectScrollRect != null)
                {
                    eSelectScrollRect.enabled = selectScroll;
                }

                if( selectScroll )
                {
                    // Moves the content by half the overflow: -(470 - 400) / 2 = -35 in the
                    // example.
                    selectLayoutTransform.localPosition = new Vector3( selectLayoutTransform.localPosition.x, 
                                                                        -((listScrollsize-selectTransform.sizeDelta.y)/2) , 
                                                                        selectLayoutTransform.localPosition.z );
                }else
                {
                    selectLayoutTransform.localPosition = new Vector3( selectLayoutTransform.localPosition.x , 
                                                                       0 , 
                                                                       selectLayoutTransform.localPosition.z );
                }
            }

            if( eSelectScrollbar != null )
                eSelectScrollbar.gameObject.SetActive(selectScroll);

            // Disabling and re-enabling the grid makes it lay out the new children again.
            if(eSelectLayout.enabled)
            {
                eSelectLayout.enabled = false ;
                eSelectLayout.enabled = true ;
            }
        }

        // Slot panels exist only in manual mode. In auto mode m_rental_panel stays null and
        // update_rental leaves the markers alone.
        if (isManual())
        {
            // レイアウト
            m_setting_layout = new List<GridLayoutGroup>();

            // 選手リスト
            m_setting_list = new List<GameObject>();

            // 代表選手リスト
            m_rental_panel = new List<RentalPlayerSetting.PlayerPanel>();

            // One layout clone and one player panel per slot, placed in eRentalLayout rather than
            // the helper layout.
            for (int ii = 0; ii < m_rental_list.Length; ii++)
            {
                GridLayoutGroup layout = GameObject.Instantiate<GridLayoutGroup>(ePlayerLayout);
                if (layout != null)
                {
                    layout.transform.SetParent(eRentalLayout.transform);
                    RectTransform layout_transfrom = layout.gameObject.GetComponent<RectTransform>();
                    layout_transfrom.localScale = Vector3.one;
                    layout_transfrom.localPosition = new Vector3(layout_transfrom.localPosition.x, layout_transfrom.localPosition.y, 0.0f);
                    layout.gameObject.SetActive(true);
                    m_setting_layout.Add(layout);

                    GameObject setting = GameObject.Instantiate<GameObject>(eRentalPlayerPanel);
                    if (setting != null)
                    {
                        setting.transform.SetParent(m_setting_layout[ii].transform);
                        RectTransform setting_transfrom = setting.gameObject.GetComponent<RectTransform>();
                        setting_transfrom.localScale = Vector3.one;
                        setting_transfrom.localPosition = new Vector3(setting_transfrom.localPosition.x, setting_transfrom.localPosition.y, 0.0f);
                        setting.gameObject.SetActive(true);

                        RentalPlayerSetting.PlayerPanel panel = setting.GetComponent<RentalPlayerSetting.PlayerPanel>();
                        if (panel != null)
                        {
                            panel.SetRentalPlayer(this);
                            // Unlike the helper tab, a user not found among the fetched helpers
                            // gets no m_Helper assigned and no fallback.
                            panel.m_Index = searchIndex(m_rental_list[ii]);
                            if (panel.m_Index != (-1))
                            {
                                panel.m_Helper = searchCupHelper(WINDOW.FRIEND, m_rental_list[ii]);
                            }
                            panel.m_ReserveIndex = ii;
                            panel.UpdateParam();
                            setting.GetComponent<PlayerFacePanel>().SetPlayer( panel.mPlayer, PlayerPanelBase.Category.Reserve, true );

                            m_setting_list.Add(setting);
                            m_rental_panel.Add(panel);
                            panel = null;
                        }
                        setting = null;
                    }
                    layout = null;
                }
            }
        }

        if (m_rentals != null)
        {
            for (int i = 0; i < m_rentals.Count; i++)
            {
                if (m_rentals[i] != null)
                {
                    m_rentals[i].ImageRefresh();
                }
            }
        }
    }

    /// <summary>
    /// Writes "num of max" for the helper list. Max is the club level's footballer_cnt_max, or the
    /// total owned count while a filter is active, when the text turns yellow. Example: a filter
    /// matching 12 of 40 owned players shows 12 of 40 in yellow.
    /// </summary>
    void updatePlayerNum( int num )
    {
        int             playerMax = GameStateManager.mOwnedFootballerData.mValue.Count;
        UserData        userData  = GameStateManager.mUserData.mValue;
        ClubLevelData   clData    = ClubLevelDataManager.Get( userData.level );
        
        bool            isFiltering = mSortSetting.IsFiltering();
        if( !isFiltering )
        {
            playerMax = clData.footballer_cnt_max;
        }

        string str = TextDataManager.Change("MSG_HELPER_T_UNIONMEMBERNUM").Fmt( num , playerMax );
        eListNumText.text = str;
        eListNumText.color =    isFiltering ?
                                Color.yellow :
                                Color.white ;
    }

    // ギルド・リスト初期化
    void init_guild(bool init = true)
    {
		// Same flow as init_friend. In addition, it applies the guild's field and keeper uniforms
		// when the user had none at Start, and counts members against MAX_GUILD_USER.
		e_TextSearchNotFind.e_Object.SetActive( false );

        // クリア
        clear();
        if (init)
        {
            m_manual_mode = mMessanger.mGuildManualMode;
            // The guild tab is also sized by MAX_RENTAL_SELECT_FRIEND, and the five assignments
            // below need at least five slots.
            m_rental_list = new int[GameConstantDataManager.Get("MAX_RENTAL_SELECT_FRIEND").intValue];
            m_rental_list[0] = mMessanger.mGuildHelperUserId1;
            m_rental_list[1] = mMessanger.mGuildHelperUserId2;
            m_rental_list[2] = mMessanger.mGuildHelperUserId3;
            m_rental_list[3] = mMessanger.mGuildHelperUserId4;
            m_rental_list[4] = mMessanger.mGuildHelperUserId5;
            if (!m_already_set_union_uniform)
            {
                // Close removes these again, because the same m_already_set_union_uniform flag
                // guards both.
                GameStateManager.mPossessionItems.UpdateGuildUniform(mMessanger.mGuild.field_guild_uniform_items);
                GameStateManager.mPossessionItems.UpdateGuildUniform(mMessanger.mGuild.keeper_guild_uniform_items);
            }
            if (eTitleText != null)
            {
                eTitleText.text = TextDataManager.Change("MSG_HELPER_T_UNIONPLAYER");
            }
            if (eWindowTitleHelperText != null)
            {
                eWindowTitleHelperText.gameObject.SetActive(false);
            }
            if (eWindowTitleRentalText != null)
            {
                eWindowTitleRentalText.text = TextDataManager.Change("MSG_HELPER_T_LISTNAME04");
                eWindowTitleRentalText.gameObject.SetActive(true);
            }
            if (eListNumText != null)
            {
                eListNumText.text = TextDataManager.Change("MSG_HELPER_T_UNIONMEMBERNUM")
					.Fmt(0, GameConstantDataManager.Get("MAX_GUILD_USER").intValue );

                if( mMessanger.mGuildHelpers != null )
                {
                    // With fetched helpers, shows their count of MAX_GUILD_USER; before that, 0 of
                    // MAX_GUILD_USER.
                    eListNumText.text = TextDataManager.Change("MSG_HELPER_T_UNIONMEMBERNUM")
					.Fmt( mMessanger.mGuildHelpers.Count , GameConstantDataManager.Get("MAX_GUILD_USER").intValue );
                }
                eListNumText.color = Color.white;
            }
            if (eSelectList != null)
            {
                eSelectList.SetActive(true);
            }
            if (eInfoWindow != null)
            {
                eInfoWindow.SetActive(mMessanger.mGuildManualMode == 0);
            }
            if (eInfoText != null)
            {
                eInfoText.text = TextDataManager.Change("MSG_HELPER_T_AUTOGUID_02");
            }
            if (eRentalList != null)
            {
                eRentalList.SetActive(true);
            }
            if (eHelperList != null)
            {
                eHelperList.SetActive(false);
            }
            if (eAutoToggle != null)
            {
                eAutoToggle.isOn = mMessanger.mGuildManualMode == 0;
            }
            if (eRentalListDisable != null)
            {
                eRentalListDisable.SetActive(mMessanger.mGuildManualMode == 0);
            }
        }

        // リストの作成
        if (mMessanger.mGuildHelpers != null)
        {
            // One panel per fetched guild helper, in fetch order, with user_id overwritten by the
            // lender's, as on the friend tab.
            m_rentals = new List<RentalPlayerSetting.RentalPanel>();
            for (int ii = 0; ii < mMessanger.mGuildHelpers.Count; ii++)
            {
                RentalPlayerSetting.RentalPanel setting = GameObject.Instantiate<RentalPlayerSetting.RentalPanel>(eRentalPanel);
                if (setting != null)
                {
                    setting.transform.SetParent(eSelectLayout.transform);
                    RectTransform transfrom = setting.gameObject.GetComponent<RectTransform>();
                    transfrom.localScale = Vector3.one;
                    transfrom.localPosition = new Vector3(transfrom.localPosition.x, transfrom.localPosition.y, 0.0f);
                    setting.gameObject.SetActive(true);

                    setting.Init(ii, mMessanger.mGuildHelpers[ii]);
                    if (setting.GetFootballer() != null)
                    {
                        setting.GetFootballer().user_id = mMessanger.mGuildHelpers[ii].other_user.user_id;
                    }

                    m_rentals.Add(setting);
                    setting = null;
                }
            }

            float ListScrollsize = 0 ;
            RectTransform selectLayoutTransform = eSelectLayout.GetComponent<RectTransform>() ;
            RectTransform selectTransform = eSelectScrollRect.GetComponent<RectTransform>() ;

            bool selectScroll = true ;

            if(selectLayoutTransform != null)
            {
                // Same row and height arithmetic as the friend tab; for example 7 entries in 2
                // columns make 4 rows.
                ListScrollsize =
                    (int)eSelectLayout.cellSize.y * ((m_rentals.Count+(eSelectLayout.constraintCount-1))/eSelectLayout.constraintCount)
                    + (int)eSelectLayout.spacing.y * ((m_rentals.Count+(eSelectLayout.constraintCount-1))/eSelectLayout.constraintCount-1)
                    + (eSelectLayout.padding.top+eSelectLayout.padding.bottom)  ;
                ListScrollsize =
                    (selectTransform.sizeDelta.y < ListScrollsize)? ListScrollsize:selectTransform.sizeDelta.y  ;
                
                
                selectLayoutTransform.sizeDelta =  new Vector2( selectLayoutTransform.sizeDelta.x , ListScrollsize ) ;
                selectScroll = (selectTransform.sizeDelta.y < ListScrollsize) || 
                    (false) ;

                if (eSelectScrollRect != null)
                {
                    eSelectScrollRect.enabled = selectScroll;
                }

                if( selectScroll )
                {
                    selectLayoutTransform.localPosition = new Vector3( selectLayoutTransform.localPosition.x, 
                                                                        -((ListScrollsize-selectTransform.sizeDelta.y)/2) , 
                                                                        selectLayoutTransform.localPosition.z );
                }else
                {
                    selectLayoutTransform.localPosition = new Vector3( selectLayoutTransform.localPosition.x , 
                                                                       0 , 
                                                                       selectLayoutTransform.localPosition.z );
                }
            }

            if( eSelectScrollbar != null )
                eSelectScrollbar.gameObject.SetActive(selectScroll);

            if(eSelectLayout.enabled)
            {
                eSelectLayout.enabled = false ;
                eSelectLayout.enabled = true ;
            }
        }

        // Slot panels only in manual mode, as on the friend tab.
        if (isManual())
        {
            // レイアウト
            m_setting_layout = new List<GridLayoutGroup>();

            // 選手リスト
            m_setting_list = new List<GameObject>();

            // 代表選手リスト
            m_rental_panel = new List<RentalPlayerSetting.PlayerPanel>();

            for (int ii = 0; ii < m_rental_list.Length; ii++)
            {
                GridLayoutGroup layout = GameObject.Instantiate<GridLayoutGroup>(ePlayerLayout);
                if (layout != null)
                {
                    layout.transform.SetParent(eRentalLayout.transform);
                    RectTransform layout_transfrom = layout.gameObject.GetComponent<RectTransform>();
                    layout_transfrom.localScale = Vector3.one;
                    layout_transfrom.localPosition = new Vector3(layout_transfrom.localPosition.x, layout_transfrom.localPosition.y, 0.0f);
                    layout.gameObject.SetActive(true);
                    m_setting_layout.Add(layout);

                    GameObject setting = GameObject.Instantiate<GameObject>(eRentalPlayerPanel);
                    if (setting != null)
                    {
                        setting.transform.SetParent(m_setting_layout[ii].transform);
                        RectTransform setting_transfrom = setting.gameObject.GetComponent<RectTransform>();
                        setting_transfrom.localScale = Vector3.one;
                        setting_transfrom.localPosition = new Vector3(setting_transfrom.localPosition.x, setting_transfrom.localPosition.y, 0.0f);
                        setting.gameObject.SetActive(true);

                        RentalPlayerSetting.PlayerPanel panel = setting.GetComponent<RentalPlayerSetting.PlayerPanel>();
                        if (panel != null)
                        {
                            // Guild slot panels pass true as SetRentalPlayer's second argument;
                            // the friend tab leaves it at its default.
                            panel.SetRentalPlayer(this, true);
                            panel.m_Index = searchIndex(m_rental_list[ii]);
                            if (panel.m_Index != (-1))
                            {
                                panel.m_Helper = searchCupHelper(WINDOW.GUILD, m_rental_list[ii]);
                            }
                            panel.m_ReserveIndex = ii;
                            panel.UpdateParam();
                            setting.GetComponent<PlayerFacePanel>().SetPlayer(panel.mPlayer, PlayerPanelBase.Category.Reserve, true);

                            m_setting_list.Add(setting);
                            m_rental_panel.Add(panel);
                            panel = null;
                        }
                        setting = null;
                    }
                    layout = null;
                }
            }
        }

        if (m_rentals != null)
        {
            for (int i = 0; i < m_rentals.Count; i++)
            {
                if (m_rentals[i] != null)
                {
                    m_rentals[i].ImageRefresh();
                }
            }
        }
    }

    // アイドル更新
    void idle_update()
    {
        // Called every idle frame and after ClickAuto. The per-tab update refreshes the auto
        // labels, then update_rental renumbers the list entries.
        switch (m_window)
        {
            case WINDOW.HELPER:
                update_helper();
                break;
            case WINDOW.FRIEND:
                update_friend();
                break;
            case WINDOW.GUILD:
                update_guild();
                break;
        }
        update_rental();
    }

    // ヘルパー編成更新
    void update_helper()
    {
    }

    // フレンド・リスト更新
    void update_friend()
    {
        // Recomputed from m_manual_mode each idle frame, so ClickAuto's change shows on these
        // objects without rebuilding them.
        if (eAutoToggleText != null)
        {
            eAutoToggleText.text = isAuto()
                ? TextDataManager.Change("MSG_HELPER_B_PLAYERSPACE2")
					: TextDataManager.Change("MSG_COMMON_B_AUTO");
        }
        if (eInfoWindow != null)
        {
            eInfoWindow.SetActive(isAuto());
        }
        if (eRentalListDisable != null)
        {
            eRentalListDisable.SetActive(isAuto());
        }
    }

    // ギルド・リスト更新
    void update_guild()
    {
        // Same as update_friend; the guild tab shares the auto button, info window and overlay.
        if (eAutoToggleText != null)
        {
            eAutoToggleText.text = isAuto()
                ? TextDataManager.Change("MSG_HELPER_B_PLAYERSPACE2")
					: TextDataManager.Change("MSG_COMMON_B_AUTO");
        }
        if (eInfoWindow != null)
        {
            eInfoWindow.SetActive(isAuto());
        }
        if (eRentalListDisable != null)
        {
            eRentalListDisable.SetActive(isAuto());
        }
    }

    // レンタル更新
    void update_rental()
    {
        // Numbers every list entry by the slot that holds it: mRental becomes j + 1 for slot j, or
        // 0, and the disable overlay shows for entries in a slot. The helper tab matches by
        // footballer_id, the others by user_id. Example: user 22 in slot 2 gets mRental 3.
        switch (m_window)
        {
            case WINDOW.HELPER:
                if (m_helpers != null && m_rental_panel != null)
                {
                    for (int i = 0; i < m_helpers.Count; i++)
                    {
                        if (m_helpers[i].GetPlayerPanel() != null)
                        {
                            bool disable = false;
                            for (int j = 0; j < m_rental_panel.Count; j++)
                            {
                                // The reset sits inside the loop, so an entry matched by no slot
                                // ends at 0.
                                m_helpers[i].GetPlayerPanel().mRental = 0;
                                if (m_rental_panel[j].m_Helper != null
                                    && m_helpers[i] != null && m_helpers[i].GetFootballer() != null
                                    && m_helpers[i].GetFootballer().footballer_id == m_rental_panel[j].m_Helper.user_footballer.footballer_id)
                                {
                                    m_helpers[i].GetPlayerPanel().mRental = (j + 1);
                                    disable = true;
                                    break;
                                }
                            }

                            m_helpers[i].eDisable.gameObject.SetActive(disable);
                            m_helpers[i].GetPlayerPanel().UpdateRental(m_rentalIconText);
                        }
                    }
                }
                break;
            case WINDOW.FRIEND:
            case WINDOW.GUILD:
                if (m_rentals != null && m_rental_panel != null)
                {
                    for (int i = 0; i < m_rentals.Count; i++)
                    {
                        if (m_rentals[i].GetPlayerPanel() != null)
                        {
                            bool disable = false;
                            for (int j = 0; j < m_rental_panel.Count; j++)
                            {
                                m_rentals[i].GetPlayerPanel().mRental = 0;
                                if (m_rental_panel[j].m_Helper != null
                                    && m_rentals[i] != null && m_rentals[i].GetFootballer() != null
                                    && m_rentals[i].GetFootballer().user_id == m_rental_panel[j].m_Helper.user_footballer.user_id)
                                {
                                    m_rentals[i].GetPlayerPanel().mRental = (j + 1);
                                    disable = true;
                                    break;
                                }
                            }
                            m_rentals[i].eDisable.gameObject.SetActive(disable);
                            m_rentals[i].GetPlayerPanel().UpdateRental();
                        }
                    }
                }
                break;
        }
    }
    
    // 該当するインデックスを探す
    int searchIndex(int id)
    {
		// Returns the position of id in the helper tab's freshly sorted list (matched by PC
		// footballer id), or in the fetched friend or guild helpers (matched by user id). Returns
		// -1 when not found.
		int ret = -1;

        switch (m_window)
        {
            case WINDOW.HELPER:
            {
                // Sorts again on every call, so each helper slot lookup repeats the sort.
                var  sort_list = get_sort_list();
                for (int ii = 0; ii < sort_list.Count; ii++)
                {
                    Player p = sort_list[ii].GetComponent<Player>();
                    if (p.m_PcFootballerID == id)
                    {
						ret = ii;
                        break;
                    }
                }
            }
            break;
          case WINDOW.FRIEND:
                if (mMessanger.mFriendHelpers != null)
                {
                    for (int ii = 0; ii < mMessanger.mFriendHelpers.Count; ii++)
                    {
                        if (mMessanger.mFriendHelpers[ii].other_user.user_id == id)
                        {
							ret = ii;
                            break;
                        }
                    }
                }
                break;
            case WINDOW.GUILD:
                if (mMessanger.mGuildHelpers != null)
                {
                    for (int ii = 0; ii < mMessanger.mGuildHelpers.Count; ii++)
                    {
                        if (mMessanger.mGuildHelpers[ii].other_user.user_id == id)
                        {
							ret = ii;
                            break;
                        }
                    }
                }
                break;
        }

        return ret;
    }

    // ソートしたリスト状態を取得
    List<GameObject> get_sort_list()
    {
        // mSortSetting is overwritten from save data before sorting, so the saved setting always
        // decides the order. The not-found message shows when the result is empty.
        SaveDataManager.Data.m_PlayerSortSettingRental.Copy( out mSortSetting );
        var list = TeamManager.mInstance.Sort( mSortSetting, false );
        
        e_TextSearchNotFind.e_Object.SetActive( list.Count == 0 );
        
        return list;
    }

    // ソートしたリストを状態を設定
    void set_sort_list(List<GameObject> list)
    {
        // Cancels renders from the previous list and destroys its panels. The new panels' render
        // requests are tagged HelperSortList, so the next call can cancel them.
        RenderPlayer.mInstance.RemoveRequest(RenderPlayer.RequestTag.HelperSortList);

        // リストの作成
        if (m_helpers != null)
        {
            for (int i = 0; i < m_helpers.Count; i++)
            {
                GameObject.Destroy(m_helpers[i].gameObject);
            }
            m_helpers = null;
        }

        RenderPlayer.mInstance.BeginRequestTag(RenderPlayer.RequestTag.HelperSortList);

        m_helpers = new List<RentalPlayerSetting.HelperPanel>();
        // Skips players whose owned record is missing or has a different owned id, and players
        // marked IsHelper. Init receives the sorted-list position ii, so after a skip it no longer
        // equals the panel's place in m_helpers.
        for (int ii = 0; ii < list.Count; ii++)
        {
            Player p = list[ii].GetComponent<Player>();
            OwnedFootballerData ofd = GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Pc, p.m_PcFootballerID);
            if (ofd == null || p.m_OwnedFootballerID != ofd.id)
            {
                continue;
            }
            if (p.IsHelper)
            {
                continue;
            }

            RentalPlayerSetting.HelperPanel setting = GameObject.Instantiate<RentalPlayerSetting.HelperPanel>(eHelperPanel);
            if (setting != null)
            {
                setting.transform.SetParent(eSelectLayout.transform);
                RectTransform transfrom = setting.gameObject.GetComponent<RectTransform>();
                transfrom.localScale = Vector3.one;
                transfrom.localPosition = new Vector3(transfrom.localPosition.x, transfrom.localPosition.y, 0.0f);
                setting.gameObject.SetActive(true);

                setting.Init(ii , GameStateManager.SearchOwnedFootballerData(OwnedFootballerType.Pc, p.m_PcFootballerID) );

                m_helpers.Add(setting);
            }

            // Runs inside the loop after each built entry, so the last pass sets the layout. An
            // empty or fully skipped list leaves the layout as it was.
            float ListScrollsize = 0 ;
            RectTransform selectLayoutTransform = eSelectLayout.GetComponent<RectTransform>() ;
            RectTransform selectTransform = eSelectScrollRect.GetComponent<RectTransform>() ;

            bool selectScroll = true ;

            if(selectLayoutTransform != null)
            {
                ListScrollsize =
                    (int)eSelectLayout.cellSize.y * ((m_helpers.Count+(eSelectLayout.constraintCount-1))/eSelectLayout.constraintCount)
                    + (int)eSelectLayout.spacing.y * ((m_helpers.Count+(eSelectLayout.constraintCount-1))/eSelectLayout.constraintCount-1)
                    + (eSelectLayout.padding.top+eSelectLayout.padding.bottom)  ;
                ListScrollsize =
                    (selectTransform.sizeDelta.y < ListScrollsize)? ListScrollsize:selectTransform.sizeDelta.y  ;

                selectLayoutTransform.sizeDelta =  new Vector2( selectLayoutTransform.sizeDelta.x , ListScrollsize ) ;
                selectScroll = (selectTransform.sizeDelta.y < ListScrollsize) || 
                    (false) ;

                if (eSelectScrollRect != null)
                {
                    eSelectScrollRect.enabled = selectScroll;
                }

                if( selectScroll )
                {
                    selectLayoutTransform.localPosition = new Vector3( selectLayoutTransform.localPosition.x, 
                                                                        -((ListScrollsize-selectTransform.sizeDelta.y)/2) , 
                                                                        selectLayoutTransform.localPosition.z );
                }else
                {
                    selectLayoutTransform.localPosition = new Vector3( selectLayoutTransform.localPosition.x , 
                                                                       0 , 
                                                                       selectLayoutTransform.localPosition.z );
                }
            }

            if( eSelectScrollbar != null )
                eSelectScrollbar.gameObject.SetActive(selectScroll);
        }
        // Counts the whole sorted list, skipped players included.
        updatePlayerNum( list.Count );

        // Closes the tag opened above, before update_rental runs.
        RenderPlayer.mInstance.EndRequestTag();

        // Renumbers the new helper panels against the current slot panels.
        update_rental();
    }

    // 代表選手を探す
    CupHelper searchCupHelper(WINDOW window, int id)
    {
        // Finds the CupHelper of the panel matching id: footballer_id on the helper tab, user_id
        // on friend and guild. Returns null when no panel matches or its list is null.
        switch (window)
        {
            case WINDOW.HELPER:
                if (m_helpers != null)
                {
                    for (int i = 0; i < m_helpers.Count; i++)
                    {
                        if (m_helpers[i] != null && m_helpers[i].GetFootballer() != null
                            && id == m_helpers[i].GetFootballer().footballer_id)
                        {
                            return m_helpers[i].GetHelper();
                        }
                    }
                }
                break;
            case WINDOW.FRIEND:
            case WINDOW.GUILD:
                if (m_rentals != null)
                {
                    for (int i = 0; i < m_rentals.Count; i++)
                    {
                        if (m_rentals[i] != null && m_rentals[i].GetFootballer() != null
                            && id == m_rentals[i].GetFootballer().user_id)
                        {
                            return m_rentals[i].GetHelper();
                        }
                    }
                }
                break;
        }

        return null;
    }

    // 多言語化対応
    void localize()
    {
        // Sets the fixed labels once per enable. The auto button text also depends on
        // m_manual_mode, which the idle updates refresh later.
        if (eAutoToggleText != null)
        {
            eAutoToggleText.text = isAuto()
                ? TextDataManager.Change("MSG_HELPER_B_PLAYERSPACE2")
					: TextDataManager.Change("MSG_COMMON_B_AUTO");
        }
        if (eHelperToggleText != null)
        {
			eHelperToggleText.text = TextDataManager.Change("MSG_HELPER_B_DISPATCHPLAYER");
        }
        if (eFriendToggleText != null)
        {
			eFriendToggleText.text = TextDataManager.Change("MSG_HELPER_B_FRIENDPLAYER");
        }
        if (eGuildToggleText != null)
        {
			eGuildToggleText.text = TextDataManager.Change("MSG_HELPER_B_UNIONPLAYER");
        }
        if (eHelperListTitleText != null)
        {
			eHelperListTitleText.text = TextDataManager.Change("MSG_HELPER_T_LISTNAME02");
		}
        if (eRentalListTitleText != null)
        {
			eRentalListTitleText.text = TextDataManager.Change("MSG_HELPER_T_LISTNAME03");
		}
        if (eRentalListDisableText != null)
        {
            for (int i = 0; i < eRentalListDisableText.Length; i++)
            {
                var text = eRentalListDisableText[i];
                if (text != null)
                {
					text.text = TextDataManager.Change("MSG_GUILD_T_PLAYERSPACE6");
                }
            }
        }
    }

    // ダイアログのコールバック処理
	public static void CallBackDialogCommon(Dialog _dialog, int _result)
	{
		// Static, so the result goes to the shared m_dialog_result that the confirm states poll.
		// -1 means no answer yet.
		m_dialog_result = _result;
	}

	private static int m_dialog_result = -1;

    //
    // Static
    //
    public static void SceneLoad()
    {
        // Loads only when SceneChanger has no object registered for RENTAL_PLAYER, so repeated
        // calls do not load twice.
        if( SceneChanger.Instance.GetScene( SceneChanger.SceneName.RENTAL_PLAYER ) == null )
        {
            SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.RENTAL_PLAYER);
        }
    }
    public static bool IsLoaded()
    {
        return SceneChanger.Instance.IsLoaded( SceneChanger.SceneName.RENTAL_PLAYER );
    }
    public static RentalPlayer GetScene()
    {
        GameObject scene = SceneChanger.Instance.GetScene( SceneChanger.SceneName.RENTAL_PLAYER );
        if( scene != null )
            return scene.GetComponent<RentalPlayer>();
        return null;
    }
    public static void SceneSetActive( bool active )
    {
        // Latches true on the first show and stays true on hide. SetActive(false) can then tell
        // the scene was opened through here and should be destroyed.
        m_actived = m_actived || active;
        SceneChanger.Instance.SceneSetActive( SceneChanger.SceneName.RENTAL_PLAYER , active );
    }
    public static bool IsActive()
    {
        return SceneChanger.Instance.IsActive( SceneChanger.SceneName.RENTAL_PLAYER );
    }

	private bool isManual()
    {
		// Any nonzero value counts as manual, matching ClickAuto, which writes only 0 or 1.
		return m_manual_mode != 0 ;
	}

	private bool isAuto()
    {
		return m_manual_mode == 0 ;
	}

	//レンタルパネル取得
	public RentalPlayerSetting.PlayerPanel GetRentalPlayerPanel(int rental_id)
	{
		// Only valid slot indexes return a panel; anything else gives null.
		if(rental_id < 0 || rental_id >= m_rental_panel.Count)
		{
			return null;
		}

		return m_rental_panel[rental_id];
	}

    /**
    * 選手情報をヘルパーに変換
    */
    CupHelper getCupHelper( OwnedFootballerData footballer )
    {
        // Wraps one of the user's own footballers as a CupHelper, with the user's club as
        // other_user and no cup result. init_helper uses it for the slot when the player is
        // missing from the sorted list.
        return new CupHelper
        {
            other_user = getOtherUser() ,
            cup_result = null ,
            user_footballer = footballer ,
            footballer_type = OwnedFootballerType.Pc ,
            footballer_id = footballer.footballer_id
        };
    }

    /**
    * クラブデータよりサーバーと同等の情報に変換
    */
    OtherUser getOtherUser()
    {
        // Copies the user's club data field by field into new uniform objects, so the built helper
        // shares no uniform object with the user data.
        OtherUser other_user = new OtherUser();

        UserData ud = GameStateManager.mUserData.mValue;
        other_user.user_id = ud.user_id;
        other_user.division_id = ud.division_id;
        other_user.emblem_item_id = (int)ud.emblem_item_id;
        other_user.club_name = ud.club_name;
        other_user.short_club_name = ud.short_club_name;
        other_user.level = ud.level;
        other_user.nationality_id = (int)ud.nationality_id;
        other_user.hometown_id = ud.hometown_id;
        other_user.club_phrase_id = (int)ud.club_phrase_id;
        other_user.nickname_id = (int)ud.nickname_id;
        other_user.field_uniform_items = new FieldUniformItems();
        other_user.field_uniform_items.shirt_item_id = ud.field_uniform_items.shirt_item_id;
        other_user.field_uniform_items.pants_item_id = ud.field_uniform_items.pants_item_id;
        other_user.field_uniform_items.socks_item_id = ud.field_uniform_items.socks_item_id;
        other_user.field_uniform_items.shoes_item_id = ud.field_uniform_items.shoes_item_id;
        other_user.field_uniform_items.gloves_item_id = ud.field_uniform_items.gloves_item_id;
        other_user.keeper_uniform_items = new KeeperUniformItems();
        other_user.keeper_uniform_items.shirt_item_id = ud.keeper_uniform_items.shirt_item_id;
        other_user.keeper_uniform_items.pants_item_id = ud.keeper_uniform_items.pants_item_id;
        other_user.keeper_uniform_items.socks_item_id = ud.keeper_uniform_items.socks_item_id;
        other_user.keeper_uniform_items.shoes_item_id = ud.keeper_uniform_items.shoes_item_id;
        other_user.keeper_uniform_items.gloves_item_id = ud.keeper_uniform_items.gloves_item_id;
        other_user.friend_count = (int)ud.friend_count;
        other_user.friend_inviting_count = ud.friend_inviting_count;
        other_user.friend_invited_count = ud.friend_invited_count;
        other_user.tutorial_status = ud.tutorial_status;

        return other_user;
    }
}
