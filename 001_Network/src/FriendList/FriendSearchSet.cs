/*
 * Drives a friend search or sort-and-filter panel: the caller picks a Mode and Type with SetMode,
 * the player fills up to four dependent choice stages through one shared ChoiceOkWindow popup, and
 * the caller polls IsEndSetting and IsDecided and then reads the outcome with GetResultSearch,
 * GetResultSort or the GetSns accessors. Each stage button puts a per-frame state machine in
 * Update into a START state, which fills and opens the popup. The matching WAIT state then stores
 * the chosen index and refreshes that stage and every later one. Choices live in
 * m_searchSelectIndex and m_sortSelectIndex, and static copies keep the last decided choices
 * between openings until StartMode zeroes them. In a home-town search, later stages list entries
 * for earlier choices: country, then area, then hometown.
 */
namespace FriendList
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// フレンド：検索絞込みセット
    /// </summary>
    public class FriendSearchSet : MonoBehaviour
    {
        //---------------------------------------------------
        // 定数値定義
        //---------------------------------------------------
        /// <summary>
        /// 設定数の最大値
        /// </summary>
        private static int SETTING_MAX = 4;

        //---------------------------------------------------
        // 列挙型定義
        //---------------------------------------------------
        /// <summary>
        /// モード
        /// </summary>
        public enum Mode
        {
            SEARCH = 0,
            SORT,
            /// <summary>
            /// SNS_SORT shares m_sortSelectIndex and the static sort memory with SORT. It also uses
            /// a separate single choice, m_sortSnsSelectIndex, which is edited through the SNS
            /// button.
            /// </summary>
            SNS_SORT,

            /// <summary>
            /// NUM is the starting value of m_mode and matches no case in the mode switches. Until
            /// SetMode runs, every choice list is empty and OnClickOK stores nothing.
            /// </summary>
            NUM
        }

        /// <summary>
        /// 検索カテゴリー
        /// </summary>
        private enum SearchCategory
        {
            INVITATION_ID = 0,  // IDで検索
            CLUB_NAME,          // クラブ名で検索
            CLUB_LEVEL,         // クラブレベルで検索
            HOME_TOWN,          // 出身地で検索
            NATIONALITY,        // 国籍で検索

            NUM
        }

        /// <summary>
        /// ソートカテゴリー
        /// </summary>
        private enum SortCategory
        {
            /// <summary>
            /// FILTER_NATIONALITY fills the FilterSetting in GetResultSort instead of the
            /// SortSetting. The two sort entries take their direction from SORT_RULE_LIST.
            /// </summary>
            SORT_LAST_PLAY_TIME = 0,    // 最終プレイ時間でソート
            FILTER_NATIONALITY,         // 国籍でフィルター
            SORT_CLUB_LV,               // クラブレベルでソート

            NUM
        }

        /// <summary>
        /// ステート
        /// </summary>
        private enum State
        {
            /// <summary>
            /// NONE is the idle state. Every button handler acts only in NONE, so a click while a
            /// popup is open, or after the panel has finished, is ignored.
            /// </summary>
            NONE = 0,

            /// <summary>
            /// Each START state runs for a single frame to fill and open the popup, then moves to
            /// its WAIT state, which polls the popup every frame until it ends.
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
            /// SELECT_SNS_START and SELECT_SNS_WAIT edit only the separate SNS choice. The SNS_0 to
            /// SNS_3 START states fill the popup with SnsAdd and then reuse the ordinary
            /// SELECT_n_WAIT states.
            /// </summary>
            SELECT_SNS_START,
            SELECT_SNS_WAIT,

            SELECT_SNS_0_START,
            SELECT_SNS_1_START,
            SELECT_SNS_2_START,
            SELECT_SNS_3_START,

            /// <summary>
            /// DECIDED and CANCELED are terminal. Only SetMode, which resets the state to NONE,
            /// leaves them, and IsEndSetting reports true for both.
            /// </summary>
            DECIDED,
            CANCELED,

            NUM
        }

        /// <summary>
        /// Type only chooses texts: the title, guide, warning and decide-button strings. It never
        /// changes which stages are shown or which results are produced.
        /// </summary>
        public enum Type
        {
            FRIEND = 0,
            FRIENDLY_MATCH,
            TRADE,

            NUM
        }

        //---------------------------------------------------
        // メンバ変数定義
        //---------------------------------------------------
        [SerializeField] public GameObject  e_SelectWindowPrefab;   // 選択ウィンドウPrefab

        /// <summary>
        /// Only e_InputField[1] is ever shown, for the typed search word. The updateSetting methods
        /// hide the other three fields every time they run.
        /// </summary>
        [SerializeField] public InputField[] e_InputField = new InputField[SETTING_MAX];          // 入力フィールド
        [SerializeField] public Text[]       e_TextInputFieldEmpty = new Text[SETTING_MAX];      // 空欄テキスト

        /// <summary>
        /// Per-stage buttons and their labels. updateSettingN shows button N only when that stage's
        /// choice list is non-empty, and writes the selected entry as the label.
        /// </summary>
        [SerializeField] public Button[]    e_ButtonSelect = new Button[SETTING_MAX];       // 選択ボタン
        [SerializeField] public Text[]      e_TextButtonSelect = new Text[SETTING_MAX];     // 選択肢テキスト

        [SerializeField] public Text e_TextTitle;       // タイトルテキスト
        [SerializeField] public Text e_TextInfo;        // 説明文テキスト
        [SerializeField] public Text e_TextWarn;        // 注意文テキスト
        [SerializeField] public Text e_TextDecideButton;    // 決定ボタンのテキスト

        /// <summary>
        /// Optional SNS button and label. updateSettingSns checks both for null, so a panel without
        /// them still works.
        /// </summary>
        [SerializeField] public Button e_SnsButtonSelect;
        [SerializeField] public Text e_TextSnsSelect;

        /// <summary>
        /// Both fields start at NUM, which matches no switch case, until SetMode assigns real
        /// values.
        /// </summary>
        private Mode           m_mode = Mode.NUM;    // モードタイプ
        private Type           m_type = Type.NUM;    // タイプ

        private State   m_state = State.NONE;// ステート
        /// <summary>
        /// Search-mode indices into each stage's choice list. A stage's index only means something
        /// relative to the earlier stages, so changing stage k resets every stage after k to 0.
        /// </summary>
        private int[]   m_searchSelectIndex = new int[SETTING_MAX];  // 検索絞込み選択インデックス
        /// <summary>
        /// The typed search word. In search mode Update copies it from e_InputField[1] every frame,
        /// and updateSetting1 writes it back into the field.
        /// </summary>
        private string  m_searchInputWord = string.Empty;           // 検索入力単語
        /// <summary>
        /// Shared popup, created in OnEnable and destroyed by SetActive(false). All stages use this
        /// one instance, and the state machine runs only one popup at a time.
        /// </summary>
        private ChoiceOkWindow m_selectWindow;  // 選択ウィンドウ
        /// <summary>
        /// Shared by SORT and SNS_SORT. Stage 0 picks the category and stage 1 picks the direction
        /// or the nationality. Stages 2 and 3 have no list in the sort modes and stay hidden.
        /// </summary>
        private int[]   m_sortSelectIndex = new int[SETTING_MAX];   // ソート選択インデックス
        private int     m_sortSnsSelectIndex;

        /// <summary>
        /// Positions must match the label order of the search list in getSelectList0. Index 0 maps
        /// to INVITATION_ID, and so on up to index 4 for NATIONALITY. Reordering one without the
        /// other makes a label pick the wrong category.
        /// </summary>
        private static readonly SearchCategory[] SEARCH_CATEGORY_LIST = new SearchCategory[]
        {
            SearchCategory.INVITATION_ID,
            SearchCategory.CLUB_NAME,
            SearchCategory.CLUB_LEVEL,
            SearchCategory.HOME_TOWN,
            SearchCategory.NATIONALITY,
        };

        /// <summary>
        /// Has the same positional link to the sort labels in getSelectList0: index 0 is last play
        /// time, 1 is the nationality filter and 2 is club level.
        /// </summary>
        private static readonly SortCategory[] SORT_CATEGORY_LIST = new SortCategory[]
        {
            SortCategory.SORT_LAST_PLAY_TIME,
            SortCategory.FILTER_NATIONALITY,
            SortCategory.SORT_CLUB_LV,
        };

        /// <summary>
        /// Maps the stage-1 direction index: 0 gives DOWN and 1 gives UP. getSelectList1 builds
        /// two-entry lists for both sort categories, so the first label always means DOWN.
        /// </summary>
        private static readonly SortSetting.Rule[] SORT_RULE_LIST = new SortSetting.Rule[]
        {
            SortSetting.Rule.DOWN,
            SortSetting.Rule.UP,
        };

        /// <summary>
        /// Read by getSnsSortCategory for SNS_SORT. Its contents equal SORT_CATEGORY_LIST, and
        /// GetSnsResultSortType reports the index plus one instead of the enum value.
        /// </summary>
        private static readonly SortCategory[] SNS_SORT_CATEGORY_LIST = new SortCategory[]
        {
            SortCategory.SORT_LAST_PLAY_TIME,
            SortCategory.FILTER_NATIONALITY,
            SortCategory.SORT_CLUB_LV,
        };

        // 前回起動時の設定
        private static int[] s_searchLastSelectIndex = new int[SETTING_MAX];    // 検索絞込み選択インデックス
        /// <summary>
        /// These fields are static, so they survive between panel instances and openings. OnClickOK
        /// writes them only on a decide, SetMode loads them, and StartMode zeroes the indices but
        /// not this word. A cancel leaves them unchanged, so the next SetMode restores the last
        /// decided choices.
        /// </summary>
        private static string s_searchLastWord = string.Empty;                 // 検索入力単語
        private static int[] s_sortLastSelectIndex = new int[SETTING_MAX];      // ソート選択インデックス
        /// <summary>
        /// Last decided SNS choice; only an SNS_SORT decide saves it.
        /// </summary>
        private static int s_sortSnsLastSelectIndex;

        /// <summary>
        /// 起動時
        /// </summary>
        void OnEnable()
        {
            // Creates the popup only when none exists. After SetActive(false) destroys it,
            // m_selectWindow is null again, and the next enable builds a fresh one.
            if (m_selectWindow == null)
            {
                GameObject select = Object.Instantiate(e_SelectWindowPrefab) as GameObject;
                // Places the popup beside this panel under the same parent. With
                // worldPositionStays set to false it takes the parent's layout instead of keeping
                // its world position, and it starts hidden until a stage opens it.
                select.transform.SetParent(this.transform.parent, false);

                select.SetActive(false);
                // The stage methods call this component without null checks, so the prefab must
                // carry a ChoiceOkWindow.
                m_selectWindow = select.GetComponent<ChoiceOkWindow>();
            }

            // Registers this panel with BackButtonManager. Update then passes OnClickClose to
            // BackButtonProc, so a back press acts like the close button.
            BackButtonManager.Instance.AddList(this.gameObject, false);
        }

        /// <summary>
        /// Shows or hides the panel. Hiding also unregisters it from BackButtonManager and destroys
        /// the popup. Showing it runs OnEnable once the object becomes active in the hierarchy, and
        /// OnEnable rebuilds the popup.
        /// </summary>
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
            if (!active)
            {
                BackButtonManager.Instance.DeleteList(this.gameObject);
                if (m_selectWindow != null)
                {
                    UnityEngine.Object.Destroy(m_selectWindow.gameObject);
                    m_selectWindow = null;
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // Runs one step of the stage state machine per frame. NONE, DECIDED and CANCELED match
            // no case and do nothing here.
            switch (m_state)
            {
                case State.SELECT_0_START:  stateSelect0Start();    break;
                case State.SELECT_0_WAIT:   stateSelect0Wait();     break;

                case State.SELECT_1_START:  stateSelect1Start();    break;
                case State.SELECT_1_WAIT:   stateSelect1Wait();     break;

                case State.SELECT_2_START:  stateSelect2Start();    break;
                case State.SELECT_2_WAIT:   stateSelect2Wait();     break;

                case State.SELECT_3_START:  stateSelect3Start();    break;
                case State.SELECT_3_WAIT:   stateSelect3Wait();     break;

                case State.SELECT_SNS_START: stateSelectSnsStart(); break;
                case State.SELECT_SNS_WAIT: stateSelectSnsWait(); break;
                case State.SELECT_SNS_0_START: stateSelectSns0Start(); break;
                case State.SELECT_SNS_1_START: stateSelectSns1Start(); break;
                case State.SELECT_SNS_2_START: stateSelectSns2Start(); break;
                case State.SELECT_SNS_3_START: stateSelectSns3Start(); break;
            }

            // Runs every frame after the state step, whatever the state. OnClickClose ignores the
            // back press unless the state is NONE.
            BackButtonManager.Instance.BackButtonProc(this.gameObject, this.OnClickClose);

            //検索テキストの変化を取る
            if (m_mode == Mode.SEARCH)
            {
                // Copies the typed text into m_searchInputWord every frame. OnClickOK and
                // GetResultSearch therefore see the latest input without any change callback.
                m_searchInputWord = e_InputField[1].text;
            }
        }

        /// <summary>
        /// Stage 0: fills the popup with the category labels, sets the title and texts for the
        /// current mode, and preselects the stored index. The second Select argument is false.
        /// </summary>
        private void stateSelect0Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.Add(getSelectList0());

            switch (m_mode)
            {
                case Mode.SEARCH:   // 検索
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SEARCH_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SEARCHLIST"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SEARCHGUIDE"));
                    m_selectWindow.Select(m_searchSelectIndex[0], false);
                    break;

                case Mode.SORT:     // ソート
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SORT_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST_2"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE_2"));
                    m_selectWindow.Select(m_sortSelectIndex[0], false);
                    break;
                case Mode.SNS_SORT:      // SNSソート
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SORT_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_SNS_FRIEND_SCATEGORY_03"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_SNS_FRIEND_SCATEGORY_02"));
                    m_selectWindow.Select(m_sortSelectIndex[0], false);
                    break;
            }

            // Moving to WAIT straight away makes this method run only once. stateSelect0Wait then
            // polls the popup every frame.
            m_state = State.SELECT_0_WAIT;
        }

        private void stateSelect0Wait()
        {
            // Stays in WAIT until the popup reports that it has ended. A cancelled popup returns
            // to NONE without changing any index.
            if (!m_selectWindow.IsEnd()) { return; }

            if (!m_selectWindow.IsCancel())
            {
                int index = m_selectWindow.GetSelectedIndex();

                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        // Only a new category resets the later stages. For example, switching from
                        // HOME_TOWN (index 3) to NATIONALITY (index 4) sets stages 1 to 3 to 0 and
                        // clears the typed word, because those values belonged to the old
                        // category. Picking the same category again keeps them.
                        if (m_searchSelectIndex[0] != index)
                        {
                            m_searchSelectIndex[0] = index;

                            m_searchSelectIndex[1] = 0; // クリア
                            m_searchSelectIndex[2] = 0; // クリア
                            m_searchSelectIndex[3] = 0; // クリア

                            m_searchInputWord = string.Empty;   // クリア
                        }
                        break;

                    case Mode.SORT:     // ソート
                        if (m_sortSelectIndex[0] != index)
                        {
                            m_sortSelectIndex[0] = index;

                            m_sortSelectIndex[1] = 0;   // クリア
                            m_sortSelectIndex[2] = 0;   // クリア
                            m_sortSelectIndex[3] = 0;   // クリア
                        }
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        if (m_sortSelectIndex[0] != index)
                        {
                            m_sortSelectIndex[0] = index;

                            m_sortSelectIndex[1] = 0;   // クリア
                            m_sortSelectIndex[2] = 0;   // クリア
                            m_sortSelectIndex[3] = 0;   // クリア
                        }
                        break;
                }

                // All four stages refresh because stage 0 decides what stages 1 to 3 show.
                // updateSetting1 also writes the cleared word into the input field before the next
                // Update copies the field back, so the clear sticks.
                updateSetting0();
                updateSetting1();
                updateSetting2();
                updateSetting3();
            }

            m_state = State.NONE;
        }

        /// <summary>
        /// Stage 1: its list depends on the stage-0 category. In search mode only HOME_TOWN and
        /// NATIONALITY set a title here, because the typed categories have no stage-1 list and keep
        /// this button hidden.
        /// </summary>
        private void stateSelect1Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.Add(getSelectList1());

            switch (m_mode)
            {
                case Mode.SEARCH:   // 検索
                    switch (getSearchCategory(m_searchSelectIndex[0]))
                    {
                        case SearchCategory.HOME_TOWN:  // 出身地で検索
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.COUTRY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE2"));
                            break;
                        case SearchCategory.NATIONALITY:   // 国籍で検索
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_REGIONSELECT_T_002"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"));
                            break;
                    }
                    m_selectWindow.Select(m_searchSelectIndex[1], false);
                    break;

                case Mode.SORT:     // ソート
                    switch (getSortCategory(m_sortSelectIndex[0]))
                    {
                        case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.LAST_PLAY_TIME);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST2"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE2"));
                            break;
                        case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.CLUB_LEVEL);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST4"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE4"));
                            break;
                        case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST3"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE3"));
                            break;
                   }
                   m_selectWindow.Select(m_sortSelectIndex[1], false);
                   break;

                case Mode.SNS_SORT:     // ソート
                    // SNS_SORT reads its category from the SNS table but uses the same titles and
                    // texts as SORT.
                    switch (getSnsSortCategory(m_sortSelectIndex[0]))
                    {
                        case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.LAST_PLAY_TIME);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST2"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE2"));
                            break;
                        case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.CLUB_LEVEL);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST4"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE4"));
                            break;
                        case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST3"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE3"));
                            break;
                    }
                    m_selectWindow.Select(m_sortSelectIndex[1], false);
                    break;

            }

            m_state = State.SELECT_1_WAIT;
        }

        /// <summary>
        /// Same pattern as stage 0, one level down. A changed stage-1 choice, such as a new
        /// country, resets stages 2 and 3 because they index the area and hometown lists of the old
        /// country. Stages 1 to 3 then refresh, and stage 0 and the typed word stay as they are.
        /// </summary>
        private void stateSelect1Wait()
        {
            if (!m_selectWindow.IsEnd()) { return; }

            if (!m_selectWindow.IsCancel())
            {
                int index = m_selectWindow.GetSelectedIndex();

                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        if (m_searchSelectIndex[1] != index)
                        {
                            m_searchSelectIndex[1] = index;

                            m_searchSelectIndex[2] = 0; // クリア
                            m_searchSelectIndex[3] = 0; // クリア
                        }
                        break;

                    case Mode.SORT:     // ソート
                        if (m_sortSelectIndex[1] != index)
                        {
                            m_sortSelectIndex[1] = index;

                            m_sortSelectIndex[2] = 0;   // クリア
                            m_sortSelectIndex[3] = 0;   // クリア
                        }
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        if (m_sortSelectIndex[1] != index)
                        {
                            m_sortSelectIndex[1] = index;

                            m_sortSelectIndex[2] = 0;   // クリア
                            m_sortSelectIndex[3] = 0;   // クリア
                        }
                        break;
                }

                updateSetting1();
                updateSetting2();
                updateSetting3();
            }

            m_state = State.NONE;
        }

        /// <summary>
        /// Stage 2 has entries only in a HOME_TOWN search, where it lists the areas of the country
        /// chosen at stage 1. In other modes the popup would get an empty list and no preselection.
        /// </summary>
        private void stateSelect2Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.Add(getSelectList2());

            if (m_mode == Mode.SEARCH)
            {
                if (getSearchCategory(m_searchSelectIndex[0]) == SearchCategory.HOME_TOWN)	// 出身地で検索
                {
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.CITY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_CITYLIST"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_CITYGUIDE"));
                }

                m_selectWindow.Select(m_searchSelectIndex[2], false);
            }

            m_state = State.SELECT_2_WAIT;
        }

        /// <summary>
        /// A new area resets the hometown index to 0, because hometown positions belong to the old
        /// area. Stages 2 and 3 then refresh.
        /// </summary>
        private void stateSelect2Wait()
        {
            if (!m_selectWindow.IsEnd()) { return; }

            if (!m_selectWindow.IsCancel())
            {
                int index = m_selectWindow.GetSelectedIndex();

                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        if (m_searchSelectIndex[2] != index)
                        {
                            m_searchSelectIndex[2] = index;

                            m_searchSelectIndex[3] = 0; // クリア
                        }
                        break;

                    case Mode.SORT:     // ソート
                        if (m_sortSelectIndex[2] != index)
                        {
                            m_sortSelectIndex[2] = index;

                            m_sortSelectIndex[3] = 0;   // クリア
                        }
                        break;
                    case Mode.SNS_SORT:     // ソート
                        if (m_sortSelectIndex[2] != index)
                        {
                            m_sortSelectIndex[2] = index;

                            m_sortSelectIndex[3] = 0;   // クリア
                        }
                        break;
                }

                updateSetting2();
                updateSetting3();
            }

            m_state = State.NONE;
        }

        /// <summary>
        /// Stage 3 lists the hometowns of the area chosen at stage 2, and only in a HOME_TOWN
        /// search.
        /// </summary>
        private void stateSelect3Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.Add(getSelectList3());

            if (m_mode == Mode.SEARCH)
            {
                if (getSearchCategory(m_searchSelectIndex[0]) == SearchCategory.HOME_TOWN)	// 出身地で検索
                {
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.HOMETOWN);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_HOMETOWNLIST"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_HOMETOWNGUIDE"));
                }

                m_selectWindow.Select(m_searchSelectIndex[3], false);
            }

            m_state = State.SELECT_3_WAIT;
        }

        /// <summary>
        /// Last stage: it stores the index with no later stage to reset, then refreshes only its
        /// own button.
        /// </summary>
        private void stateSelect3Wait()
        {
            if (!m_selectWindow.IsEnd()) { return; }

            if (!m_selectWindow.IsCancel())
            {
                int index = m_selectWindow.GetSelectedIndex();

                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        if (m_searchSelectIndex[3] != index)
                        {
                            m_searchSelectIndex[3] = index;
                        }
                        break;

                    case Mode.SORT:     // ソート
                        if (m_sortSelectIndex[3] != index)
                        {
                            m_sortSelectIndex[3] = index;
                        }
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        if (m_sortSelectIndex[3] != index)
                        {
                            m_sortSelectIndex[3] = index;
                        }
                        break;
                }

                updateSetting3();
            }

            m_state = State.NONE;
        }

        /// <summary>
        /// 「決定」ボタン：選択
        /// </summary>
        public void OnClickOK()
        {
            // Acts only when idle, so a decide click while a popup is open is ignored.
            if (m_state == State.NONE)
            {
                Sound.PlayDecideSE();

                switch (m_mode)
                {
                    case Mode.SEARCH:       // 検索
                        {
                            SearchSetting search = new SearchSetting();
                            // Builds the search result only to check it. An empty value keeps the
                            // state at NONE and the panel stays open, for example when no ID is
                            // typed or a hometown index is past its list. NATIONALITY always
                            // yields a non-empty value, which is "0" when the country index is
                            // past the list.
                            GetResultSearch(search);

                            if (!string.IsNullOrEmpty(search.m_Value))
                            {
                                // 前回の選択情報を記憶する
                                for (int i = 0; i < SETTING_MAX; i++)
                                { 
                                    // Saves only on a decide, so a later SetMode restores exactly
                                    // what was confirmed.
                                    s_searchLastSelectIndex[i] = m_searchSelectIndex[i];
                                }
                                s_searchLastWord = m_searchInputWord;

                                m_state = State.DECIDED;
                            }
                        }
                        break;

                    case Mode.SORT:
						{
                            // 前回の選択情報を記憶する
                            for (int i = 0; i < SETTING_MAX; i++)
                            {
                                s_sortLastSelectIndex[i] = m_sortSelectIndex[i];
                            }
                            // Sort mode always decides, because every sort category produces a
                            // usable result.
                            m_state = State.DECIDED;
						}
                        break;
                    case Mode.SNS_SORT:     // ソート
                        // 前回の選択情報を記憶する
                        for (int i = 0; i < SETTING_MAX; i++)
                        {
                            s_sortLastSelectIndex[i] = m_sortSelectIndex[i];
                        }
                        // Only SNS_SORT also saves the SNS choice; SORT leaves
                        // s_sortSnsLastSelectIndex as it was.
                        s_sortSnsLastSelectIndex = m_sortSnsSelectIndex;
                        m_state = State.DECIDED;
                        break;
                }
            }
        }

        /// <summary>
        /// 「戻る」ボタン：選択
        /// </summary>
        public void OnClickClose()
        {
            if (m_state == State.NONE)
            {
                Sound.PlayCancelSE();

                // Terminal state, reported through IsEndSetting. The choices made since SetMode
                // are not saved.
                m_state = State.CANCELED;
            }
        }

        // ↓ボタン接続用メソッド
        public void OnClickButtonSelect0() { if (m_state == State.NONE) { Sound.PlayDecideSE(); m_state = State.SELECT_0_START; } }
        /// <summary>
        /// These stage buttons, like the one for stage 0 above, only set a START state. The popup
        /// opens on the next Update, so the click sound plays one frame before the window appears.
        /// </summary>
        public void OnClickButtonSelect1() { if (m_state == State.NONE) { Sound.PlayDecideSE(); m_state = State.SELECT_1_START; } }
        public void OnClickButtonSelect2() { if (m_state == State.NONE) { Sound.PlayDecideSE(); m_state = State.SELECT_2_START; } }
        public void OnClickButtonSelect3() { if (m_state == State.NONE) { Sound.PlayDecideSE(); m_state = State.SELECT_3_START; } }
        // ↑

        /// <summary>
        /// 検索/ソートの絞込み開始
        /// </summary>
        /// <param name="mode">モード</param>
        public void SetMode(Mode mode, Type type)
        {
            // Loads the saved choices instead of starting empty, and returns the state to NONE,
            // which is the only way out of DECIDED or CANCELED. Stage buttons need m_selectWindow,
            // so the object must have been enabled before a stage is opened.
            m_mode = mode;
            m_type = type;
            m_state = State.NONE;

            // Both arrays load whatever the mode, so switching between search and sort keeps each
            // mode's own memory.
            for (int i = 0; i < SETTING_MAX; i++)
            {
                m_searchSelectIndex[i]  = s_searchLastSelectIndex[i];   // 検索記憶
                m_sortSelectIndex[i]    = s_sortLastSelectIndex[i];     // ソート記憶
            }
            m_sortSnsSelectIndex = s_sortSnsLastSelectIndex;
            m_searchInputWord = s_searchLastWord;
                
            // Texts are set first, then the stage buttons in order 0 to 3, because each later list
            // is built from the indices of the earlier stages.
            setTitle();
            setInfoText();
            setWarnText();
            setDecideButtonText();
            
            updateSetting0();
            updateSetting1();
            updateSetting2();
            updateSetting3();
            updateSettingSns();
        }

        /// <summary>
        /// Shows the stage-0 button labelled with the current category. The list is empty only
        /// while no real mode is set, which hides the button. The stored index is used directly, so
        /// it must lie inside the list.
        /// </summary>
        private void updateSetting0()
        {
            bool active = false;
            bool activeInputField = false;
            System.Collections.Generic.List<string> selectList = getSelectList0();
            if (selectList.Count > 0)
            {
                active = true;

                int index = 0;
                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        index = m_searchSelectIndex[0];
                        break;

                    case Mode.SORT:     // ソート
                        index = m_sortSelectIndex[0];
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        index = m_sortSelectIndex[0];
                        break;
                }

                e_TextButtonSelect[0].text = selectList[index];
            }

            e_ButtonSelect[0].gameObject.SetActive(active);
            // Stage 0 never uses a typed field.
            e_InputField[0].gameObject.SetActive(activeInputField);

            // The warning depends on the stage-0 category, so it refreshes whenever this stage
            // does.
            setWarnText();  // 同時に表示条件を更新する
        }

        /// <summary>
        /// Stage 1 shows either a choice button or the typed-input field. If there is a list
        /// (HOME_TOWN, NATIONALITY or any sort category), the button appears. If search mode has no
        /// list, the field appears with integer input for INVITATION_ID and CLUB_LEVEL, standard
        /// text for CLUB_NAME, and a matching placeholder.
        /// </summary>
        private void updateSetting1()
        {
            bool active = false;
            bool activeInputField = false;
            System.Collections.Generic.List<string> selectList = getSelectList1();
            if (selectList.Count > 0)
            {
                active = true;

                int index = 0;
                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        index = m_searchSelectIndex[1];
                        break;

                    case Mode.SORT:     // ソート
                        index = m_sortSelectIndex[1];
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        index = m_sortSelectIndex[1];
                        break;
                }

                e_TextButtonSelect[1].text = selectList[index];
            }
            else if (m_mode == Mode.SEARCH)
            {
                // Writes the stored word into the field before showing it, so a word cleared by
                // stage 0 also disappears from the screen.
                e_InputField[1].text = m_searchInputWord;

                switch (getSearchCategory(m_searchSelectIndex[0]))
                {
                    case SearchCategory.INVITATION_ID:
                        activeInputField = true;
                        e_InputField[1].contentType = InputField.ContentType.IntegerNumber;
                        e_TextInputFieldEmpty[1].text = TextDataManager.Change("MSG_COMMON_T_FREEWORDUSERID");
                        break;

                    case SearchCategory.CLUB_NAME:
                        activeInputField = true;
                        e_InputField[1].contentType = InputField.ContentType.Standard;
                        e_TextInputFieldEmpty[1].text = TextDataManager.Change("MSG_COMMON_T_FREEWORDUSERNAME");
                        break;

                    case SearchCategory.CLUB_LEVEL:
                        activeInputField = true;
                        e_InputField[1].contentType = InputField.ContentType.IntegerNumber;
                        e_TextInputFieldEmpty[1].text = TextDataManager.Change("MSG_COMMON_T_FREEWORDCLUBLEVEL");
                        break;
                }

            }

            // Button and field are toggled separately: in search mode at most one of them is
            // active, and in an unset mode both are hidden.
            e_ButtonSelect[1].gameObject.SetActive(active);
            e_InputField[1].gameObject.SetActive(activeInputField);
        }

        /// <summary>
        /// Only a HOME_TOWN search has a stage-2 list; otherwise the button is hidden. This stage's
        /// input field is always hidden.
        /// </summary>
        private void updateSetting2()
        {
            bool active = false;
            bool activeInputField = false;
            System.Collections.Generic.List<string> selectList = getSelectList2();
            if (selectList.Count > 0)
            {
                active = true;

                int index = 0;
                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        index = m_searchSelectIndex[2];
                        break;

                    case Mode.SORT:     // ソート
                        index = m_sortSelectIndex[2];
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        index = m_sortSelectIndex[2];
                        break;
                }

                e_TextButtonSelect[2].text = selectList[index];
            }

            e_ButtonSelect[2].gameObject.SetActive(active);
            e_InputField[2].gameObject.SetActive(activeInputField);
        }

        /// <summary>
        /// Same as stage 2, but the list is empty unless the stored area index falls inside the
        /// area list.
        /// </summary>
        private void updateSetting3()
        {
            bool active = false;
            bool activeInputField = false;
            System.Collections.Generic.List<string> selectList = getSelectList3();
            if (selectList.Count > 0)
            {
                active = true;

                int index = 0;
                switch (m_mode)
                {
                    case Mode.SEARCH:   // 検索
                        index = m_searchSelectIndex[3];
                        break;

                    case Mode.SORT:     // ソート
                        index = m_sortSelectIndex[3];
                        break;
                    case Mode.SNS_SORT:      // SNSソート
                        index = m_sortSelectIndex[3];
                        break;
                }

                e_TextButtonSelect[3].text = selectList[index];
            }
            
            e_ButtonSelect[3].gameObject.SetActive(active);
            e_InputField[3].gameObject.SetActive(activeInputField);
        }

        /// <summary>
        /// The search title depends only on whether Type is TRADE, and both sort modes share one
        /// title. If no title text is assigned, the title is skipped.
        /// </summary>
        private void setTitle()
        {
            string title = string.Empty;
            switch (m_mode)
            {
                case Mode.SEARCH:       // 検索
                    if (m_type == Type.TRADE)
                    {
                        title = TextDataManager.Change("MSG_TRADE_T_TITLE_SEARCH");
                    }
                    else
                    {
                        title = TextDataManager.Change("MSG_COMMON_T_FREEWORDUSERNAME_TITLE");
                    }
                    break;

                case Mode.SORT:     // ソート
                case Mode.SNS_SORT:      // SNSソート
                    title = TextDataManager.Change("MSG_FRIENDSHIP_T_SORTTITLE");
                    break;
            }

            if (e_TextTitle != null)
            {
                e_TextTitle.text = title;
            }
        }

        /// <summary>
        /// The search guide depends on FRIEND versus the other types, while the sort guides depend
        /// on TRADE versus the others.
        /// </summary>
        private void setInfoText()
        {
            string text = string.Empty;
            switch (m_mode)
            {
                case Mode.SEARCH:       // 検索
                    if (m_type == Type.FRIEND)
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_T_SEARCHGUID");
                    }
                    else
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_T_FREEMATCHSEARCH");
                    }
                    break;

                case Mode.SORT:     // ソート
                    if (m_type == Type.TRADE)
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_T_SORTGUIDE02");
                    }
                    else
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_T_SORTGUIDE01");
                    }
                    break;
                case Mode.SNS_SORT:      // SNSソート
                    if (m_type == Type.TRADE)
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_T_SORTGUIDE02");
                    }
                    else
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_T_SORTGUIDE01");
                    }
                    break;
            }

            e_TextInfo.text = text;
        }

        /// <summary>
        /// Shows a warning only for a FRIENDLY_MATCH search where BelleVoUtility.IsLockedCup() is
        /// false and the category is not HOME_TOWN. In every other case the text is emptied, which
        /// also removes an earlier warning after a category change.
        /// </summary>
        private void setWarnText()
        {
            string text = string.Empty;
            if (m_mode == Mode.SEARCH)
            {
                if (m_type == Type.FRIENDLY_MATCH &&
                !BelleVoUtility.IsLockedCup() &&
                    getSearchCategory(m_searchSelectIndex[0]) != SearchCategory.HOME_TOWN) {
                    
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_D_FREEMATCHSEARCH_WARNING");
                    }
                }
            }
            e_TextWarn.text = text;
        }

        /// <summary>
        /// Search mode and FRIEND sorts use the same decide label; the other sort types use a
        /// different key.
        /// </summary>
        private void setDecideButtonText()
        {
            string text = string.Empty;
            switch (m_mode)
            {
                case Mode.SEARCH:       // 検索
                    text = TextDataManager.Change("MSG_COMMON_B_OK");
                    break;

                case Mode.SORT:         // ソート
                    if (m_type == Type.FRIEND)
                    {
                        text = TextDataManager.Change("MSG_COMMON_B_OK");
                    }
                    else
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_B_SEARCH02");
                    }
                    break;
                case Mode.SNS_SORT:         // SNSソート
                    if (m_type == Type.FRIEND)
                    {
                        text = TextDataManager.Change("MSG_COMMON_B_OK");
                    }
                    else
                    {
                        text = TextDataManager.Change("MSG_FRIENDSHIP_B_SEARCH02");
                    }
                    break;
            }


            if (e_TextDecideButton != null)
            {
                e_TextDecideButton.text = text;
            }
        }

        /// <summary>
        /// 絞込み終了したかどうか
        /// </summary>
        /// <returns>true.終了しました / false.まだ終了していません</returns>
        public bool IsEndSetting()
        {
            // True for both decided and cancelled; callers then use IsDecided to tell the two
            // apart.
            return (m_state == State.DECIDED || m_state == State.CANCELED);
        }

        /// <summary>
        /// 絞込み決定したかどうか
        /// </summary>
        /// <returns>true.絞込み決定 / false.待機中、キャンセルされた</returns>
        public bool IsDecided()
        {
            return (m_state == State.DECIDED);
        }

        /// <summary>
        /// 絞込み検索の結果を取得
        /// </summary>
        /// <param name="search">絞込み検索の情報</param>
        public void GetResultSearch(SearchSetting search)
        {
            // A null argument returns at once and leaves everything unchanged.
            if (search == null) { return; }

            // 初期化
            search.m_Type = SearchSetting.Type.NONE;
            // Resets first, so an index past its list below leaves an empty value instead of data
            // from an earlier call.
            search.m_Value = string.Empty;

            switch (getSearchCategory(m_searchSelectIndex[0]))
            {
                case SearchCategory.INVITATION_ID: // IDで検索
                    search.m_Type = SearchSetting.Type.INVITATION_ID;
                    // The three typed categories pass on the raw input word, limited only by the
                    // field's content type.
                    search.m_Value = m_searchInputWord;
                    break;

                case SearchCategory.CLUB_NAME: // クラブ名で検索
                    search.m_Type = SearchSetting.Type.CLUB_NAME;
                    search.m_Value = m_searchInputWord;
                    break;

                case SearchCategory.CLUB_LEVEL: // クラブレベルで検索
                    search.m_Type = SearchSetting.Type.CLUB_LEVEL;
                    search.m_Value = m_searchInputWord;
                    break;

                case SearchCategory.HOME_TOWN:  // 出身地で検索
                    search.m_Type = SearchSetting.Type.HOME_TOWN;
                    {
                        //--------------------
                        // 国IDを取得
                        int nationalityId = getNationalityId(m_searchSelectIndex[1]);

                        //--------------------
                        // 都市IDを取得
                        AreaData[] areaList = AreaDataManager.MakeList(nationalityId);
                        // Walks from country to area to hometown using the stored indices. For
                        // example, indices 2, 1 and 0 give the id of the first hometown in the
                        // second area of the third listed country. Each bound check leaves the
                        // value empty if a list is shorter than its stored index.
                        if (areaList.Length > m_searchSelectIndex[2])
                        {
                            int areaId = areaList[m_searchSelectIndex[2]].id;

                            //--------------------
                            // 地元IDを取得
                            HometownData[] homeTownList = HometownDataManager.MakeList(areaId);
                            if (homeTownList.Length > m_searchSelectIndex[3])
                            {
                                int hometownId = homeTownList[m_searchSelectIndex[3]].id;
                                search.m_Value = hometownId.ToString();
                            }
                        }
                    }
                    break;

                case SearchCategory.NATIONALITY:    // 国籍で検索
                    search.m_Type = SearchSetting.Type.NATIONALITY;
                    {
                        // getNationalityId returns 0 for an index past the list, and that still
                        // becomes the string "0".
                        int nationalityId = getNationalityId(m_searchSelectIndex[1]);
                        search.m_Value = nationalityId.ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// 絞込みソートの結果を取得
        /// </summary>
        /// <param name="sort">絞込みソートの情報</param>
        public void GetResultSort(SortSetting sort, FilterSetting filter)
        {
            if (sort == null || filter == null) { return; }

            // 初期化
            sort.m_Type     = SortSetting.Type.NONE;
            // Defaults are no sort type, DOWN, no filter and value 0. The chosen category
            // overwrites only one side, so a filter result leaves the sort at NONE and a sort
            // result leaves the filter at NONE.
            sort.m_Rule     = SortSetting.Rule.DOWN;
            filter.m_Type   = FilterSetting.Type.NONE;
            filter.m_Value  = 0;

            switch (getSortCategory(m_sortSelectIndex[0]))
            {
                case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                    sort.m_Type     = SortSetting.Type.LAST_PLAY_TIME;
                    // Index 0 gives DOWN and index 1 gives UP, matching the first and second
                    // stage-1 labels.
                    sort.m_Rule     = getSortRule(m_sortSelectIndex[1]);
                    break;

                case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                    sort.m_Type     = SortSetting.Type.CLUB_LEVEL;
                    sort.m_Rule     = getSortRule(m_sortSelectIndex[1]);
                    break;

                case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                    filter.m_Type   = FilterSetting.Type.NATIONALITY_ID;
                    // The filter value is the country id at the stored stage-1 position, or 0 if
                    // that position is past the list.
                    filter.m_Value  = getNationalityId(m_sortSelectIndex[1]);
                    break;
            }
        }

        /// <summary>
        /// Builds fresh labels on every call. The order is positional and must match
        /// SEARCH_CATEGORY_LIST or SORT_CATEGORY_LIST. An unset mode gives an empty list.
        /// </summary>
        private System.Collections.Generic.List<string> getSelectList0()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            switch (m_mode)
            {
                case Mode.SEARCH:       // 検索
                    // Five search labels for indices 0 to 4, in the order INVITATION_ID,
                    // CLUB_NAME, CLUB_LEVEL, HOME_TOWN, NATIONALITY.
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE08"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE09"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE07"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE05"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SEARCHTYPE01"));
                    break;

                case Mode.SORT:     // ソート
                    // Three sort labels for indices 0 to 2, in SORT_CATEGORY_LIST order.
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SORTTYPE01"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SORTTYPE02"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SORTTYPE03"));
                    break;
                case Mode.SNS_SORT:      // SNSソート
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SORTTYPE01"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SORTTYPE02"));
                    list.Add(TextDataManager.Change("MSG_COMMON_B_SORTTYPE03"));
                    break;
            }

            return list;
        }

        /// <summary>
        /// Stage-1 labels: the country list for a HOME_TOWN or NATIONALITY search and for the
        /// nationality filter, and two direction labels for each sort category. The typed search
        /// categories get an empty list, which makes updateSetting1 show the input field instead.
        /// </summary>
        private System.Collections.Generic.List<string> getSelectList1()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            switch (m_mode)
            {
                case Mode.SEARCH:   // 検索
                    switch (getSearchCategory(m_searchSelectIndex[0]))
                    {
                        case SearchCategory.HOME_TOWN:  // 出身地で検索
                        case SearchCategory.NATIONALITY:   // 国籍で検索
                            {
                                // The list is rebuilt from NationalityDataManager.MakeChoiceList()
                                // on each call. getNationalityId reads the same call, so position
                                // i here and there refer to the same country as long as that list
                                // keeps its order.
                                NationalityData[] nationalityList = NationalityDataManager.MakeChoiceList();
                                for (int i = 0; i < nationalityList.Length; i++)
                                {
                                    string  format;
                                    format = TextDataManager.Change("MSG_COMMON_B_SEARCHCOUNTRY");
                                    list.Add(string.Format(format, nationalityList[i].name));
                                }
                            }
                            break;
                    }
                    break;

                case Mode.SORT:     // ソート
                    switch (getSortCategory(m_sortSelectIndex[0]))
                    {
                        case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                            // Two entries in SORT_RULE_LIST order: the first maps to DOWN and the
                            // second to UP.
                            list.Add(TextDataManager.Change("MSG_COMMON_B_NEAR"));
                            list.Add(TextDataManager.Change("MSG_COMMON_B_FAR"));
                            break;
                        case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                            list.Add(TextDataManager.Change("MSG_COMMON_B_HIGH"));
                            list.Add(TextDataManager.Change("MSG_COMMON_B_LOW"));
                            break;
                        case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                            {
                                NationalityData[] nationalityList = NationalityDataManager.MakeChoiceList();
                                for (int i = 0; i < nationalityList.Length; i++)
                                {
                                    string  format;
                                    format = TextDataManager.Change("MSG_COMMON_B_SORTCOUNTRY");
                                    list.Add(string.Format(format, nationalityList[i].name));
                                }
                            }
                            break;
                    }
                    break;
                case Mode.SNS_SORT:      // SNSソート
                    switch (getSnsSortCategory(m_sortSelectIndex[0]))
                    {
                        case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                            list.Add(TextDataManager.Change("MSG_COMMON_B_NEAR"));
                            list.Add(TextDataManager.Change("MSG_COMMON_B_FAR"));
                            break;
                        case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                            list.Add(TextDataManager.Change("MSG_COMMON_B_HIGH"));
                            list.Add(TextDataManager.Change("MSG_COMMON_B_LOW"));
                            break;
                        case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                            {
                                NationalityData[] nationalityList = NationalityDataManager.MakeChoiceList();
                                for (int i = 0; i < nationalityList.Length; i++)
                                {
                                    string  format;
                                    format = TextDataManager.Change("MSG_COMMON_B_SORTCOUNTRY");
                                    list.Add(string.Format(format, nationalityList[i].name));
                                }
                            }
                            break;
                    }
                    break;
            }

            return list;
        }

        /// <summary>
        /// Labels for the areas of the country chosen at stage 1; empty outside a HOME_TOWN search.
        /// If the stage-1 index is past the country list, getNationalityId gives 0 and the list
        /// holds whatever AreaDataManager.MakeList returns for 0.
        /// </summary>
        private System.Collections.Generic.List<string> getSelectList2()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            if ((m_mode == Mode.SEARCH) &&
                (getSearchCategory(m_searchSelectIndex[0]) == SearchCategory.HOME_TOWN)) // 出身地で検索
            {
                int nationalityId = getNationalityId(m_searchSelectIndex[1]);

                AreaData[] areaList = AreaDataManager.MakeList(nationalityId);
                for (int i = 0; i < areaList.Length; i++)
                {
                    string  format;
                    format = TextDataManager.Change("MSG_COMMON_B_SEARCHCITY");
                    list.Add(string.Format(format, areaList[i].name));
                }
            }

            return list;
        }

        private System.Collections.Generic.List<string> getSelectList3()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            if ((m_mode == Mode.SEARCH) &&
                (getSearchCategory(m_searchSelectIndex[0]) == SearchCategory.HOME_TOWN)) // 出身地で検索
            {
                int nationalityId = getNationalityId(m_searchSelectIndex[1]);

                AreaData[] areaList = AreaDataManager.MakeList(nationalityId);
                // Lists hometowns only when the stored area index is inside the area list.
                // Otherwise the list stays empty and stage 3 is hidden.
                if (areaList.Length > m_searchSelectIndex[2])
                {
                    int areaId = areaList[m_searchSelectIndex[2]].id;

                    HometownData[] homeTownList = HometownDataManager.MakeList(areaId);
                    for (int i = 0; i < homeTownList.Length; i++)
                    {
                        string  format;
                        format = TextDataManager.Change("MSG_COMMON_B_SEARCHHOMETOWN");
                        list.Add(string.Format(format, homeTownList[i].name));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The array is indexed directly, so the index must be 0 to 4.
        /// </summary>
        private static SearchCategory getSearchCategory(int index)
        {
            return SEARCH_CATEGORY_LIST[index];
        }

        /// <summary>
        /// The index must be 0 to 2.
        /// </summary>
        private static SortCategory getSortCategory(int index)
        {
            return SORT_CATEGORY_LIST[index];
        }

        /// <summary>
        /// The index must be 0 or 1.
        /// </summary>
        private static SortSetting.Rule getSortRule(int index)
        {
            return SORT_RULE_LIST[index];
        }

        private static SortCategory getSnsSortCategory(int index)
        {
            return SNS_SORT_CATEGORY_LIST[index];
        }

        /// <summary>
        /// Returns the id at a position in the country list. Any index at or past the end of the
        /// list returns 0 instead of throwing.
        /// </summary>
        private static int getNationalityId(int index)
        {
            int nationalityId = 0;

            NationalityData[] nationalityList = NationalityDataManager.MakeChoiceList();
            if (nationalityList.Length > index) 
            { 
                nationalityId = nationalityList[index].id; 
            }

            return nationalityId;
        }

        /// <summary>
        /// Zeroes the remembered indices for both modes and the SNS choice, so the next SetMode
        /// starts every stage at its first entry. s_searchLastWord is not cleared.
        /// </summary>
        public void StartMode()
        {
            for (int i = 0; i < SETTING_MAX; i++)
            {
                s_searchLastSelectIndex[i] = 0;
                s_sortLastSelectIndex[i] = 0;
            }
            s_sortSnsLastSelectIndex = 0;
        }

        // ↓ボタン接続用メソッド
        public void OnClickButtonSelectSns () { if (m_state == State.NONE) { if (Sound.mIsSoundLoad) { Sound.PlayDecideSE(); } m_state = State.SELECT_SNS_START; } }
        /// <summary>
        /// SNS variants of the stage buttons. The SNS selector button above it skips the sound when
        /// Sound.mIsSoundLoad is false, while these always play it.
        /// </summary>
        public void OnClickButtonSelectSns0 () { if (m_state == State.NONE) { Sound.PlayDecideSE (); m_state = State.SELECT_SNS_0_START; } }
        public void OnClickButtonSelectSns1 () { if (m_state == State.NONE) { Sound.PlayDecideSE (); m_state = State.SELECT_SNS_1_START; } }
        public void OnClickButtonSelectSns2 () { if (m_state == State.NONE) { Sound.PlayDecideSE (); m_state = State.SELECT_SNS_2_START; } }
        public void OnClickButtonSelectSns3 () { if (m_state == State.NONE) { Sound.PlayDecideSE (); m_state = State.SELECT_SNS_3_START; } }

        /// <summary>
        /// Same as stateSelect0Start but fills the popup with SnsAdd. It then continues in the
        /// ordinary SELECT_0_WAIT state, so the choice is stored and the stages refresh exactly as
        /// with the normal button.
        /// </summary>
        private void stateSelectSns0Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.SnsAdd(getSelectList0());

            switch (m_mode)
            {
                case Mode.SEARCH:   // 検索
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SEARCH_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SEARCHLIST"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SEARCHGUIDE"));
                    m_selectWindow.Select(m_searchSelectIndex[0], false);
                    break;

                case Mode.SORT:     // ソート
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SORT_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST_2"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE_2"));
                    m_selectWindow.Select(m_sortSelectIndex[0], false);
                    break;
                case Mode.SNS_SORT:      // SNSソート
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SORT_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_SNS_FRIEND_SCATEGORY_03"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_SNS_FRIEND_SCATEGORY_02"));
                    m_selectWindow.Select(m_sortSelectIndex[0], false);
                    break;
            }

            m_state = State.SELECT_0_WAIT;
        }

        /// <summary>
        /// Like stateSelect1Start but with SnsAdd, and the NATIONALITY subtitle key here differs
        /// from the normal stage-1 one. It continues in SELECT_1_WAIT.
        /// </summary>
        private void stateSelectSns1Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.SnsAdd(getSelectList1());

            switch (m_mode)
            {
                case Mode.SEARCH:   // 検索
                    switch (getSearchCategory(m_searchSelectIndex[0]))
                    {
                        case SearchCategory.HOME_TOWN:  // 出身地で検索
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.COUTRY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE2"));
                            break;
                        case SearchCategory.NATIONALITY:   // 国籍で検索
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_COUNTRYLIST"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_COUNTRYGUIDE"));
                            break;
                    }
                    m_selectWindow.Select(m_searchSelectIndex[1], false);
                    break;

                case Mode.SORT:     // ソート
                    switch (getSortCategory(m_sortSelectIndex[0]))
                    {
                        case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.LAST_PLAY_TIME);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST2"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE2"));
                            break;
                        case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.CLUB_LEVEL);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST4"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE4"));
                            break;
                        case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST3"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE3"));
                            break;
                    }
                    m_selectWindow.Select(m_sortSelectIndex[1], false);
                    break;

                case Mode.SNS_SORT:     // ソート
                    switch (getSnsSortCategory(m_sortSelectIndex[0]))
                    {
                        case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.LAST_PLAY_TIME);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST2"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE2"));
                            break;
                        case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.CLUB_LEVEL);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST4"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE4"));
                            break;
                        case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                            m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.NATIONALITY);
                            m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST3"));
                            m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE3"));
                            break;
                    }
                    m_selectWindow.Select(m_sortSelectIndex[1], false);
                    break;

            }

            m_state = State.SELECT_1_WAIT;
        }

        /// <summary>
        /// SnsAdd version of stateSelect2Start; it continues in SELECT_2_WAIT.
        /// </summary>
        private void stateSelectSns2Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.SnsAdd(getSelectList2());

            if (m_mode == Mode.SEARCH)
            {
                if (getSearchCategory(m_searchSelectIndex[0]) == SearchCategory.HOME_TOWN)	// 出身地で検索
                {
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.CITY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_CITYLIST"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_CITYGUIDE"));
                }

                m_selectWindow.Select(m_searchSelectIndex[2], false);
            }

            m_state = State.SELECT_2_WAIT;
        }

        /// <summary>
        /// SnsAdd version of stateSelect3Start; it continues in SELECT_3_WAIT.
        /// </summary>
        private void stateSelectSns3Start()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.SnsAdd(getSelectList3());

            if (m_mode == Mode.SEARCH)
            {
                if (getSearchCategory(m_searchSelectIndex[0]) == SearchCategory.HOME_TOWN)	// 出身地で検索
                {
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.HOMETOWN);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_HOMETOWNLIST"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_HOMETOWNGUIDE"));
                }

                m_selectWindow.Select(m_searchSelectIndex[3], false);
            }

            m_state = State.SELECT_3_WAIT;
        }

        public int GetSnsResultSortType()
        {
            // One-based category: stage-0 indices 0, 1 and 2 give 1, 2 and 3, for last play time,
            // the nationality filter and club level.
            return m_sortSelectIndex[0] + 1;
        }

        public int GetSnsResultSortValue()
        {
            // For the two sort categories this returns the one-based direction, so index 0 gives 1
            // and index 1 gives 2. For the nationality filter it returns the country id, or 0 if
            // the index is past the list.
            int ret = 0;
            switch (getSnsSortCategory(m_sortSelectIndex[0]))
            {
                case SortCategory.SORT_LAST_PLAY_TIME:  // 最終プレイ時間でソート
                    ret = m_sortSelectIndex[1] + 1;
                    break;

                case SortCategory.SORT_CLUB_LV:     // クラブレベルでソート
                    ret = m_sortSelectIndex[1] + 1;
                    break;

                case SortCategory.FILTER_NATIONALITY:   // 国籍でフィルター
                    ret = getNationalityId(m_sortSelectIndex[1]);
                    break;
            }

            return ret;
        }
        public int GetSnsResultSort()
        {
            // One-based SNS choice: indices 0 to 2 give 1 to 3, in getSelectListSns label order.
            return m_sortSnsSelectIndex + 1;
        }

        /// <summary>
        /// Three fixed labels whose order defines the SNS choice index: keys 01, 03, then 02.
        /// </summary>
        private System.Collections.Generic.List<string> getSelectListSns()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

            list.Clear();

            list.Add(TextDataManager.Change("MSG_SNS_FRIEND_SORT_01"));
            list.Add(TextDataManager.Change("MSG_SNS_FRIEND_SORT_03"));
            list.Add(TextDataManager.Change("MSG_SNS_FRIEND_SORT_02"));

            return list;
        }

        /// <summary>
        /// The list always has three entries, so the SNS button is always shown when it is
        /// assigned. The stored SNS index is used directly and must be 0 to 2.
        /// </summary>
        private void updateSettingSns()
        {
            bool active = false;
            System.Collections.Generic.List<string> selectList = getSelectListSns();
            if (selectList.Count > 0)
            {
                active = true;

                int index = 0;
                index = m_sortSnsSelectIndex;

                if (e_TextSnsSelect != null)
                {            
                    e_TextSnsSelect.text = selectList[index];
                }
            }

            if (e_SnsButtonSelect != null)
            {
                e_SnsButtonSelect.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Only SNS_SORT sets the titles and preselects the stored choice. In other modes the popup
        /// opens with the labels but no title or preselection.
        /// </summary>
        private void stateSelectSnsStart()
        {
            m_selectWindow.OpenWindow();
            m_selectWindow.SnsAdd(getSelectListSns());

            switch (m_mode)
            {
                case Mode.SNS_SORT:     // ソート
                    m_selectWindow.SetTitle(ChoiceOkWindow.TitleType.SORT_CATEGORY);
                    m_selectWindow.SetSubTitle(TextDataManager.Change("MSG_COMMON_T_SORTLIST_2"));
                    m_selectWindow.SetInfoText(TextDataManager.Change("MSG_COMMON_T_SORTGUIDE_2"));
                    m_selectWindow.Select(m_sortSnsSelectIndex, false);
                    break;
            }

            m_state = State.SELECT_SNS_WAIT;
        }

        /// <summary>
        /// Stores the SNS choice only in SNS_SORT, then refreshes the SNS button and all four
        /// stages. No stage index is reset.
        /// </summary>
        private void stateSelectSnsWait()
        {
            if (!m_selectWindow.IsEnd()) { return; }

            if (!m_selectWindow.IsCancel())
            {
                int index = m_selectWindow.GetSelectedIndex();
                switch (m_mode)
                {
                    case Mode.SNS_SORT:      // SNSソート
                        if (m_sortSnsSelectIndex != index)
                        {
                            m_sortSnsSelectIndex = index;
                        }
                        break;
                }

                updateSettingSns();
                updateSetting0();
                updateSetting1();
                updateSetting2();
                updateSetting3();
            }

            m_state = State.NONE;
        }
    }
}
