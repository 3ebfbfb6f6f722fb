/*
 * Shows the user's stocked footballers page by page, in either a sell (release) mode or a normal
 * mode. Init configures the UI for the mode, copies the saved sort settings and starts
 * GetInitList, which wires the PageManager to RequestPlayerList and fetches page 0. Each fetch
 * goes through GetPlayerList to the server; the reply replaces m_ownedList, with earlier entries
 * kept in m_oldOwnedList, and makePlayerList builds Player objects one by one into m_list and the
 * page manager. m_connectionEnd is false while a fetch or build runs, and the waiting coroutines
 * poll it. Setting m_nextScene to anything but Invalid requests leaving the screen and halts an
 * ongoing build.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Network;
using A;

public class Stockyard : MonoBehaviour
{
    public Text e_HeadLineText;
    public Text e_EmptyMsgText;
    public Text eTotalPlayer;
    public PageManager ePageManager;
    public HelpOpenButton e_HelpBtn;
    public Button eChangeFormationBtn;
    public ReservePanel e_ReservePanel;
    public GameObject eReleaseParts;
    public GameObject eNotSellToggleBtn;
    public GameObject eSendBtn;
    public SellListManager eSellManager;

    /// <summary>
    /// Page size, read once in Awake; GetPlayerList and GetPlayerOffset multiply it by a page
    /// index.
    /// </summary>
    private int m_countInPage;
    /// <summary>
    /// Player objects created by makePlayerList; clearList destroys their GameObjects.
    /// </summary>
    private List<Player> m_list = new List<Player>();
    private StockyardDefine.NextScene m_nextScene = StockyardDefine.NextScene.Invalid;
    private bool m_isModeSell;
    public LabelToggle eSellClubHouseToggle;
    public LabelToggle eSellPlayerListToggle;
    public LabelToggle eClubHouseToggle;
    public LabelToggle ePlayerListToggle;

    /// <summary>
    /// Footballer data of the page currently shown, replaced on every successful fetch through
    /// setOwnedList.
    /// </summary>
    private List<OwnedFootballerData> m_ownedList;
    /// <summary>
    /// Entries from earlier pages, kept without duplicate ids, so GetOwnedFootballerData can still
    /// find a footballer after the page changes.
    /// </summary>
    private List<OwnedFootballerData> m_oldOwnedList;
    /// <summary>
    /// Unfiltered stock total from the server, while m_playerCount holds the count that matches the
    /// current filter.
    /// </summary>
    private int m_totalCount;
    private int m_playerCount;
    private int m_maxCount;
    /// <summary>
    /// The running makePlayerList coroutine, so that a later rebuild can stop it before starting
    /// another.
    /// </summary>
    private Coroutine m_coroutine;
    private PlayerSort.SettingData m_sortSetting;
    /// <summary>
    /// Starts true so nothing waits before the first request; GetPlayerList sets it false.
    /// </summary>
    private bool m_connectionEnd = true;

    /// <summary>
    /// Returns the index of the first entry on the current page. With _send_reserve, the page is
    /// first capped at the last valid page: with 20 per page, a total of 45 and page 3, maxPlayer
    /// becomes 43, maxPage 43 / 20 = 2, and the result is 40 rather than 60.
    /// </summary>
    public int GetPlayerOffset(bool _send_reserve = false)
    {
        if (ePageManager != null)
        {
            int currentPage = ePageManager.CurrentPage;
            if (_send_reserve)
            {
                int maxPlayer = m_totalCount - 1;     //サーバーから送信されてくる予備には、自分の分を含めていないので1を引く
                maxPlayer--;    //検索＆並び替え可能な最後の予備IDは、最大数-1になるのでそこからもう一つ+1された数値で判定されてしまう。なので-1する
                if (maxPlayer < 0)
                {
                    maxPlayer = 0;
                }

                int maxPage = maxPlayer / m_countInPage;

                if (currentPage > maxPage)
                {
                    currentPage = maxPage;
                }
            }

            return m_countInPage * currentPage;
        }
        return 0;
    }

    public StockyardDefine.NextScene mNextScene
    {
        get { return m_nextScene; }
        set { m_nextScene = value; }
    }

    /// <summary>
    /// exit runs first so Player objects are destroyed while m_list still refers to them; the
    /// references are nulled afterwards.
    /// </summary>
    protected virtual void OnDestroy()
    {
        exit();
        e_HeadLineText = null;
        e_EmptyMsgText = null;
        eTotalPlayer = null;
        ePageManager = null;
        e_HelpBtn = null;
        eChangeFormationBtn = null;
        e_ReservePanel = null;
        eReleaseParts = null;
        eSellManager = null;
        eSellClubHouseToggle = null;
        eSellPlayerListToggle = null;
        eClubHouseToggle = null;
        ePlayerListToggle = null;
        m_list = null;
        m_sortSetting = null;
    }

    /// <summary>
    /// Runs before Init, so the page size is known before any request is built.
    /// </summary>
    private void Awake()
    {
        this.m_countInPage = GameConstantDataManager.Get("FOOTBALLER_STOCK_LIST_NUMBER").intValue;
        this.m_oldOwnedList = new List<OwnedFootballerData>();
    }

    /// <summary>
    /// Must run before any list request: it sets the mode, loads the mode's saved sort setting and
    /// resets state, then starts the first fetch.
    /// </summary>
    public void Init(bool _sell_mode)
    {
        Sound.Play(Sound.BGM.ID_004, true);
        this.m_isModeSell = _sell_mode;
        this.eReleaseParts.SetActive(m_isModeSell);
        this.eNotSellToggleBtn.SetActive(!m_isModeSell);
        this.eSendBtn.SetActive(!m_isModeSell);
        this.eChangeFormationBtn.gameObject.SetActive(!m_isModeSell);//控選手への並び替えボタンの表示
        // The reserve panel takes a dragged stock only once it has read the club's room for him.
        this.e_ReservePanel.Init();

        if (this.m_isModeSell)
        {
            SaveDataManager.Data.m_PlayerSortSettingSellList.Copy(out m_sortSetting);
            if (eSellClubHouseToggle != null)
            {
                Toggle _toggle = eSellClubHouseToggle.gameObject.GetComponent<Toggle>();
                _toggle.isOn = true;
                this.UpdateToggle();
            }
        }
        else
        {
            if (eClubHouseToggle != null)
            {
                Toggle _toggle = eClubHouseToggle.gameObject.GetComponent<Toggle>();
                _toggle.isOn = true;
                this.UpdateToggle();
            }
            SaveDataManager.Data.m_PlayerSortSettingPlayerList.Copy(out m_sortSetting);
        }

        if (e_HeadLineText != null)
        {
            string _text_id;
            if (m_isModeSell)
            {
                _text_id = "MSG_PLAYERRELEASE_T_HEADLINE_CLUBHOUSE";
            }
            else
            {
                _text_id = "MSG_TEAM_MENU_T_STOCKYARD";
            }
            string _text = TextDataManager.Change(_text_id);
            this.e_HeadLineText.text = _text;
        }

        // m_maxCount and m_sortSetting have to be set before setPlayerNumText, which reads both.
        this.m_maxCount = GameConstantDataManager.Get("MAX_FOOTBALLER_STOCK").intValue;
        this.setPlayerNumText(false);
        // Removes players left from an earlier visit before new ones are built.
        this.clearList();
        // Reset so that makePlayerList does not stop at its first entry.
        this.m_nextScene = StockyardDefine.NextScene.Invalid;
        StartCoroutine(this.GetInitList());
        BackButtonManager.Instance.AddList(gameObject, false);
        MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
    }

    public void exit()
    {
        if (this.m_ownedList != null)
        {
            m_ownedList.Clear();
        }
        m_ownedList = null;
        this.clearList();
    }

    private void clearList()
    {
        if (this.m_list != null)
        {
            int count = this.m_list.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                Player _player = this.m_list[i];
                if (_player != null)
                {
                    Destroy(_player.gameObject);
                    this.m_list[i] = null;
                }
            }
        }
        this.m_list.Clear();
    }

    /// <summary>
    /// The page manager is given RequestPlayerList as its callback for later page changes; page 0
    /// is fetched directly here, and the coroutine then waits until loading is done.
    /// </summary>
    private IEnumerator GetInitList()
    {
        ePageManager.Reset();
        //画面遷移でページがリセットされるように
        this.ePageManager.Init(this.m_isModeSell, 0, new PageManager.RequestCallback(RequestPlayerList), m_countInPage);
        this.ePageManager.UpdateSortFiltering(this.m_sortSetting.IsFiltering());

        this.GetPlayerList(0);
        while (!this.m_connectionEnd)
        {
            yield return false;
        }
        yield return true;
    }

    /// <summary>
    /// Searches the current page first, then the entries of earlier pages; returns null if the id
    /// is in neither.
    /// </summary>
    public OwnedFootballerData GetOwnedFootballerData(long _id)
    {
        foreach (var data in m_ownedList)
        {
            if (data.id == _id)
            {
                return data;
            }
        }

        var result_list = m_oldOwnedList.Where(n => n.id == _id).ToList();
        if (result_list.Count > 0)
        {
            return result_list[0];
        }
        return null;
    }

    public void Update()
    {
        // Back-button handling is skipped while any dialog is open.
        if (DialogManager.mInstance.IsExistDialogAll == false)
        {
            BackButtonManager.Instance.BackButtonProc(gameObject);
        }
    }

    /// <summary>
    /// Removes any TheGame object and the opposing team, then requests leaving: back to the
    /// previous screen in sell mode, to the end otherwise.
    /// </summary>
    public void BackToScene()
    {
        BackButtonManager.Instance.DeleteList(gameObject);
        TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
        if (game != null)
        {
            TeamManager.mInstance.DestroyOpposingTeam();    // 対戦チームを削除する(戻ってくるのにこっちのほうがやすいので)
            Destroy(game.gameObject);
        }
        if (this.m_isModeSell)
        {
            this.m_nextScene = StockyardDefine.NextScene.Prev;//StockYardBakckGround.csで所持数を数える時に、リリース画面に移行した選手をどうするか次第
            //もしSellList側でも16人超えてたらとかにする時は、リリース画面側でも16人以上+追加で16人以上の選手をとることになって、通信が重くなる
        }
        else
        {
            this.m_nextScene = StockyardDefine.NextScene.End;
            GameStateManager.lbg = false;
        }
    }

    /// <summary>
    /// Formats the count label. When filtering, the second value is the unfiltered total and the
    /// text is yellow; e.g. 12 matches out of 45 shows 12 and 45. Without a filter it shows the
    /// stock capacity in white.
    /// </summary>
    public void setPlayerNumText(bool _result_filter = false)
    {
        if (this.eTotalPlayer != null)
        {
            string _templete = TextDataManager.Change("MSG_COMMON_T_PLAYERNUMBER");
            int _max = this.m_sortSetting.IsFiltering() ? m_totalCount : m_maxCount;
            this.eTotalPlayer.text = string.Format(_templete, this.m_playerCount, _max.ToString());
            Color color_text = this.m_sortSetting.IsFiltering() ? Color.yellow : Color.white;
            this.eTotalPlayer.color = color_text;
        }

        if (e_EmptyMsgText != null)
        {
            // The empty-result message appears only when the caller reports a filtered result and
            // no footballer matched; the trailing true has no effect.
            bool active = _result_filter && (m_playerCount == 0) && (true);     //削除モード時は文言おかしいのでとりあえず切っておく

            e_EmptyMsgText.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Requests one page from the server, e.g. index 2 with 20 per page asks from offset 40. The
    /// arguments after the callback are the page size, one filter flag per outfield position, the
    /// keeper filter, the filter type and value, the sort role and type, and the offset.
    /// </summary>
    private void GetPlayerList(int _index)
    {
        // Cleared before sending so the waiting coroutines hold until the reply is handled.
        this.m_connectionEnd = false;
        int _offset = this.m_countInPage * _index;

        new MessageGetUserFootballerStocks((message) =>
        {
            var msg = message as Network.MessageGetUserFootballerStocks;
            if (msg != null && message.Success)
            {
                this.m_totalCount = msg.mTotalCount;
                this.m_playerCount = msg.m_FilterCount;
                this.setOwnedList(new List<OwnedFootballerData>(msg.mUserFootballerStocks));
                // Registers the new page's data with StockyardDataManager as soon as it arrives.
                StockyardDataManager.mInstance.AddList(m_ownedList);

                if (this.m_playerCount == 0)
                {
                    // With no matching footballer the empty message is shown and an empty build is
                    // run, which still sets m_connectionEnd when it ends.
                    this.setPlayerNumText(true);
                    this.m_ownedList.Clear();
                    this.m_coroutine = StartCoroutine(this.makePlayerList(m_ownedList));
                    this.ePageManager.ChangeTotal(0);
                }
                else
                {
                    this.setPlayerNumText(false);
                }
                this.ePageManager.ChangeTotal(msg.m_FilterCount);
                this.m_coroutine = StartCoroutine(this.makePlayerList(m_ownedList));
                return true;
            }
            // On a failed or unexpected reply the flag is set here, so waiting loops can finish
            // without a list.
            this.m_connectionEnd = true;
            return false;
        },
        this.m_countInPage,
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.CenterBack),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideBack),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightSideBack),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.DeffensiveHalf),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.CenterHalf),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.OffensiveHalf),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.ShadowStriker),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftMidFielder),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightMidFielder),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideHalf),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightSideHalf),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideAttacker),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightSideAttacker),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.Forward),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.LeftWing),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.RightWing),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.CenterForward),
        this.m_sortSetting.GetPositionFilterForMessage(Formation.PositionBonus.Striker),
        this.m_sortSetting.GetKeeperFilterForMessage(),
        this.m_sortSetting.GetFilterTypeForMessage(),
        this.m_sortSetting.GetFilterValueForMessage(),
        this.m_sortSetting.GetSortRoleForMessage(),
        this.m_sortSetting.GetSortTypeForMessage(),
        _offset
        ).Send();
    }

    /// <summary>
    /// Rebuilds the view from a list supplied by the caller instead of fetching one, while keeping
    /// the scroll position across SetPageData.
    /// </summary>
    public IEnumerator MakePlayerList(int _total, int _playerCount, List<OwnedFootballerData> _list, bool _result_filter = false)
    {
        DragAndDrop.mDraggable = false;

        this.m_playerCount -= (m_totalCount - _total < 0 ? 0 : m_totalCount - _total);
        this.m_totalCount = _total;
        this.m_playerCount = _playerCount;
        this.ePageManager.ChangeTotal(m_playerCount);
        this.setOwnedList(_list);
        StockyardDataManager.mInstance.AddList(m_ownedList);
        this.setPlayerNumText(_result_filter);
        // A build still running is stopped, and one frame is yielded before the new build starts.
        if (this.m_coroutine != null)
        {
            this.StopCoroutine(this.m_coroutine);
            this.m_coroutine = null;
            yield return false;
        }
        ScrollPlayerGridViewControl scroll = ePageManager.ePanelManager.eScroll;
        RectTransform content = scroll.eContentPanel.GetComponent<RectTransform>();
        var pos = content.anchoredPosition;
        this.ePageManager.SetPageData(ePageManager.CurrentPage);
        content.anchoredPosition = pos;
        this.m_coroutine = StartCoroutine(this.makePlayerList(m_ownedList));
        yield return this.m_coroutine;
        while (!this.m_connectionEnd)
        {
            yield return false;
        }
        var scrollrect = scroll.GetComponent<ScrollRect>();
        // Keeps the normalized scroll position within 0 to 1 after the content has been rebuilt.
        scrollrect.verticalNormalizedPosition = Mathf.Clamp01(scrollrect.verticalNormalizedPosition);
        scroll.UpdateDisplay();
        // Drag and drop stays disabled from the start of the rebuild until here.
        DragAndDrop.mDraggable = true;
    }

    /// <summary>
    /// Loads players one at a time and hands each to the page manager; it stops early as soon as a
    /// scene change is requested.
    /// </summary>
    private IEnumerator makePlayerList(List<OwnedFootballerData> _list)
    {
        TeamManager _teamManager = TeamManager.mInstance;
        UserData _userData = GameStateManager.mUserData.mValue;

        foreach (var data in _list)
        {
            bool flag = this.m_nextScene == StockyardDefine.NextScene.Invalid;
            if (!flag)
            {
                this.m_coroutine = null;
                yield break;
            }

            Player _player = null;
            // Entries the team manager cannot build a player for are skipped, so m_list can be
            // shorter than _list.
            yield return _teamManager.LoadPlayer(_userData, data, (_loaded) => { _player = _loaded; });
            if (_player != null)
            {
                FieldPlayer _field_player = _player as FieldPlayer;
                if (_field_player != null)
                {
                    // Field players get the total computed from their data.
                    _field_player.mTotal = data.GetTotal();
                }
                this.m_list.Add(_player);
                this.ePageManager.AddPlayer(_player);
            }
        }

        // One frame passes before loading is marked as finished and dragging is enabled again.
        yield return null;

        this.m_connectionEnd = true;
        DragAndDrop.mDraggable = true;
        this.m_coroutine = null;
        yield break;
    }

    /// <summary>
    /// Updates the displayed count first, then fetches the current page again.
    /// </summary>
    public void ReloadPlayerList(int _total)
    {
        this.m_playerCount = _total;
        this.ePageManager.ChangeTotal(m_playerCount);
        this.setPlayerNumText();
        int _index = this.ePageManager.CurrentPage;
        StartCoroutine(this.RequestPlayerList(_index));
    }

    /// <summary>
    /// Matches the PageManager callback signature; page changes do not keep the scroll position.
    /// </summary>
    private IEnumerator RequestPlayerList(int _index)
    {
        yield return StartCoroutine(this.RequestPlayerList(_index, false));
    }

    /// <summary>
    /// Stops any running build, sets the page and filter state, then sends the request. When
    /// is_fix_scroll_position is set, the saved content position is restored right after sending;
    /// otherwise the scroll is reset once loading ends.
    /// </summary>
    private IEnumerator RequestPlayerList(int _index, bool is_fix_scroll_position)
    {
        DragAndDrop.mDraggable = false;
        if (this.m_coroutine != null)
        {
            this.StopCoroutine(this.m_coroutine);
            this.m_coroutine = null;
            yield return false;
        }

        ScrollPlayerGridViewControl scroll = ePageManager.ePanelManager.eScroll;
        RectTransform content = scroll.eContentPanel.GetComponent<RectTransform>();
        var pos = content.anchoredPosition;
        // The page is set from _index even when the scroll position is kept afterwards.
        this.ePageManager.SetPageData(_index);
        //ページ固定の時にも、ここでページ情報を設定しないと駄目な時とかもあるので、一旦_indexで設定し、最後にページ固定するかしないか
        this.ePageManager.UpdateSortFiltering(this.m_sortSetting.IsFiltering());
        this.GetPlayerList(_index);

        if (is_fix_scroll_position)
        {
            content.anchoredPosition = pos;
        }

        while (!this.m_connectionEnd)
        {
            yield return false;
        }
        var scrollrect = scroll.GetComponent<ScrollRect>();
        scrollrect.verticalNormalizedPosition = Mathf.Clamp01(scrollrect.verticalNormalizedPosition);
        scroll.UpdateDisplay();
        DragAndDrop.mDraggable = true;

        if (!is_fix_scroll_position)
        {
            ePageManager.ReseScrollPosition();
        }
    }

    /// <summary>
    /// Moves entries of the previous page whose ids are not yet in m_oldOwnedList into it, then
    /// clears that list and adopts _list itself as the current one.
    /// </summary>
    private void setOwnedList(List<OwnedFootballerData> _list)
    {
        if (this.m_ownedList != null)
        {
            this.m_oldOwnedList.AddRange(this.m_ownedList.Where(m => this.m_oldOwnedList.Where(n => n.id == m.id).ToList().Count == 0));
            this.m_ownedList.Clear();
        }
        this.m_ownedList = _list;
    }

    public void OnClickHelpBtn()
    {
        if (e_HelpBtn != null)
        {
            // The help page shown depends on the mode.
            HelpDefine.HelpID _type = m_isModeSell ? HelpDefine.HelpID.RELEASE_TEAM_02 : HelpDefine.HelpID.TEAM_02;
            this.e_HelpBtn.OnClick((int)_type);
        }
    }

    public void OnClickSortBtn()
    {
        StartCoroutine(ClickSortBtn());
    }

    /// <summary>
    /// Shows the loading circle and waits one frame before creating the sort UI.
    /// </summary>
    public IEnumerator ClickSortBtn()
    {
        GameStateManager.GetInstance().SetLoadingCircle(true, true);
        yield return 0;

        PlayerSort.SortManager _sortManager = PlayerSort.SortManager.InstantiateSort();
        _sortManager.Init(m_sortSetting, (_data) =>
          {
              // Non-null data overwrites the current setting and the saved setting for this mode,
              // saves, and reloads from page 0; with null data the setting stays as it was. The
              // sort UI object is destroyed in both cases.
              if (_data != null)
              {
                  this.m_sortSetting.CopyFrom(_data);  //帰ってきたデータで上書き

                  if (this.m_isModeSell)
                  {
                      SaveDataManager.Data.m_PlayerSortSettingSellList.CopyFrom(m_sortSetting);
                  }
                  else
                  {
                      SaveDataManager.Data.m_PlayerSortSettingPlayerList.CopyFrom(m_sortSetting);
                  }
                  SaveDataManager.Save();//セーブ

                  this.StartCoroutine(this.RequestPlayerList(0));//リストをリセット
              }
              Destroy(_sortManager.gameObject);//オブジェクト削除
          });
        yield return 0;
    }

    /// <summary>
    /// Leaves for the formation screen; the back-button registration is removed before the scene is
    /// requested.
    /// </summary>
    public void OnClickChangeBtn()
    {
        Sound.PlayDecideSE();

        BackButtonManager.Instance.DeleteList(gameObject);
        m_nextScene = StockyardDefine.NextScene.Formation;
    }

    public void OnClickReserveBtn()
    {
        Sound.PlayDecideSE();

        BackButtonManager.Instance.DeleteList(gameObject);
        m_nextScene = StockyardDefine.NextScene.FormationReserve;
    }

    /// <summary>
    /// After a successful sale the total is reduced by the number released, e.g. 45 with 5 sold
    /// becomes 40. If the page index is the same after ChangeTotal, the scroll position is kept;
    /// otherwise the page is reloaded without keeping it.
    /// </summary>
    public void OnClickSellBtn()
    {
        Sound.PlayDecideSE();

        eSellManager.OnClickSellBtn((result) =>
        {
            if (result)
            {
                int _release_count = eSellManager.PlayerCount;
                int _old_page = ePageManager.CurrentPage;
                ePageManager.ChangeTotal(m_totalCount - _release_count);
                bool _is_same_page = (_old_page == ePageManager.CurrentPage);
                eSellManager.Reset();
                eSellManager.eSelectionManager.ClearPanels();
                StartCoroutine(this.RequestPlayerList(ePageManager.CurrentPage, _is_same_page));
            }
            return;
        });
    }

    /// <summary>
    /// Acts only when the toggle turns on; in sell mode the current sell selection is cleared
    /// before leaving for the sell player list.
    /// </summary>
    public void OnValueChangePlayerList(bool _isOn)
    {
        if (_isOn)
        {
            Sound.PlayDecideSE();
            BackButtonManager.Instance.DeleteList(gameObject);
            if (this.m_isModeSell)
            {
                eSellManager.Reset();//選手リストに戻った時は、予備編成に戻すのやめたのでここ
                m_nextScene = StockyardDefine.NextScene.PlayerListSell;
            }
            else
            {
                m_nextScene = StockyardDefine.NextScene.PlayerList;
            }

            this.UpdateToggle();
        }
    }

    /// <summary>
    /// Refreshes only the pair of toggles for the current mode; each one is skipped if it is
    /// missing.
    /// </summary>
    private void UpdateToggle()
    {
        if (m_isModeSell)
        {
            if (eSellClubHouseToggle)
            {
                eSellClubHouseToggle.UpdateView();
            }
            if (eSellPlayerListToggle)
            {
                eSellPlayerListToggle.UpdateView();
            }
        }
        else
        {
            if (eClubHouseToggle)
            {
                eClubHouseToggle.UpdateView();
            }
            if (ePlayerListToggle)
            {
                ePlayerListToggle.UpdateView();
            }
        }
    }
}
