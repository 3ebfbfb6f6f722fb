/*
 * Drives the formation screen's top menu. Init stores the match and edit type, locks the reserve
 * change button for rematch and score editing, and switches between the enemy-info panel and the
 * normal button set through ChangeEnemyWindow and SetDisp. The formation canvas and the regulation
 * window are created on first use, or adopted if a clone is already in the scene, and destroyed in
 * OnDisable. The regulation button picks a rulebook source from the match type, game mode or entry
 * cup. It either shows one rulebook text or builds and caches a list of running cups whose texts
 * are joined into one dialog. A recursive walk over open career areas can add career leagues to
 * that same list, driven by check flags that Init resets.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu
{
    public class TacticalManager : MonoBehaviour
    {
        public GameObject eDeckNameBtn = null;
        public GameObject eRegurationIcon = null;
        public CupIcon[] eCupIcon = null;
        public GameObject eRegurationBtn = null;
        public GameObject eSelectRoleBtn = null;
        public GameObject eSubMenuBtn = null;
        public GameObject eHelpBtn = null;
        public FormartionBtn e_FormationBtn;
        public EnemyInfo eEnemyPanel = null;
        public StartButton eStartBtn = null;
        public LockButton eChangeBtn = null;
        public RegulationWindow eRegWindow = null;
        public GameObject eTextDeck = null;
        /// <summary>
        /// Deck name component taken from eDeckNameBtn in Awake; every use checks it for null,
        /// since eDeckNameBtn may be unset.
        /// </summary>
        private DeckNameBtn m_deck = null;
        public GameObject eTouchFilter = null;
        /// <summary>
        /// Edit mode set by Init. It decides the reserve lock, whether the enemy panel replaces the
        /// buttons, whether the regulation button shows, and how the regulation button picks its
        /// rulebook.
        /// </summary>
        private Type m_editType;
        /// <summary>
        /// Match in progress, or null outside a match; OnClickRegulationBtn branches on it.
        /// </summary>
        public TheGame m_game = null;
        /// <summary>
        /// Cached rulebook entries for running cups. Null means not built yet, so the next
        /// regulation press builds it, and later presses reuse it until Init clears it again.
        /// </summary>
        private List<RegulationID> m_regList = null;
        /* UnlockAreaEvaluations対応 */
        private bool m_check_normal = false;
        /// <summary>
        /// Together with m_check_normal, these are the phase flags of checkCareerArea: normal areas
        /// first, then event areas, then the dialog. m_check_count is the index into the current
        /// phase's area list.
        /// </summary>
        private bool m_check_event = false;
        private int m_check_count = 0;
        /// <summary>
        /// Objects held so OnDisable can destroy them.
        /// </summary>
        private GameObject m_Formation = null;
        private GameObject m_RegWindow = null;

        /// <summary>
        /// One rulebook entry: the id passed to GetRuleBookText, with the match type and cup type
        /// that go with it.
        /// </summary>
        private class RegulationID
        {
            public int mID = 0;
            public TheGame.MatchType mType;
            public CupType mCupType;
        }

        private void Awake()
        {
            if (eDeckNameBtn != null)
            {
                m_deck = eDeckNameBtn.GetComponent<DeckNameBtn>();
            }
        }

        // Use this for initialization
        private void Start()
        {
            // Start runs after Init on the first frame. In Survey mode Init has already hidden
            // the buttons through ChangeEnemyWindow, so they are left hidden here.
            if (m_editType != Type.Survey)
            {
                SetDisp(true);
            }
        }

        /// <summary>
        /// m_editType is assigned before setReserveBtnLock because that method reads the field
        /// rather than a parameter.
        /// </summary>
        public void Init(TheGame _game, Type _type)
        {
            m_game = _game;
            m_editType = _type;
            setReserveBtnLock();
            if (eEnemyPanel != null) {
				eEnemyPanel.Init(_type);
			}

			if(eStartBtn != null) {
				eStartBtn.Init(_game, m_editType);
			}

            if (m_deck != null)
            {
                m_deck.Init(m_editType);
            }

            // Survey mode shows the enemy panel in place of the buttons; every other mode shows
            // the buttons and the deck text.
            bool isEnemyPanel = m_editType == Type.Survey;
            ChangeEnemyWindow(isEnemyPanel);
            // Clearing the cache makes the next regulation press rebuild the list for this mode.
            // The flags and count restart the career area walk at the first normal area.
            m_regList = null;
            m_check_normal = true;
            m_check_event  = true;
            m_check_count  = 0;
        }

        /// <summary>
        /// Only Rematch and Score lock the change button; Briefing and every other mode leave it
        /// unlocked.
        /// </summary>
        private void setReserveBtnLock()
        {
            bool islock = false;
            switch (m_editType)
            {
                case Type.Rematch:
                case Type.Score:
                    islock = true;
                    break;
                case Type.Briefing:
                    islock = false;
                    break;
                default:
                    islock = false;
                    break;
            }
            if (eChangeBtn != null)
            {
                eChangeBtn.mLocked = islock;
            }
        }


        /// <summary>
        /// Destroys the canvas and window held in the fields. Unity's null check then reports the
        /// fields as null, so createFormation and CreateRegulationDialog build them again on next
        /// use.
        /// </summary>
        void OnDisable()
        {
            UnityEngine.Object.Destroy(m_Formation);
            UnityEngine.Object.Destroy(m_RegWindow);
        }

        /// <summary>
        /// Builds the formation front canvas once. An existing clone found at the scene path is
        /// adopted; otherwise the prefab is instantiated under FormationMenu with the front camera
        /// as its canvas camera. The path lookup matches because Instantiate names the copy with a
        /// (Clone) suffix. The TouchFilter child then gets a click entry that calls
        /// OnClickOutOfTarget, and the formation button receives the same callback.
        /// </summary>
        private void createFormation()
        {
            if (m_Formation == null)
            {
                // フロントの生成
                string name = "Scene/Formation/CanvasFront/CanvasFront";
                GameObject _obj = Resources.Load(name) as GameObject;
                GameObject dObj = GameObject.Find("Formation/FormationMenu/CanvasFront(Clone)");
                if (dObj != null)
                {
                    m_Formation = dObj;
                }
                else
                {
                    m_Formation = Instantiate(_obj, Vector3.zero, Quaternion.identity);
                    if (m_Formation != null)
                    {
                        GameObject formObj = GameObject.Find("Formation/FormationMenu");
                        m_Formation.transform.SetParent(formObj.transform);
                        Camera cam = GameObject.Find("Formation/Camera/Front Camera").GetComponent<Camera>();
                        m_Formation.GetComponent<Canvas>().worldCamera = cam;
                    }
                }
                if (m_Formation != null)
                {
                    // The filter is found by path under the clone, so it is reached the same way
                    // whether the canvas was adopted or instantiated.
                    GameObject filter = GameObject.Find("Formation/FormationMenu/CanvasFront(Clone)/TouchFilter");
                    eTouchFilter = filter.gameObject;
                    var trigger = eTouchFilter.GetComponent<UnityEngine.EventSystems.EventTrigger>();
                    var entry = new UnityEngine.EventSystems.EventTrigger.Entry();
                    entry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerClick;
                    entry.callback.AddListener((x) =>
                    {
                        OnClickOutOfTarget(); 
                    });
                    trigger.triggers.Add(entry);

                }
                e_FormationBtn.Init(OnClickOutOfTarget);
            }
        }

        /// <summary>
        /// SetDisp(false) also hides the help button, so it is switched back on here; help stays
        /// available while the enemy panel is shown.
        /// </summary>
        public void ChangeEnemyWindow(bool _on)
        {
            if (_on)
            {
                SetDisp(false);
                if (eHelpBtn != null)
                {
                    eHelpBtn.SetActive(true);
                }
                if (eEnemyPanel != null)
                {
                    eEnemyPanel.gameObject.SetActive(true);
                }
                if (eTextDeck != null)
                {
                    eTextDeck.SetActive(false);
                }
                return;
            }
            // Turning the panel off restores the buttons through SetDisp(true), which also applies
            // the Score rule for the regulation button.
            SetDisp(true);
            if (eEnemyPanel != null)
            {
                eEnemyPanel.gameObject.SetActive(false);
            }
            if (eTextDeck != null)
            {
                eTextDeck.SetActive(true);
            }
        }

        /// <summary>
        /// Toggles the whole menu button set. The fields are used without null checks, so all of
        /// them must be assigned.
        /// </summary>
        public void SetDisp(bool _show)
        {
            if (_show)
            {
                // In Score mode the regulation button and icon stay hidden even when the rest is
                // shown.
                if (m_editType == Type.Score)
                {
                    eRegurationBtn.SetActive(false);
                    eRegurationIcon.SetActive(false);
                }
                else
                {
                    eRegurationBtn.SetActive(true);
                    eRegurationIcon.SetActive(true);
                }
                // Any open formation list is closed before the button is shown again.
                e_FormationBtn.CloseFormationList();
                e_FormationBtn.gameObject.SetActive(true);
                eDeckNameBtn.SetActive(true);
                eSubMenuBtn.SetActive(true);
                eHelpBtn.SetActive(true);
                eChangeBtn.gameObject.SetActive(true);
                eSelectRoleBtn.SetActive(true);
            }
            else
            {
                eRegurationBtn.SetActive(false);
                eRegurationIcon.SetActive(false);
                e_FormationBtn.gameObject.SetActive(false);
                eDeckNameBtn.SetActive(false);
                eSubMenuBtn.SetActive(false);
                eHelpBtn.SetActive(false);
                eChangeBtn.gameObject.SetActive(false);
                eSelectRoleBtn.SetActive(false);
            }
        }
        /// <summary>
        /// デッキ情報更新処理.
        /// </summary>
        /// <param name="team_data">表示するデッキデータ.</param>
        public void SetDeckInfo(TeamData team_data)
        {
            // A null team_data yields an empty deck name and label index 0.
            string name = string.Empty;
            int id = 0;
            if (team_data != null)
            {
                name = team_data.deck_name;
                // formation_id is one-based while ChangeLabel takes an index: formation_id 3
                // selects label 2.
                id = team_data.formation_id - 1;
            }

            if (m_deck != null)
            {
                m_deck.SetDeckName(name);
            }
            //	フォーメーション情報再設定.
            InitRegulationIcon();
            if (e_FormationBtn != null)
            {
                e_FormationBtn.ChangeLabel(id);
            }
        }
        /// <summary>
        /// チーム展開で開いた時の初回起動
        /// </summary>
        private void InitRegulationIcon()
        {
            // eCupIcon itself must be assigned; empty slots are skipped.
            for (int i = 0; i < this.eCupIcon.Length; ++i)
            {
                if (eCupIcon[i] != null)
                {
                    eCupIcon[i].SetIcon();
                }
            }
        }

        /// <summary>
        /// フォーメーションボタン押下
        /// </summary>
        public void OnClickFormation()
        {
            Sound.PlayDecideSE();
            // The formation canvas must exist before the button opens its list, so it is created
            // on the first press.
            createFormation();
            e_FormationBtn.OnClickBtn();
        }

        /// <summary>
        /// 外押されへり
        /// </summary>
        public void OnClickOutOfTarget()
        {
            // eTouchFilter is set by createFormation, so this relies on a prior formation press
            // unless the field was assigned in the inspector.
            eTouchFilter.SetActive(false);
        }

        /// <summary>
        /// パーティー名押下
        /// </summary>
        public void OnClickDeckName()
        {
            if (m_deck != null)
            {
                m_deck.OnClickDeckName();
            }
        }

        /// <summary>
        /// レギュレーション押下
        /// </summary>
        public void OnClickRegulationBtn()
        {
            Sound.PlayDecideSE();
            // Entry cup type of the team being edited. Only Tactics and Regulation map to a deck
            // type; every other value leaves data_type at -1.
            int type = TeamManager.mInstance.mEditTeam.mEntryCupType;
            bool isMatch = false;
            bool isBriefing = false;
            bool isCareer = false;
            bool isArena = false;
            int data_type = -1;
            if (type == (int)CupType.Tactics)
            {
                data_type = GameConstantDataManager.Get("DECK_TYPE_CUP").intValue;
            }
            else if (type == (int)CupType.Regulation)
            {
                data_type = GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue;
            }

            // Outside a match, the rulebook source is chosen in this order. Entry mode and Cup
            // mode show the current cup briefing, and Career and Arena show their own texts. A
            // Tactics or Regulation entry cup uses the team's entry schedule. If none apply, every
            // flag stays false and the running cup list is shown.
            if (m_game == null)
            {
                //編成以外
                if (m_editType == Type.Entry)
                {
                    isBriefing = true;
                }
                else if (GameStateManager.mGameMode == GameStateManager.GameMode.Cup)
                {
                    //リベンジ、スコアは対戦表かルールブック
                    isBriefing = true;
                }
                else if (GameStateManager.mGameMode == GameStateManager.GameMode.Career)
                {
                    isCareer = true;
                }
                else if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
                {
                    isArena = true;
                }
                else if (data_type != -1)
                {
                    isMatch = true;
                }
            }
            else {
                //戦術対戦中
                TheGame.MatchType gameType = m_game.m_MatchType;
                // Representation games use the entry schedule, career matches the league rulebook,
                // and arena its own text. Friendly and guild matches show their text here and
                // return. Any other match type sets no flag and falls through to the running cup
                // list.
                switch (gameType)
                {
                    case TheGame.MatchType.RepresentationGame:
                    case TheGame.MatchType.RegulationRepresentationGame:
                        isMatch = true;
                        break;
                    case TheGame.MatchType.CareerMatch:
                    case TheGame.MatchType.CareerRaidMatch:
                        isCareer = true;
                        break;
                    case TheGame.MatchType.FriendlyMatch:
                    case TheGame.MatchType.GuildMatch:
                        //リベンジ、スコアは対戦表
                        if (!DialogManager.mInstance.IsExistDialogAll)
                        {
                            string text = string.Empty;
                            RegulationLogic logic = new RegulationLogic();
                            bool dummy = false;
                            text = logic.GetRuleBookText(gameType, -1, CupType.None, true, false, ref dummy, false, true, false);
                            CreateRegulationDialog(text);
                        }
                        return;
                    case TheGame.MatchType.ArenaMatch:
                        isArena = true;
                        break;
                }
            }

            // Each branch below shows at most one dialog and skips the call while any dialog is
            // already open.
            if (isBriefing)
            {
                CupType cupType = GameStateManager.mCurrentCupData.cupType;
                if (!DialogManager.mInstance.IsExistDialogAll)
                {
                    string text = string.Empty;
                    RegulationLogic logic = new RegulationLogic();
                    int currentPeriodID = GameStateManager.mCurrentCupData.periodId;
                    // Tactics cups use RepresentationGame rules; every other cup type uses
                    // RegulationRepresentationGame.
                    TheGame.MatchType gameType = (cupType == CupType.Tactics) ? TheGame.MatchType.RepresentationGame : TheGame.MatchType.RegulationRepresentationGame;
                    bool dummy = false;
                    text = logic.GetRuleBookText(gameType, currentPeriodID, cupType, true, false, ref dummy, false, true, false);
                    CreateRegulationDialog(text);
                }
            }
            else if (isMatch)
            {
                if (!DialogManager.mInstance.IsExistDialogAll)
                {
                    string text = string.Empty;
                    RegulationLogic logic = new RegulationLogic();
                    // The period comes from the edit team's entry schedule, not from the current
                    // cup data used by the briefing branch.
                    int periodID = TeamManager.mInstance.mEditTeam.mEntryScheduleValue.Value;
                    TheGame.MatchType gameType = (type == (int)CupType.Tactics) ? TheGame.MatchType.RepresentationGame : TheGame.MatchType.RegulationRepresentationGame;
                    bool dummy = false;
                    // Only this call passes true as the fifth argument of GetRuleBookText.
                    text = logic.GetRuleBookText(gameType, periodID, (CupType)type, true, true, ref dummy, false, true, false);
                    CreateRegulationDialog(text);
                }
            }
            else if (isCareer)
            {
                if (!DialogManager.mInstance.IsExistDialogAll)
                {
                    string text = string.Empty;
                    RegulationLogic logic = new RegulationLogic();
                    int currentPeriodID = CareerDataManager.Instance.GetLeagueId();
                    bool dummy = false;
                    TheGame.MatchType gameType = TheGame.MatchType.CareerMatch;
                    // Raid career matches switch the rulebook to CareerRaidMatch.
                    if (GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Raid)
                    {
                        gameType = TheGame.MatchType.CareerRaidMatch;
                    }
                    text = logic.GetRuleBookText(gameType, currentPeriodID, CupType.None, true, false, ref dummy, false, true, false);
                    CreateRegulationDialog(text); 
                }
            }
            else if(isArena)
            {
                if (!DialogManager.mInstance.IsExistDialogAll)
                {
                    string text = string.Empty;
                    RegulationLogic logic = new RegulationLogic();
                    bool dummy = false;
                    // Arena rules take no period, so -1 is passed.
                    text = logic.GetRuleBookText(TheGame.MatchType.ArenaMatch, -1, CupType.None, true, false, ref dummy, false, true, false);
                    CreateRegulationDialog(text); 
                }
            }
            else if (m_regList == null)
            {
                // The list is built once per Init; later presses take the else branch and reuse
                // the cached entries.
                CreateRegulationList();
            }
            else
            {
                CreateRegulationDialog(m_regList);
            }
        }
        /// <summary>
        /// Joins the rulebook texts of every entry into one dialog. A null list shows nothing, an
        /// empty list shows a single message, and more than one entry gets a header before the
        /// texts. With two entries the text is the header, then entry 0's text, then entry 1's, in
        /// list order.
        /// </summary>
        private void CreateRegulationDialog(List<RegulationID> _list)
        {
            if (_list == null)
            {
                return;
            }
            if (!DialogManager.mInstance.IsExistDialogAll)
            {
                string text = string.Empty;
                if (_list.Count == 0)
                {
		            text = TextDataManager.Change("MSG_FORMATION_D_REGULATION_25");
                }
                else {
                    RegulationLogic logic = new RegulationLogic();
                    bool dummy = false;
                    int count = _list.Count;
                    if (count > 1)
                    {
                        text += TextDataManager.Change("MSG_FORMATION_D_REGULATION_26");
                    }
                    for (int i = 0; i < count; i++)
                    {
                        RegulationID reg = _list[i];
                        text += logic.GetRuleBookText(reg.mType, reg.mID, reg.mCupType, true, false, ref dummy, false, true, false);
                    }
                }
                // Nothing is shown if every piece came back empty.
                if (!string.IsNullOrEmpty(text))
                {
                    CreateRegulationDialog(text);
                }
            }
        }
        /// <summary>
        /// Creates the regulation window on first use by loading the prefab and parenting a new
        /// instance under FormationMenu. A missing prefab or a failed instantiate returns without
        /// showing anything. Once eRegWindow is set, later calls go straight to
        /// CallRegulationWindow with the text and optional callback.
        /// </summary>
        private void CreateRegulationDialog(string _text, RegulationWindow.CallbackFunc _callback = null)
        {
            if (eRegWindow == null)
            {
                //	フロントの生成
                string name = "Common/MenuCommon/RegulationWindow";
                GameObject _obj = Resources.Load(name) as GameObject;
                if (_obj == null)
                {
					return ;
                }
                GameObject dObj = GameObject.Find("Formation/FormationMenu/RegulationWindow(Clone)");
                if (dObj == null)
                {
                    m_RegWindow = Instantiate(_obj);
                    if (m_RegWindow == null)
                    {
                        return;
                    }
                    GameObject formObj = GameObject.Find("Formation/FormationMenu");
                    m_RegWindow.transform.SetParent(formObj.transform);
                    eRegWindow = m_RegWindow.GetComponent<RegulationWindow>();
                }
            }
            if (eRegWindow != null)
            {
                eRegWindow.CallRegulationWindow(_text, _callback);
            }
        }

        /// <summary>
        /// Replaces m_regList with a fresh list. Arena mode gets one ArenaMatch entry with id 0,
        /// other modes get the cups found by checkCupSchedule, and the result is shown at once.
        /// </summary>
        private void CreateRegulationList()
        {
            m_regList = new List<RegulationID>();
            if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
            {
                RegulationID _id = new RegulationID();
                _id.mID = 0;
                _id.mType = TheGame.MatchType.ArenaMatch;
                _id.mCupType = CupType.None;
                m_regList.Add(_id);
            }
            else
            {
                checkCupSchedule();
            }

            CreateRegulationDialog(m_regList);
        }
        /// <summary>
        /// 開催中カップの掛け持ちをリストに反映
        /// </summary>
        private void checkCupSchedule()
        {
            // Running cups are appended in a fixed order: tactics cups, then regulation cups, then
            // the challenge cup. The dialog text follows that order.
            UserData user = GameStateManager.mUserData.mValue;
            int regionID = user.division_id;
            CupScheduleData[] scheduleData = CupScheduleDataManager.AllDataToArrayCheckRegion();
            int cupSchduleLength = scheduleData.Length;
            // Both schedule loops start at index 1, so element 0 of each array is never added;
            // null slots are skipped.
            for (int i = 1; i < cupSchduleLength; ++i)
            {
                if (scheduleData[i] == null)
                {
                    continue;
                }
                // A tactics cup counts while either its entry window or its middle entry window is
                // open, each checked with the schedule's own time_zone_type.
                if (GameStateManager.IsWithinTheTime(scheduleData[i].time_zone_type, scheduleData[i].entry_start_at, scheduleData[i].entry_end_at) ||
                    GameStateManager.IsWithinTheTime(scheduleData[i].time_zone_type, scheduleData[i].middle_entry_start_at, scheduleData[i].middle_entry_end_at))
                {
                    //戦術カップ
                    RegulationID _id = new RegulationID();
                    _id.mID = scheduleData[i].id;
                    _id.mType = TheGame.MatchType.RepresentationGame;
                    _id.mCupType = CupType.Tactics;
                    m_regList.Add(_id);
                }
            }
            RegulationCupScheduleData[] regulationData = RegulationCupScheduleDataManager.AllDataToArray();
            int regulationLength = regulationData.Length;
            for (int j = 1; j < regulationLength; ++j)
            {
                if (regulationData[j] == null)
                {
                    continue;
                }
                // Regulation cups are checked against the main entry window only.
                if (GameStateManager.IsWithinTheTime(regulationData[j].time_zone_type, regulationData[j].entry_start_at, regulationData[j].entry_end_at))
                {
                    //レギュレーションカップ
                    RegulationID _id = new RegulationID();
                    _id.mID = regulationData[j].id;
                    _id.mType = TheGame.MatchType.RegulationRepresentationGame;
                    _id.mCupType = CupType.Regulation;
                    m_regList.Add(_id);
                }
            }
            //チャレンジカップ
            ChallengeCupScheduleData challengeData = ChallengeCupScheduleDataManager.GetHeldPeriodData(regionID);
            // At most one challenge cup is added: the period held for the user's division_id,
            // listed with RepresentationGame rules and CupType.CHALLENGE.
            if (challengeData != null)
            {
                RegulationID _id = new RegulationID();
                _id.mID = challengeData.id;
                _id.mType = TheGame.MatchType.RepresentationGame;
                _id.mCupType = CupType.CHALLENGE;
                m_regList.Add(_id);
            }
        }

        /// <summary>
        /// キャリア開催中の掛け持ちをリストに反映
        /// </summary>
        private void checkCareerArea()
        {
            // Walks the open areas one index per recursive call. m_check_count steps through
            // mOpenNormalAreas while m_check_normal is set, then restarts at 0 for mOpenEventAreas
            // while m_check_event is set; once both flags are cleared, the collected list is
            // shown. With two normal areas and one event area, the calls run normal 0, normal 1,
            // switch, event 0, switch, dialog. The flags are set only in Init, so after one full
            // walk a later call goes straight to the dialog.
            CareerDataManager mgr = CareerDataManager.Instance;
            if (m_check_normal)
            {
                if (mgr.mCareerStatusResponse.mOpenNormalAreas != null && m_check_count < mgr.mCareerStatusResponse.mOpenNormalAreas.Count)
                {
                    int id = mgr.mCareerStatusResponse.mOpenNormalAreas[m_check_count].id;
                    // Area type 1 is checked against the normal area master list here, and type 2
                    // against the event list below.
                    if (checkSeasonData(1, id))
                    {
                        // addCareerLeagues appends to m_regList, so the list must already exist by
                        // then; Init leaves it null.
                        addCareerLeagues(id);
                        m_check_count++;
                        checkCareerArea();
                    }
                    else
                    {
                        m_check_count++;
                        checkCareerArea();
                    }
                }
                else
                {
                    // A null or exhausted list ends this phase and moves on to the event areas.
                    m_check_count = 0;
                    m_check_normal = false;
                    checkCareerArea();
                }
            }
            else if (m_check_event)
            {
                if (mgr.mCareerStatusResponse.mOpenEventAreas != null && m_check_count < mgr.mCareerStatusResponse.mOpenEventAreas.Count)
                {
                    int id = mgr.mCareerStatusResponse.mOpenEventAreas[m_check_count].id;
                    if (checkSeasonData(2, id))
                    {
                        addCareerLeagues(id);
                        m_check_count++;
                        checkCareerArea();
                    }
                    else
                    {
                        m_check_count++;
                        checkCareerArea();
                    }
                }
                else
                {
                    m_check_count = 0;
                    m_check_event = false;
                    checkCareerArea();
                }
            }
            else
            {
                CreateRegulationDialog(m_regList);
            }
        }
        /// <summary>
        /// Adds the leagues of a career area (its master data) to the rulebook list.
        /// </summary>
        private void addCareerLeagues(int _area_id)
        {
            // Each league of the area becomes a CareerMatch entry with no cup type; leagues with
            // id 0 are skipped.
            foreach (CareerLeaguesData league in CareerLeaguesDataManager.MakeList(_area_id))
            {
                int id = league.id;
                if (id != 0)
                {
                    RegulationID _id = new RegulationID();
                    _id.mType = TheGame.MatchType.CareerMatch;
                    _id.mID = id;
                    _id.mCupType = CupType.None;
                    m_regList.Add(_id);
                }
            }
        }

        /// <summary>
        /// Returns true when _area_id is an unlocked area of type _type (1 normal, 2 event,
        /// matching the open list read below). An area is unlocked if it has no unlock evaluations,
        /// or if none of the open areas named in its unlock_area_list is still uncleared. An unlock
        /// area missing from the open list does not block it. If area 5 lists areas 2 and 3 and
        /// open area 2 has clear 0, area 5 returns false; once area 2 is cleared, it returns true.
        /// </summary>
        private bool checkSeasonData(int _type, int _area_id)
        {
            CareerAreasData[] datas = CareerAreasDataManager.MakeList(_type);
            for (int i = 0; i < datas.Length; i++)
            {
                if (datas[i].unlock_area_evaluations == null)
                {
                    if (datas[i].id == _area_id)
                    {
                        return true;
                    }
                }
                else
                {
                    bool isAllClear = true;
                    List<CareerDataManager.PanelData> panelList = null;
                    if (_type == 1)
                    {
                        panelList = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas;
                    }
                    else if (_type == 2)
                    {
                        panelList = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas;
                    }
                    if (panelList != null)
                    {
                        foreach (var panelData in panelList)
                        {
                            foreach (var unlockData in datas[i].unlock_area_list)
                            {
                                // clear == 0 marks an open area that is not cleared yet; one such
                                // area fails the check, and both loops stop.
                                if (unlockData.career_area_id == panelData.id && panelData.clear == 0)
                                {
                                    isAllClear = false;
                                    break;
                                }
                            }
                            if (!isAllClear)
                            {
                                break;
                            }
                        }
                    }
                    if (isAllClear && datas[i].id == _area_id)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
