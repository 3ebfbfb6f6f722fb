/*
 * Runs a modal search dialog in which the user builds a search by walking a tree of SearchClass
 * entries up to four levels deep, one row per level, where each row shows either a select button
 * or a text field. SetParam must supply the tree before SetMode restores the saved path and
 * refreshes every row. Clicking a row's button only sets a START state; the next Update opens a
 * SelectWindowDialog, and its callback stores the pick, resets deeper levels and redraws the
 * affected rows. OK or Close set DECIDED or CANCELED, which Update passes to Finish. Callers poll
 * IsEndSetting and read the result through GetResultSearch, GetResultSort or the GetParam methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 検索ダイアログ
/// </summary>
public class SearchDialog : Dialog {
    private static int SETTING_MAX;

    /// <summary>検索要素</summary>
    private static readonly SearchCategory[] SEARCH_CATEGORY_LIST = {
		SearchCategory.INVITATION_ID, // 招待ID
		SearchCategory.CLUB_NAME, // クラブ名
		SearchCategory.CLUB_LEVEL, // クラブレベル
		SearchCategory.HOME_TOWN, // ホームタウン
		SearchCategory.NATIONALITY // 母国
	};

    /// <summary>ソート要素</summary>
    private static readonly SortCategory[] SORT_CATEGORY_LIST = {
		SortCategory.SORT_LAST_PLAY_TIME, // 最後のプレー日時
        SortCategory.FILTER_NATIONALITY, // 母国絞込み
        SortCategory.SORT_CLUB_LV // クラブレベル
    };

    /// <summary>ソートルール</summary>
    private static readonly FriendList.SortSetting.Rule[] SORT_RULE_LIST = {
		FriendList.SortSetting.Rule.DOWN, // 降順
		FriendList.SortSetting.Rule.UP // 昇順
    };

    public enum Type {
        FRIEND, // 検索 - フレンド
		FRIENDLY_MATCH, // 検索 - 練習試合
		TRADE, // トレードマーケット出品中心命
		NUM
    };

    /// <summary> 状態 </summary>
    private enum State {
        /// <summary>
        /// NONE is the idle state and the default value of m_state. Every OnClick handler acts only
        /// in NONE, so clicks are ignored while a select window is open or after the dialog has
        /// finished.
        /// </summary>
        NONE = 0,

        /// <summary>
        /// A button handler sets START and Update turns it into an open select window and the
        /// matching WAIT state. WAIT does nothing until the window's callback sets the state back
        /// to NONE.
        /// </summary>
        SELECT_0_START,
        SELECT_0_WAIT,
        SELECT_1_START,
        SELECT_1_WAIT,
        SELECT_2_START,
        SELECT_2_WAIT,
        SELECT_3_START,
        SELECT_3_WAIT,

        /// <summary>
        /// Update calls Finish with m_result on every frame while in either of these states, and
        /// IsEndSetting reports true for both.
        /// </summary>
        DECIDED,
        CANCELED,

        NUM
    };

    /// <summary> 動作モード </summary>
    public enum Mode {
        /// <summary>
        /// Only SEARCH is ever assigned, by SetMode. Until then m_mode stays NUM, and Update does
        /// not copy input-field text.
        /// </summary>
        SEARCH,
        SORT,
        NUM,
    };

    /// <summary> 結果 </summary>
    public enum Result {
        OK,
        CLOSE
    }

    /// <summary> 選択結果の階層（GetParamIdResult の番号） </summary>
    public enum SearchType {
        /// <summary>
        /// These values are the level index passed to GetParamIdResult. No value names level 2.
        /// </summary>
        PARAM1_CATEGORY = 0,
        PARAM2_NATIONAL = 1,
        PARAM4_HOMETOWN = 3,
    }

    /// <summary> 検索要素 </summary>
    private enum SearchCategory {
        INVITATION_ID, // 招待ID
		CLUB_NAME, // クラブ名
		CLUB_LEVEL, // クラブレベル
		HOME_TOWN, // ホームタウン
		NATIONALITY, // 母国
		NUM
    }

    /// <summary> ソート要素 </summary>
    private enum SortCategory {
        SORT_LAST_PLAY_TIME, // 最後のプレー日時
		FILTER_NATIONALITY, // 母国絞込み
        SORT_CLUB_LV, // クラブレベル
        NUM
    }

    /// <summary>データ表示モード</summary>
    public enum DataMode {
        /// <summary>
        /// DATA_LIST makes the next row show a select button built from m_List. DATA_TEXT makes the
        /// next row show an input field. DATA_NONE shows neither.
        /// </summary>
        DATA_NONE = 0, // 概要
        DATA_LIST, // リスト表示
        DATA_TEXT // テキスト入力
    }

    /// <summary>最上位階層データ管理</summary>
    public class SearchTopClass {
        /// <summary>
        /// These three strings serve only the level-0 select window: title, sub title, and the text
        /// put on every item.
        /// </summary>
        public string m_Title;
        public string m_SubTitle;
        public string m_Text;
        /// <summary>
        /// The level-0 entries. getSelectList2, getSelectList3 and getSearchClass index this list
        /// directly, so they need it non-null with m_searchSelectIndex[0] in range.
        /// </summary>
        public List<SearchClass> m_List;

        public SearchTopClass(string title, string sub_title, string text, List<SearchClass> list) {
            m_Title = title;
            m_SubTitle = sub_title;
            m_Text = text;
            m_List = list;
        }
    }

    /// <summary>検索データ管理</summary>
    public class SearchClass {
        /// <summary>
        /// updateSetting1 turns FREE into a Standard input field and NUMBER into IntegerNumber.
        /// Rows 2 and 3 do not use it.
        /// </summary>
        public enum InputMode {
            FREE,
            NUMBER
        }
        /// <summary>
        /// Returned by GetParamIdResult for the entry selected at a level.
        /// </summary>
        public int m_Id;
        public string m_Text;
        public DataMode m_DataMode;
        public List<SearchClass> m_List;
        public int m_SelectId;
        public string m_SelectFreeText;
        /// <summary>
        /// Used as the placeholder text when the next row is an input field, and as the item text
        /// in the select window for this entry's level.
        /// </summary>
        public string m_NoInputText;
        public InputMode m_InputMode;
        /// <summary>
        /// Only the text-input constructor sets a non-zero value. inputTextEnd skips all trimming
        /// when it is 0 or less.
        /// </summary>
        public int m_CharacterLimit;
        /// <summary>
        /// stateSelectStart reads these from the currently selected entry at a level to title that
        /// level's select window.
        /// </summary>
        public string m_SelectTitle;
        public string m_SelectSubTitle;

        public SearchClass(int id, string text, DataMode data_mode = DataMode.DATA_NONE, List<SearchClass> list = null, int select_id = -1, string select_free_text = null, string no_input_text = null, InputMode input_mode = InputMode.FREE, string select_title = null, string select_sub_title = null) {
            m_Id = id;
            m_Text = text;
            m_DataMode = data_mode;
            m_List = list;
            m_SelectId = select_id;
            m_SelectFreeText = select_free_text;
            m_NoInputText = no_input_text;
            m_InputMode = input_mode;
            // The general constructor always leaves the character limit at 0, so text typed for
            // such an entry is never trimmed.
            m_CharacterLimit = 0;
            m_SelectTitle = select_title;
            m_SelectSubTitle = select_sub_title;
        }
        public SearchClass(int id, string text, List<SearchClass> list, int select_id, string no_input_text, string select_title, string select_sub_title) {
            m_Id = id;
            m_Text = text;
            // This overload fixes DATA_LIST and never takes free text.
            m_DataMode = DataMode.DATA_LIST;
            m_List = list;
            m_SelectId = select_id;
            m_SelectFreeText = null;
            m_NoInputText = no_input_text;
            m_InputMode = InputMode.FREE;
            m_CharacterLimit = 0;
            m_SelectTitle = select_title;
            m_SelectSubTitle = select_sub_title;
        }
        /// <summary>テキスト入力</summary>
        public SearchClass(int id, string text, string select_free_text, string no_input_text, InputMode input_mode, int input_limit = 0) {
            m_Id = id;
            m_Text = text;
            m_DataMode = DataMode.DATA_TEXT;
            m_List = null;
            m_SelectId = -1;
            m_SelectFreeText = select_free_text;
            m_NoInputText = no_input_text;
            m_InputMode = input_mode;
            // Counted in characters. inputTextEnd doubles it into a byte budget.
            m_CharacterLimit = input_limit;
            m_SelectTitle = null;
            m_SelectSubTitle = null;
        }
    }

    /// <summary>
    /// Drives Update. The default value 0 is NONE, which keeps an idle dialog clickable.
    /// </summary>
    private State m_state;

    /// <summary> 見たいセッティング</summary>
    private int m_settingNo;

    /// <summary>
    /// Stays NUM until SetMode switches it to SEARCH.
    /// </summary>
    private SearchDialog.Mode m_mode = SearchDialog.Mode.NUM;
    /// <summary>
    /// Together with m_searchSelectIndex this defines the current path: index k picks the entry at
    /// level k, under the entry picked at level k-1.
    /// </summary>
    private SearchTopClass m_searchTopClass;
    /// <summary>どれが入力でどれが選択か</summary>
    private int[] m_searchSelectIndex = new int[4];
    /// <summary>前回検索時 どれが入力でどれが選択か</summary>
    private static int[] s_searchLastSelectIndex = new int[4];
    // 検索ワード
    private string m_searchInputWord = string.Empty;
    /// <summary>前回検索時 検索ワード</summary>
    private static string s_searchLastWord = string.Empty;
    /// <summary>どれが入力でどれが選択か</summary>
    private int[] m_sortSelectIndex = new int[4];
    /// <summary>前回検索時 どれが入力でどれが選択か</summary>
    private static int[] s_sortLastSelectIndex = new int[4];

    /// <summary>
    /// Holds a Result cast to int and is passed to Finish.
    /// </summary>
    private int m_result;

    /// <summary>
    /// True by default, so OK closes even with an empty word. SetIsEmptyClose(false) blocks OK
    /// while the level-0 entry is a text entry and nothing has been typed.
    /// </summary>
    private bool m_isEmptyClose = true;
    /// <summary>
    /// Set whenever a select window changes a choice. Combined with m_isCloseMessage, it makes
    /// Close ask for confirmation.
    /// </summary>
    private bool m_isSetParam;
    private bool m_isCloseMessage;

    /// <summary>
    /// Slot k of each array belongs to row k. Row 0's input field is always hidden by
    /// updateSetting0.
    /// </summary>
    public InputField[] e_InputField = new InputField[4];
    public GameObject e_SelectWindowPrefab;
    public Text[] e_TextInputFieldEmpty = new Text[4];
    public Button[] e_ButtonSelect = new Button[4];
    public Text[] e_TextButtonSelect = new Text[4];
    public Text e_TextTitle;
    public Text e_TextInfo;
    public Text e_TextDecideButton;

    /// <summary>
    /// Zeroes only x and y, so the dialog centres in its parent while keeping its z.
    /// </summary>
    public override void Start() {
        base.Start();
        // 中央配置設定
        Vector3 localPosition = this.transform.localPosition;
        localPosition.x = 0;
        localPosition.y = 0;
        this.transform.localPosition = localPosition;
    }

    /// <summary>
    /// When hiding, also removes the dialog from BackButtonManager so the back key no longer
    /// reaches OnClickClose.
    /// </summary>
    public void SetActive(bool active) {
        base.gameObject.SetActive(active);
        if (!active) {
            BackButtonManager.Instance.DeleteList(this.gameObject);
        }
    }

    // Update is called once per frame
    private void Update() {
        // START states are turned into windows here rather than in the click handlers, so a window
        // opens on the frame after the click.
        switch (m_state) {
        case State.SELECT_0_START: stateSelectStart(0); break;
        case State.SELECT_0_WAIT: break;
        case State.SELECT_1_START: stateSelectStart(1); break;
        case State.SELECT_1_WAIT: break;
        case State.SELECT_2_START: stateSelectStart(2); break;
        case State.SELECT_2_WAIT: break;
        case State.SELECT_3_START: stateSelectStart(3); break;
        case State.SELECT_3_WAIT: break;
        // Finish runs again on every frame for as long as the state stays DECIDED or CANCELED.
        case State.DECIDED:
        case State.CANCELED: Finish(m_result); break;
        }

        // The back key is routed to the same handler as the close button, including the
        // confirmation check.
        BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickClose);

        if (m_mode == SearchDialog.Mode.SEARCH) {
            // Only row 1's field feeds the search word, and it overwrites m_searchInputWord on
            // every frame. GetParamTextResult and GetResultSearch therefore see what is typed
            // there.
            m_searchInputWord = e_InputField[1].text;
        }
    }

    /// <summary>選択開始</summary>
    private void stateSelectStart(int index) {
        // Indexes outside 0 to 3 return without changing state.
        if (index < 0 || 4 <= index) {
            return;
        }

        // These stay empty when a level has no selected entry, and the window then opens without
        // titles.
        string title = string.Empty;
        string sub_title = string.Empty;
        string no_input_text = string.Empty;
        List<string> select_list = null;

        // The callback reads m_settingNo later. It cannot change in between, because the WAIT
        // state blocks the other select buttons.
        m_settingNo = index;
        switch (m_settingNo) {
        case 0:
            select_list = getSelectList0();
            m_state = State.SELECT_0_WAIT;
            // Level 0 takes its titles from the top object. Levels 1 to 3 take theirs from the
            // entry currently selected at the same level.
            title = m_searchTopClass.m_Title;
            sub_title = m_searchTopClass.m_SubTitle;
            no_input_text = m_searchTopClass.m_Text;
            break;
        case 1:
            select_list = getSelectList1();
            m_state = State.SELECT_1_WAIT;
            // This is null when the level-0 entry has no child list, and the titles then stay
            // empty.
            SearchClass class_data = getSearchClass(m_settingNo);
            if (class_data != null) {
                title = class_data.m_SelectTitle;
                sub_title = class_data.m_SelectSubTitle;
                no_input_text = class_data.m_NoInputText;
            }
            break;
        case 2:
            select_list = getSelectList2();
            m_state = State.SELECT_2_WAIT;
            SearchClass class_data2 = getSearchClass(m_settingNo);
            if (class_data2 != null) {
                title = class_data2.m_SelectTitle;
                sub_title = class_data2.m_SelectSubTitle;
                no_input_text = class_data2.m_NoInputText;
            }
            break;
        case 3:
            select_list = getSelectList3();
            m_state = State.SELECT_3_WAIT;
            SearchClass class_data3 = getSearchClass(m_settingNo);
            if (class_data3 != null) {
                title = class_data3.m_SelectTitle;
                sub_title = class_data3.m_SelectSubTitle;
                no_input_text = class_data3.m_NoInputText;
            }
            break;
        default:
            break;
        }

        // Builds one window item per label, with the item id equal to its position, so the toggle
        // id returned later is directly an index into that level's list.
        var param = new List<SelectWindowDialog.DataParam>();
        for (int i = 0; i < select_list.Count; ++i) {
            var data = new SelectWindowDialog.DataParam();
            data.id = i;
            data.name = select_list[i];
            data.text = no_input_text;
            param.Add(data);
        }

        // Preselects the row's current index. The window reports back through the lambda, which
        // runs while the state is WAIT.
        DialogManager.mInstance.CallSelectDialog(param.ToArray(), m_searchSelectIndex[m_settingNo], SelectWindowDialog.TitleType.Free, SelectWindowDialog.ButtonType.OkClose,
            (Dialog dialog, int result) => {
                if (result == (int)BaseDialog.Result.Ok) {
                    var selectDialog = dialog as SelectWindowDialog;
                    int select_idx = selectDialog.GetToggleId();
                    // Only a changed pick resets deeper levels. For example, changing row 1 from 0
                    // to 2 sets index 1 to 2 and indexes 2 and 3 to 0, clears the word and marks
                    // the dialog as changed.
                    if (m_searchSelectIndex[m_settingNo] != select_idx) {
                        m_searchSelectIndex[m_settingNo] = select_idx;
                        for (int i = m_settingNo + 1; i < 4; ++i) {
                            m_searchSelectIndex[i] = 0;
                        }
                        m_searchInputWord = string.Empty;
                        m_isSetParam = true;
                    }
                    // Refreshes the picked row and every row below it, because their lists and
                    // input fields derive from the path above them.
                    switch (m_settingNo) {
                    case 0:
                        updateSetting0();
                        updateSetting1();
                        updateSetting2();
                        updateSetting3();
                        break;
                    case 1:
                        updateSetting1();
                        updateSetting2();
                        updateSetting3();
                        break;
                    case 2:
                        updateSetting2();
                        updateSetting3();
                        break;
                    case 3:
                        updateSetting3();
                        break;
                    default:
                        break;
                    }
                }
                // This also runs when the window is closed without OK, so cancelling keeps the
                // previous choice and the dialog becomes clickable again.
                m_state = State.NONE;
            }
        , true, title, sub_title);
    }

    /// <summary>[OnClick]OKを押した場合</summary>
    public void OnClickOK() {
        if (m_state == State.NONE) {
            // The check applies only when empty closing is turned off and the level-0 entry is a
            // text entry; an empty word then makes OK do nothing, with no sound.
            if (!m_isEmptyClose) {
                SearchClass searchClass = GetSelectParamResult(0);
                if (searchClass != null && searchClass.m_DataMode == DataMode.DATA_TEXT) {
                    if (GetParamTextResult().Length == 0) {
                        return;
                    }
                }
            }
            Sound.PlayDecideSE();

            m_state = State.DECIDED;
            m_result = (int)Result.OK;
        }
    }

    /// <summary>[OnClick]閉じるを押した場合</summary>
    public void OnClickClose() {
        if (m_state == State.NONE) {
            Sound.PlayCancelSE();

            // Confirmation appears only after SetCloseMessage has been called and some pick has
            // changed since then. Otherwise the dialog cancels at once.
            if (m_isCloseMessage && m_isSetParam) {
                // 変更があった場合は、確認ダイアログを挟む
                procCloseDialog();
            } else {
                m_state = State.CANCELED;
                m_result = (int)Result.CLOSE;
            }
        }
    }

    /// <summary>[OnClick]確認で選択を押した場合</summary>
    public void OnClickButtonSelect0() {
        if (m_state == State.NONE) {
            // Sets the state only; Update opens the window on the next frame.
            m_state = State.SELECT_0_START;
        }
    }

    /// <summary>[OnClick]確認で選択を押した場合</summary>
    public void OnClickButtonSelect1() {
        if (m_state == State.NONE) {
            m_state = State.SELECT_1_START;
        }
    }

    /// <summary>[OnClick]確認で選択を押した場合</summary>
    public void OnClickButtonSelect2() {
        if (m_state == State.NONE) {
            m_state = State.SELECT_2_START;
        }
    }

    /// <summary>[OnClick]確認で選択を押した場合</summary>
    public void OnClickButtonSelect3() {
        if (m_state == State.NONE) {
            m_state = State.SELECT_3_START;
        }
    }

    public void SetParam(SearchTopClass search_top_class) {
        // Has to be called before SetMode, because the row updates and list builders read this
        // tree.
        m_searchTopClass = search_top_class;
    }

    /// <summary>
    /// Loads the saved search and sort indices and the saved word, then redraws all four rows from
    /// that path.
    /// </summary>
    public void SetMode() {
        m_mode = SearchDialog.Mode.SEARCH;
        m_state = State.NONE;

        for (int i = 0; i < 4; ++i) {
            m_searchSelectIndex[i] = s_searchLastSelectIndex[i];
            m_sortSelectIndex[i] = s_sortLastSelectIndex[i];
        }
        // Update replaces this restored word with row 1's field text from the next frame on.
        m_searchInputWord = s_searchLastWord;

        // 設定1
        updateSetting0();
        // 設定2
        updateSetting1();
        // 設定3
        updateSetting2();
        // 設定4
        updateSetting3();
    }

    public void SetCloseMessage() {
        // Clears the change flag, so only picks made after this call trigger the close
        // confirmation.
        m_isCloseMessage = true;
        m_isSetParam = false;
    }

    /// <summary>
    /// Row 0 can only show a select button, never an input field.
    /// </summary>
    private void updateSetting0() {
        bool show_button = false;
        bool show_input = false;

        List<string> select_list = getSelectList0();
        if (select_list.Count > 0) {
            show_button = true;
            int select_idx = 0;
            select_idx = m_searchSelectIndex[0];
            // The saved index has to be below the number of level-0 entries, or the lookup throws.
            e_TextButtonSelect[0].text = select_list[select_idx];
        }

        e_ButtonSelect[0].gameObject.SetActive(show_button);
        e_InputField[0].gameObject.SetActive(show_input);
    }

    private void updateSetting1() {
        bool show_button = false;
        bool show_input = false;

        List<string> select_list = getSelectList1();
        if (select_list == null) {
            e_ButtonSelect[1].gameObject.SetActive(show_button);
            e_InputField[1].gameObject.SetActive(show_input);
            return;
        }

        // With child labels, the row shows a button labelled with the chosen child. Without them,
        // the row becomes an input field only if the level-0 entry is a text entry; the field's
        // placeholder and content type then come from that entry.
        if (select_list.Count > 0) {
            show_button = true;
            int select_idx = 0;
            select_idx = m_searchSelectIndex[1];
            e_TextButtonSelect[1].text = select_list[select_idx];
        } else {
            SearchClass class_data = getSearchClass(0);
            if (class_data != null) {
                if (class_data.m_DataMode == DataMode.DATA_TEXT) {
                    show_input = true;
                    e_TextInputFieldEmpty[1].text = class_data.m_NoInputText;
                }
            }
            if (show_input) {
                // class_data cannot be null here, because show_input is only set after the null
                // check.
                switch (class_data.m_InputMode) {
                case SearchClass.InputMode.FREE:
                    e_InputField[1].contentType = InputField.ContentType.Standard;
                    break;
                case SearchClass.InputMode.NUMBER:
                    e_InputField[1].contentType = InputField.ContentType.IntegerNumber;
                    break;
                default:
                    break;
                }
            }
        }

        e_ButtonSelect[1].gameObject.SetActive(show_button);
        e_InputField[1].gameObject.SetActive(show_input);
    }

    private void updateSetting2() {
        bool show_button = false;
        bool show_input = false;

        List<string> select_list = getSelectList2();
        if (select_list == null) {
            e_ButtonSelect[2].gameObject.SetActive(show_button);
            e_InputField[2].gameObject.SetActive(show_input);
            return;
        }

        // Same pattern as row 1, one level deeper: an empty list shows an input field when the
        // level-1 entry is a text entry. Unlike row 1, the content type is left unchanged.
        if (select_list.Count > 0) {
            show_button = true;
            int select_idx = 0;
            select_idx = m_searchSelectIndex[2];
            e_TextButtonSelect[2].text = select_list[select_idx];
        } else {
            SearchClass class_data = getSearchClass(1);
            if (class_data != null) {
                if (class_data.m_DataMode == DataMode.DATA_TEXT) {
                    show_input = true;
                    e_TextInputFieldEmpty[2].text = class_data.m_NoInputText;
                }
            }
        }

        e_ButtonSelect[2].gameObject.SetActive(show_button);
        e_InputField[2].gameObject.SetActive(show_input);
    }

    private void updateSetting3() {
        bool show_button = false;
        bool show_input = false;

        List<string> select_list = getSelectList3();
        if (select_list == null) {
            e_ButtonSelect[3].gameObject.SetActive(show_button);
            e_InputField[3].gameObject.SetActive(show_input);
            return;
        }

        // Row 3 shows an input field when the level-2 entry is a text entry and it has no child
        // labels.
        if (select_list.Count > 0) {
            show_button = true;
            int select_idx = 0;
            select_idx = m_searchSelectIndex[3];
            e_TextButtonSelect[3].text = select_list[select_idx];
        } else {
            SearchClass class_data = getSearchClass(2);
            if (class_data != null) {
                if (class_data.m_DataMode == DataMode.DATA_TEXT) {
                    show_input = true;
                    e_TextInputFieldEmpty[3].text = class_data.m_NoInputText;
                }
            }
        }

        e_ButtonSelect[3].gameObject.SetActive(show_button);
        e_InputField[3].gameObject.SetActive(show_input);
    }

    /// <summary>タイトル文言設定</summary>
    public void SetTitle(string title) {
        // Each text setter ignores the call when its label is not assigned.
        if (e_TextTitle != null) {
            e_TextTitle.text = title;
        }
    }

    /// <summary>説明文言設定</summary>
    public void SetInfoText(string info) {
        if (e_TextInfo != null) {
            e_TextInfo.text = info;
        }
    }

    /// <summary>OKボタンの文言設定</summary>
    public void SetDecideButtonText(string text) {
        if (e_TextDecideButton != null) {
            e_TextDecideButton.text = text;
        }
    }

    /// <summary>
    /// Callers poll this to know when to read the result.
    /// </summary>
    public bool IsEndSetting() {
        return (m_state == State.DECIDED || m_state == State.CANCELED);
    }

    public bool IsDecided() {
        return (m_state == State.DECIDED);
    }

    /// <summary>
    /// Returns the entry selected at levels 0 to 3 through getSearchClass. Any other index gives
    /// null.
    /// </summary>
    public SearchClass GetSelectParamResult(int index) {
        SearchClass result = null;
        switch (index) {
        case 0:
            result = getSearchClass(0);
            break;
        case 1:
            result = getSearchClass(1);
            break;
        case 2:
            result = getSearchClass(2);
            break;
        case 3:
            result = getSearchClass(3);
            break;
        default:
            break;
        }

        return result;
    }

    /// <summary>
    /// Gives -1 when the level has no selected entry.
    /// </summary>
    public int GetParamIdResult(int index) {
        SearchClass data = GetSelectParamResult(index);
        if (data != null) {
            return data.m_Id;
        }
        return -1;
    }

    /// <summary>
    /// Gives null when the level has no selected entry.
    /// </summary>
    public string GetParamIdResult2Text(int index) {
        SearchClass data = GetSelectParamResult(index);
        if (data != null) {
            return data.m_Text;
        }
        return null;
    }

    /// <summary>
    /// Returns the word copied from row 1's field by Update.
    /// </summary>
    public string GetParamTextResult() {
        return m_searchInputWord;
    }

    public void GetResultSearch(FriendList.SearchSetting search) {
        if (search == null) {
            return;
        }

        // Resets the target first, so an unmatched category leaves NONE with an empty value.
        search.m_Type = FriendList.SearchSetting.Type.NONE;
        search.m_Value = string.Empty;

        switch (getSearchCategory(m_searchSelectIndex[0])) {
        case SearchCategory.INVITATION_ID:
            search.m_Type = FriendList.SearchSetting.Type.INVITATION_ID;
            search.m_Value = m_searchInputWord;
            break;
        case SearchCategory.CLUB_NAME:
            search.m_Type = FriendList.SearchSetting.Type.CLUB_NAME;
            search.m_Value = m_searchInputWord;
            break;
        case SearchCategory.CLUB_LEVEL:
            search.m_Type = FriendList.SearchSetting.Type.CLUB_LEVEL;
            search.m_Value = m_searchInputWord;
            break;
        case SearchCategory.HOME_TOWN:
            search.m_Type = FriendList.SearchSetting.Type.HOME_TOWN;
            // Level 1 picks a nationality, level 2 an area within it and level 3 a hometown within
            // that area. For example, indexes 0, 1 and 2 give the id of the second area of the
            // first nationality's areas, then that area's third hometown's id as text. An
            // out-of-range area or hometown leaves the value empty.
            int nationality_id1 = getNationalityId(m_searchSelectIndex[1]);
            AreaData[] area_data = AreaDataManager.MakeList(nationality_id1);
            if (area_data.Length > m_searchSelectIndex[2]) {
                int area_id = area_data[m_searchSelectIndex[2]].id;
                HometownData[] home_town_data = HometownDataManager.MakeList(area_id);
                if (home_town_data.Length > m_searchSelectIndex[3]) {
                    int home_town_id = home_town_data[m_searchSelectIndex[3]].id;
                    search.m_Value = home_town_id.ToString();
                }
            }
            break;
        case SearchCategory.NATIONALITY:
            search.m_Type = FriendList.SearchSetting.Type.NATIONALITY;
            // Becomes "0" when index 1 is past the end of the nationality list.
            int nationality_id2 = getNationalityId(m_searchSelectIndex[1]);
            search.m_Value = nationality_id2.ToString();
            break;
        default:
            break;
        }
    }

    public void GetResultSort(FriendList.SortSetting sort, FriendList.FilterSetting filter) {
        if (sort == null || filter == null) {
            return;
        }

        // Both targets are reset, so only the chosen category writes into one of them; the other
        // keeps NONE.
        sort.m_Type = FriendList.SortSetting.Type.NONE;
        sort.m_Rule = FriendList.SortSetting.Rule.DOWN;

        filter.m_Type = FriendList.FilterSetting.Type.NONE;
        filter.m_Value = 0;

        switch (getSortCategory(m_sortSelectIndex[0])) {
        case SortCategory.SORT_LAST_PLAY_TIME:
            sort.m_Type = FriendList.SortSetting.Type.LAST_PLAY_TIME;
            sort.m_Rule = getSortRule(m_sortSelectIndex[1]);
            break;
        case SortCategory.SORT_CLUB_LV:
            sort.m_Type = FriendList.SortSetting.Type.CLUB_LEVEL;
            sort.m_Rule = getSortRule(m_sortSelectIndex[1]);
            break;
        case SortCategory.FILTER_NATIONALITY:
            filter.m_Type = FriendList.FilterSetting.Type.NATIONALITY_ID;
            // For the filter, index 1 picks a nationality rather than a sort rule.
            filter.m_Value = getNationalityId(m_sortSelectIndex[1]);
            break;
        default:
            break;
        }
    }

    private List<string> getSelectList0() {
        // Labels of all level-0 entries. The list is empty, never null, when the top list is null.
        List<string> list = new List<string>();
        if (m_searchTopClass.m_List != null) {
            for (int i = 0; i < m_searchTopClass.m_List.Count; ++i) {
                list.Add(m_searchTopClass.m_List[i].m_Text);
            }
        }
        return list;
    }

    private List<string> getSelectList1() {
        List<string> list = new List<string>();
        if (m_searchTopClass.m_List != null) {
            // Children are listed only when the selected level-0 entry is DATA_LIST. An empty
            // result makes updateSetting1 fall back to an input field.
            if (m_searchTopClass.m_List[m_searchSelectIndex[0]].m_DataMode == DataMode.DATA_LIST) {
                List<SearchClass> select_list = m_searchTopClass.m_List[m_searchSelectIndex[0]].m_List;
                if (select_list != null) {
                    for (int i = 0; i < select_list.Count; ++i) {
                        list.Add(select_list[i].m_Text);
                    }
                }
            }
        }
        return list;
    }

    private List<string> getSelectList2() {
        List<string> list = new List<string>();
        // Lists the children of the selected level-1 entry only when both it and its level-0
        // parent are DATA_LIST.
        if (m_searchTopClass.m_List[m_searchSelectIndex[0]].m_DataMode == DataMode.DATA_LIST) {
            List<SearchClass> select_list1 = m_searchTopClass.m_List[m_searchSelectIndex[0]].m_List;
            if (select_list1 == null || select_list1.Count <= 0) {
                return list;
            }
            if (select_list1[m_searchSelectIndex[1]].m_DataMode == DataMode.DATA_LIST) {
                List<SearchClass> select_list2 = select_list1[m_searchSelectIndex[1]].m_List;
                if (select_list2 != null) {
                    for (int i = 0; i < select_list2.Count; ++i) {
                        list.Add(select_list2[i].m_Text);
                    }
                }
            }
        }
        return list;
    }

    private List<string> getSelectList3() {
        List<string> list = new List<string>();
        // Needs all three selected ancestors to be DATA_LIST, returning early when a level-1 or
        // level-2 list is missing or empty.
        if (m_searchTopClass.m_List[m_searchSelectIndex[0]].m_DataMode == DataMode.DATA_LIST) {
            List<SearchClass> select_list1 = m_searchTopClass.m_List[m_searchSelectIndex[0]].m_List;
            if (select_list1 == null || select_list1.Count <= 0) {
                return list;
            }
            if (select_list1[m_searchSelectIndex[1]].m_DataMode == DataMode.DATA_LIST) {
                List<SearchClass> select_list2 = select_list1[m_searchSelectIndex[1]].m_List;
                if (select_list2 == null || select_list2.Count <= 0) {
                    return list;
                }
                if (select_list2[m_searchSelectIndex[2]].m_DataMode == DataMode.DATA_LIST) {
                    List<SearchClass> select_list3 = select_list2[m_searchSelectIndex[2]].m_List;
                    if (select_list3 != null) {
                        for (int i = 0; i < select_list3.Count; ++i) {
                            list.Add(select_list3[i].m_Text);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// These three lookups do not check the range, so an index past the array throws.
    /// </summary>
    private static SearchCategory getSearchCategory(int index) {
        return SEARCH_CATEGORY_LIST[index];
    }

    private static SortCategory getSortCategory(int index) {
        return SORT_CATEGORY_LIST[index];
    }

    private static FriendList.SortSetting.Rule getSortRule(int index) {
        return SORT_RULE_LIST[index];
    }

    private static int getNationalityId(int index) {
        int id = 0;
        // Positions follow NationalityDataManager.MakeChoiceList, and an index past its end gives
        // id 0.
        NationalityData[] nationality_data = NationalityDataManager.MakeChoiceList();
        if (nationality_data.Length > index) {
            id = nationality_data[index].id;
        }
        return id;
    }

    /// <summary>
    /// Walks the selected path down to the requested level. It returns null when the level-1 or
    /// level-2 list on the way is null or empty, and returns null for level 3 only when that list
    /// is null. Any index above 3 walks to level 3.
    /// </summary>
    private SearchClass getSearchClass(int index) {
        if (index == 0) {
            return m_searchTopClass.m_List[m_searchSelectIndex[0]];
        }

        List<SearchClass> select_list1 = m_searchTopClass.m_List[m_searchSelectIndex[0]].m_List;
        if (select_list1 == null || select_list1.Count <= 0) {
            return null;
        }

        if (index == 1) {
            return select_list1[m_searchSelectIndex[1]];
        }

        List<SearchClass> select_list2 = select_list1[m_searchSelectIndex[1]].m_List;
        if (select_list2 == null || select_list2.Count <= 0) {
            return null;
        }

        if(index == 2) {
            return select_list2[m_searchSelectIndex[2]];
        }

        List<SearchClass> select_list3 = select_list2[m_searchSelectIndex[2]].m_List;
        if (select_list3 == null) {
            return null;
        }

        return select_list3[m_searchSelectIndex[3]];
    }

    /// <summary>閉じるダイアログ</summary>
    private void procCloseDialog() {
        string message = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_D_WINDOWCLOSE"));

        // Only Yes cancels. No or close leave the state at NONE, so the search dialog stays open
        // and usable.
        DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, (Dialog dialog, int result) => {
            if (result == (int)BaseDialog.Result.Yes) {
                m_state = State.CANCELED;
                m_result = (int)Result.CLOSE;
            }
        }, true, null, false, TextAnchor.UpperCenter);
    }

    /// <summary>入力終了0</summary>
    public void OnInputTextEnd0() {
        // 特に設定内容がない
    }
    /// <summary>入力終了1</summary>
    public void OnInputTextEnd1() {
        // Row k's input field belongs to the level k-1 entry, so row 1 takes its limit from the
        // selected level-0 entry.
        SearchClass class_data = getSearchClass(0);
        inputTextEnd(e_InputField[1], class_data.m_CharacterLimit);
    }
    /// <summary>入力終了2</summary>
    public void OnInputTextEnd2() {
        SearchClass class_data = getSearchClass(1);
        inputTextEnd(e_InputField[2], class_data.m_CharacterLimit);
    }
    /// <summary>入力終了3</summary>
    public void OnInputTextEnd3() {
        SearchClass class_data = getSearchClass(2);
        inputTextEnd(e_InputField[3], class_data.m_CharacterLimit);
    }

    /// <summary>入力終了</summary>
    private void inputTextEnd(InputField input_field, int limit) {
        // A limit of 0 or less skips both the character filtering and the trimming below.
        if (limit <= 0) {
            return;
        }

        string ret = LanguageDataManager.Return4byteStringDelete(input_field.text);
        // Line breaks are removed so the search word stays on one line.
        ret = ret.Replace("\n", string.Empty);
        ret = ret.Replace(Environment.NewLine, string.Empty);

        input_field.text = ret;

        // バイト数で判定する
        int LimitByte = limit * 2;
        while (true) {
            int nNowBytes = StringUtil.GetByteLength(input_field.text);
            if (nNowBytes > LimitByte) {
                // 指定バイト数を超えていたら
                input_field.text = input_field.text.Substring(0, input_field.text.Length - 1);
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// Call before the user presses OK. The value is read only in OnClickOK.
    /// </summary>
    public void SetIsEmptyClose(bool is_empty_close) {
        m_isEmptyClose = is_empty_close;
    }
}
