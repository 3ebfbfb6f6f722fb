/*
 * Runs a trade player-selection screen with three tabs (reserve, club house, present box), each
 * filled from a server request and shown together with the players the CanvasTrade already holds
 * as selected. A small state machine polled in Update drives it. Open, a tab switch, a page arrow
 * or a sort change sets GET. proc_get clears cached lists and sends the request for the current
 * category, then the response callback sets SETUP. proc_setup builds the list and pager and
 * settles in IDLE. While a request is pending, m_connect makes Update return early, and reference
 * data loaded in OnEnable is released by Exit only if this screen loaded it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network;


/// <summary>
/// トレード プレイヤー選択画面
/// </summary>
public class CanvasTradePlayerSelect : MonoBehaviour
{

    /// <summary>
    /// States of the Update loop: GET sends a request, SETUP builds the view, IDLE only settles
    /// network-access counts, and WAIT has no case in Update, so nothing runs there until a
    /// response callback changes the state.
    /// </summary>
    public enum STATE
    {
        IDLE,
        GET,
        WAIT,
        SETUP,
    }

    /// <summary>
    /// Tab categories; each has its own get_ request method and setup_ view method, selected by
    /// switch in proc_get and proc_setup.
    /// </summary>
    public enum CATEGORY
    {
        RESERVE,
        CLUB_HOUSE,
        PRESENT_BOX,
    }

    [SerializeField] public Text eTextTitle;
    [SerializeField] public Button eButtonClose;
    [SerializeField] public Text eTextInfo;
    [SerializeField] public Button eButtonSort;
    [SerializeField] public Toggle eToggleReserve;
    [SerializeField] public LockToggle eLockToggleReserve;
    [SerializeField] public LabelToggle eLabelToggleReserve;
    [SerializeField] public Toggle eToggleClubHouse;
    [SerializeField] public LockToggle eLockToggleClubHouse;
    [SerializeField] public LabelToggle eLabelToggleClubHouse;
    [SerializeField] public Toggle eTogglePresent;
    [SerializeField] public LockToggle eLockTogglePresent;
    [SerializeField] public LabelToggle eLabelTogglePresent;
    [SerializeField] public TradeListReserve eTradeListReserve;
    [SerializeField] public TradeListClubHouse eTradeListClubHouse;
    /// <summary>
    /// Pairs a "not found" message object with its text so Awake can set the wording once and the
    /// setup methods only toggle visibility.
    /// </summary>
    [System.Serializable] public class TextObject
    {
        public GameObject e_Object;
        public Text e_Text;
    }
    [SerializeField] public TextObject e_TextSearchNotFindReserve;
    [SerializeField] public TextObject e_TextSearchNotFindClubHouse;
    /// <summary>
    /// Shown whenever the sort setting reports active filtering; refreshed in Open, after a sort
    /// change and in setup_reserve.
    /// </summary>
    [SerializeField] public GameObject e_SortFilteringObj;    // ソートフィルタリング
    /// <summary>
    /// Source of the current selections; null when Awake calls Open without an argument, in which
    /// case the setup methods read no selection.
    /// </summary>
    private CanvasTrade m_canvasTrade = null;
    private STATE m_state;
    /// <summary>
    /// True from sending a request until its callback runs; Update skips state processing and
    /// back-button handling meanwhile.
    /// </summary>
    private bool m_connect;
    private CATEGORY m_category;
    /// <summary>
    /// Category before the last tab switch; every failed request restores m_category to it so the
    /// tab does not stay on a category whose data never arrived.
    /// </summary>
    private CATEGORY m_prevCategory;
    /// <summary>
    /// Defaults only; Awake replaces both page sizes with game constants, and each is used as the
    /// request limit and as the offset step per page.
    /// </summary>
    private int m_stockPageLimit = 100;
    private int m_boxPageLimit = 100;
    /// <summary>
    /// Set only when OnEnable started the load itself, so Exit resets only data this screen loaded
    /// and leaves data loaded elsewhere intact.
    /// </summary>
    private bool m_loadPresentReason = false;
    private bool m_loadMaxFootballers = false;
    private PlayerSort.SettingData m_sortSetting;
    /// <summary>
    /// Zero-based page index: sent as offset pageLimit * m_pageNo and displayed as m_pageNo + 1.
    /// </summary>
    private int m_pageNo;
    private int m_stockTotal;
    /// <summary>
    /// Filtered stock count from the server; club-house page counts are derived from this, not from
    /// m_stockTotal.
    /// </summary>
    private int m_stockFilterCount;
    private int m_stockMaxPage;
    private int m_boxTotal;
    private int m_boxMaxPage;
    private List<OwnedFootballerData> m_reserves;
    private List<OwnedFootballerData> m_clubHouses;
    private List<OwnedFootballerData> m_userBoxes;
    private List<UserBox> m_items;
    private List<OwnedFootballerData> m_selectedOwned;
    private List<UserBoxTradeFootballer> m_selectedBoxes;
    /// <summary>
    /// Keeps the game object registered with BackButtonManager at most once across enable cycles,
    /// and unregistered only if it was registered.
    /// </summary>
    private bool m_addList = false;


    /// <summary>
    /// Reads page sizes and prepares the hidden "not found" texts before Open, so the first fetch
    /// already uses the configured limits; the screen starts on the reserve tab with no
    /// CanvasTrade.
    /// </summary>
    private void Awake()
    {
        m_stockPageLimit = GameConstantDataManager.Get("FOOTBALLER_STOCK_LIST_NUMBER").intValue;
        m_boxPageLimit = GameConstantDataManager.Get("GET_USER_BOX_LIST_NUMBER").intValue;

        e_TextSearchNotFindReserve.e_Text.text = TextDataManager.Change("MSG_SORT_NOT_FOUND_02");
        e_TextSearchNotFindReserve.e_Object.SetActive(false);
        e_TextSearchNotFindClubHouse.e_Text.text = TextDataManager.Change("MSG_SORT_NOT_FOUND_02");
        e_TextSearchNotFindClubHouse.e_Object.SetActive(false);

        m_addList = false;

        Open();
    }


    /// <summary>
    /// Runs on every enable; a manager is loaded only when its count is zero, so data already
    /// present is neither reloaded nor later reset by Exit.
    /// </summary>
    private void OnEnable()
    {
        m_loadPresentReason = false;
        if (PresentReasonsDataManager.Count == 0)
        {
            PresentReasonsDataManager.Instance.Load();
            m_loadPresentReason = true;
        }

        m_loadMaxFootballers = false;
        if (MaxFootballerDataManager.Count == 0)
        {
            MaxFootballerDataManager.Instance.Load();
            m_loadMaxFootballers = true;
        }

        if (m_addList == false)
        {
            m_addList = true;
            BackButtonManager.Instance.AddList(gameObject);
        }
    }
    

    private void Update()
    {
        if (m_connect == true)
        {
            // An error dialog ends the wait so the state machine and back button work again; with
            // no dialog the frame returns immediately.
            if (DialogManager.mInstance.IsExistErrorDialog == true)
            {
                m_connect = false;
            }
            else
            {
                return;
            }
        }

        // WAIT is deliberately absent, so the screen stays idle until a response callback moves
        // the state on.
        switch (m_state)
        {
            case STATE.IDLE: proc_idle(); break;
            case STATE.GET: proc_get(); break;
            case STATE.SETUP: proc_setup(); break;
        }

        // Runs after state processing each frame; the back button closes the screen just like the
        // close button.
        BackButtonManager.Instance.BackButtonProc(gameObject, OnClickCloseButton);
    }


    private void OnApplicationQuit()
    {
        Destroy(this);
    }


    public void OnClickCloseButton()
    {
        Close();
    }


    /// <summary>
    /// ソートボタン
    /// </summary>
    public void OnClickSort()
    {
        StartCoroutine(ClickSort());
    }
    /// <summary>
    /// Shows the loading indicator and yields a frame so it can appear before the sort UI is built,
    /// then loads the saved trade sort setting into m_sortSetting for the sort manager to edit.
    /// </summary>
    public IEnumerator ClickSort()
    {
        GameStateManager.GetInstance().SetLoadingCircle(true, true);
        yield return null;

        SaveDataManager.Data.m_PlayerSortSettingTrade.Copy(out m_sortSetting);

        PlayerSort.SortManager sortManager = PlayerSort.SortManager.InstantiateSort();
        sortManager.Init
        (
            m_sortSetting,
            // コールバック
            (PlayerSort.SettingData _data) =>
            {
                // A non-null result is applied and saved; for either result the sort manager
                // object is destroyed afterwards.
                if (_data != null)
                {
                    // 変更した設定
                    m_sortSetting.CopyFrom(_data);
                    SaveDataManager.Data.m_PlayerSortSettingTrade.CopyFrom(m_sortSetting);
                    SaveDataManager.Save();

                    e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());

                    // Reserve rows are sorted locally from team data, so rebuilding is enough;
                    // club-house sort and filter values are part of the request, so that page is
                    // fetched again; the present box has no sort button and is left as is.
                    switch (m_category)
                    {
                        case CATEGORY.RESERVE:
                            m_state = STATE.SETUP;
                            break;
                        case CATEGORY.CLUB_HOUSE:
                            m_state = STATE.GET;
                            break;
                        case CATEGORY.PRESENT_BOX:
                            break;
                    }
                }

                Destroy(sortManager.gameObject);
            }
        );
        yield return null;
    }

    /// <summary>
    /// Ceiling division gives the page count, e.g. 250 filtered stocks with a limit of 100 give
    /// (250 + 99) / 100 = 3 pages; from index 0 the left arrow wraps to the last index, 2. Reserve
    /// keeps maxPage 1, so its index stays 0.
    /// </summary>
    public void OnClickArrowL()
    {
        int maxPage = 1;
        switch (m_category)
        {
            case CATEGORY.RESERVE:
                break;

            case CATEGORY.CLUB_HOUSE:
                maxPage = (m_stockFilterCount + (m_stockPageLimit - 1)) / m_stockPageLimit;
                break;

            case CATEGORY.PRESENT_BOX:
                maxPage = (m_boxTotal + (m_boxPageLimit - 1)) / m_boxPageLimit;
                break;
        }

        if (m_pageNo > 0)
        {
            m_pageNo--;
        }
        else
        {
            m_pageNo = maxPage - 1;
        }
        Sound.PlayDecideSE();
        m_state = STATE.GET;
    }


    /// <summary>
    /// Moves to the next page and wraps to index 0 after the last, e.g. with 3 pages index 2 goes
    /// to 0; like the left arrow, it refetches through GET.
    /// </summary>
    public void OnClickArrowR()
    {
        int maxPage = 1;
        switch (m_category)
        {
            case CATEGORY.RESERVE:
                break;

            case CATEGORY.CLUB_HOUSE:
                maxPage = (m_stockFilterCount + (m_stockPageLimit-1)) / m_stockPageLimit;
                break;

            case CATEGORY.PRESENT_BOX:
                maxPage = (m_boxTotal + (m_boxPageLimit - 1)) / m_boxPageLimit;
                break;
        }

        if (m_pageNo < maxPage - 1)
        {
            m_pageNo++;
        }
        else
        {
            m_pageNo = 0;
        }
        Sound.PlayDecideSE();
        m_state = STATE.GET;
    }


    /// <summary>
    /// Tapping the active tab does nothing; otherwise the old category is kept for rollback on
    /// failure, paging restarts at the first page and the new category is fetched.
    /// </summary>
    public void OnClickReserve()
    {
        CATEGORY category = CATEGORY.RESERVE;
        if (m_category != category)
        {
            Sound.PlayDecideSE();
            m_prevCategory = m_category;
            m_category = category;
            m_pageNo = 0;
            m_state = STATE.GET;
        }
    }


    /// <summary>
    /// Same rule as OnClickReserve for the club-house tab.
    /// </summary>
    public void OnClickClubHouse()
    {
        CATEGORY category = CATEGORY.CLUB_HOUSE;
        if (m_category != category)
        {
            Sound.PlayDecideSE();
            m_prevCategory = m_category;
            m_category = category;
            m_pageNo = 0;
            m_state = STATE.GET;
        }
    }


    /// <summary>
    /// Same rule as OnClickReserve for the present-box tab.
    /// </summary>
    public void OnClickPresentBox()
    {
        CATEGORY category = CATEGORY.PRESENT_BOX;
        if (m_category != category)
        {
            Sound.PlayDecideSE();
            m_prevCategory = m_category;
            m_category = category;
            m_pageNo = 0;
            m_state = STATE.GET;
        }
    }


    /// <summary>
    /// 開く
    /// </summary>
    public void Open(CanvasTrade canvas_trade = null)
    {
        Open(CATEGORY.RESERVE, canvas_trade);
    }
    /// <summary>
    /// Shows the screen and resets it for the given category: reloads the saved sort setting,
    /// unlocks all tabs, hides and clears both lists so stale rows do not show while fetching, and
    /// syncs the toggles, with the sort button hidden only for the present box. Setting GET makes
    /// the next Update fetch data.
    /// </summary>
    public void Open(CATEGORY category, CanvasTrade canvas_trade = null)
    {
        gameObject.SetActive(true);

        m_canvasTrade = canvas_trade;

        SaveDataManager.Data.m_PlayerSortSettingTrade.Copy(out m_sortSetting);
        e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());

        if (eLockToggleReserve != null) eLockToggleReserve.mLocked = false;
        if (eLockToggleClubHouse != null) eLockToggleClubHouse.mLocked = false;
        if (eLockTogglePresent != null) eLockTogglePresent.mLocked = false;

        if (eTradeListReserve != null)
        {
            eTradeListReserve.gameObject.SetActive(false);
            eTradeListReserve.Clear();
        }
        if (eTradeListClubHouse != null)
        {
            eTradeListClubHouse.gameObject.SetActive(false);
            eTradeListClubHouse.Clear();
        }

        if (eTextTitle != null)
        {
            eTextTitle.text = TextDataManager.Change("MSG_TRADE_T_TITLE_PLAYERSELECT");
        }

        if (eTextInfo != null)
        {
            eTextInfo.text = TextDataManager.Change("MSG_TRADE_T_PLAYERSELECTGUIDE");
        }

        m_category = category;
        switch (m_category)
        {
            case CATEGORY.RESERVE:
                if (eToggleClubHouse != null) eToggleClubHouse.isOn = false;
                if (eTogglePresent != null) eTogglePresent.isOn = false;
                if (eToggleReserve != null) eToggleReserve.isOn = true;
                if (eButtonSort != null) eButtonSort.gameObject.SetActive(true);
                break;

            case CATEGORY.CLUB_HOUSE:
                if (eToggleReserve != null) eToggleReserve.isOn = false;
                if (eTogglePresent != null) eTogglePresent.isOn = false;
                if (eToggleClubHouse != null) eToggleClubHouse.isOn = true;
                if (eButtonSort != null) eButtonSort.gameObject.SetActive(true);
                break;

            case CATEGORY.PRESENT_BOX:
                if (eToggleReserve != null) eToggleReserve.isOn = false;
                if (eToggleClubHouse != null) eToggleClubHouse.isOn = false;
                if (eTogglePresent != null) eTogglePresent.isOn = true;
                if (eButtonSort != null) eButtonSort.gameObject.SetActive(false);
                break;
        }

        m_state = STATE.GET;
    }


    /// <summary>
    /// 閉じる
    /// </summary>
    public void Close()
    {
        // Deactivates first and then releases data and the back-button registration through Exit.
        gameObject.SetActive(false);
        Exit();
    }


    /// <summary>
    /// 終了
    /// </summary>
    public void Exit()
    {
        // Data is reset only if this screen loaded it and the manager instance still exists;
        // otherwise the flag stays set.
        if (m_loadPresentReason == true)
        {
            if (PresentReasonsDataManager.IsExistInstance == true)
            {
                PresentReasonsDataManager.Instance.Reset();
                m_loadPresentReason = false;
            }
        }

        if (m_loadMaxFootballers == true)
        {
            if (MaxFootballerDataManager.IsExistInstance == true)
            {
                MaxFootballerDataManager.Instance.Reset();
                m_loadMaxFootballers = false;
            }
        }

        clear();

        if (m_addList == true)
        {
            m_addList = false;
            BackButtonManager.Instance.DeleteList(gameObject);
        }
    }


    /// <summary>
    /// クリア
    /// </summary>
    private void clear()
    {
        // Drops all cached lists and asks Unity to unload assets no longer referenced; proc_get
        // calls this before every fetch, so no list from an earlier request survives into the next
        // setup.
        m_reserves = null;
        m_clubHouses = null;
        m_userBoxes = null;
        m_items = null;
        m_selectedOwned = null;
        m_selectedBoxes = null;
        Resources.UnloadUnusedAssets();
    }
    

    private void proc_idle()
    {
        // Calls SubNetworkAccess while IsNetworkAccess reports pending access, pairing with the
        // AddNetworkAccess each successful response makes.
        if (DialogManager.GetInstance().IsNetworkAccess == true)
        {
            DialogManager.GetInstance().SubNetworkAccess();
        }
    }


    /// <summary>
    /// Tab labels are refreshed before and after sending. The state becomes WAIT before the request
    /// is sent, so a SETUP set by the callback is never overwritten afterwards.
    /// </summary>
    private void proc_get()
    {
        clear();

        //選択中とクリアを呼んでおく
        setup_common();

        m_state = STATE.WAIT;

        switch (m_category)
        {
            case CATEGORY.RESERVE: get_reserve(); break;
            case CATEGORY.CLUB_HOUSE: get_club_house(); break;
            case CATEGORY.PRESENT_BOX: get_present_box(); break;
        }

        setup_common();
    }


    /// <summary>
    /// For the reserve tab, returning while the player team is not yet set up leaves the state at
    /// SETUP, so the step retries every frame until LoadPlayerTeam, started by get_reserve, has
    /// finished.
    /// </summary>
    private void proc_setup()
    {
        setup_common();

        switch (m_category)
        {
            case CATEGORY.RESERVE:
                // TeamManager
                if (TeamManager.mInstance.mPlayerTeam.TeamSetUp == false) return;
                setup_reserve();
                break;

            case CATEGORY.CLUB_HOUSE:
                setup_club_house();
                break;

            case CATEGORY.PRESENT_BOX:
                setup_present_box();
                break;
        }

        setup_common();

        m_state = STATE.IDLE;
    }


    /// <summary>
    /// On success this refreshes owned footballers and team data, reloads the edit team with the
    /// entry cup and schedule values, rebuilds reserve resources and starts loading the player team
    /// before moving to SETUP. On failure it restores the previous category and attaches
    /// CallBackErrorDialog; the callback returns true only on success.
    /// </summary>
    private void get_reserve()
    {
        m_connect = true;
        new MessageGetUserTeam(message =>
        {
            //通信終了
            m_connect = false;

            MessageGetUserTeam msg = message as MessageGetUserTeam;
            if ((msg != null) && (message.IsSuccessful == true))
            {
                GameStateManager.mOwnedFootballerData.UpdateData(msg.mUserFootballers);
                GameStateManager.UpdateTeamData(msg.mUserTeams);

                EditTeamData edit = TeamManager.mInstance.mEditTeam;
                edit.Reload();
                edit.mEntryCupType = msg.mCupType;
                edit.mEntryScheduleValue = msg.mTargetScheduleValue;

                // 再度リソース生成
                TeamManager.mInstance.AddPlayerReserves(msg.mUserFootballers.Values.ToList());
                StartCoroutine(TeamManager.mInstance.LoadPlayerTeam());

                DialogManager.GetInstance().AddNetworkAccess();
                m_state = STATE.SETUP;

                return true;
            }
            else
            {
                m_category = m_prevCategory;
            }

            if (message != null)
            {
                // Only the reserve request installs this error handler; the other requests return
                // false without one.
                message.mErrorDialogCallback = new MessageBase.CallbackErrorDialog(CallBackErrorDialog);
            }
            return false;
        }, null, null).Send();
    }


    /// <summary>
    /// Sends the page limit, one 0/1 flag per position filter (taken in the index order 0–4, 11,
    /// 12, 5–10, 13–17, then keeper), the filter and sort values, and the offset, e.g. page index 2
    /// with limit 100 sends offset 200. A FILTER_RESULT_NOT_FOUND status counts as a result with no
    /// rows.
    /// </summary>
    private void get_club_house()
    {
        m_connect = true;
        new MessageGetUserFootballerStocks(
            message =>
            {
                //通信終了
                m_connect = false;

                MessageGetUserFootballerStocks msg = message as MessageGetUserFootballerStocks;
                if ((msg != null) && (message.IsSuccessful == true))
                {
                    m_stockTotal = msg.mTotalCount;
                    m_stockFilterCount = msg.m_FilterCount;
                    // Ceiling division, e.g. 101 filtered stocks with a limit of 100 give 2 pages;
                    // 0 filtered stocks give 0 pages, which hides the pager in setup_club_house.
                    m_stockMaxPage = (m_stockFilterCount + (m_stockPageLimit - 1)) / m_stockPageLimit;
                    
                    m_clubHouses = new List<OwnedFootballerData>(msg.mUserFootballerStocks);
                    StockyardDataManager.mInstance.AddList(m_clubHouses);

                    DialogManager.GetInstance().AddNetworkAccess();
                    m_state = STATE.SETUP;

                    return true;
                }
                else
                if ((msg!=null) && (msg.mStatusCode == StatusCode.FILTER_RESULT_NOT_FOUND))
                {
                    //検索結果が0だった
                    m_clubHouses = null;
                    m_state = STATE.SETUP;
                    return true;
                }
                else
                {
                    m_category = m_prevCategory;
                }

                return false;
            },
            m_stockPageLimit,
            m_sortSetting.mPosition[0] ? 1 : 0,
            m_sortSetting.mPosition[1] ? 1 : 0,
            m_sortSetting.mPosition[2] ? 1 : 0,
            m_sortSetting.mPosition[3] ? 1 : 0,
            m_sortSetting.mPosition[4] ? 1 : 0,
            m_sortSetting.mPosition[11] ? 1 : 0,
            m_sortSetting.mPosition[12] ? 1 : 0,
            m_sortSetting.mPosition[5] ? 1 : 0,
            m_sortSetting.mPosition[6] ? 1 : 0,
            m_sortSetting.mPosition[7] ? 1 : 0,
            m_sortSetting.mPosition[8] ? 1 : 0,
            m_sortSetting.mPosition[9] ? 1 : 0,
            m_sortSetting.mPosition[10] ? 1 : 0,
            m_sortSetting.mPosition[13] ? 1 : 0,
            m_sortSetting.mPosition[14] ? 1 : 0,
            m_sortSetting.mPosition[15] ? 1 : 0,
            m_sortSetting.mPosition[16] ? 1 : 0,
            m_sortSetting.mPosition[17] ? 1 : 0,
            m_sortSetting.mKeeper ? 1 : 0,
            m_sortSetting.GetFilterTypeForMessage(),
            m_sortSetting.GetFilterValueForMessage(),
            m_sortSetting.GetSortRoleForMessage(),
            m_sortSetting.GetSortTypeForMessage(),
            m_stockPageLimit * m_pageNo
        ).Send();
    }


    /// <summary>
    /// Converts each box item to display data: the PC-footballer target type uses target_value as
    /// the footballer id, the max-footballer type maps it through MaxFootballerData to its
    /// pc_footballer_id, and other types are skipped, so m_userBoxes can hold fewer entries than
    /// m_items. The offset is m_boxPageLimit * m_pageNo.
    /// </summary>
    private void get_present_box()
    {
        m_connect = true;
        new MessageGetUserBoxItems(message =>
        {
            //通信終了
            m_connect = false;

            MessageGetUserBoxItems msg = message as MessageGetUserBoxItems;
            if ((msg != null) && (message.IsSuccessful == true))
            {
                int type_pc = GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue;
                int type_maxpc = GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue;
                m_boxTotal = msg.mFootballerCount;
                m_boxMaxPage = (m_boxTotal + (m_boxPageLimit - 1)) / m_boxPageLimit;
                m_items = msg.mItems;
                m_userBoxes = new List<OwnedFootballerData>();

                foreach(UserBox _item in m_items)
                {
                    OwnedFootballerData data = null;

                    if (_item.target_type == type_pc)
                    {
                        data = new OwnedFootballerData(0, GameStateManager.mUserData.mValue.user_id, OwnedFootballerType.Pc, _item.target_value);
                    }
                    else
                    if (_item.target_type == type_maxpc)
                    {
                        // Relies on MaxFootballerDataManager having data, which OnEnable loads
                        // when it is empty.
                        MaxFootballerData mdata = MaxFootballerDataManager.Get(_item.target_value);
                        data = new OwnedFootballerData(0, GameStateManager.mUserData.mValue.user_id, OwnedFootballerType.Pc, mdata.pc_footballer_id);
                    }

                    if (data != null)
                    {
                        data.SetupUserBox(_item);
                        
                        //--- トレードの場合、Commondataから正とする ---------------
                        if (data.skill_id1 == 0) { data.skill_id1 = data.commonData.skill_id1; }
                        if (data.skill_id2 == 0) { data.skill_id2 = data.commonData.skill_id2; }
                        if (data.skill_id3 == 0) { data.skill_id3 = data.commonData.skill_id3; }
                        if (data.setplay_skill_id == 0) { data.setplay_skill_id = data.commonData.setplay_skill_id; }
                        if (data.passive_skill_id == 0) { data.passive_skill_id = data.commonData.passive_skill_id; }
                        //---------------------------------------------------------

                        m_userBoxes.Add(data);
                    }
                }


                DialogManager.GetInstance().AddNetworkAccess();
                m_state = STATE.SETUP;

                return true;
            }
            else
            {
                m_category = m_prevCategory;
            }

            return false;
        }, null, 3, m_boxPageLimit * m_pageNo).Send();
    }


    /// <summary>
    /// Reads the selected owned players from the trade screen, sorts reserve GameObjects with the
    /// saved trade setting, and maps each one through its Player component to owned footballer
    /// data. An empty sorted list shows the not-found text.
    /// </summary>
    private void setup_reserve()
    {
        if (m_canvasTrade != null)
        {
            m_selectedOwned = m_canvasTrade.GetSendUserPlayerList();
        }

        // 並び替え
        m_sortSetting = SaveDataManager.Data.m_PlayerSortSettingTrade;
        List<GameObject> _items = TeamManager.mInstance.Sort(m_sortSetting, false);
        
        // データ
        e_TextSearchNotFindReserve.e_Object.SetActive(_items.Count==0);
        e_SortFilteringObj.SetActive(m_sortSetting.IsFiltering());
        m_reserves = new List<OwnedFootballerData>();
        foreach (GameObject item in _items)
        {
            Player player = item.GetComponent<Player>();
            m_reserves.Add(GameStateManager.mOwnedFootballerData.mValue[player.m_OwnedFootballerID]);
        }

        // リスト
        if (eTradeListReserve != null)
        {
            eTradeListReserve.gameObject.SetActive(true);
            eTradeListReserve.SetReserve(m_canvasTrade, m_reserves, m_selectedOwned, m_sortSetting.IsFiltering());
        }
        if (eTradeListClubHouse != null)
        {
            eTradeListClubHouse.gameObject.SetActive(false);
            eTradeListClubHouse.Clear();
        }

        // タブ
        if (eToggleClubHouse != null) eToggleClubHouse.isOn = false;
        if (eTogglePresent != null) eTogglePresent.isOn = false;
        if (eToggleReserve != null) eToggleReserve.isOn = true;
        if (eButtonSort != null) eButtonSort.gameObject.SetActive(true);
    }


    /// <summary>
    /// Reads the selected owned players, hides the reserve list and fills the club-house list with
    /// the fetched page and total. The pager shows "current / max"; arrows appear only with more
    /// than one page, left hidden on the first page and right on the last, e.g. with 3 pages and
    /// index 2 the page reads 3, left shown, right hidden.
    /// </summary>
    private void setup_club_house()
    {
        if (m_canvasTrade != null)
        {
            m_selectedOwned = m_canvasTrade.GetSendUserPlayerList();
        }
        
        if (eTradeListReserve != null)
        {
            eTradeListReserve.gameObject.SetActive(false);
            eTradeListReserve.Clear();
        }
        
        // リスト
        if (eTradeListClubHouse != null)
        {
            eTradeListClubHouse.gameObject.SetActive(true);
            //アイテムの更新
            eTradeListClubHouse.SetClubHouse(m_canvasTrade, m_clubHouses, m_selectedOwned, m_stockTotal, m_sortSetting.IsFiltering());
            //ページの更新
            if (eTradeListClubHouse.ePage != null)
            {
                if (m_stockMaxPage >= 1)
                {
                    int pageNo = m_pageNo+1;
                    eTradeListClubHouse.ePage.gameObject.SetActive(true);
                    if (eTradeListClubHouse.ePage.eTextCurrentPage != null)
                    {
                        eTradeListClubHouse.ePage.eTextCurrentPage.text
                            = string.Format(TextDataManager.Change("MSG_COMMON_T_PAGENUM01"), pageNo.ToString());
                    }
                    if (eTradeListClubHouse.ePage.eTextMaxPage != null)
                    {
                        eTradeListClubHouse.ePage.eTextMaxPage.text
                            = string.Format(TextDataManager.Change("MSG_COMMON_T_PAGENUM02"), m_stockMaxPage.ToString());
                    }
                    if (m_stockMaxPage > 1)
                    {
                        if (eTradeListClubHouse.ePage.eButtonArrowL != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowL.gameObject.SetActive(pageNo > 1);
                        }
                        if (eTradeListClubHouse.ePage.eButtonArrowR != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowR.gameObject.SetActive(pageNo < m_stockMaxPage);
                        }
                    }
                    else
                    {
                        if (eTradeListClubHouse.ePage.eButtonArrowL != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowL.gameObject.SetActive(false);
                        }
                        if (eTradeListClubHouse.ePage.eButtonArrowR != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowR.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    eTradeListClubHouse.ePage.gameObject.SetActive(false);
                }

                if (m_clubHouses == null)
                {
                    //取得中はページを消しておく
                    eTradeListClubHouse.ePage.gameObject.SetActive(false);
                }
            }
        }
        if ((e_TextSearchNotFindClubHouse != null) && (e_TextSearchNotFindClubHouse.e_Object != null))
        {
            // Shown both for a filter with no results (null list) and for an empty page.
            e_TextSearchNotFindClubHouse.e_Object.SetActive(m_clubHouses==null || m_clubHouses.Count==0);
        }            


        // タブ
        if (eToggleReserve != null) eToggleReserve.isOn = false;
        if (eTogglePresent != null) eTogglePresent.isOn = false;
        if (eToggleClubHouse != null) eToggleClubHouse.isOn = true;
        if (eButtonSort != null) eButtonSort.gameObject.SetActive(true);
    }


    /// <summary>
    /// Reuses the club-house list view for present-box items, passing the selected box players and
    /// raw items. Its pager shows bare numbers instead of the formatted page texts but hides arrows
    /// by the same rules as setup_club_house.
    /// </summary>
    private void setup_present_box()
    {
        if (m_canvasTrade != null)
        {
            m_selectedBoxes = m_canvasTrade.GetSendBoxPlayerList();
        }

        if (eTradeListReserve != null)
        {
            eTradeListReserve.gameObject.SetActive(false);
            eTradeListReserve.Clear();
        }
        if (eTradeListClubHouse != null)
        {
            eTradeListClubHouse.gameObject.SetActive(true);
            //アイテムの更新
            eTradeListClubHouse.SetPresentBox(
                                m_canvasTrade, 
                                m_userBoxes, 
                                m_selectedBoxes, 
                                m_boxTotal,
                                m_items
                             );
            //ページの更新
            if (eTradeListClubHouse.ePage != null)
            {
                if (m_boxMaxPage >= 1)
                {
                    int pageNo = m_pageNo + 1;
                    eTradeListClubHouse.ePage.gameObject.SetActive(true);
                    if (eTradeListClubHouse.ePage.eTextCurrentPage != null)
                    {
                        eTradeListClubHouse.ePage.eTextCurrentPage.text = pageNo.ToString();
                    }
                    if (eTradeListClubHouse.ePage.eTextMaxPage != null)
                    {
                        eTradeListClubHouse.ePage.eTextMaxPage.text = m_boxMaxPage.ToString();
                    }
                    if (m_boxMaxPage > 1)
                    {
                        if (eTradeListClubHouse.ePage.eButtonArrowL != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowL.gameObject.SetActive(pageNo > 1);
                        }
                        if (eTradeListClubHouse.ePage.eButtonArrowR != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowR.gameObject.SetActive(pageNo < m_boxMaxPage);
                        }
                    }
                    else
                    {
                        if (eTradeListClubHouse.ePage.eButtonArrowL != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowL.gameObject.SetActive(false);
                        }
                        if (eTradeListClubHouse.ePage.eButtonArrowR != null)
                        {
                            eTradeListClubHouse.ePage.eButtonArrowR.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    eTradeListClubHouse.ePage.gameObject.SetActive(false);
                }
            }
        } 
        // Skipped while m_userBoxes is null, so the not-found text keeps its previous visibility
        // until a successful response.
        if ((e_TextSearchNotFindClubHouse != null) && (e_TextSearchNotFindClubHouse.e_Object != null) && (m_userBoxes != null))
        {
            e_TextSearchNotFindClubHouse.e_Object.SetActive(m_userBoxes.Count == 0);
        }

        // タブ
        if (eToggleReserve != null) eToggleReserve.isOn = false;
        if (eToggleClubHouse != null) eToggleClubHouse.isOn = false;
        if (eTogglePresent != null) eTogglePresent.isOn = true;
        if (eButtonSort != null) eButtonSort.gameObject.SetActive(false);
    }


    /// <summary>
    /// Refreshes all three tab labels; proc_get and proc_setup call this before and after their
    /// category work.
    /// </summary>
    private void setup_common()
    {
        if (eLabelToggleReserve != null) eLabelToggleReserve.UpdateView();
        if (eLabelToggleClubHouse != null) eLabelToggleClubHouse.UpdateView();
        if (eLabelTogglePresent != null) eLabelTogglePresent.UpdateView();
    }

    /// <summary>
    /// Returns to the title for unknown-error, user-not-found and club-not-found codes and ignores
    /// other codes; it returns true in every case.
    /// </summary>
    public bool CallBackErrorDialog(MessageBase message, StatusCode code)
    {
        // エラーダイアログ
        if (message != null)
        {
            switch (code)
            {
                case StatusCode.UNKNOWN_ERROR:
                case StatusCode.USER_NOT_FOUND:
                case StatusCode.USER_CLUB_NOT_FOUND:
                    GameStateManager.GotoTitle(false, false);
                    break;

                default:
                    break;
            }
        }
        return true;
    }

}
