/*
 * Runs the career selection screen, where the player picks a category (world tour or special
 * area), a difficulty, an area and then a league, and from there either enters a league or resumes
 * a match. Update calls one handler per frame from m_StateProc, indexed by m_state. Selection
 * handlers call changeObject, which records the target list in m_nextType and m_nextState and sets
 * OUT. outUpdate then rebuilds the pooled AreaObject panels through changeScrollObject, and
 * inUpdate hands control to m_nextState or to the ADD_WAIT, ADD_FOCUS, ADD_MOVE, ADD_SCALE chain
 * that inserts newly unlocked panels. Server replies fill the shared CareerDataManager and
 * SaveDataManager state, and their callbacks decide which list opens next or whether to go
 * straight to the match scene.
 */
using DataBase;
using Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class CareerAreaSelect : MonoBehaviour
{
  /// <summary>
  /// Text keys for the header title, indexed by the TitleName enum cast to int, so the order here
  /// must match that enum: CATEGORY, DIFICULTY, AREA, EVENT, LEAGUE. setTitleNameChange passes the
  /// chosen key through TextDataManager.Change.
  /// </summary>
  private readonly string[] TITLE_NAME_TBL = new string[5]
  {
    "MSG_CATEGORY_T_TITLE",
    "MSG_DIFFICULTY_T_TITLE",
    "MSG_AREA_T_AREA",
    "MSG_AREA_T_EVENT",
    "MSG_LEAGUE_T_LEAGUE"
  };
  private static int DEFAULT_SELECT_MODE_ID;
  private static int DEFAULT_CLEAR_NUM;
  private static string IMAGE_ASSET_BUNDLE_FILE_NAME;
  /// <summary>
  /// Panel image names that changeScrollCategoryObject assigns to category panel ids 1 and 2
  /// respectively, loaded from asset bundle number 1.
  /// </summary>
  private static string WORLDTOUR_PANEL_FILE_NAME = "career_worldtour_panel";
  private static string EVENT_PANEL_FILE_NAME = "career_event_panel";
  private static string IN_ANIMATION_NAME = "In";
  private static string WAIT_ANIMATION_NAME;
  private static string OUT_ANIMATION_NAME = "Out";
  private static string BG_FADE_OUT_ANIMATION_NAME;
  /// <summary>
  /// Added to the panel width to get the distance between neighbouring panels. Because it is
  /// negative, panels overlap: with a 300-unit panel the step is 300 - 76.8 = 223.2. The same step
  /// is used for layout, content width and every focus scroll offset.
  /// </summary>
  private static float DISABLE_WIDTH_SIZE = -76.8f;
  /// <summary>
  /// Multiplier turning the distance to the focus target into a scroll velocity while a new panel
  /// is being inserted (addWaitUpdate).
  /// </summary>
  private static float FOCUS_MOVE_SPEED = 4f;
  private static float FOCUS_MOVE_END;
  /// <summary>
  /// Velocity multiplier for focusing a tapped panel in setFocusParam. It is three times
  /// FOCUS_MOVE_SPEED, so tap focus starts faster than insert focus.
  /// </summary>
  private static float SELECT_FOCUS_MOVE_SPEED = 12f;
  private static int TUTORIAL_JUNIOR_CLASS_ID;
  private static float OBJECT_DEFF;
  /// <summary>
  /// Copied into m_waitTime when inUpdate switches to ADD_WAIT.
  /// </summary>
  private static float WAIT_TIME = 0.3f;
  /// <summary>
  /// Area chosen in the area list. Its mId drives getLeagueData, so the league list shows leagues
  /// of this area. OnButtonClickArea replaces it, and callbackMessageGetCareerStats sets only its
  /// id from the saved selection.
  /// </summary>
  private AreaObject.AreaParam m_selectArea = new AreaObject.AreaParam();
  /// <summary>
  /// League chosen in the league list. It is copied into CareerDataManager.mSelectLeague when the
  /// entry is saved or an already entered league is resumed.
  /// </summary>
  private AreaObject.AreaParam m_selectLeague = new AreaObject.AreaParam();
  /// <summary>
  /// Existing panels whose id is lower than that of a panel being inserted. addObjectPushPanelData
  /// fills it and addMoveUpdate clears it.
  /// </summary>
  private List<AreaObject> m_moveAreaObjList = new List<AreaObject>();
  /// <summary>
  /// Parameter of the tapped panel, kept so selectFocusUpdate can replay the click through
  /// m_callback once the scroll has reached it.
  /// </summary>
  private AreaObject.AreaParam m_selectFocusParam = new AreaObject.AreaParam();
  /// <summary>
  /// Index into m_StateProc. Update calls that handler each frame.
  /// </summary>
  private CareerAreaSelect.State m_state = CareerAreaSelect.State.NORMAL_AREA;
  /// <summary>
  /// State entered after a transition ends: inUpdate, selectFocusUpdate and addScaleUpdate all
  /// switch to it.
  /// </summary>
  private CareerAreaSelect.State m_nextState = CareerAreaSelect.State.NORMAL_AREA;
  /// <summary>
  /// The list currently shown or being built. The add and change helpers branch on it.
  /// </summary>
  private CareerAreaSelect.Type m_type = CareerAreaSelect.Type.NORMAL;
  /// <summary>
  /// Back stack of list types. changeObject pushes the current type before moving forward, and a
  /// BACK request restores the last entry and removes one matching entry.
  /// </summary>
  private List<CareerAreaSelect.Type> m_prevType = new List<CareerAreaSelect.Type>();
  /// <summary>
  /// List that outUpdate builds once the out transition finishes.
  /// </summary>
  private CareerAreaSelect.Type m_nextType = CareerAreaSelect.Type.NORMAL;
  /// <summary>
  /// Pool of panel objects parented under the scroll content. getObject reuses inactive, unused
  /// entries before creating new ones, and clearObject only deactivates them.
  /// </summary>
  private List<AreaObject> m_objectList = new List<AreaObject>();
  /// <summary>
  /// Ids of open normal areas with no league entries yet, used for the new badge.
  /// </summary>
  private List<int> m_newNormalAreaIds = new List<int>();
  /// <summary>
  /// Ids of open event areas with no league entries that are inside their time window.
  /// </summary>
  private List<int> m_newEventAreaIds = new List<int>();
  /// <summary>
  /// Event areas with no entries that were outside their time window. RefreshNewEventAreas moves
  /// them into m_newEventAreaIds once their window opens.
  /// </summary>
  private List<int> m_outEventAreaIds = new List<int>();
  [SerializeField]
  private RawImage eImageBg;
  [SerializeField]
  private ScrollRect eScrollRect;
  [SerializeField]
  private RectTransform eScrollRectTransform;
  [SerializeField]
  private LockButton eHelpButton;
  /// <summary>
  /// Disabled while lists animate in or out so taps cannot land mid-transition. inUpdate and
  /// addScaleUpdate enable it again.
  /// </summary>
  [SerializeField]
  public GraphicRaycaster eRaycaster;
  /// <summary>
  /// Its m_IsFinish flag gates inUpdate and outUpdate. Both return until it is true.
  /// </summary>
  [SerializeField]
  private AnimationControler e_ScrollAnimCtrl;
  [SerializeField]
  private RawImage e_EarthImage;
  [SerializeField]
  private Text eTitleNameText;
  [SerializeField]
  private RaidBattleLogWindow eRaidBattleLogWindow;
  [SerializeField]
  private Text ePanelPageNum1;
  [SerializeField]
  private Text ePanelPageSlash;
  [SerializeField]
  private Text ePanelPageNum2;
  /// <summary>
  /// Its help button is disabled by initProc during the matching tutorial.
  /// </summary>
  [SerializeField]
  private CareerLeftLayout eLeftLayout;
  /// <summary>
  /// Set once a saved entry response carries new master versions. leagueUpdate then polls
  /// masterSetupUpdateProc until the master setup finishes.
  /// </summary>
  private bool m_isSetupMaster;
  /// <summary>
  /// Set while building a list that contains panels flagged as newly added. inUpdate uses it to
  /// start the insert animation instead of going straight to m_nextState.
  /// </summary>
  private bool m_isAddAnimation;
  /// <summary>
  /// Number of newly added panels found while building the current list. It feeds the list
  /// switcher's focus index and how many times addScaleUpdate loops.
  /// </summary>
  private int m_addAnimeCnt;
  /// <summary>
  /// Scroll velocity used to start a focus move, computed as distance times speed.
  /// </summary>
  private float m_focusX;
  /// <summary>
  /// Target x of the scroll content for the focused panel, always -(panel step) times m_focusNo.
  /// Both the insert and tap focus paths snap to it.
  /// </summary>
  private float m_focusPoxX;
  private int m_focusId;
  /// <summary>
  /// Visual index of the panel to focus, counted from the first panel.
  /// </summary>
  private int m_focusNo;
  /// <summary>
  /// Width of one panel, taken once from the first panel's rect that reports a positive width.
  /// Layout, content width and focus offsets all depend on it, so they stay zero until a panel has
  /// been measured.
  /// </summary>
  private float m_contentsOneWidth;
  private float m_waitTime;
  /// <summary>
  /// Panel inserted by addObject. addScaleUpdate waits for it to go idle and then clears the new
  /// flag for its id.
  /// </summary>
  private AreaObject m_scaleAreaObj;
  /// <summary>
  /// Click handler to replay after a focus scroll. selectFocusUpdate calls it once and then clears
  /// it.
  /// </summary>
  private CareerAreaSelect.Callback m_callback;
  /// <summary>
  /// Background texture from the inspector, cached on the first Init and restored on later ones.
  /// </summary>
  private Texture m_defaultBgTexture;
  /// <summary>
  /// Chosen difficulty as a career mode id. -1 means no filter, so getSeasonData returns normal
  /// areas of every mode.
  /// </summary>
  private int m_selectModeId = -1;
  /// <summary>
  /// Difficulty panel to preselect when the difficulty list is built. -1 when nothing is
  /// preselected.
  /// </summary>
  private int m_selectModeIdCursor = -1;
  private CareerListSwitcher m_ListSwitcher;
  /// <summary>
  /// Per-state handlers filled once by initStateProcList, indexed by State.
  /// </summary>
  private CareerAreaSelect.StateUpdateProc[] m_StateProc;

  /// <summary>
  /// Category to open on the next entry to the screen. initProc and
  /// callbackMessageGetCareerStatsFromInitProc read it, and the latter resets it to NONE so it
  /// applies only once.
  /// </summary>
  public static CareerAreaSelect.AreaType InitializeArea { get; set; }

  public CareerListSwitcher ListSwitcher
  {
    get
    {
      return this.m_ListSwitcher;
    }
  }

  public CareerDataManager.Type CurrentCategoryType
  {
    get
    {
      // mSelectTypeNo holds 1 for the world tour category and 2 for the special area category,
      // matching CareerDataManager.Type as the casts elsewhere use it. 0 means nothing chosen yet.
      return (CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo;
    }
  }

  public int DifficultyCount
  {
    get
    {
      // Uses the cached difficulty list if it has been filled, and otherwise computes the entries
      // from master data without storing them.
      int count = CareerDataManager.Instance.mDifficultyDataList.Count;
      if (count == 0)
      {
        CareerDataManager.PanelData[] difficultyData = this.getDifficultyData();
        if (difficultyData != null)
          count = difficultyData.Length;
      }
      return count;
    }
  }

  public int CurrentDifficulty
  {
    get
    {
      return this.m_selectModeId;
    }
  }

  public int? EntriedNormalAreaId
  {
    get
    {
      return CareerDataManager.Instance.mCareerStatusResponse.mCurrentNormalAreaId;
    }
  }

  public int? EntriedEventAreaId
  {
    get
    {
      return CareerDataManager.Instance.mCareerStatusResponse.mCurrentEventAreaId;
    }
  }

  public int? EntriedNormalLeagueId
  {
    get
    {
      return CareerDataManager.Instance.EntriedNormalLeagueId;
    }
  }

  public int? EntriedEventLeagueId
  {
    get
    {
      return CareerDataManager.Instance.EntriedEventLeagueId;
    }
  }

  public bool IsSpecialAreaLocked
  {
    get
    {
      return BelleVoUtility.IsLockedEventArea();
    }
  }

  public int RemainingTimeAreeaId { get; set; }

  public bool IsExistNewAddedNormalArea
  {
    get
    {
      return this.m_newNormalAreaIds.Count > 0;
    }
  }

  public bool IsExistNewAddedEventArea
  {
    get
    {
      return this.m_newEventAreaIds.Count > 0;
    }
  }

  public RaidBattleLogWindow RaidBattleLogWindow
  {
    get
    {
      return this.eRaidBattleLogWindow;
    }
  }

  /// <summary>
  /// True while the user's tutorial progress is below the match-end step. Many handlers then
  /// disable back navigation, tab switching and help, or answer dialogs automatically.
  /// </summary>
  public bool IsMatchingTutorial
  {
    get
    {
      return GameStateManager.mUserData.mValue.v260_tutorial_status < TutorialsDataManager.GetIdFromName(TutorialData.Define.V260_TUTORIAL_STATUS_MATCH_END);
    }
  }

  /// <summary>
  /// Registers the screen with the back-button manager and prepares it for a new visit. When
  /// entered from club information, only the return button is rewired. Otherwise the state is reset
  /// to INIT, so the next Update runs initProc, which starts the first server request.
  /// </summary>
  public void Init()
  {
    BackButtonManager.Instance.AddList(this.gameObject, false);
    MenuCommon instance = MenuCommon.Instance;
    // Without MenuCommon nothing else is prepared, and the state is left as it was.
    if (instance == null)
      return;
    if (GameStateManager.mIsClubInformation)
    {
      instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(instance.DefaultOnButtonClickReturn));
      // Any non-BACK entry in the back stack makes the return button step back through the lists
      // instead of leaving the screen.
      using (List<CareerAreaSelect.Type>.Enumerator enumerator = this.m_prevType.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          if (enumerator.Current != CareerAreaSelect.Type.BACK)
            instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickBack));
        }
      }
    }
    else
    {
      // During the matching tutorial the footer and back button are disabled so the player cannot
      // leave the flow.
      if (this.IsMatchingTutorial)
      {
        instance.DisableFooterMenu();
        instance.SetBackButtonEnable(false, false);
      }
      CareerDataManager.Instance.ParamLoad();
      // Clears the league current from a previous visit so it cannot decide the continue prompt
      // before fresh area stats arrive.
      CareerDataManager.Instance.mAreaStatusResponse.current_league_id = new int?();
      // Later code iterates this list without null checks, so an empty list is guaranteed here.
      if (CareerDataManager.Instance.mAreaStatusResponse.leagues == null)
        CareerDataManager.Instance.mAreaStatusResponse.leagues = new List<CareerDataManager.PanelData>();
      this.m_state = CareerAreaSelect.State.INIT;
      // No difficulty filter until the server reply picks one.
      this.m_selectModeId = -1;
      Sound.Play(Sound.BGM.ID_005, true);
      // The first visit keeps the inspector texture, and later visits put it back, which undoes
      // background changes from the previous visit.
      if (this.m_defaultBgTexture == null)
        this.m_defaultBgTexture = this.eImageBg.texture;
      else
        this.eImageBg.texture = this.m_defaultBgTexture;
      if (this.eHelpButton != null)
        this.eHelpButton.mLocked = false;
      this.ePanelPageNum1.text = string.Empty;
      this.ePanelPageNum2.text = string.Empty;
      this.eTitleNameText.text = string.Empty;
      this.ePanelPageSlash.text = TextDataManager.Change("MSG_CAREER_FRACTION");
      this.ePanelPageSlash.gameObject.SetActive(false);
      // The WebView URL master is loaded only when empty. This is the last step of Init, so the
      // early return skips nothing else.
      if ((long) DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Count != 0L)
        return;
      DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Instance.Load();
    }
  }

  /// <summary>
  /// Unregisters from the back-button manager and resets the WebView URL master that Init may have
  /// loaded.
  /// </summary>
  public void Exit()
  {
    BackButtonManager.Instance.DeleteList(this.gameObject);
    if (!DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.IsExistInstance)
      return;
    DataBase.ManagerBase<WebViewUrlDataManager, WebViewUrlData>.Instance.Reset();
  }

  /// <summary>
  /// Returns an active panel from the pool. It reuses the first one that is neither in use nor
  /// active, and otherwise creates a new object with a RectTransform, parents it under the scroll
  /// content with worldPositionStays false so its local layout holds, and adds it to the pool.
  /// </summary>
  private AreaObject getObject()
  {
    AreaObject areaObject = null;
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (!current.mIsUse && !current.gameObject.activeSelf)
        {
          areaObject = current;
          areaObject.SetActive(true);
          break;
        }
      }
    }
    if (areaObject == null)
    {
      GameObject gameObject = new GameObject("AreaObject");
      AreaObject areaObject1 = gameObject.AddComponent<AreaObject>();
      areaObject1.eRectTransform = gameObject.AddComponent<RectTransform>();
      if (gameObject != null)
      {
        areaObject = gameObject.GetComponent<AreaObject>();
        areaObject.SetActive(true);
        areaObject.gameObject.transform.SetParent(this.eScrollRect.content.transform, false);
        this.m_objectList.Add(areaObject);
      }
    }
    return areaObject;
  }

  /// <summary>
  /// Inserts one newly unlocked panel into the current list. The setup step picks the panel data
  /// flagged as added, the push step positions it beside the lower-id panels and sets the focus
  /// index, and the content is then widened by one panel step.
  /// </summary>
  private void addObject()
  {
    AreaObject areaObject = this.getObject();
    AreaObject.AreaParam param = new AreaObject.AreaParam();
    AreaObject.Callback callback = null;
    param.mName = string.Empty;
    param.mPanelType = AreaObject.PanelType.CATEGORY;
    CareerDataManager.PanelData panelData = this.addObjectSetupPanel(areaObject, param, out callback);
    this.addObjectPushPanelData(panelData, areaObject, param, callback);
    this.resizeScrollRect();
  }

  /// <summary>
  /// Routes panel setup by list type. SELECT and BACK fall through with null, and
  /// addObjectPushPanelData then does nothing.
  /// </summary>
  private CareerDataManager.PanelData addObjectSetupPanel(AreaObject add_area_obj, AreaObject.AreaParam param, out AreaObject.Callback callback)
  {
    callback = (AreaObject.Callback) null;
    CareerDataManager.PanelData panelData = null;
    switch (this.m_type)
    {
      case CareerAreaSelect.Type.NORMAL:
      case CareerAreaSelect.Type.EVENT:
        panelData = this.addObjectSetupNormalEventPanel(add_area_obj, param, out callback);
        break;
      case CareerAreaSelect.Type.LEAGUE:
        panelData = this.addObjectSetupLeaguePanel(add_area_obj, param, out callback);
        break;
      case CareerAreaSelect.Type.DIFFICULTY:
        panelData = this.addObjectSetupDifficultyPanel(add_area_obj, param, out callback);
        break;
    }
    return panelData;
  }

  /// <summary>
  /// Finds the first open area flagged as added whose id appears in the visible season data,
  /// searching open normal areas first and then open event areas. It then copies name, text, image
  /// and awards from master data onto that response entry.
  /// </summary>
  private CareerDataManager.PanelData addObjectSetupNormalEventPanel(AreaObject add_area_obj, AreaObject.AreaParam param, out AreaObject.Callback callback)
  {
    callback = (AreaObject.Callback) null;
    CareerDataManager.PanelData panelData = null;
    // Type 1 selects normal areas and type 2 event areas in getSeasonData.
    int type = 1;
    param.mPanelType = AreaObject.PanelType.AREA;
    if (this.m_type == CareerAreaSelect.Type.EVENT)
    {
      type = 2;
      param.mPanelType = AreaObject.PanelType.AREA_EVENT;
    }
    CareerAreasData[] seasonData = this.getSeasonData(type);
    if (seasonData != null && seasonData.Length > 0)
    {
      foreach (CareerDataManager.PanelData panelData1 in CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas)
      {
        if (this.isCareerSeasonDataId(seasonData, panelData1.id) && panelData1.isAdd)
        {
          panelData = panelData1;
          break;
        }
      }
      if (panelData == null)
      {
        foreach (CareerDataManager.PanelData panelData1 in CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas)
        {
          if (this.isCareerSeasonDataId(seasonData, panelData1.id) && panelData1.isAdd)
          {
            panelData = panelData1;
            break;
          }
        }
      }
      // Copies master fields onto the response entry itself, so later reads of the open-area lists
      // see the name and image too.
      for (int index = 0; index < seasonData.Length; ++index)
      {
        if (seasonData[index].id == panelData.id)
        {
          panelData.name = seasonData[index].name;
          panelData.text = seasonData[index].text;
          panelData.panel_image = seasonData[index].panel_image;
          panelData.awards = seasonData[index].area_awards;
          panelData.panel_image_assetbundle_no = seasonData[index].panel_image_assetbundle_no;
          break;
        }
      }
      add_area_obj.SetEnable(false);
      param.mEntryAwardItems = null;
      param.mIsArea = true;
      callback = new AreaObject.Callback(this.OnButtonClickArea);
      // In the area lists the return button keeps its default action.
      MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(MenuCommon.Instance.DefaultOnButtonClickReturn));
    }
    return panelData;
  }

  /// <summary>
  /// Like the area version, but it searches the leagues of the selected area in the area status
  /// response and copies league master fields, including entry award items.
  /// </summary>
  private CareerDataManager.PanelData addObjectSetupLeaguePanel(AreaObject add_area_obj, AreaObject.AreaParam param, out AreaObject.Callback callback)
  {
    callback = (AreaObject.Callback) null;
    CareerDataManager.PanelData panelData = null;
    CareerLeaguesData[] leagueData = this.getLeagueData(this.m_selectArea.mId);
    param.mPanelType = AreaObject.PanelType.LEAGUE;
    if (leagueData != null && leagueData.Length > 0)
    {
      using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mAreaStatusResponse.leagues.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CareerDataManager.PanelData current = enumerator.Current;
          if (this.isCareerLeagueDataId(leagueData, current.id) && current.isAdd)
          {
            panelData = current;
            break;
          }
        }
      }
      for (int index = 0; index < leagueData.Length; ++index)
      {
        if (leagueData[index].id == panelData.id)
        {
          panelData.name = leagueData[index].name;
          panelData.panel_image = leagueData[index].panel_image;
          panelData.awards = leagueData[index].league_awards;
          // Entry award items go only on the panel parameter because the response entry has no
          // field for them here.
          param.mEntryAwardItems = leagueData[index].entry_award_items;
          panelData.panel_image_assetbundle_no = leagueData[index].panel_image_assetbundle_no;
          break;
        }
      }
      add_area_obj.SetEnable(false);
      param.mAwardItems = panelData.awards;
      param.mIsArea = false;
      callback = new AreaObject.Callback(this.OnButtonClickLeague);
      // In the league list the return button steps back to the area list.
      MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickBack));
    }
    return panelData;
  }

  /// <summary>
  /// Picks the first cached difficulty entry flagged as added whose id matches the current
  /// difficulty data. No master fields are copied because getDifficultyData already built the entry
  /// from mode master data.
  /// </summary>
  private CareerDataManager.PanelData addObjectSetupDifficultyPanel(AreaObject add_area_obj, AreaObject.AreaParam param, out AreaObject.Callback callback)
  {
    callback = (AreaObject.Callback) null;
    CareerDataManager.PanelData panelData = null;
    CareerDataManager.PanelData[] difficultyData = this.getDifficultyData();
    param.mPanelType = AreaObject.PanelType.DIFFICULTY;
    if (difficultyData != null && difficultyData.Length > 0)
    {
      using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mDifficultyDataList.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CareerDataManager.PanelData current = enumerator.Current;
          if (this.isCareerDifficultyDataId(difficultyData, current.id) && current.isAdd)
          {
            panelData = current;
            break;
          }
        }
      }
      add_area_obj.SetEnable(false);
      param.mAwardItems = null;
      param.mEntryAwardItems = null;
      param.mIsArea = false;
      param.mClear = -1;
      callback = new AreaObject.Callback(this.OnButtonClickDifficulty);
      MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickBack));
    }
    return panelData;
  }

  /// <summary>
  /// Positions the new panel at the x of the leftmost existing panel with a lower id and records
  /// that panel's id in m_focusId. For example, used panels with id 1 at x 946.4, id 3 at x 723.2
  /// and id 6 at x 500, plus a new id 4, give posX 723.2 and m_focusId 3.
  /// </summary>
  private void addObjectPushPanelData(CareerDataManager.PanelData panel_data, AreaObject add_area_obj, AreaObject.AreaParam param, AreaObject.Callback callback)
  {
    // When setup found nothing, the pooled object stays active with its previous parameters and
    // the focus index is unchanged.
    if (panel_data == null)
      return;
    float posX = 0.0f;
    bool isFirst = true;
    // Rebuilt on each insert so it holds only panels with lower ids than this one.
    this.m_moveAreaObjList.Clear();
    int otherCount = 0;
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.mIsUse)
        {
          // The new panel is already marked in use by the pool, so it is skipped to avoid
          // comparing it with itself.
          if (!(add_area_obj == current))
          {
            ++otherCount;
            AreaObject areaObject = current;
            // Measures the panel step from the first existing panel if no list build has done so
            // yet.
            if ((double) this.m_contentsOneWidth <= 0.0)
              this.m_contentsOneWidth = current.eRectTransform.rect.width;
            bool isLowerId = false;
            // Only strictly lower ids count. Equal or higher ids stay where they are and play no
            // part in choosing the position.
            if (panel_data.id > areaObject.GetId())
              isLowerId = true;
            if (isLowerId)
            {
              this.m_moveAreaObjList.Add(areaObject);
              RectTransform eRectTransform = areaObject.eRectTransform;
              bool isLeftmost = false;
              // isFirst makes the first lower-id panel the initial candidate, and each later one
              // replaces it only if it sits further left.
              if (isFirst || ((double) posX > eRectTransform.localPosition.x))
              {
                isFirst = false;
                isLeftmost = true;
              }
              if (isLeftmost)
              {
                posX = eRectTransform.localPosition.x;
                this.m_focusId = areaObject.GetId();
              }
            }
          }
        }
      }
    }
    RectTransform eRectTransform1 = add_area_obj.eRectTransform;
    // With no lower-id panel, posX is still 0, so the new panel lands at the content origin.
    eRectTransform1.anchoredPosition = new Vector2(posX, 0.0f);
    param.mId = panel_data.id;
    param.mName = panel_data.name;
    param.mPanelImage = panel_data.panel_image;
    param.mAssetbundleNo = panel_data.panel_image_assetbundle_no;
    param.mAwardItems = panel_data.awards;
    param.mClear = panel_data.clear;
    add_area_obj.SetParam(param, this.m_type, callback);
    // addScaleUpdate waits on this panel before finishing the insert.
    this.m_scaleAreaObj = add_area_obj;
    // isFirst still being true means no existing panel has a lower id, so the new panel goes first
    // and the focus index is 0. posX is adjusted after the position has already been applied, so
    // these two lines do not move the panel.
    if (isFirst)
    {
      this.m_focusNo = 0;
      posX += this.eScrollRectTransform.sizeDelta.x / 2f - this.m_contentsOneWidth / 2f;
      posX += (this.m_contentsOneWidth + CareerAreaSelect.DISABLE_WIDTH_SIZE) * (float) this.m_focusNo;
    }
    else
      this.m_focusNo = this.getForcusNo(this.m_focusId, add_area_obj.GetId());
  }

  /// <summary>
  /// Widens the content by one panel step (for example 223.2 for a 300-unit panel), stops scroll
  /// inertia, and re-sorts the pool by truncated x so later index scans follow the visual order.
  /// </summary>
  private void resizeScrollRect()
  {
    float x = this.eScrollRect.content.sizeDelta.x + (this.m_contentsOneWidth + CareerAreaSelect.DISABLE_WIDTH_SIZE);
    this.eScrollRect.content.sizeDelta = new Vector2(x, this.eScrollRect.content.sizeDelta.y);
    this.eScrollRect.velocity = new Vector2(0.0f, 0.0f);
    this.m_objectList.Sort((Comparison<AreaObject>) ((a, b) => (int) a.eRectTransform.anchoredPosition.x - (int) b.eRectTransform.anchoredPosition.x));
  }

  /// <summary>
  /// Fills a category panel for the category id in index (1 or 2) and returns index + 1 for the
  /// next call, so changeScrollObject builds category 1 then category 2.
  /// </summary>
  private int changeScrollCategoryObject(int index, AreaObject area_obj, AreaObject.AreaParam param)
  {
    // is_enable is true only when the category currently has no visible areas. It is passed to
    // SetEnable unless the special area lock applies.
    bool is_enable = this.getSeasonData(index).Length <= 0;
    // The post-increment stores the current id on the panel while the value returned is the next
    // category id.
    param.mId = index++;
    param.mMode = 0;
    param.mName = string.Empty;
    param.mPanelImage = null;
    param.mAssetbundleNo = 0;
    param.mPanelType = AreaObject.PanelType.CATEGORY;
    if (param.mId == 1)
    {
      param.mName = TextDataManager.Change("MSG_CATEGORY_T_NORMAL");
      param.mPanelImage = CareerAreaSelect.WORLDTOUR_PANEL_FILE_NAME;
    }
    else if (param.mId == 2)
    {
      param.mName = TextDataManager.Change("MSG_CATEGORY_T_EVENT");
      param.mPanelImage = CareerAreaSelect.EVENT_PANEL_FILE_NAME;
    }
    // Overrides the 0 set above, so category panels always load from asset bundle number 1.
    param.mAssetbundleNo = 1;
    param.mAwardItems = null;
    param.mEntryAwardItems = null;
    param.mIsArea = false;
    param.mClear = -1;
    area_obj.SetParam(param, this.m_type, new AreaObject.Callback(this.OnButtonClickSelect));
    // The event category (id 2) while the special area is locked always gets SetEnable(false).
    // Every other case uses is_enable.
    if (param.mId != 2 || !BelleVoUtility.IsLockedEventArea())
      area_obj.SetEnable(is_enable);
    else
      area_obj.SetEnable(false);
    return index;
  }

  /// <summary>
  /// Builds one normal or event area panel, walking index backwards through the visible season data
  /// from the last entry. The walk stops at an area found in the open list or at an area without
  /// unlock conditions. An area that has conditions but is not open is skipped by moving to the
  /// next lower index. The return value is the index below the one used, so each call continues
  /// where the previous one stopped.
  /// </summary>
  private int changeScrollNormalEventObject(int index, AreaObject area_obj, AreaObject.AreaParam param, List<int> insert_order_list, ref bool is_add)
  {
    int type = this.m_type != CareerAreaSelect.Type.EVENT ? 1 : 2;
    CareerAreasData[] seasonData = this.getSeasonData(type);
    bool flag = true;
    while (flag)
    {
      // A negative starting index means earlier calls used up the season data, so this panel is
      // left unfilled.
      if (index < 0)
      {
        is_add = false;
        break;
      }
      if (this.m_type == CareerAreaSelect.Type.NORMAL)
      {
        using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CareerDataManager.PanelData current = enumerator.Current;
            if (seasonData[index].id == current.id)
            {
              if (current.isAdd)
              {
                // A found area flagged as added counts toward the insert animation, and its id
                // goes into insert_order_list, which is passed to the list switcher.
                this.m_isAddAnimation = true;
                ++this.m_addAnimeCnt;
                insert_order_list.Add(current.id);
              }
              flag = false;
              break;
            }
          }
        }
        // An area without unlock conditions ends the walk even when it is missing from the open
        // list, so such areas are always listed.
        if (seasonData[index].unlock_area_evaluations == null)
          flag = false;
      }
      else if (this.m_type == CareerAreaSelect.Type.EVENT)
      {
        using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CareerDataManager.PanelData current = enumerator.Current;
            if (seasonData[index].id == current.id)
            {
              // Event areas without unlock conditions lose their added flag before the check, so
              // they never trigger the insert animation.
              if (seasonData[index].unlock_area_evaluations == null)
                current.isAdd = false;
              if (current.isAdd)
              {
                this.m_isAddAnimation = true;
                ++this.m_addAnimeCnt;
                insert_order_list.Add(current.id);
              }
              flag = false;
              break;
            }
          }
        }
        if (seasonData[index].unlock_area_evaluations == null)
          flag = false;
      }
      if (!flag)
        break;
      // Skip to the previous season entry. For example, with three visible areas where index 2 has
      // conditions but is not open and index 1 is open, the panel is built for index 1 and 0 is
      // returned.
      --index;
      if (index < 0)
      {
        is_add = false;
        break;
      }
    }
    // When the walk ran past index 0, the pooled object is deactivated, and is_add stays false so
    // changeScrollObject gives it no position slot.
    if (!is_add)
    {
      area_obj.SetActive(false);
      return index;
    }
    param.mId = seasonData[index].id;
    param.mMode = 0;
    // The master area name is inserted into the panel name template from the text key.
    param.mName = TextDataManager.Change("MSG_AREA_T_PANELNAME").FormatWith((object) seasonData[index].name);
    param.mPanelImage = seasonData[index].panel_image;
    param.mAssetbundleNo = seasonData[index].panel_image_assetbundle_no;
    if (this.m_type == CareerAreaSelect.Type.NORMAL)
      param.mPanelType = AreaObject.PanelType.AREA;
    else
      param.mPanelType = AreaObject.PanelType.AREA_EVENT;
    param.mAwardItems = seasonData[index].area_awards;
    param.mEntryAwardItems = null;
    param.mIsArea = true;
    // Clear value comes from the server's open-area entry, searched in the normal list first and
    // then in the event list, and is 0 when the area is not open.
    CareerDataManager.PanelData responseSeasonData = this.getResponseSeasonData(param.mId);
    if (responseSeasonData != null)
      param.mClear = responseSeasonData.clear;
    else
      param.mClear = 0;
    if (this.m_type == CareerAreaSelect.Type.EVENT)
      param.mSpecialAreaDescText = seasonData[index].text;
    area_obj.SetParam(param, this.m_type, new AreaObject.Callback(this.OnButtonClickArea));
    // For event lists while the special area is locked, the last season entry gets
    // SetEnable(false) and earlier ones SetEnable(true). Every other panel gets SetEnable(false).
    if (this.m_type != CareerAreaSelect.Type.NORMAL && BelleVoUtility.IsLockedEventArea())
    {
      if (index == seasonData.Length - 1)
        area_obj.SetEnable(false);
      else
        area_obj.SetEnable(true);
    }
    else
      area_obj.SetEnable(false);
    --index;
    return index;
  }

  /// <summary>
  /// Builds one league panel for the selected area. The for loop's update sets flag to false, so
  /// the body runs at most once: index moves back by at most one step when the league at index is
  /// missing from the area status response.
  /// </summary>
  private int changeScrollLeagueObject(int index, AreaObject area_obj, AreaObject.AreaParam param, ref bool is_add)
  {
    CareerLeaguesData[] leagueData = this.getLeagueData(this.m_selectArea.mId);
    for (bool flag = true; flag; flag = false)
    {
      if (index < 0)
      {
        is_add = false;
        break;
      }
      // With no league status loaded, the panel is built straight from master data at the current
      // index.
      if (CareerDataManager.Instance.mAreaStatusResponse.leagues.Count == 0)
      {
        flag = false;
      }
      else
      {
        using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mAreaStatusResponse.leagues.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CareerDataManager.PanelData current = enumerator.Current;
            if (leagueData[index].id == current.id)
            {
              if (current.isAdd)
              {
                // A league flagged as added counts toward the insert animation but is still built
                // here.
                this.m_isAddAnimation = true;
                ++this.m_addAnimeCnt;
                flag = false;
                break;
              }
              flag = false;
              break;
            }
          }
        }
      }
      if (!flag)
        break;
      --index;
      if (index < 0)
      {
        is_add = false;
        break;
      }
    }
    if (!is_add)
    {
      area_obj.SetActive(false);
      return index;
    }
    param.mId = leagueData[index].id;
    param.mMode = 0;
    param.mName = TextDataManager.Change("MSG_LEAGUE_T_PANEL_LEAGUE").FormatWith((object) leagueData[index].name);
    param.mPanelImage = leagueData[index].panel_image;
    param.mAssetbundleNo = leagueData[index].panel_image_assetbundle_no;
    param.mPanelType = AreaObject.PanelType.LEAGUE;
    param.mAwardItems = leagueData[index].league_awards;
    param.mEntryAwardItems = leagueData[index].entry_award_items;
    param.mIsArea = false;
    // Clear value comes from the league status response, and is 0 if the league has no entry
    // there.
    CareerDataManager.PanelData responseLeagueData = CareerDataManager.Instance.GetResponseLeagueData(param.mId);
    if (responseLeagueData != null)
      param.mClear = responseLeagueData.clear;
    else
      param.mClear = 0;
    area_obj.SetParam(param, this.m_type, new AreaObject.Callback(this.OnButtonClickLeague));
    area_obj.SetEnable(false);
    --index;
    return index;
  }

  /// <summary>
  /// Builds one difficulty panel, walking back through the computed difficulty data. An entry that
  /// is present and not flagged as added ends the walk. An entry flagged as added is counted for
  /// the insert animation and the walk moves to the next lower index, as it does for an entry not
  /// present at all.
  /// </summary>
  private int changeScrollDifficultyObject(int index, AreaObject area_obj, AreaObject.AreaParam param, ref bool is_add)
  {
    CareerDataManager.PanelData[] difficultyData = this.getDifficultyData();
    bool flag = true;
    while (flag)
    {
      if (index < 0)
      {
        is_add = false;
        break;
      }
      // Seeds the cached difficulty list from master-derived data the first time so the comparison
      // below has entries to match.
      if (CareerDataManager.Instance.mDifficultyDataList.Count <= 0)
      {
        foreach (CareerDataManager.PanelData panelData in difficultyData)
          CareerDataManager.Instance.mDifficultyDataList.Add(panelData);
      }
      using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mDifficultyDataList.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          CareerDataManager.PanelData current = enumerator.Current;
          if (difficultyData[index].id == current.id)
          {
            if (current.isAdd)
            {
              this.m_isAddAnimation = true;
              ++this.m_addAnimeCnt;
              break;
            }
            flag = false;
            break;
          }
        }
      }
      if (!flag)
        break;
      --index;
      if (index < 0)
      {
        is_add = false;
        break;
      }
    }
    if (!is_add)
    {
      area_obj.SetActive(false);
      return index;
    }
    param.mId = difficultyData[index].id;
    // mMode carries the career mode id. It is the only builder that sets mMode to something other
    // than 0.
    param.mMode = difficultyData[index].career_mode_id;
    param.mName = TextDataManager.Change("MSG_AREA_T_PANELNAME").FormatWith((object) difficultyData[index].name);
    param.mPanelImage = difficultyData[index].panel_image;
    param.mAssetbundleNo = difficultyData[index].panel_image_assetbundle_no;
    param.mPanelType = AreaObject.PanelType.DIFFICULTY;
    area_obj.SetEnable(false);
    param.mAwardItems = null;
    param.mEntryAwardItems = null;
    param.mIsArea = false;
    // index is decremented here, so the returned value is the next lower entry.
    --index;
    param.mClear = -1;
    area_obj.SetParam(param, this.m_type, new AreaObject.Callback(this.OnButtonClickDifficulty));
    return index;
  }

  /// <summary>
  /// Rebuilds the whole list for m_type with count panel slots. It deactivates the pool, starts the
  /// walk index at the last visible entry (or at 1 for categories), fills each slot through the
  /// type-specific builder, lays out the built panels left to right, hands the parameters to the
  /// list switcher, sizes the content, and scrolls to the previously selected panel.
  /// </summary>
  private void changeScrollObject(int count)
  {
    this.clearObject();
    // Despite its name, this holds the walk index that each builder advances and returns.
    int type = 0;
    switch (this.m_type)
    {
      case CareerAreaSelect.Type.SELECT:
        type = 1;
        break;
      case CareerAreaSelect.Type.NORMAL:
        type = this.getSeasonData(1).Length - 1;
        break;
      case CareerAreaSelect.Type.EVENT:
        type = this.getSeasonData(2).Length - 1;
        break;
      case CareerAreaSelect.Type.LEAGUE:
        type = this.getLeagueData(this.m_selectArea.mId).Length - 1;
        break;
      case CareerAreaSelect.Type.DIFFICULTY:
        type = this.getDifficultyData().Length - 1;
        break;
    }
    // Each rebuild recounts newly added panels from scratch.
    this.m_isAddAnimation = false;
    this.m_addAnimeCnt = 0;
    float posX = 0.0f;
    // Visual index of the panel matching the saved selection. 0 also stands for "no match", and
    // then no scroll is applied.
    int selectedIndex = 0;
    List<AreaObject.AreaParam> areaParamList = new List<AreaObject.AreaParam>();
    List<int> intList = new List<int>();
    for (int index = 0; index < count; ++index)
    {
      AreaObject areaObject = this.getObject();
      if ((double) this.m_contentsOneWidth <= 0.0)
        this.m_contentsOneWidth = areaObject.eRectTransform.rect.width;
      AreaObject areaObj = areaObject;
      AreaObject.AreaParam param = new AreaObject.AreaParam();
      areaParamList.Add(param);
      bool is_add = true;
      switch (this.m_type)
      {
        case CareerAreaSelect.Type.SELECT:
        case CareerAreaSelect.Type.NORMAL:
        case CareerAreaSelect.Type.EVENT:
          if (this.m_type == CareerAreaSelect.Type.SELECT)
          {
            type = this.changeScrollCategoryObject(type, areaObj, param);
            // mSelectTypeNo 0 means no category has been chosen, so no category panel is
            // preselected.
            if (CareerDataManager.Instance.mSelectTypeNo != 0 && CareerDataManager.Instance.mSelectTypeNo == param.mId)
              selectedIndex = index;
          }
          else
          {
            type = this.changeScrollNormalEventObject(type, areaObj, param, intList, ref is_add);
            // mSelectAreaNo is indexed by category: slot 1 holds the saved normal area and slot 2
            // the saved event area.
            if (param.mId == CareerDataManager.Instance.mSelectAreaNo[this.m_type != CareerAreaSelect.Type.EVENT ? 1 : 2])
              selectedIndex = index;
          }
          MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(MenuCommon.Instance.DefaultOnButtonClickReturn));
          break;
        case CareerAreaSelect.Type.LEAGUE:
        case CareerAreaSelect.Type.DIFFICULTY:
          if (this.m_type == CareerAreaSelect.Type.DIFFICULTY)
          {
            type = this.changeScrollDifficultyObject(type, areaObj, param, ref is_add);
            // Preselects the difficulty remembered from the last difficulty tap or from
            // setDifficulty.
            if (param.mId == this.m_selectModeIdCursor)
              selectedIndex = index;
          }
          else
          {
            type = this.changeScrollLeagueObject(type, areaObj, param, ref is_add);
            if (param.mId == CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo])
              selectedIndex = index;
            // Copies the state SetEnable left on the panel so the list switcher can show the
            // league as not enterable.
            param.mIsInvalidMatch = areaObj.m_IsEnable;
          }
          MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickBack));
          CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo] = 0;
          break;
      }
      // Only the first panel is offset, by half the viewport minus half a panel, which centres it.
      // For a 1000-unit viewport and 300-unit panels, the first panel sits at 350 and the next at
      // 573.2.
      if (index == 0)
        posX += this.eScrollRectTransform.sizeDelta.x / 2f - this.m_contentsOneWidth / 2f;
      // Unfilled slots take no space, so later panels close the gap.
      if (is_add)
      {
        areaObject.eRectTransform.localPosition = (Vector3) new Vector2(posX, 0.0f);
        posX += this.m_contentsOneWidth + CareerAreaSelect.DISABLE_WIDTH_SIZE;
      }
    }
    if (this.m_ListSwitcher != null && areaParamList.Count > 0)
    {
      // With newly added panels the switcher focuses by their count. Otherwise -1 leaves the
      // choice to the switcher, unless the league branch below finds the entered league.
      int focusIndex = this.m_addAnimeCnt != 0 ? this.m_addAnimeCnt : -1;
      // In a league list without insert animation, the focus goes to whichever listed league the
      // player is already entered in, normal or event.
      if (this.m_type == CareerAreaSelect.Type.LEAGUE && focusIndex <= 0 && (this.EntriedNormalLeagueId.HasValue || this.EntriedEventLeagueId.HasValue))
      {
        for (int index = 0; index < areaParamList.Count; ++index)
        {
          if ((this.EntriedNormalLeagueId.HasValue || this.EntriedEventLeagueId.HasValue) && (this.EntriedNormalLeagueId.HasValue && this.EntriedNormalLeagueId.Value == areaParamList[index].mId || this.EntriedEventLeagueId.HasValue && this.EntriedEventLeagueId.Value == areaParamList[index].mId))
          {
            focusIndex = index;
            break;
          }
        }
      }
      // Drops the entered event area first if it is no longer visible, so the switcher does not
      // mark a vanished area.
      this.RefreshCurrentEventAreas();
      this.m_ListSwitcher.SwitchList(this.m_type, areaParamList, focusIndex, this.m_addAnimeCnt > 0, intList);
      // In the matching tutorial the first item shows its tap prompt and vertical scrolling is
      // locked, which leaves that item as the only practical target.
      if (this.IsMatchingTutorial)
      {
        RectTransform scrollListFirstItem = this.m_ListSwitcher.CurrentScrollListFirstItem;
        if (scrollListFirstItem != null)
        {
          CareerAreaItemPanel component = scrollListFirstItem.GetComponent<CareerAreaItemPanel>();
          if (component != null)
            component.EnableTapHere(true);
        }
        this.m_ListSwitcher.eScrollRect.vertical = false;
      }
    }
    // posX already includes one step past the last panel, so the step's overlap is undone and the
    // centring margin is added on the right too. Three 300-unit panels in a 1000-unit viewport
    // give posX 1019.6 and a width of 1019.6 + 76.8 + 350 = 1446.4.
    float contentWidth = posX - CareerAreaSelect.DISABLE_WIDTH_SIZE + (this.eScrollRectTransform.sizeDelta.x / 2f - this.m_contentsOneWidth / 2f);
    this.eScrollRect.content.sizeDelta = new Vector2(contentWidth, this.eScrollRect.content.sizeDelta.y);
    this.eScrollRect.content.anchoredPosition3D = new Vector3(0.0f, 0.0f, 0.0f);
    this.eScrollRect.velocity = new Vector2(0.0f, 0.0f);
    // Scrolls left by one panel step per index, for example -446.4 for index 2 with 223.2 steps,
    // so the selected panel sits where the first one was centred.
    if (selectedIndex != 0)
    {
      float x = -(this.m_contentsOneWidth + CareerAreaSelect.DISABLE_WIDTH_SIZE) * (float) selectedIndex;
      this.eScrollRect.content.anchoredPosition3D = new Vector3(x, 0.0f, 0.0f);
    }
    // Only the event list checks whether the special-area tutorial should appear.
    if (this.m_type != CareerAreaSelect.Type.EVENT)
      return;
    SimpleTutorialManager.CheckShow(SimpleTutorialManager.Mode.SpecialArea, (SimpleTutorialManager.Callback) null);
  }

  /// <summary>
  /// Returns how many used panels, other than the one being added, come before the panel with the
  /// given id when sorted by descending id. For example, used ids 5, 4 and 2 with add_id 3 and id 2
  /// give 2. The sort also leaves m_objectList in id order until the next position sort.
  /// </summary>
  private int getForcusNo(int id, int add_id)
  {
    int focusNo = 0;
    this.m_objectList.Sort((Comparison<AreaObject>) ((a, b) => b.GetId() - a.GetId()));
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.mIsUse && current.GetId() != add_id)
        {
          AreaObject areaObject = current;
          if (areaObject.GetId() == id)
            break;
          ++focusNo;
        }
      }
    }
    // focusNo starts at 0 and only increases, so this clamp never changes the result. If id is not
    // found, the result is the count of all used panels other than the new one.
    if (focusNo < 0)
      focusNo = 0;
    return focusNo;
  }

  /// <summary>
  /// The enum value indexes TITLE_NAME_TBL directly, so both must keep the same order.
  /// </summary>
  private void setTitleNameChange(CareerAreaSelect.TitleName title)
  {
    this.eTitleNameText.text = TextDataManager.Change(this.TITLE_NAME_TBL[(int) title]);
  }

  /// <summary>
  /// Starts a list transition. Forward types push the current type on the back stack, and BACK
  /// restores the last pushed type and removes one matching entry. Both set m_state to OUT with
  /// m_nextType and m_nextState chosen, and block input through the raycaster. m_type changes at
  /// once, but the panels are rebuilt only when outUpdate runs.
  /// </summary>
  private void changeObject(CareerAreaSelect.Type type)
  {
    switch (type)
    {
      case CareerAreaSelect.Type.NORMAL:
      case CareerAreaSelect.Type.EVENT:
      case CareerAreaSelect.Type.LEAGUE:
      case CareerAreaSelect.Type.DIFFICULTY:
        // The push must come before m_type is overwritten, or the back stack would record the new
        // type instead of the one being left.
        this.m_prevType.Add(this.m_type);
        this.m_type = type;
        this.m_nextType = type;
        this.m_state = CareerAreaSelect.State.OUT;
        switch (type)
        {
          case CareerAreaSelect.Type.NORMAL:
            this.m_nextState = CareerAreaSelect.State.NORMAL_AREA;
            break;
          case CareerAreaSelect.Type.EVENT:
            this.m_nextState = CareerAreaSelect.State.EVENT_AREA;
            break;
          case CareerAreaSelect.Type.LEAGUE:
            this.m_nextState = CareerAreaSelect.State.LEAGUE;
            break;
          case CareerAreaSelect.Type.DIFFICULTY:
            this.m_nextState = CareerAreaSelect.State.DIFFICULTY_SELECT;
            break;
        }
        this.SetAnimation(CareerAreaSelect.OUT_ANIMATION_NAME);
        if (this.eRaycaster != null)
        {
          this.eRaycaster.enabled = false;
          break;
        }
        break;
      // BACK needs at least one entry on m_prevType because it reads the last element.
      case CareerAreaSelect.Type.BACK:
        this.m_type = this.m_prevType[this.m_prevType.Count - 1];
        this.m_nextType = this.m_prevType[this.m_prevType.Count - 1];
        this.m_state = CareerAreaSelect.State.OUT;
        switch (this.m_prevType[this.m_prevType.Count - 1])
        {
          case CareerAreaSelect.Type.SELECT:
            this.m_nextState = CareerAreaSelect.State.AREA_TYPE;
            break;
          case CareerAreaSelect.Type.NORMAL:
            this.m_nextState = CareerAreaSelect.State.NORMAL_AREA;
            break;
          case CareerAreaSelect.Type.EVENT:
            this.m_nextState = CareerAreaSelect.State.EVENT_AREA;
            break;
          case CareerAreaSelect.Type.DIFFICULTY:
            this.m_nextState = CareerAreaSelect.State.DIFFICULTY_SELECT;
            break;
        }
        // Removes the first entry equal to the restored type, which is not necessarily the last
        // one when the same type appears more than once on the stack.
        this.m_prevType.Remove(this.m_type);
        this.SetAnimation(CareerAreaSelect.OUT_ANIMATION_NAME);
        if (this.eRaycaster != null)
        {
          this.eRaycaster.enabled = false;
          break;
        }
        break;
    }
  }

  /// <summary>
  /// Hides every pooled panel and collapses the content width to zero. The objects stay in
  /// m_objectList for reuse by getObject.
  /// </summary>
  private void clearObject()
  {
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
        enumerator.Current.SetActive(false);
    }
    this.eScrollRect.content.sizeDelta = new Vector2(0.0f, this.eScrollRect.content.sizeDelta.y);
  }

  /// <summary>
  /// Only acts while an area list is idle. From the normal list it switches to the event list only
  /// when no normal areas are visible, and from the event list it always switches to normal.
  /// </summary>
  public void OnButtonClickAreaChange()
  {
    if (this.m_state != CareerAreaSelect.State.NORMAL_AREA && this.m_state != CareerAreaSelect.State.EVENT_AREA)
      return;
    switch (this.m_type)
    {
      case CareerAreaSelect.Type.NORMAL:
        if (this.getSeasonData(1).Length > 0)
          break;
        this.changeObject(CareerAreaSelect.Type.EVENT);
        break;
      case CareerAreaSelect.Type.EVENT:
        this.changeObject(CareerAreaSelect.Type.NORMAL);
        break;
    }
  }

  /// <summary>
  /// The event list opens the special-area tutorial instead of a help page. Other lists open a help
  /// page chosen by type, and BACK keeps the top page.
  /// </summary>
  public void OnButtonClickHelp()
  {
    if (this.m_type == CareerAreaSelect.Type.EVENT)
    {
      SimpleTutorialManager.Show(SimpleTutorialManager.Mode.SpecialArea, null);
    }
    else
    {
      HelpDefine.HelpID id = HelpDefine.HelpID.top;
      switch (this.m_type)
      {
        case CareerAreaSelect.Type.SELECT:
        case CareerAreaSelect.Type.NORMAL:
        case CareerAreaSelect.Type.DIFFICULTY:
          id = HelpDefine.HelpID.help_47;
          break;
        case CareerAreaSelect.Type.LEAGUE:
          id = HelpDefine.HelpID.help_50;
          break;
      }
      this.StartCoroutine(HelpWindowManager.mInstance.Open(id));
    }
  }

  /// <summary>
  /// Marks the scroll animation controller as finished, so the next inUpdate or outUpdate proceeds
  /// without waiting.
  /// </summary>
  public void SetAnimation(string str)
  {
    this.e_ScrollAnimCtrl.m_IsFinish = true;
  }

  /// <summary>
  /// Two-tap selection of a category panel, accepted only in the AREA_TYPE state. A tap on a panel
  /// that reports GetIsSmall scrolls it into focus and queues this handler to run again after the
  /// scroll. A tap on the other panel stores and saves the category and requests the career status,
  /// whose callback opens the category.
  /// </summary>
  public void OnButtonClickSelect(AreaObject.AreaParam param)
  {
    if (param == null || this.m_state != CareerAreaSelect.State.AREA_TYPE)
      return;
    int panelIndex = 0;
    AreaObject areaObject1 = null;
    // Sorting by position makes panelIndex the panel's visual index, which setFocusParam turns into a
    // scroll offset.
    this.m_objectList.Sort((Comparison<AreaObject>) ((a, b) => (int) a.eRectTransform.anchoredPosition.x - (int) b.eRectTransform.anchoredPosition.x));
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.mIsUse)
        {
          AreaObject areaObject2 = current;
          if (areaObject2.GetId() == param.mId)
          {
            areaObject1 = areaObject2;
            break;
          }
          ++panelIndex;
        }
      }
    }
    if (areaObject1 == null)
      return;
    // The replay through m_callback happens in selectFocusUpdate, after the state has gone back to
    // AREA_TYPE, so the guard above lets it through.
    if (areaObject1.GetIsSmall())
    {
      this.setFocusParam(param, panelIndex);
      this.m_callback = new CareerAreaSelect.Callback(this.OnButtonClickSelect);
    }
    else
    {
      CareerDataManager.Instance.mSelectTypeNo = param.mId;
      SaveDataManager.Data.career_select_type = CareerDataManager.Instance.mSelectTypeNo;
      // A new category drops any preselected difficulty.
      this.m_selectModeIdCursor = -1;
      BellevoFlurryManager.FlurryLogEventCareer(SaveDataManager.Data.career_select_type);
      Sound.PlayDecideSE();
      new MessageGetCareerStats(new MessageCallback(this.callbackMessageGetCareerStatsFromCategory), null).Send();
    }
  }

  /// <summary>
  /// Two-tap selection of a difficulty panel, accepted only in DIFFICULTY_SELECT. The confirming
  /// tap starts the transition to the area list of the current category and then records the chosen
  /// mode id.
  /// </summary>
  public void OnButtonClickDifficulty(AreaObject.AreaParam param)
  {
    if (param == null || this.m_state != CareerAreaSelect.State.DIFFICULTY_SELECT)
      return;
    int panelIndex = 0;
    AreaObject areaObject1 = null;
    this.m_objectList.Sort((Comparison<AreaObject>) ((a, b) => (int) a.eRectTransform.anchoredPosition.x - (int) b.eRectTransform.anchoredPosition.x));
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.mIsUse)
        {
          AreaObject areaObject2 = current;
          if (areaObject2.GetId() == param.mId)
          {
            areaObject1 = areaObject2;
            break;
          }
          ++panelIndex;
        }
      }
    }
    if (areaObject1 == null)
      return;
    if (areaObject1.GetIsSmall())
    {
      this.setFocusParam(param, panelIndex);
      this.m_callback = new CareerAreaSelect.Callback(this.OnButtonClickDifficulty);
    }
    else
    {
      // The transition is started before m_selectModeId is set, but the area list is only rebuilt
      // in outUpdate on a later frame, so the new difficulty filter is in place by then.
      switch (CareerDataManager.Instance.mSelectTypeNo)
      {
        case 1:
          this.changeObject(CareerAreaSelect.Type.NORMAL);
          break;
        case 2:
          this.changeObject(CareerAreaSelect.Type.EVENT);
          break;
      }
      this.m_selectModeId = param.mId;
      this.m_selectModeIdCursor = param.mId;
      Sound.PlayDecideSE();
    }
  }

  /// <summary>
  /// An area tap has no focus step and no state check. It stores the tapped parameter as the
  /// selected area and asks the server for its status, and callbackMessageGetAreaStats then opens
  /// the league list.
  /// </summary>
  public void OnButtonClickArea(AreaObject.AreaParam param)
  {
    if (param == null)
      return;
    int panelIndex = 0;
    AreaObject areaObject1 = null;
    this.m_objectList.Sort((Comparison<AreaObject>) ((a, b) => (int) a.eRectTransform.anchoredPosition.x - (int) b.eRectTransform.anchoredPosition.x));
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.mIsUse)
        {
          AreaObject areaObject2 = current;
          if (areaObject2.GetId() == param.mId)
          {
            areaObject1 = areaObject2;
            break;
          }
          ++panelIndex;
        }
      }
    }
    // Taps for an id not among the used panels are ignored, so m_selectArea is not replaced.
    if (areaObject1 == null)
      return;
    this.m_selectArea = param;
    new MessageGetAreaStats(new MessageCallback(this.callbackMessageGetAreaStats), param.mId).Send();
    Sound.PlayDecideSE();
  }

  /// <summary>
  /// In the league list, if the special area of the first listed item has run out of time,
  /// CheckSpecialAreaRemainingTime shows a dialog leading back to the blank career scene and the
  /// step back is skipped.
  /// </summary>
  public void OnButtonClickBack()
  {
    if (this.m_state == CareerAreaSelect.State.LEAGUE && this.m_ListSwitcher != null)
    {
      RectTransform scrollListFirstItem = this.m_ListSwitcher.CurrentScrollListFirstItem;
      if (scrollListFirstItem != null)
      {
        CareerAreaItemPanel component = scrollListFirstItem.GetComponent<CareerAreaItemPanel>();
        if (component != null && this.CheckSpecialAreaRemainingTime(component.ContentArea))
          return;
      }
    }
    this.changeObject(CareerAreaSelect.Type.BACK);
  }

  /// <summary>
  /// Two-tap selection of a league in the LEAGUE state. The confirming tap builds an entry prompt
  /// from the league's master data and then either goes straight to the match, when the player is
  /// already entered in this league, or opens the entry dialog. That dialog may also carry a retire
  /// notice for another league.
  /// </summary>
  public void OnButtonClickLeague(AreaObject.AreaParam param)
  {
    if (this.m_state != CareerAreaSelect.State.LEAGUE)
      return;
    int panelIndex = 0;
    AreaObject areaObject1 = null;
    this.m_objectList.Sort((Comparison<AreaObject>) ((a, b) => (int) a.eRectTransform.anchoredPosition.x - (int) b.eRectTransform.anchoredPosition.x));
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.mIsUse)
        {
          AreaObject areaObject2 = current;
          if (areaObject2.GetId() == param.mId)
          {
            areaObject1 = areaObject2;
            break;
          }
          ++panelIndex;
        }
      }
    }
    if (areaObject1 == null)
      return;
    if (areaObject1.GetIsSmall())
    {
      this.setFocusParam(param, panelIndex);
      this.m_callback = new CareerAreaSelect.Callback(this.OnButtonClickLeague);
    }
    else
    {
      this.m_selectLeague = param;
      CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(this.m_selectLeague.mId);
      if (careerLeaguesData != null)
      {
        string initialMessage = string.Empty;
        // A league with a regulation uses the template that also takes the regulation name.
        if (careerLeaguesData.regulation_id != 0)
          initialMessage = "MSG_LEAGUE_D_PARTICIPATION02";
        else
          initialMessage = "MSG_LEAGUE_D_PARTICIPATION01";
        initialMessage = TextDataManager.Change(initialMessage);
        if (careerLeaguesData.regulation_id != 0)
        {
          RegulationData regulationData = DataBase.ManagerBase<RegulationDataManager, RegulationData>.Get(careerLeaguesData.regulation_id);
          // If the regulation record is missing, the template stays unformatted.
          if (regulationData != null)
            initialMessage = initialMessage.FormatWith((object) param.mName, (object) regulationData.name);
        }
        else
          initialMessage = initialMessage.FormatWith((object) param.mName);
        int? currentLeagueID;
        // matchContinue may append the retire notice to initialMessage and reports the league the
        // player is entered in for this category.
        if (this.matchContinue(ref initialMessage, this.m_selectLeague.mId, out currentLeagueID, (CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo))
        {
          Sound.PlayDecideSE();
          SaveDataManager.Data.career_select_type = CareerDataManager.Instance.mSelectTypeNo;
          // The category is saved before leaving because GotoMatchScene changes scene once the
          // opponent reply arrives.
          SaveDataManager.Save();
          CareerAreaSelect.GotoMatchScene();
        }
        else
        {
          this.openLeagueEntryDialog(initialMessage, param.mId, currentLeagueID);
          Sound.PlayDecideSE();
        }
      }
    }
  }

  /// <summary>
  /// On Yes (result 1), any league the player is entered in is retired first, and only after the
  /// retire succeeds is the new entry saved. The two requests are chained so they run in that
  /// order.
  /// </summary>
  private void openLeagueEntryDialog(string message, int entryLeague, int? currentLeagueID)
  {
    this.openLeagueEntryDialog(message, (Dialog.Callback) ((dialog, result) =>
    {
      if (result != 1)
        return;
      if (currentLeagueID.HasValue)
        this.SendRetireLeague(currentLeagueID.Value, (Action<MessageRetireLeague>) (retire_league => this.SendSaveEntryLeague(entryLeague)));
      else
        this.SendSaveEntryLeague(entryLeague);
    }));
  }

  /// <summary>
  /// The last flag is the matching-tutorial state, so the dialog behaves as in the tutorial while
  /// that state holds.
  /// </summary>
  private void openLeagueEntryDialog(string message, Dialog.Callback callback)
  {
    DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, callback, true, (string) null, this.IsMatchingTutorial, TextAnchor.UpperCenter);
  }

  /// <summary>
  /// Returns master areas of the given type that are currently unlocked, in master order. Type 1 is
  /// also filtered by m_selectModeId unless it is -1. An area without unlock conditions is always
  /// included. Otherwise each listed prerequisite must be present in the server's open list for
  /// that type with a clear value at least the threshold for its evaluation type.
  /// </summary>
  private CareerAreasData[] getSeasonData(int type)
  {
    // Minimum clear values indexed by area_evaluation_type. For example, type 2 needs clear 3 or
    // more, so a prerequisite with clear 2 keeps the area hidden.
    int[] numArray = new int[4]{ 0, 1, 3, 7 };
    CareerAreasData[] careerAreasDataArray1 = CareerAreasDataManager.MakeList(type);
    List<CareerAreasData> careerAreasDataList = new List<CareerAreasData>();
    for (int index = 0; index < careerAreasDataArray1.Length; ++index)
    {
      if (type != 1 || this.m_selectModeId == -1 || careerAreasDataArray1[index].career_mode_id == this.m_selectModeId)
      {
        if (careerAreasDataArray1[index].unlock_area_evaluations == null)
        {
          careerAreasDataList.Add(careerAreasDataArray1[index]);
        }
        else
        {
          bool isUnlocked = true;
          List<CareerDataManager.PanelData> careerDataPanelDataList = null;
          // For a type other than 1 or 2 there is no open list, hasOpenPrerequisite stays false,
          // and every area with conditions is left out.
          if (type == 1)
            careerDataPanelDataList = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas;
          else if (type == 2)
            careerDataPanelDataList = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas;
          bool hasOpenPrerequisite = false;
          if (careerDataPanelDataList != null)
          {
            // With an empty open-area list, isUnlocked is false, so an area that has unlock conditions
            // is hidden until the server reports at least one open area.
            if (careerDataPanelDataList.Count == 0)
              isUnlocked = false;
            int prerequisiteCount = careerAreasDataArray1[index].unlock_area_list == null ? 0 : careerAreasDataArray1[index].unlock_area_list.Count;
            int metCount = 0;
            using (List<CareerDataManager.PanelData>.Enumerator enumerator1 = careerDataPanelDataList.GetEnumerator())
            {
              while (enumerator1.MoveNext())
              {
                CareerDataManager.PanelData current = enumerator1.Current;
                using (List<UnlockAreaEvaluations>.Enumerator enumerator2 = careerAreasDataArray1[index].unlock_area_list.GetEnumerator())
                {
                  while (enumerator2.MoveNext())
                  {
                    UnlockAreaEvaluations current2 = enumerator2.Current;
                    if (current2.career_area_id == current.id)
                    {
                      hasOpenPrerequisite = true;
                      // One failing prerequisite ends both loops at once, because isUnlocked is
                      // checked after the inner loop.
                      if (current.clear < numArray[current2.area_evaluation_type])
                      {
                        isUnlocked = false;
                        break;
                      }
                      ++metCount;
                    }
                  }
                }
                if (!isUnlocked)
                  break;
              }
            }
            // All listed prerequisites must be found and met. For example, with three
            // prerequisites and only two matching open areas, metCount is 2, which is less than 3, so
            // the area stays hidden.
            if (metCount < prerequisiteCount)
              isUnlocked = false;
          }
          // hasOpenPrerequisite also requires at least one prerequisite to appear among the open areas, so an
          // area whose prerequisites are all unknown to the server is hidden even when the list is
          // empty.
          if (isUnlocked && hasOpenPrerequisite)
            careerAreasDataList.Add(careerAreasDataArray1[index]);
        }
      }
    }
    return careerAreasDataList.ToArray();
  }

  /// <summary>
  /// Linear membership test by id. With an empty array it returns false.
  /// </summary>
  private bool isCareerSeasonDataId(CareerAreasData[] data, int id)
  {
    bool found = false;
    for (int index = 0; index < data.Length; ++index)
    {
      if (data[index].id == id)
      {
        found = true;
        break;
      }
    }
    return found;
  }

  private bool isCareerLeagueDataId(CareerLeaguesData[] data, int id)
  {
    bool found = false;
    for (int index = 0; index < data.Length; ++index)
    {
      if (data[index].id == id)
      {
        found = true;
        break;
      }
    }
    return found;
  }

  private bool isCareerDifficultyDataId(CareerDataManager.PanelData[] data, int id)
  {
    for (int index = 0; index < data.Length; ++index)
    {
      if (data[index].id == id)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Looks up the server's status entry for an area, searching open normal areas before open event
  /// areas. Returns null when neither list has it.
  /// </summary>
  private CareerDataManager.PanelData getResponseSeasonData(int id)
  {
    using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        CareerDataManager.PanelData current = enumerator.Current;
        if (current.id == id)
          return current;
      }
    }
    using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        CareerDataManager.PanelData current = enumerator.Current;
        if (current.id == id)
          return current;
      }
    }
    return (CareerDataManager.PanelData) null;
  }

  /// <summary>
  /// Reports whether any cached difficulty is flagged as newly added, only for the world tour
  /// category. Passing true always gives false, which callbackMessageGetCareerStats uses to ignore
  /// new difficulties in one check.
  /// </summary>
  public bool IsAddDificulty(bool is_force_false = false)
  {
    if (!is_force_false && CareerDataManager.Instance.mSelectTypeNo == 1)
    {
      using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mDifficultyDataList.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          if (enumerator.Current.isAdd)
            return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Builds one difficulty entry per distinct career mode among the visible normal areas, in order
  /// of first appearance, loading the mode master on demand. Ids are sequential from 1, and modes
  /// missing from the master are skipped without using an id. For example, areas with modes 2, 2, 1
  /// give id 1 for mode 2 and id 2 for mode 1.
  /// </summary>
  private CareerDataManager.PanelData[] getDifficultyData()
  {
    // Because getSeasonData applies m_selectModeId, callers reset it to -1 first when they need
    // every mode.
    CareerAreasData[] seasonData = this.getSeasonData(1);
    List<CareerDataManager.PanelData> careerDataPanelDataList = new List<CareerDataManager.PanelData>();
    foreach (CareerAreasData careerAreasData in seasonData)
    {
      bool isNewMode = true;
      using (List<CareerDataManager.PanelData>.Enumerator enumerator = careerDataPanelDataList.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          if (enumerator.Current.career_mode_id == careerAreasData.career_mode_id)
          {
            isNewMode = false;
            break;
          }
        }
      }
      if (isNewMode)
      {
        CareerDataManager.PanelData panelData = new CareerDataManager.PanelData();
        if ((long) DataBase.ManagerBase<CareerModesDataManager, CareerModeData>.Count <= 0L)
          DataBase.ManagerBase<CareerModesDataManager, CareerModeData>.Instance.Load(-1);
        CareerModeData careerModeData = DataBase.ManagerBase<CareerModesDataManager, CareerModeData>.Get(careerAreasData.career_mode_id);
        if (careerModeData != null)
        {
          panelData.id = careerDataPanelDataList.Count + 1;
          panelData.career_mode_id = careerAreasData.career_mode_id;
          panelData.name = careerModeData.name;
          panelData.text = careerModeData.text;
          panelData.panel_image = careerModeData.panel_image;
          panelData.panel_image_assetbundle_no = careerModeData.panel_image_assetbundle_no;
          panelData.background_image = careerModeData.background_image;
          panelData.background_assetbundle_no = careerModeData.background_image_assetbundle_no;
          panelData.awards = null;
          panelData.clear = -1;
          careerDataPanelDataList.Add(panelData);
        }
      }
    }
    return careerDataPanelDataList.ToArray();
  }

  /// <summary>
  /// Returns master leagues of an area that are unlocked. A league with unlock_league_id 0 is
  /// always included. Otherwise the unlocking league must appear in the area status response with a
  /// clear value other than 0.
  /// </summary>
  private CareerLeaguesData[] getLeagueData(int area_id)
  {
    CareerLeaguesData[] careerLeaguesDataArray = CareerLeaguesDataManager.MakeList(area_id);
    List<CareerLeaguesData> careerLeaguesDataList = new List<CareerLeaguesData>();
    for (int index = 0; index < careerLeaguesDataArray.Length; ++index)
    {
      if (careerLeaguesDataArray[index].unlock_league_id == 0)
      {
        careerLeaguesDataList.Add(careerLeaguesDataArray[index]);
      }
      else
      {
        bool hasUnlockLeague = false;
        bool isUnlocked = true;
        using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mAreaStatusResponse.leagues.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CareerDataManager.PanelData current = enumerator.Current;
            if (careerLeaguesDataArray[index].unlock_league_id == current.id)
            {
              hasUnlockLeague = true;
              if (current.clear == 0)
              {
                isUnlocked = false;
                break;
              }
            }
          }
        }
        // With no league status loaded, every league that has an unlock requirement is hidden.
        if (CareerDataManager.Instance.mAreaStatusResponse.leagues.Count == 0)
          isUnlocked = false;
        if (isUnlocked && hasUnlockLeague)
          careerLeaguesDataList.Add(careerLeaguesDataArray[index]);
      }
    }
    return careerLeaguesDataList.ToArray();
  }

  /// <summary>
  /// Starts a tap focus scroll to the panel at visual index no and sets SELECT_FOCUS, remembering
  /// the current state as the one to return to. With a 223.2 step, no 2 and content at 0, the
  /// target is -446.4 and the velocity is -446.4 * 12 = -5356.8.
  /// </summary>
  private void setFocusParam(AreaObject.AreaParam param, int no)
  {
    this.m_selectFocusParam = param;
    this.m_focusNo = no;
    this.m_nextState = this.m_state;
    this.m_state = CareerAreaSelect.State.SELECT_FOCUS;
    this.m_focusPoxX = (float) -((double) this.m_contentsOneWidth + (double) CareerAreaSelect.DISABLE_WIDTH_SIZE) * (float) this.m_focusNo;
    this.m_focusX = (this.m_focusPoxX - this.eScrollRect.content.anchoredPosition3D.x) * CareerAreaSelect.SELECT_FOCUS_MOVE_SPEED;
    this.eScrollRect.velocity = new Vector2(this.m_focusX, 0.0f);
  }

  /// <summary>
  /// Brings the cached difficulty list up to date for the world tour category. On first use it
  /// copies the computed entries. Afterwards it appends entries whose sequential id is not cached
  /// yet and flags them as added, which drives the insert animation and IsAddDificulty.
  /// </summary>
  private void difficultyListUpdate()
  {
    if (CareerDataManager.Instance.mSelectTypeNo != 1)
      return;
    CareerDataManager.PanelData[] difficultyData = this.getDifficultyData();
    if (CareerDataManager.Instance.mDifficultyDataList.Count <= 0)
    {
      foreach (CareerDataManager.PanelData panelData in difficultyData)
        CareerDataManager.Instance.mDifficultyDataList.Add(panelData);
    }
    else
    {
      foreach (CareerDataManager.PanelData panelData1 in difficultyData)
      {
        bool isNew = true;
        using (List<CareerDataManager.PanelData>.Enumerator enumerator = CareerDataManager.Instance.mDifficultyDataList.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            if (panelData1.id == enumerator.Current.id)
            {
              isNew = false;
              break;
            }
          }
        }
        if (isNew)
        {
          panelData1.isAdd = true;
          CareerDataManager.Instance.mDifficultyDataList.Add(panelData1);
        }
      }
    }
  }

  /// <summary>
  /// Returns false when no master setup is pending, so leagueUpdate handles the back button as
  /// usual. While pending it returns true every frame. When the setup succeeds, a master asset
  /// download sends the player to the title after the OK dialog, and otherwise the match starts.
  /// </summary>
  private bool masterSetupUpdateProc()
  {
    if (!this.m_isSetupMaster)
      return false;
    if (GameTotalDataManager.mInstance.IsSetupSuccess())
    {
      this.m_isSetupMaster = false;
      if (GameTotalDataManager.mInstance.mIsDlAstMaster)
      {
        DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, (Dialog.Callback) ((dialog, result) =>
        {
          if (result != 0)
            return;
          GameStateManager.GotoTitle(false, false);
        }), true, (string) null, false, TextAnchor.UpperCenter);
      }
      else
        CareerAreaSelect.GotoMatchScene();
    }
    return true;
  }

  /// <summary>
  /// Opens a list directly without the out transition. changeObject still pushes the back stack and
  /// sets the next state, but m_state is forced to IN and the panels are rebuilt at once with the
  /// season count for area_type.
  /// </summary>
  private void switchList(CareerAreaSelect.AreaType area_type, CareerAreaSelect.Type list_type)
  {
    this.changeObject(list_type);
    this.m_state = CareerAreaSelect.State.IN;
    this.changeScrollObject(this.getSeasonData((int) area_type).Length);
  }

  /// <summary>
  /// Returns the first pooled panel with the matching id, including inactive ones, or null.
  /// </summary>
  public AreaObject FindAreaObject(AreaObject.AreaParam area_param)
  {
    if (area_param != null)
    {
      using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          AreaObject current = enumerator.Current;
          if (current.GetId() == area_param.mId)
            return current;
        }
      }
    }
    return (AreaObject) null;
  }

  /// <summary>
  /// Sets the category, optionally saves it, and clears the preselected difficulty.
  /// </summary>
  private void skipCategory(CareerDataManager.Type category_type, bool is_save = true)
  {
    CareerDataManager.Instance.mSelectTypeNo = (int) category_type;
    if (is_save)
      SaveDataManager.Data.career_select_type = CareerDataManager.Instance.mSelectTypeNo;
    this.m_selectModeIdCursor = -1;
  }

  /// <summary>
  /// Starts the transition to the area list of the current category (AreaType NORMAL matches
  /// mSelectTypeNo 1) and then chooses the difficulty for it.
  /// </summary>
  private void skipDifficulty(int difficulty = 1, bool is_use_saved = false)
  {
    CareerAreaSelect.AreaType mSelectTypeNo = (CareerAreaSelect.AreaType) CareerDataManager.Instance.mSelectTypeNo;
    this.changeObject(mSelectTypeNo != CareerAreaSelect.AreaType.NORMAL ? CareerAreaSelect.Type.EVENT : CareerAreaSelect.Type.NORMAL);
    this.setDifficulty(mSelectTypeNo, difficulty, is_use_saved);
  }

  /// <summary>
  /// Sets both the difficulty filter and the preselection. For the world tour category with
  /// is_use_saved, the value is replaced by the career mode of an area picked from the open normal
  /// areas or the save data, but only if that area is within its time window. Otherwise the given
  /// number is used as the mode id.
  /// </summary>
  private void setDifficulty(CareerAreaSelect.AreaType area_type, int difficulty = 1, bool is_use_saved = false)
  {
    if (is_use_saved && area_type == CareerAreaSelect.AreaType.NORMAL)
    {
      int areaId = 0;
      List<CareerDataManager.PanelData> mOpenNormalAreas = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas;
      if (mOpenNormalAreas != null)
      {
        List<CareerDataManager.PanelData> list = null;
        if (difficulty > 0)
        {
          // A positive difficulty picks the highest open normal area id and 0 picks the lowest. A
          // negative value leaves areaId at 0, and the saved area is used.
          list = mOpenNormalAreas.OrderByDescending<CareerDataManager.PanelData, int>((Func<CareerDataManager.PanelData, int>) (dto => dto.id)).ToList<CareerDataManager.PanelData>();
          if (list != null && list.Count > 0)
            areaId = list[0].id;
        }
        else if (difficulty == 0)
        {
          list = mOpenNormalAreas.OrderBy<CareerDataManager.PanelData, int>((Func<CareerDataManager.PanelData, int>) (dto => dto.id)).ToList<CareerDataManager.PanelData>();
          if (list != null && list.Count > 0)
            areaId = list[0].id;
        }
      }
      // Falls back to the saved normal area when no open area gave an id.
      if (areaId <= 0)
        areaId = SaveDataManager.Data.career_select_normal_area;
      CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(areaId);
      if (careerAreasData != null && GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at))
        difficulty = careerAreasData.career_mode_id;
    }
    this.m_selectModeId = difficulty;
    this.m_selectModeIdCursor = difficulty;
  }

  /// <summary>
  /// Steps the difficulty by one mode id forward or back, wrapping between the lowest and highest
  /// cached mode, and rebuilds the world tour list. With modes 1, 2, 3 at 3 going forward, 4 wraps
  /// to 1. It returns 0 without changing anything when fewer than two modes are cached, no positive
  /// mode is chosen, or the current mode is not cached.
  /// </summary>
  public int SwitchDifficulty(bool is_forward)
  {
    CareerDataManager.PanelData[] array = CareerDataManager.Instance.mDifficultyDataList.OrderBy<CareerDataManager.PanelData, int>((Func<CareerDataManager.PanelData, int>) (dto => dto.career_mode_id)).ToArray<CareerDataManager.PanelData>();
    int length = array.Length;
    if (length <= 1 || this.m_selectModeId <= 0)
      return 0;
    int firstModeId = array[0].career_mode_id;
    int lastModeId = array[length - 1].career_mode_id;
    for (int index = 0; index < length; ++index)
    {
      if (array[index].career_mode_id == this.m_selectModeId)
      {
        this.m_selectModeId += is_forward ? 1 : -1;
        if (this.m_selectModeId < firstModeId)
          this.m_selectModeId = lastModeId;
        if (this.m_selectModeId > lastModeId)
          this.m_selectModeId = firstModeId;
        this.m_selectModeIdCursor = this.m_selectModeId;
        this.switchList(CareerAreaSelect.AreaType.NORMAL, CareerAreaSelect.Type.NORMAL);
        return this.m_selectModeId;
      }
    }
    return 0;
  }

  /// <summary>
  /// Returns league_id when given. Otherwise it returns the league entered in the given area if
  /// that area is the entered normal or event area, or null.
  /// </summary>
  public int? FindEntrirdLeagueId(int? area_id, int? league_id)
  {
    int? nullable = league_id;
    if (!league_id.HasValue)
    {
      if (!area_id.HasValue)
        return new int?();
      if (this.EntriedNormalAreaId.HasValue && area_id.Value == this.EntriedNormalAreaId.Value)
        nullable = this.EntriedNormalLeagueId;
      else if (this.EntriedEventAreaId.HasValue && area_id.Value == this.EntriedEventAreaId.Value)
        nullable = this.EntriedEventLeagueId;
    }
    return nullable;
  }

  public void SendSaveEntryLeague(int enrtyLeague)
  {
    // Passes the master check list at that fixed index along with the entry request.
    List<string> masterCheck = SceneDefine.m_MasterCheckList[22];
    new MessageSaveEntryLeague(new A.ap.Callback(this.callbackMessageSaveEntryLeague), enrtyLeague, masterCheck).Send();
  }

  /// <summary>
  /// Asks the server to retire from a league. On success the entered area and league of the current
  /// category are cleared before success_callback runs. The listener's return value is the
  /// request's success flag.
  /// </summary>
  public void SendRetireLeague(int league_id, Action<MessageRetireLeague> success_callback)
  {
    new MessageRetireLeague(new NetworkMessage.Callback(message =>
    {
      MessageRetireLeague messageRetireLeague = (MessageRetireLeague) message;
      if (messageRetireLeague.IsSuccessful)
      {
        this.clearEntriedLeague((CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo);
        if (success_callback != null)
          success_callback((MessageRetireLeague) message);
      }
      return messageRetireLeague.IsSuccessful;
    }), league_id).Send();
  }

  /// <summary>
  /// Shows the tab for the category. With is_set_callback it also wires the tab switch, tab click
  /// and lock button handlers, passing the current special area lock state.
  /// </summary>
  private void setupListSwitcher(CareerDataManager.Type category_type, bool is_set_callback = true)
  {
    if (!(this.m_ListSwitcher != null))
      return;
    this.m_ListSwitcher.SwitchTab(category_type == CareerDataManager.Type.NORMAL ? CareerAreaSelect.AreaType.NORMAL : CareerAreaSelect.AreaType.EVENT);
    if (!is_set_callback)
      return;
    this.m_ListSwitcher.SetOnPrevSwitchTabCallback(new Action<CareerListSwitcher.TabMode, Action>(this.onPrevSwitchTabCallback));
    this.m_ListSwitcher.SetOnClickTabCallback(new Action(this.onWorldTourTabCallback), new Action(this.onEventTabCallback), new Action<bool>(this.onClickLockButtonCallback), this.IsSpecialAreaLocked);
  }

  /// <summary>
  /// Runs before a tab switch. In the matching tutorial switch_callback is never called, which
  /// blocks the switch. For the special area tab, if any visible event area is missing from the
  /// server's open list, the career status is fetched again first and the switch happens only after
  /// that request succeeds.
  /// </summary>
  private void onPrevSwitchTabCallback(CareerListSwitcher.TabMode tab_mode, Action switch_callback)
  {
    if (this.IsMatchingTutorial)
      return;
    bool needRefresh = false;
    if (tab_mode == CareerListSwitcher.TabMode.SPECIALAREA)
    {
      List<CareerDataManager.PanelData> mOpenEventAreas = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas;
      if (mOpenEventAreas != null)
      {
        foreach (CareerAreasData careerAreasData in this.getSeasonData(2))
        {
          CareerAreasData area_data = careerAreasData;
          if (mOpenEventAreas.Where<CareerDataManager.PanelData>((Func<CareerDataManager.PanelData, bool>) (dto => dto.id == area_data.id)).Count<CareerDataManager.PanelData>() == 0)
          {
            needRefresh = true;
            break;
          }
        }
      }
    }
    if (needRefresh)
      new MessageGetCareerStats(new MessageCallback(message =>
      {
        MessageGetCareerStats messageGetCareerStats = (MessageGetCareerStats) message;
        if (messageGetCareerStats.IsSuccessful)
        {
          CareerDataManager.Instance.SetCareerStatusResonse(messageGetCareerStats.mCurrentNormalAreaId, messageGetCareerStats.mCurrentEventAreaId, messageGetCareerStats.mOpenNormalAreas, messageGetCareerStats.mOpenEventAreas, messageGetCareerStats.mChallengeRaid);
          this.SaveNewAddedAreas(messageGetCareerStats.mOpenNormalAreas, messageGetCareerStats.mOpenEventAreas);
          switch_callback();
        }
        return messageGetCareerStats.IsSuccessful;
      }), null).Send();
    else
      switch_callback();
  }

  /// <summary>
  /// Opens the world tour tab. Fills the difficulty cache with the filter temporarily cleared so
  /// every mode is counted, picks a difficulty if none is set, rebuilds the list and badges, and if
  /// a normal area is saved offers to resume its current league.
  /// </summary>
  private void onWorldTourTabCallback()
  {
    this.skipCategory(CareerDataManager.Type.NORMAL, false);
    if (CareerDataManager.Instance.mDifficultyDataList.Count == 0)
    {
      // getDifficultyData filters by m_selectModeId, so it is cleared for the update and restored
      // afterwards.
      int mSelectModeId = this.m_selectModeId;
      this.m_selectModeId = -1;
      this.difficultyListUpdate();
      this.m_selectModeId = mSelectModeId;
    }
    if (this.m_selectModeId == -1)
      this.skipDifficulty(1, true);
    this.switchList(CareerAreaSelect.AreaType.NORMAL, CareerAreaSelect.Type.NORMAL);
    this.RefreshNewEventAreas();
    if (this.m_ListSwitcher != null)
      this.m_ListSwitcher.UpdateNewBadge(this.IsExistNewAddedNormalArea, this.IsExistNewAddedEventArea);
    this.ChangeInvalidEventAreaToNormalArea();
    int areaID = CareerDataManager.Instance.mSelectAreaNo[1];
    if (areaID == 0)
      return;
    // A resume dialog opens only when the area has a nonzero current league that isContinueable
    // accepts.
    new MessageGetAreaStats(new MessageCallback(message =>
    {
      if (message.IsSuccessful)
      {
        int? currentLeagueId = ((MessageGetAreaStats) message).m_CurrentLeagueID;
        if (currentLeagueId.HasValue && currentLeagueId.Value != 0)
        {
          int league_id = currentLeagueId.Value;
          if (this.isContinueable(areaID, league_id))
            this.openContinueMatchDialog(areaID, league_id);
        }
      }
      return message.IsSuccessful;
    }), areaID).Send();
  }

  /// <summary>
  /// Opens the special area tab unless no event area is within its time window. In that case a
  /// dialog sends the player to the blank career scene instead.
  /// </summary>
  private void onEventTabCallback()
  {
    this.RefreshNewEventAreas();
    if (this.m_ListSwitcher != null)
      this.m_ListSwitcher.UpdateNewBadge(this.IsExistNewAddedNormalArea, this.IsExistNewAddedEventArea);
    if (this.ChangeInvalidEventAreaToNormalArea())
    {
      DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GAME_D_FINISHEVENT_SPECIAL"), BaseDialog.ButtonType.Ok, (Dialog.Callback) ((dialog, result) => CareerAreaSelect.GotoCareerBlankToBack()), true, (string) null, false, TextAnchor.UpperCenter);
    }
    else
    {
      this.skipCategory(CareerDataManager.Type.EVENT, false);
      this.switchList(CareerAreaSelect.AreaType.EVENT, CareerAreaSelect.Type.EVENT);
      int areaID = CareerDataManager.Instance.mSelectAreaNo[2];
      if (areaID == 0)
        return;
      new MessageGetAreaStats(new MessageCallback(message =>
      {
        if (message.IsSuccessful)
        {
          int? currentLeagueId = ((MessageGetAreaStats) message).m_CurrentLeagueID;
          if (currentLeagueId.HasValue && currentLeagueId.Value != 0)
          {
            int league_id = currentLeagueId.Value;
            if (this.isContinueable(areaID, league_id))
              this.openContinueMatchDialog(areaID, league_id);
          }
        }
        return message.IsSuccessful;
      }), areaID).Send();
    }
  }

  /// <summary>
  /// Ignored in the matching tutorial. An expired event shows the event-finished text, and
  /// otherwise the unlock condition for the stage is shown.
  /// </summary>
  private void onClickLockButtonCallback(bool is_invalid_event)
  {
    if (this.IsMatchingTutorial)
      return;
    string message = string.Empty;
    if (is_invalid_event)
      message = TextDataManager.Change("MSG_GAME_D_FINISHEVENT_SPECIAL");
    else
      message = UnlockContentStageManager.GetUnlockConditionText(UnlockContentStageManager.UnlockStage.STAGE_2);
    DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.Ok, (Dialog.Callback) null, true, (string) null, false, TextAnchor.UpperCenter);
  }

  /// <summary>
  /// Before a retire, resolves which league the player is entered in. It chooses the category whose
  /// area is known but whose league is not, preferring normal, and with is_area fetches that area's
  /// status to fill the league. callback runs after the fetch, or at once when nothing needs
  /// fetching.
  /// </summary>
  public void SetEntriedLeagueIdForRetire(bool is_area, Action callback)
  {
    int? nullable1 = new int?();
    CareerDataManager.Type category_type = CareerDataManager.Type.INVALID;
    if (this.EntriedNormalAreaId.HasValue && !this.EntriedNormalLeagueId.HasValue)
    {
      nullable1 = new int?(this.EntriedNormalAreaId.Value);
      category_type = CareerDataManager.Type.NORMAL;
    }
    else if (this.EntriedEventAreaId.HasValue && !this.EntriedEventLeagueId.HasValue)
    {
      nullable1 = new int?(this.EntriedEventAreaId.Value);
      category_type = CareerDataManager.Type.EVENT;
    }
    if (is_area && nullable1.HasValue && category_type != CareerDataManager.Type.INVALID)
    {
      new MessageGetAreaStats(new MessageCallback(message =>
      {
        MessageGetAreaStats messageGetAreaStats = (MessageGetAreaStats) message;
        if (messageGetAreaStats.IsSuccessful)
        {
          this.setEntriedLeague(messageGetAreaStats.m_CurrentLeagueID, category_type);
          if (callback != null)
            callback();
        }
        return messageGetAreaStats.IsSuccessful;
      }), nullable1.Value).Send();
    }
    else
    {
      if (callback == null)
        return;
      callback();
    }
  }

  /// <summary>
  /// Records the entered league for a category. With an entered area, a null league leaves the
  /// stored value unchanged. Without an entered area the league is cleared whatever is passed,
  /// which is how the career status callbacks reset it.
  /// </summary>
  private void setEntriedLeague(int? curr_league_id, CareerDataManager.Type category_type)
  {
    if (category_type == CareerDataManager.Type.NORMAL)
    {
      if (this.EntriedNormalAreaId.HasValue)
      {
        if (!curr_league_id.HasValue)
          return;
        CareerDataManager.Instance.EntriedNormalLeagueId = curr_league_id;
      }
      else
        CareerDataManager.Instance.EntriedNormalLeagueId = new int?();
    }
    else
    {
      if (category_type != CareerDataManager.Type.EVENT)
        return;
      int? entriedEventAreaId = this.EntriedEventAreaId;
      if (entriedEventAreaId.HasValue)
      {
        if (!curr_league_id.HasValue)
          return;
        CareerDataManager.Instance.EntriedEventLeagueId = curr_league_id;
      }
      else
        CareerDataManager.Instance.EntriedEventLeagueId = new int?();
    }
  }

  /// <summary>
  /// Clears both the entered area and the entered league for the category. Other categories are
  /// ignored.
  /// </summary>
  private void clearEntriedLeague(CareerDataManager.Type category_type)
  {
    if (category_type != CareerDataManager.Type.NORMAL)
    {
      if (category_type != CareerDataManager.Type.EVENT)
        return;
      CareerDataManager.Instance.mCareerStatusResponse.mCurrentEventAreaId = new int?();
      CareerDataManager.Instance.EntriedEventLeagueId = new int?();
    }
    else
    {
      CareerDataManager.Instance.mCareerStatusResponse.mCurrentNormalAreaId = new int?();
      CareerDataManager.Instance.EntriedNormalLeagueId = new int?();
    }
  }

  /// <summary>
  /// Returns true without a dialog when either master record is missing. Otherwise it shows the
  /// resume prompt, returns false, and later passes whether Yes (result 1) was chosen.
  /// </summary>
  private bool confirmMatchContinue(int area_id, int league_id, Action<bool> end_callback)
  {
    CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(area_id);
    CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(league_id);
    if (careerAreasData == null || careerLeaguesData == null)
      return true;
    string message = string.Format(TextDataManager.Change("MSG_CAREER_D_CONFIRM_MATCH"), (object) careerAreasData.name, (object) careerLeaguesData.name);
    DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, (Dialog.Callback) ((dialog, result) =>
    {
      if (end_callback == null)
        return;
      end_callback(result == 1);
    }), true, (string) null, false, TextAnchor.UpperCenter);
    return false;
  }

  /// <summary>
  /// A league can be resumed only if both master records exist. Areas of area_type 2 additionally
  /// must be within their time window.
  /// </summary>
  private bool isContinueable(int areaID, int leagueID)
  {
    CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(areaID);
    CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(leagueID);
    if (careerAreasData == null || careerLeaguesData == null)
      return false;
    if (careerAreasData.area_type != 2)
      return true;
    return GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at);
  }

  /// <summary>
  /// Reports the league entered for the category through curr_league_id. Returns true, and records
  /// the selection, when that is the league being entered. When a different league is entered, the
  /// retire notice naming its area and league is appended to message and false is returned.
  /// </summary>
  private bool matchContinue(ref string message, int league_id, out int? curr_league_id, CareerDataManager.Type category_type)
  {
    curr_league_id = this.EntriedNormalLeagueId;
    if (category_type == CareerDataManager.Type.EVENT)
      curr_league_id = this.EntriedEventLeagueId;
    if (!curr_league_id.HasValue)
      return false;
    if (curr_league_id.GetValueOrDefault() == league_id && curr_league_id.HasValue)
    {
      CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo] = league_id;
      CareerDataManager.Instance.mSelectLeague = this.m_selectLeague;
      return true;
    }
    string empty1 = string.Empty;
    string empty2 = string.Empty;
    CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(curr_league_id.Value);
    if (careerLeaguesData != null)
    {
      empty2 = careerLeaguesData.name;
      CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(careerLeaguesData.career_area_id);
      if (careerAreasData != null)
        empty1 = careerAreasData.name;
    }
    message += string.Format(TextDataManager.Change("MSG_CAREER_D_CONFIRM_RETIRE"), (object) empty1, (object) empty2);
    return false;
  }

  public static void GotoMatchScene()
  {
    // Requests the next opponent for the selected league. The static callback sets up the match
    // and changes scene.
    new MessageGetCareerMatchOpponent(new MessageCallback(CareerAreaSelect.callbackGetCareerMatchOpponent), CareerDataManager.Instance.GetLeagueId()).Send();
  }

  /// <summary>
  /// Both flags are read by initProc on the next visit: the time-up flag makes it clear the
  /// league-clear flag and start from the category flow.
  /// </summary>
  public static void GotoCareerBlankToBack()
  {
    CareerDataManager.Instance.mIsLeagueClear = true;
    CareerDataManager.Instance.mIsEventLeagueTimeUp = true;
    SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER_BLANK, true);
  }

  /// <summary>
  /// Loads the league situation data and copies the next opponent's club name and emblem. With no
  /// opponent the team name is empty and the emblem is left unchanged.
  /// </summary>
  private static void setForLeagueSituation_statusInit()
  {
    LeagueSituationScene.statusDataLoad();
    LeagueSituationScene.statusDataInit();
    LeagueSituationScene.setAwardData();
    string empty = string.Empty;
    if (CareerDataManager.Instance.mNextMatchUser != null)
      empty = CareerDataManager.Instance.mNextMatchUser.club_name;
    CareerDataManager.Instance.mTeamName = empty;
    if (CareerDataManager.Instance.mNextMatchUser == null)
      return;
    CareerDataManager.Instance.mEmblemNo = CareerDataManager.Instance.mNextMatchUser.emblem_item_id;
  }

  /// <summary>
  /// Clears the added flag on every entry of the list behind a normal, event or league list. Other
  /// types have no list here and are ignored.
  /// </summary>
  private void clearPanelInsertion(CareerAreaSelect.Type type)
  {
    List<CareerDataManager.PanelData> panelDataList = null;
    if (type == CareerAreaSelect.Type.NORMAL)
      panelDataList = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas;
    else if (type == CareerAreaSelect.Type.EVENT)
      panelDataList = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas;
    else if (type == CareerAreaSelect.Type.LEAGUE)
      panelDataList = CareerDataManager.Instance.mAreaStatusResponse.leagues;
    if (panelDataList == null)
      return;
    foreach (CareerDataManager.PanelData panelData in panelDataList)
      panelData.isAdd = false;
  }

  /// <summary>
  /// Returns true when no open event area is within its time window. In that case the switcher
  /// shows only the special area lock button, unless the special area is already locked.
  /// </summary>
  public bool ChangeInvalidEventAreaToNormalArea()
  {
    return this.changeInvalidEventAreaToNormalArea(CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas);
  }

  private bool changeInvalidEventAreaToNormalArea(List<UserCareerArea> event_areas)
  {
    bool flag = false;
    if (event_areas != null)
      flag = this.changeInvalidEventAreaToNormalArea(event_areas.Select<UserCareerArea, int>((Func<UserCareerArea, int>) (dto => dto.career_area_id)).ToList<int>());
    return flag;
  }

  private bool changeInvalidEventAreaToNormalArea(List<CareerDataManager.PanelData> event_areas)
  {
    bool flag = false;
    if (event_areas != null)
      flag = this.changeInvalidEventAreaToNormalArea(event_areas.Select<CareerDataManager.PanelData, int>((Func<CareerDataManager.PanelData, int>) (dto => dto.id)).ToList<int>());
    return flag;
  }

  private bool changeInvalidEventAreaToNormalArea(List<int> event_area_ids)
  {
    if (event_area_ids == null)
      return false;
    if (!this.isExistValidEventArea(event_area_ids))
    {
      if (this.m_ListSwitcher != null && !this.IsSpecialAreaLocked)
        this.m_ListSwitcher.DisplaySpecialAreaLockButtonOnly();
      return true;
    }
    return false;
  }

  private bool isExistValidEventArea(List<int> event_area_ids)
  {
    int validCount = 0;
    if (event_area_ids != null)
    {
      foreach (int id in event_area_ids)
      {
        CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(id);
        if (careerAreasData != null && GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at))
          ++validCount;
      }
    }
    return validCount > 0;
  }

  /// <summary>
  /// Resolves the area of an item (the league's area for league items) and, when its remaining time
  /// is known and has reached zero, shows a dialog that leads to the blank career scene and returns
  /// true so the caller stops.
  /// </summary>
  public bool CheckSpecialAreaRemainingTime(AreaObject.AreaParam item_content)
  {
    if (item_content == null)
      return false;
    int areaId;
    if (item_content.mIsArea)
    {
      areaId = item_content.mId;
    }
    else
    {
      CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(item_content.mId);
      areaId = careerLeaguesData != null ? careerLeaguesData.career_area_id : 0;
    }
    TimeSpan remainingTimeSpan;
    if (!this.GetSpecialAreaRemainingTime(out remainingTimeSpan, areaId) || remainingTimeSpan.TotalSeconds > 0.0)
      return false;
    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GAME_D_FINISHEVENT_02"), BaseDialog.ButtonType.Ok, (Dialog.Callback) ((a, b) => CareerAreaSelect.GotoCareerBlankToBack()), true, (string) null, false, TextAnchor.UpperCenter);
    return true;
  }

  /// <summary>
  /// Keeps an event area id only if that area exists in master data and is within its time window.
  /// Otherwise it returns null.
  /// </summary>
  private int? repairInvalidEventArea(int? event_area_id)
  {
    if (event_area_id.HasValue && this.isExistValidEventArea(new List<int>()
    {
      event_area_id.Value
    }))
      return event_area_id;
    return new int?();
  }

  /// <summary>
  /// Keeps a normal area id only if it exists in master data.
  /// </summary>
  private int? repairInvalidNormalArea(int? normal_area_id)
  {
    if (normal_area_id.HasValue && DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(normal_area_id.Value) != null)
      return normal_area_id;
    return new int?();
  }

  /// <summary>
  /// Rebuilds the new-area lists from a server reply. Areas count as new when the player has no
  /// league entries there. New event areas outside their time window are kept in m_outEventAreaIds
  /// instead of the new list.
  /// </summary>
  public void SaveNewAddedAreas(List<UserCareerArea> normal_area_list, List<UserCareerArea> event_area_list)
  {
    this.m_newNormalAreaIds.Clear();
    if (normal_area_list != null)
      this.m_newNormalAreaIds = normal_area_list.Where<UserCareerArea>((Func<UserCareerArea, bool>) (dto => dto.total_entry_league_num == 0)).Select<UserCareerArea, int>((Func<UserCareerArea, int>) (dto => dto.career_area_id)).ToList<int>();
    this.m_newEventAreaIds.Clear();
    this.m_outEventAreaIds.Clear();
    if (event_area_list == null)
      return;
    this.m_newEventAreaIds = event_area_list.Where<UserCareerArea>((Func<UserCareerArea, bool>) (dto =>
    {
      CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(dto.career_area_id);
      if (careerAreasData == null)
        return false;
      if (!GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at))
      {
        if (dto.total_entry_league_num == 0)
          this.m_outEventAreaIds.Add(dto.career_area_id);
        return false;
      }
      return dto.total_entry_league_num == 0;
    })).Select<UserCareerArea, int>((Func<UserCareerArea, int>) (dto => dto.career_area_id)).ToList<int>();
  }

  /// <summary>
  /// Drops new event areas whose time window has closed and moves stored out-of-window areas back
  /// into the new list once their window is open. Areas missing from master data are dropped from
  /// both lists.
  /// </summary>
  public void RefreshNewEventAreas()
  {
    List<int> intList1 = new List<int>();
    foreach (int newEventAreaId in this.m_newEventAreaIds)
    {
      CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(newEventAreaId);
      if (careerAreasData != null && GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at))
        intList1.Add(newEventAreaId);
    }
    this.m_newEventAreaIds = intList1;
    List<int> intList2 = new List<int>();
    foreach (int outEventAreaId in this.m_outEventAreaIds)
    {
      CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(outEventAreaId);
      if (careerAreasData != null)
      {
        if (GameStateManager.IsWithinTheTime(careerAreasData.time_zone_type, careerAreasData.start_at, careerAreasData.end_at))
        {
          if (!this.m_newEventAreaIds.Contains(outEventAreaId))
            this.m_newEventAreaIds.Add(outEventAreaId);
        }
        else
          intList2.Add(outEventAreaId);
      }
    }
    this.m_outEventAreaIds = intList2;
  }

  /// <summary>
  /// Clears the entered event area and league when the entered event area is no longer among the
  /// visible event areas.
  /// </summary>
  private void RefreshCurrentEventAreas()
  {
    int? entriedEventAreaId = this.EntriedEventAreaId;
    if (!entriedEventAreaId.HasValue || this.getSeasonData(2).Where<CareerAreasData>((Func<CareerAreasData, bool>) (dto => dto.id == entriedEventAreaId.Value)).Count<CareerAreasData>() != 0)
      return;
    this.clearEntriedLeague(CareerDataManager.Type.EVENT);
  }

  /// <summary>
  /// Stores, per area, the ids of leagues the player has never entered, then saves. The area is
  /// taken from the first league in the list, and an area whose list becomes empty is removed.
  /// </summary>
  public void SaveNewAddedLeague(List<UserCareerLeague> league_list)
  {
    List<SaveData.CareerNewLeague> careerNewLeagueList = SaveDataManager.CareerNewLeagueList;
    if (careerNewLeagueList == null || league_list == null || league_list.Count <= 0)
      return;
    CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(league_list[0].career_league_id);
    if (careerLeaguesData == null)
      return;
    SaveData.CareerNewLeague careerNewLeague = careerNewLeagueList.FirstOrDefault<SaveData.CareerNewLeague>((Func<SaveData.CareerNewLeague, bool>) (dto => dto.m_AreaId == careerLeaguesData.career_area_id));
    if (careerNewLeague == null)
    {
      careerNewLeague = new SaveData.CareerNewLeague();
      careerNewLeague.m_AreaId = careerLeaguesData.career_area_id;
      careerNewLeagueList.Add(careerNewLeague);
    }
    if (careerNewLeague == null)
      return;
    careerNewLeague.m_LeagueIds = league_list.Where<UserCareerLeague>((Func<UserCareerLeague, bool>) (dto => dto.entry_league_num == 0)).Select<UserCareerLeague, int>((Func<UserCareerLeague, int>) (dto => dto.career_league_id)).ToArray<int>();
    if (careerNewLeague.m_LeagueIds != null && ((IEnumerable<int>) careerNewLeague.m_LeagueIds).Count<int>() == 0)
      careerNewLeagueList.Remove(careerNewLeague);
    SaveDataManager.Save();
  }

  /// <summary>
  /// Zeroes the matching id inside the array held in the save data, so it no longer counts as new.
  /// The file is written only when is_save is true.
  /// </summary>
  public void DeleteSavedLeagueId(int league_id, bool is_save = false)
  {
    int[] leagueIds = this.getNewAddedLeagueIds(league_id);
    if (leagueIds == null)
      return;
    for (int index = 0; index < leagueIds.Length; ++index)
    {
      if (leagueIds[index] == league_id)
      {
        leagueIds[index] = 0;
        if (is_save)
          SaveDataManager.Save();
        break;
      }
    }
  }

  /// <summary>
  /// Returns the stored never-entered league ids for the area that the given league belongs to, or
  /// null.
  /// </summary>
  private int[] getNewAddedLeagueIds(int league_id)
  {
    List<SaveData.CareerNewLeague> careerNewLeagueList = SaveDataManager.CareerNewLeagueList;
    if (careerNewLeagueList != null)
    {
      CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(league_id);
      if (careerLeaguesData != null)
      {
        SaveData.CareerNewLeague careerNewLeague = careerNewLeagueList.FirstOrDefault<SaveData.CareerNewLeague>((Func<SaveData.CareerNewLeague, bool>) (dto => dto.m_AreaId == careerLeaguesData.career_area_id));
        if (careerNewLeague != null)
          return careerNewLeague.m_LeagueIds;
      }
    }
    return (int[]) null;
  }

  /// <summary>
  /// An area is new if it is a new normal or event area, or if any league in it is still marked new
  /// in the save data.
  /// </summary>
  public bool IsNewAddedArea(int area_id)
  {
    if (this.m_newNormalAreaIds.Contains(area_id))
      return true;
    if (this.m_newEventAreaIds.Contains(area_id))
      return true;
    foreach (CareerLeaguesData careerLeaguesData in DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.AllData.Where<CareerLeaguesData>((Func<CareerLeaguesData, bool>) (dto => dto.career_area_id == area_id)).ToList<CareerLeaguesData>())
    {
      if (this.IsNewAddedLeague(careerLeaguesData.id))
        return true;
    }
    return false;
  }

  public bool IsNewAddedLeague(int league_id)
  {
    int[] newAddedLeagueIds = this.getNewAddedLeagueIds(league_id);
    if (newAddedLeagueIds != null)
      return ((IEnumerable<int>) newAddedLeagueIds).Contains<int>(league_id);
    return false;
  }

  /// <summary>
  /// Order must match the State enum. WAIT has no handler and just idles until a server callback
  /// changes the state, and the four list states only process the back button.
  /// </summary>
  private void initStateProcList()
  {
    if (this.m_StateProc != null)
      return;
    this.m_StateProc = new CareerAreaSelect.StateUpdateProc[14]{ new CareerAreaSelect.StateUpdateProc(this.initProc), (CareerAreaSelect.StateUpdateProc) null, new CareerAreaSelect.StateUpdateProc(this.BackButtonProc), new CareerAreaSelect.StateUpdateProc(this.BackButtonProc), new CareerAreaSelect.StateUpdateProc(this.BackButtonProc), new CareerAreaSelect.StateUpdateProc(this.BackButtonProc), new CareerAreaSelect.StateUpdateProc(this.leagueUpdate), new CareerAreaSelect.StateUpdateProc(this.inUpdate), new CareerAreaSelect.StateUpdateProc(this.outUpdate), new CareerAreaSelect.StateUpdateProc(this.addWaitUpdate), new CareerAreaSelect.StateUpdateProc(this.addFocusUpdate), new CareerAreaSelect.StateUpdateProc(this.addMoveUpdate), new CareerAreaSelect.StateUpdateProc(this.addScaleUpdate), new CareerAreaSelect.StateUpdateProc(this.selectFocusUpdate) };
  }

  /// <summary>
  /// First update after Init. After a league clear the player returns to the list of the current
  /// category with a fresh career status request. After an event time-up, or on a normal entry, the
  /// category flow starts and the category is taken from InitializeArea.
  /// </summary>
  private void initProc()
  {
    if (CareerDataManager.Instance.mIsLeagueClear && CareerDataManager.Instance.mSelectTypeNo == 0)
      CareerDataManager.Instance.mIsLeagueClear = false;
    // The time-up flag also clears the league-clear flag, so an expired event always restarts from
    // the category flow.
    if (CareerDataManager.Instance.mIsEventLeagueTimeUp)
    {
      CareerDataManager.Instance.mIsEventLeagueTimeUp = false;
      CareerDataManager.Instance.mIsLeagueClear = false;
    }
    if (CareerDataManager.Instance.mIsLeagueClear)
    {
      CareerDataManager.Instance.mIsLeagueClear = false;
      // The back stack is rebuilt with only SELECT, so stepping back from the reopened list leads
      // to the category list.
      this.m_prevType.Clear();
      this.m_prevType.Add(CareerAreaSelect.Type.SELECT);
      if (CareerDataManager.Instance.mIsEventLeagueTimeUp)
      {
        CareerDataManager.Instance.mIsEventLeagueTimeUp = false;
        this.changeObject(CareerAreaSelect.Type.BACK);
        return;
      }
      else
      {
        this.clearObject();
        this.setupListSwitcher((CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo);
        new MessageGetCareerStats(new MessageCallback(this.callbackMessageGetCareerStats), null).Send();
        // WAIT idles until callbackMessageGetCareerStats chooses the list.
        this.m_state = CareerAreaSelect.State.WAIT;
      }
    }
    else
    {
      this.m_state = CareerAreaSelect.State.IN;
      this.m_nextState = CareerAreaSelect.State.AREA_TYPE;
      this.m_type = CareerAreaSelect.Type.SELECT;
      this.m_prevType.Clear();
      CareerAreaSelect.AreaType initializeArea = CareerAreaSelect.InitializeArea;
      if (initializeArea == CareerAreaSelect.AreaType.EVENT)
        this.skipCategory(CareerDataManager.Type.EVENT, false);
      else
        this.skipCategory(CareerDataManager.Type.NORMAL, false);
      // The reply goes through callbackMessageGetCareerStatsFromInitProc, which picks the category
      // and then continues as a category selection would.
      new MessageGetCareerStats(new MessageCallback(this.callbackMessageGetCareerStatsFromInitProc), null).Send();
      this.setTitleNameChange(CareerAreaSelect.TitleName.CATEGORY);
      this.SetAnimation(CareerAreaSelect.IN_ANIMATION_NAME);
      if (this.eRaycaster != null)
        this.eRaycaster.enabled = false;
    }
    if (!this.IsMatchingTutorial)
      return;
    ((Behaviour) this.eLeftLayout.eHelpButton).enabled = false;
  }

  private void BackButtonProc()
  {
    BackButtonManager.Instance.BackButtonProc(this.gameObject);
  }

  private void leagueUpdate()
  {
    if (this.masterSetupUpdateProc())
      return;
    this.BackButtonProc();
  }

  /// <summary>
  /// Waits for the scroll animation and for every active panel to be idle. It then unblocks input
  /// and enters m_nextState, or keeps input blocked and starts the insert animation when new panels
  /// were counted.
  /// </summary>
  private void inUpdate()
  {
    if (!this.e_ScrollAnimCtrl.m_IsFinish)
      return;
    using (List<AreaObject>.Enumerator enumerator = this.m_objectList.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        AreaObject current = enumerator.Current;
        if (current.gameObject.activeSelf)
        {
          if (!current.IsStateNone() || !current.IsAnimeFinish())
            return;
        }
      }
    }
    if (!this.m_isAddAnimation && this.m_addAnimeCnt <= 0)
    {
      if (this.eRaycaster != null)
        this.eRaycaster.enabled = true;
      this.m_state = this.m_nextState;
    }
    else
    {
      if (this.eRaycaster != null)
        this.eRaycaster.enabled = false;
      this.m_state = CareerAreaSelect.State.ADD_WAIT;
      this.m_waitTime = CareerAreaSelect.WAIT_TIME;
    }
  }

  /// <summary>
  /// After the out transition ends, starts the in transition and rebuilds the panels for m_nextType
  /// with its title. Categories always use two slots, and other lists use their visible entry
  /// count.
  /// </summary>
  private void outUpdate()
  {
    if (!this.e_ScrollAnimCtrl.m_IsFinish)
      return;
    this.SetAnimation(CareerAreaSelect.IN_ANIMATION_NAME);
    if (this.eRaycaster != null)
      this.eRaycaster.enabled = false;
    this.m_state = CareerAreaSelect.State.IN;
    switch (this.m_nextType)
    {
      case CareerAreaSelect.Type.SELECT:
        this.changeScrollObject(2);
        this.setTitleNameChange(CareerAreaSelect.TitleName.CATEGORY);
        break;
      case CareerAreaSelect.Type.NORMAL:
        this.changeScrollObject(this.getSeasonData(1).Length);
        this.setTitleNameChange(CareerAreaSelect.TitleName.AREA);
        break;
      case CareerAreaSelect.Type.EVENT:
        this.changeScrollObject(this.getSeasonData(2).Length);
        this.setTitleNameChange(CareerAreaSelect.TitleName.EVENT);
        break;
      case CareerAreaSelect.Type.LEAGUE:
        this.changeScrollObject(this.getLeagueData(this.m_selectArea.mId).Length);
        this.setTitleNameChange(CareerAreaSelect.TitleName.LEAGUE);
        break;
      case CareerAreaSelect.Type.DIFFICULTY:
        // Clearing the filter lets the difficulty list include every mode.
        this.m_selectModeId = -1;
        this.changeScrollObject(this.getDifficultyData().Length);
        this.setTitleNameChange(CareerAreaSelect.TitleName.DIFICULTY);
        break;
    }
  }

  /// <summary>
  /// Inserts the new panel and starts a scroll toward its focus index. ADD_FOCUS then snaps to the
  /// exact target on the next frame.
  /// </summary>
  private void addWaitUpdate()
  {
    this.m_waitTime = -1f;
    this.m_state = CareerAreaSelect.State.ADD_FOCUS;
    this.addObject();
    this.m_focusPoxX = (float) -((double) this.m_contentsOneWidth + (double) CareerAreaSelect.DISABLE_WIDTH_SIZE) * (float) this.m_focusNo;
    this.m_focusX = (this.m_focusPoxX - this.eScrollRect.content.anchoredPosition3D.x) * CareerAreaSelect.FOCUS_MOVE_SPEED;
    this.eScrollRect.velocity = new Vector2(this.m_focusX, 0.0f);
  }

  /// <summary>
  /// Stops the scroll and places the content exactly at the focus target.
  /// </summary>
  private void addFocusUpdate()
  {
    this.m_state = CareerAreaSelect.State.ADD_MOVE;
    this.eScrollRect.velocity = new Vector2(0.0f, 0.0f);
    this.eScrollRect.content.anchoredPosition3D = new Vector3(this.m_focusPoxX, 0.0f, 0.0f);
  }

  /// <summary>
  /// Returns to the state saved by setFocusParam before replaying the click, so the replayed
  /// handler passes its state check and commits the selection. The content is then snapped to the
  /// focus target.
  /// </summary>
  private void selectFocusUpdate()
  {
    this.m_state = this.m_nextState;
    if (this.m_callback != null)
    {
      this.m_callback.Invoke(this.m_selectFocusParam);
      this.m_callback = (CareerAreaSelect.Callback) null;
    }
    this.eScrollRect.velocity = new Vector2(0.0f, 0.0f);
    this.eScrollRect.content.anchoredPosition3D = new Vector3(this.m_focusPoxX, 0.0f, 0.0f);
  }

  /// <summary>
  /// Moves on to the scale step and releases the list of panels that were beside the inserted one.
  /// </summary>
  private void addMoveUpdate()
  {
    this.m_state = CareerAreaSelect.State.ADD_SCALE;
    this.m_moveAreaObjList.Clear();
  }

  /// <summary>
  /// Once the inserted panel is idle, returns to m_nextState, unblocks input, and clears the added
  /// flags so the insert is not replayed on the next rebuild. The loop counts m_addAnimeCnt down to
  /// 0, and clearPanelInsertion then resets every flag of the list behind a normal, event or league
  /// list.
  /// </summary>
  private void addScaleUpdate()
  {
    if (!this.m_scaleAreaObj.IsStateNone())
      return;
    this.m_state = this.m_nextState;
    this.m_isAddAnimation = false;
    if (this.eRaycaster != null)
      this.eRaycaster.enabled = true;
    while (this.m_addAnimeCnt > 0)
    {
      List<CareerDataManager.PanelData> panelDataList = null;
      switch (this.m_type)
      {
        case CareerAreaSelect.Type.NORMAL:
          panelDataList = CareerDataManager.Instance.mCareerStatusResponse.mOpenNormalAreas;
          break;
        case CareerAreaSelect.Type.EVENT:
          panelDataList = CareerDataManager.Instance.mCareerStatusResponse.mOpenEventAreas;
          break;
        case CareerAreaSelect.Type.LEAGUE:
          panelDataList = CareerDataManager.Instance.mAreaStatusResponse.leagues;
          break;
        case CareerAreaSelect.Type.DIFFICULTY:
          panelDataList = CareerDataManager.Instance.mDifficultyDataList;
          break;
      }
      if (panelDataList != null)
      {
        using (List<CareerDataManager.PanelData>.Enumerator enumerator = panelDataList.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            CareerDataManager.PanelData current = enumerator.Current;
            if (this.m_scaleAreaObj.GetId() == current.id)
            {
              current.isAdd = false;
              break;
            }
          }
        }
      }
      --this.m_addAnimeCnt;
    }
    this.m_scaleAreaObj = (AreaObject) null;
    this.clearPanelInsertion(this.m_type);
  }

  /// <summary>
  /// Both master records are dereferenced without checks, so callers first pass the ids through
  /// isContinueable, which requires both to exist.
  /// </summary>
  private void openContinueMatchDialog(int areaID, int leagueID)
  {
    CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(areaID);
    CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(leagueID);
    string message = string.Format(TextDataManager.Change("MSG_CAREER_D_CONFIRM_MATCH"), (object) careerAreasData.name, (object) careerLeaguesData.name);
    DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose, (Dialog.Callback) ((dialog, result) => this.callbackOpenContinuMatchDialog(dialog, result, areaID, leagueID)), true, (string) null, false, TextAnchor.UpperCenter);
  }

  /// <summary>
  /// Both answers fetch the league status, which refreshes CareerDataManager. Yes (result 1) then
  /// goes to the match. Any other answer reopens the current category list from a new career status
  /// request with a back stack of only SELECT.
  /// </summary>
  private void callbackOpenContinuMatchDialog(Dialog dialog, int result, int areaID, int leagueID)
  {
    Action<MessageGetLeagueStats> message = null;
    if (result == 1)
      message = (Action<MessageGetLeagueStats>) (obj => this.callbackMessageGetLeagueStatsFromMatchDialog(obj));
    else
      message = (Action<MessageGetLeagueStats>) (obj =>
      {
        this.m_prevType.Clear();
        this.m_prevType.Add(CareerAreaSelect.Type.SELECT);
        this.clearObject();
        this.setupListSwitcher((CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo, false);
        new MessageGetCareerStats(new MessageCallback(this.callbackMessageGetCareerStats), null).Send();
        this.m_state = CareerAreaSelect.State.WAIT;
      });
    this.CallGetLeagueStats(leagueID, message);
  }

  /// <summary>
  /// Sends a league status request. On success the league state in CareerDataManager is refreshed
  /// before successCallback runs. On failure only failedCallback runs.
  /// </summary>
  public void CallGetLeagueStats(int league_id, Action<MessageGetLeagueStats> successCallback = null, Action<MessageGetLeagueStats> failedCallback = null)
  {
    MessageCallback listener = new MessageCallback(message =>
    {
      if (!message.IsSuccessful)
      {
        if (failedCallback != null)
          failedCallback((MessageGetLeagueStats) message);
      }
      else
      {
        this.refreshCareerDataManagerLeagueState((MessageGetLeagueStats) message);
        if (successCallback != null)
          successCallback((MessageGetLeagueStats) message);
      }
      return message.IsSuccessful;
    });
    new MessageGetLeagueStats(listener, league_id).Send();
  }

  /// <summary>
  /// An expired event area error leads back to the blank career scene. On success the opponent data
  /// is stored, the match type is set from whether the league is an official game, and the match
  /// scene is loaded.
  /// </summary>
  private static bool callbackGetCareerMatchOpponent(Message message)
  {
    if (!message.IsSuccessful)
    {
      if (message.status_code == StatusCode.CAREER_EVENT_AREA_EXPIRED)
        DialogManager.mInstance.CallAppliDialogError(TextDataManager.Change("MSG_GAME_D_FINISHEVENT_02"), BaseDialog.ButtonType.Ok, (Dialog.Callback) ((dialog, result) => CareerAreaSelect.GotoCareerBlankToBack()), message.status_code, true, (string) null);
    }
    else
    {
      MessageGetCareerMatchOpponent matchOpponent = (MessageGetCareerMatchOpponent) message;
      CareerAreaSelect.setForLeagueSituation_statusInit();
      CareerDataManager.Instance.SetOpponentData(matchOpponent.mOtherUser, matchOpponent.mUserTeam, matchOpponent.mUserFootballers, matchOpponent.mTransactionKey, matchOpponent.mParamCorrectionSeed);
      GameStateManager.mGameMode = GameStateManager.GameMode.Career;
      if (CareerDataManager.Instance.IsCareerLeagueOfficalGame())
        GameStateManager.mIsCareerMatchType = GameStateManager.CareerMatchType.Official;
      else
        GameStateManager.mIsCareerMatchType = GameStateManager.CareerMatchType.Friend;
      MatchSceneData.GetInstance().m_OpponentOtherUser = matchOpponent.mOtherUser;
      SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
    }
    return message.IsSuccessful;
  }

  /// <summary>
  /// After a saved entry, records the league and its ranking and opponent, removes the league from
  /// the new list, and saves. If the reply carries new master versions, the master setup runs first
  /// and leagueUpdate starts the match once it finishes. Otherwise the match starts at once.
  /// </summary>
  private bool callbackMessageSaveEntryLeague(Message message)
  {
    MessageSaveEntryLeague messageSaveEntryLeague = (MessageSaveEntryLeague) message;
    if (messageSaveEntryLeague.IsSuccessful)
    {
      CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo] = this.m_selectLeague.mId;
      CareerDataManager.Instance.mUserCareerLeagueResult = messageSaveEntryLeague.mUserCareerLeagueResult;
      CareerDataManager.Instance.SetLeagueRanking(messageSaveEntryLeague.mLeagueRankings);
      CareerDataManager.Instance.mNextMatchUser = messageSaveEntryLeague.mNextMatchUser;
      CareerDataManager.Instance.mSelectLeague = this.m_selectLeague;
      SaveDataManager.Data.career_select_type = CareerDataManager.Instance.mSelectTypeNo;
      this.DeleteSavedLeagueId(this.m_selectLeague.mId, false);
      SaveDataManager.Save();
      if (messageSaveEntryLeague.updated_master_versions != null)
      {
        GameTotalDataManager.mInstance.SetupAll(messageSaveEntryLeague.updated_master_versions, true, null);
        GameStateManager.GetInstance().SetLoadingCircle(true, true);
        this.m_isSetupMaster = true;
      }
      else
        CareerAreaSelect.GotoMatchScene();
    }
    return message.IsSuccessful;
  }

  /// <summary>
  /// Handles the career status after a league clear or a declined resume. It normalises and saves
  /// the current area ids, stores the reply, falls back to the world tour category when no event
  /// area is valid, and then opens the saved area's leagues, the difficulty insert, or the area
  /// list.
  /// </summary>
  private bool callbackMessageGetCareerStats(Message message)
  {
    MessageGetCareerStats messageGetCareerStats = (MessageGetCareerStats) message;
    if (messageGetCareerStats.IsSuccessful)
    {
      // Ids failing the master or time-window check become null, and the saved area for that
      // category is reset to 0.
      messageGetCareerStats.mCurrentEventAreaId = this.repairInvalidEventArea(messageGetCareerStats.mCurrentEventAreaId);
      if (!messageGetCareerStats.mCurrentEventAreaId.HasValue)
      {
        CareerDataManager.Instance.mSelectAreaNo[2] = 0;
        SaveDataManager.Data.career_select_event_area = 0;
      }
      else
      {
        CareerDataManager.Instance.mSelectAreaNo[2] = messageGetCareerStats.mCurrentEventAreaId.Value;
        SaveDataManager.Data.career_select_event_area = messageGetCareerStats.mCurrentEventAreaId.Value;
      }
      messageGetCareerStats.mCurrentNormalAreaId = this.repairInvalidNormalArea(messageGetCareerStats.mCurrentNormalAreaId);
      if (!messageGetCareerStats.mCurrentNormalAreaId.HasValue)
      {
        CareerDataManager.Instance.mSelectAreaNo[1] = 0;
        SaveDataManager.Data.career_select_normal_area = 0;
      }
      else
      {
        CareerDataManager.Instance.mSelectAreaNo[1] = messageGetCareerStats.mCurrentNormalAreaId.Value;
        SaveDataManager.Data.career_select_normal_area = messageGetCareerStats.mCurrentNormalAreaId.Value;
      }
      CareerDataManager.Instance.SetCareerStatusResonse(messageGetCareerStats.mCurrentNormalAreaId, messageGetCareerStats.mCurrentEventAreaId, messageGetCareerStats.mOpenNormalAreas, messageGetCareerStats.mOpenEventAreas, messageGetCareerStats.mChallengeRaid);
      this.SaveNewAddedAreas(messageGetCareerStats.mOpenNormalAreas, messageGetCareerStats.mOpenEventAreas);
      MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(MenuCommon.Instance.DefaultOnButtonClickReturn));
      // A null league clears the entered league wherever no area is entered, and otherwise leaves
      // the stored league as it was.
      this.setEntriedLeague(new int?(), CareerDataManager.Type.NORMAL);
      this.setEntriedLeague(new int?(), CareerDataManager.Type.EVENT);
      bool fellBackToNormal = false;
      if (this.changeInvalidEventAreaToNormalArea(messageGetCareerStats.mOpenEventAreas) && CareerDataManager.Instance.mSelectTypeNo == 2)
      {
        fellBackToNormal = true;
        CareerDataManager.Instance.mSelectTypeNo = 1;
        if (!messageGetCareerStats.mCurrentNormalAreaId.HasValue)
          CareerDataManager.Instance.mSelectAreaNo[1] = 0;
        this.setupListSwitcher((CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo, false);
      }
      int type = CareerDataManager.Instance.mSelectTypeNo;
      CareerAreasData[] seasonData = this.getSeasonData(type);
      // GetAreaId supplies the area id used by the league list when the saved area opens directly.
      this.m_selectArea.mId = CareerDataManager.Instance.GetAreaId();
      bool flag1 = true;
      this.difficultyListUpdate();
      if (seasonData != null && seasonData.Length > 0)
      {
        bool openedSavedArea = false;
        for (int index = 0; index < seasonData.Length; ++index)
        {
          if (seasonData[index].id == CareerDataManager.Instance.mSelectAreaNo[type])
          {
            CareerAreasData careerAreasData = DataBase.ManagerBase<CareerAreasDataManager, CareerAreasData>.Get(CareerDataManager.Instance.mSelectAreaNo[type]);
            if (careerAreasData != null)
            {
              this.m_selectModeId = careerAreasData.career_mode_id;
              this.m_selectModeIdCursor = this.m_selectModeId;
              // With no newly added areas and no new difficulty check, the saved area opens
              // straight to its league list. The world tour category pushes DIFFICULTY so that
              // back leads to the difficulty list.
              if (!CareerDataManager.Instance.IsAddArea() && !this.IsAddDificulty(true) || !flag1)
              {
                switch (type)
                {
                  case 1:
                    this.m_type = CareerAreaSelect.Type.NORMAL;
                    this.m_prevType.Add(CareerAreaSelect.Type.DIFFICULTY);
                    break;
                  case 2:
                    this.m_type = CareerAreaSelect.Type.EVENT;
                    break;
                }
                MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickBack));
                this.m_state = CareerAreaSelect.State.WAIT;
                openedSavedArea = true;
              }
            }
            if (!CareerDataManager.Instance.IsAddArea() && !this.IsAddDificulty(true) || !flag1)
            {
              // The area status reply then switches to the league list.
              new MessageGetAreaStats(new MessageCallback(this.callbackMessageGetAreaStats), CareerDataManager.Instance.mSelectAreaNo[type]).Send();
              break;
            }
            break;
          }
        }
        // Both branches use the same fallback: when no mode has been chosen, the difficulty comes
        // from the open or saved normal areas.
        if ((type == 2 || fellBackToNormal) && this.m_selectModeId <= 0)
          this.setDifficulty(CareerAreaSelect.AreaType.NORMAL, 1, true);
        else if (this.m_selectModeId <= 0)
          this.setDifficulty(CareerAreaSelect.AreaType.NORMAL, 1, true);
        if (!openedSavedArea)
        {
          // New difficulties take priority. For the world tour category the highest newly added
          // mode is opened, or mode 1 if none has a mode.
          if (this.IsAddDificulty(false))
          {
            this.m_type = CareerAreaSelect.Type.SELECT;
            switch (type)
            {
              case 1:
                CareerDataManager.PanelData panelData = CareerDataManager.Instance.mDifficultyDataList.Where<CareerDataManager.PanelData>((Func<CareerDataManager.PanelData, bool>) (dto => dto.isAdd)).OrderByDescending<CareerDataManager.PanelData, int>((Func<CareerDataManager.PanelData, int>) (dto => dto.career_mode_id)).FirstOrDefault<CareerDataManager.PanelData>();
                int modeId = panelData == null ? 1 : panelData.career_mode_id;
                this.skipDifficulty(modeId, false);
                break;
            }
          }
          else
          {
            this.m_state = CareerAreaSelect.State.WAIT;
            MenuCommon.Instance.SetOnButtonClickReturnCallback(new MenuCommon.CallbackFunc(this.OnButtonClickBack));
            switch (type)
            {
              case 1:
                // m_type is set before changeObject so that mode is what gets pushed on the back
                // stack.
                this.m_type = CareerAreaSelect.Type.DIFFICULTY;
                this.changeObject(CareerAreaSelect.Type.NORMAL);
                break;
              case 2:
                this.m_type = CareerAreaSelect.Type.SELECT;
                this.changeObject(CareerAreaSelect.Type.EVENT);
                break;
            }
          }
        }
      }
      else
      {
        // With no visible areas in the category, the category list is shown directly.
        this.m_state = CareerAreaSelect.State.IN;
        this.m_nextState = CareerAreaSelect.State.AREA_TYPE;
        this.m_type = CareerAreaSelect.Type.SELECT;
        this.m_prevType.Clear();
        CareerAreasData[] careerAreasDataArray = this.getSeasonData(2);
        int count = 2;
        this.changeScrollObject(count);
        this.setTitleNameChange(CareerAreaSelect.TitleName.CATEGORY);
        this.SetAnimation(CareerAreaSelect.IN_ANIMATION_NAME);
        if (this.eRaycaster != null)
          this.eRaycaster.enabled = false;
      }
    }
    return message.IsSuccessful;
  }

  /// <summary>
  /// On success switches to the league list, saves the area as the category's selection, records
  /// the current league, and merges the league statuses into the stored list. The league list is
  /// rebuilt in outUpdate after this merge finishes.
  /// </summary>
  private bool callbackMessageGetAreaStats(Message message)
  {
    MessageGetAreaStats messageGetAreaStats = (MessageGetAreaStats) message;
    if (messageGetAreaStats.IsSuccessful)
    {
      this.changeObject(CareerAreaSelect.Type.LEAGUE);
      CareerDataManager.Instance.mSelectAreaNo[CareerDataManager.Instance.mSelectTypeNo] = this.m_selectArea.mId;
      if (CareerDataManager.Instance.mSelectTypeNo == 1)
        SaveDataManager.Data.career_select_normal_area = CareerDataManager.Instance.mSelectAreaNo[1];
      else if (CareerDataManager.Instance.mSelectTypeNo == 2)
        SaveDataManager.Data.career_select_event_area = CareerDataManager.Instance.mSelectAreaNo[2];
      CareerDataManager.Instance.mAreaStatusResponse.current_league_id = messageGetAreaStats.m_CurrentLeagueID;
      this.setEntriedLeague(messageGetAreaStats.m_CurrentLeagueID, (CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo);
      if (messageGetAreaStats.m_LeaguesStatus != null)
      {
        bool sameArea = false;
        // sameArea records whether the stored leagues are from this area already. Leagues are marked
        // new only on a repeat visit, so the first load of an area marks none as new.
        foreach (CareerDataManager.PanelData league in CareerDataManager.Instance.mAreaStatusResponse.leagues)
        {
          for (int index = 0; index < messageGetAreaStats.m_LeaguesStatus.Count; ++index)
          {
            if (messageGetAreaStats.m_LeaguesStatus[index].career_league_id == league.id)
            {
              sameArea = true;
              break;
            }
          }
          if (sameArea)
            break;
        }
        // Each status replaces or adds one stored entry. Its clear value is derived from the
        // evaluations, and it is flagged as added only if it is new to an area seen before.
        for (int index = 0; index < messageGetAreaStats.m_LeaguesStatus.Count; ++index)
        {
          // isNewLeague is true only for a league that is not stored yet, with at least one stored
          // league present. Existing entries are removed and added again with fresh values, which
          // moves them to the end of the list.
          bool isNewLeague = CareerDataManager.Instance.mAreaStatusResponse.leagues.Count > 0;
          CareerDataManager.PanelData panelData = null;
          foreach (CareerDataManager.PanelData league in CareerDataManager.Instance.mAreaStatusResponse.leagues)
          {
            if (league.id == messageGetAreaStats.m_LeaguesStatus[index].career_league_id)
            {
              panelData = league;
              CareerDataManager.Instance.mAreaStatusResponse.leagues.Remove(league);
              isNewLeague = false;
              break;
            }
          }
          if (panelData == null)
            panelData = new CareerDataManager.PanelData();
          panelData.id = messageGetAreaStats.m_LeaguesStatus[index].career_league_id;
          panelData.clear = 0;
          panelData.evaluations = messageGetAreaStats.m_LeaguesStatus[index].league_evaluations;
          panelData.league_drops = messageGetAreaStats.m_LeaguesStatus[index].league_drops;
          panelData.clear = CareerDataManager.GetClearParam(panelData.evaluations);
          panelData.isAdd = sameArea && isNewLeague;
          CareerDataManager.Instance.mAreaStatusResponse.leagues.Add(panelData);
        }
        this.SaveNewAddedLeague(messageGetAreaStats.m_LeaguesStatus);
      }
    }
    return messageGetAreaStats.IsSuccessful;
  }

  /// <summary>
  /// Reply to the first career status request. When a category was saved, InitializeArea wins if it
  /// names one. Otherwise the saved category is used, unless exactly one of the two categories has
  /// an entered area, which then wins. The world tour category is forced when no event area is
  /// valid, and processing continues as a category selection.
  /// </summary>
  private bool callbackMessageGetCareerStatsFromInitProc(Message message)
  {
    MessageGetCareerStats messageGetCareerStats = (MessageGetCareerStats) message;
    if (messageGetCareerStats.IsSuccessful)
    {
      messageGetCareerStats.mCurrentEventAreaId = this.repairInvalidEventArea(messageGetCareerStats.mCurrentEventAreaId);
      if (!messageGetCareerStats.mCurrentEventAreaId.HasValue)
      {
        CareerDataManager.Instance.mSelectAreaNo[2] = 0;
        SaveDataManager.Data.career_select_event_area = 0;
      }
      else
      {
        CareerDataManager.Instance.mSelectAreaNo[2] = messageGetCareerStats.mCurrentEventAreaId.Value;
        SaveDataManager.Data.career_select_event_area = messageGetCareerStats.mCurrentEventAreaId.Value;
      }
      messageGetCareerStats.mCurrentNormalAreaId = this.repairInvalidNormalArea(messageGetCareerStats.mCurrentNormalAreaId);
      if (!messageGetCareerStats.mCurrentNormalAreaId.HasValue)
      {
        CareerDataManager.Instance.mSelectAreaNo[1] = 0;
        SaveDataManager.Data.career_select_normal_area = 0;
      }
      else
      {
        CareerDataManager.Instance.mSelectAreaNo[1] = messageGetCareerStats.mCurrentNormalAreaId.Value;
        SaveDataManager.Data.career_select_normal_area = messageGetCareerStats.mCurrentNormalAreaId.Value;
      }
      int select_type = SaveDataManager.Data.career_select_type;
      if (select_type == 1 || select_type == 2)
      {
        if (CareerAreaSelect.InitializeArea == CareerAreaSelect.AreaType.NORMAL)
          CareerDataManager.Instance.mSelectTypeNo = 1;
        else if (CareerAreaSelect.InitializeArea == CareerAreaSelect.AreaType.EVENT)
        {
          CareerDataManager.Instance.mSelectTypeNo = 2;
        }
        else
        {
          CareerDataManager.Instance.mSelectTypeNo = select_type;
          if (messageGetCareerStats.mCurrentNormalAreaId.HasValue || messageGetCareerStats.mCurrentEventAreaId.HasValue)
          {
            if (!messageGetCareerStats.mCurrentNormalAreaId.HasValue || !messageGetCareerStats.mCurrentEventAreaId.HasValue)
            {
              if (messageGetCareerStats.mCurrentNormalAreaId.HasValue)
                CareerDataManager.Instance.mSelectTypeNo = 1;
              else if (messageGetCareerStats.mCurrentEventAreaId.HasValue)
                CareerDataManager.Instance.mSelectTypeNo = 2;
            }
          }
        }
        // Reset here so a later visit does not reopen the same category.
        CareerAreaSelect.InitializeArea = CareerAreaSelect.AreaType.NONE;
      }
      if (this.changeInvalidEventAreaToNormalArea(messageGetCareerStats.mOpenEventAreas))
        CareerDataManager.Instance.mSelectTypeNo = 1;
      CareerDataManager.Type type = (CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo;
      this.skipCategory(type);
      this.setupListSwitcher(type);
      // The same reply object is processed again by the category handler, which repeats the id
      // normalisation.
      this.callbackMessageGetCareerStatsFromCategory(message);
    }
    return messageGetCareerStats.IsSuccessful;
  }

  /// <summary>
  /// Opens the chosen category. With an entered area in it, that area's status is fetched next to
  /// offer a resume. Otherwise the difficulty and area list for world tour, or the event area list,
  /// is opened.
  /// </summary>
  private bool callbackMessageGetCareerStatsFromCategory(Message message)
  {
    MessageGetCareerStats messageGetCareerStats = (MessageGetCareerStats) message;
    if (messageGetCareerStats != null && messageGetCareerStats.IsSuccessful)
    {
      messageGetCareerStats.mCurrentEventAreaId = this.repairInvalidEventArea(messageGetCareerStats.mCurrentEventAreaId);
      if (!messageGetCareerStats.mCurrentEventAreaId.HasValue)
      {
        CareerDataManager.Instance.mSelectAreaNo[2] = 0;
        SaveDataManager.Data.career_select_event_area = 0;
      }
      else
      {
        CareerDataManager.Instance.mSelectAreaNo[2] = messageGetCareerStats.mCurrentEventAreaId.Value;
        SaveDataManager.Data.career_select_event_area = messageGetCareerStats.mCurrentEventAreaId.Value;
      }
      messageGetCareerStats.mCurrentNormalAreaId = this.repairInvalidNormalArea(messageGetCareerStats.mCurrentNormalAreaId);
      if (!messageGetCareerStats.mCurrentNormalAreaId.HasValue)
      {
        CareerDataManager.Instance.mSelectAreaNo[1] = 0;
        SaveDataManager.Data.career_select_normal_area = 0;
      }
      else
      {
        CareerDataManager.Instance.mSelectAreaNo[1] = messageGetCareerStats.mCurrentNormalAreaId.Value;
        SaveDataManager.Data.career_select_normal_area = messageGetCareerStats.mCurrentNormalAreaId.Value;
      }
      CareerDataManager.Instance.SetCareerStatusResonse(messageGetCareerStats.mCurrentNormalAreaId, messageGetCareerStats.mCurrentEventAreaId, messageGetCareerStats.mOpenNormalAreas, messageGetCareerStats.mOpenEventAreas, messageGetCareerStats.mChallengeRaid);
      this.SaveNewAddedAreas(messageGetCareerStats.mOpenNormalAreas, messageGetCareerStats.mOpenEventAreas);
      this.setEntriedLeague(new int?(), CareerDataManager.Type.NORMAL);
      this.setEntriedLeague(new int?(), CareerDataManager.Type.EVENT);
      int select_area_id = 0;
      if (CareerDataManager.Instance.mSelectTypeNo == 1)
      {
        // In the matching tutorial the mode is reset to 0 and the difficulty is derived from the
        // areas. Without an entered area the assistant dialog for the tutorial appears.
        if (this.IsMatchingTutorial)
        {
          this.m_selectModeId = 0;
          this.difficultyListUpdate();
          if (messageGetCareerStats.mCurrentNormalAreaId.HasValue)
          {
            select_area_id = messageGetCareerStats.mCurrentNormalAreaId.Value;
          }
          else
          {
            this.skipDifficulty(this.m_selectModeId, true);
            DialogManager.mInstance.CallSecretaryDialog(AssistantDataManager.GetFromItemId(GameStateManager.mUserData.mValue.assistant_item_id).name, GameStateManager.GetAssistantMessage("MSG_TUTORIAL_S_SECRETARY00050"), (Dialog.Callback) ((dialog, result) => { }), false, false);
          }
        }
        else
        {
          int? nullable = messageGetCareerStats.mCurrentNormalAreaId;
          if (nullable.HasValue && nullable.Value != 0)
          {
            int normalAreaId = nullable.Value;
            select_area_id = normalAreaId;
            CareerDataManager.Instance.mSelectTypeNo = 1;
            CareerDataManager.Instance.mSelectAreaNo[CareerDataManager.Instance.mSelectTypeNo] = select_area_id;
            SaveDataManager.Data.career_select_normal_area = select_area_id;
            this.difficultyListUpdate();
          }
          else
          {
            this.difficultyListUpdate();
            this.skipDifficulty(1, true);
          }
        }
      }
      else if (CareerDataManager.Instance.mSelectTypeNo == 2)
      {
        int? nullable = messageGetCareerStats.mCurrentEventAreaId;
        if (nullable.HasValue && nullable.Value != 0 && CareerDataManager.Instance.mSelectTypeNo == 2)
        {
          int eventAreaId = nullable.Value;
          select_area_id = eventAreaId;
          CareerDataManager.Instance.mSelectTypeNo = 2;
          CareerDataManager.Instance.mSelectAreaNo[CareerDataManager.Instance.mSelectTypeNo] = select_area_id;
          SaveDataManager.Data.career_select_event_area = select_area_id;
        }
        else
          this.changeObject(CareerAreaSelect.Type.EVENT);
      }
      if (select_area_id != 0)
        new MessageGetAreaStats(new MessageCallback(this.callbackMessageGetAreaStatsFromCategory), select_area_id).Send();
    }
    return message.IsSuccessful;
  }

  /// <summary>
  /// Merges league statuses as callbackMessageGetAreaStats does, without switching lists. When a
  /// nonzero current league can be resumed, it offers the resume dialog, or in the matching
  /// tutorial answers it with Yes (result 1) automatically.
  /// </summary>
  private bool callbackMessageGetAreaStatsFromCategory(Message message)
  {
    MessageGetAreaStats messageGetAreaStats = (MessageGetAreaStats) message;
    if (messageGetAreaStats.IsSuccessful)
    {
      CareerDataManager.Instance.mAreaStatusResponse.current_league_id = messageGetAreaStats.m_CurrentLeagueID;
      this.setEntriedLeague(messageGetAreaStats.m_CurrentLeagueID, (CareerDataManager.Type) CareerDataManager.Instance.mSelectTypeNo);
      if (messageGetAreaStats.m_LeaguesStatus != null)
      {
        bool sameArea = false;
        if (CareerDataManager.Instance.mAreaStatusResponse.leagues == null)
          CareerDataManager.Instance.mAreaStatusResponse.leagues = new List<CareerDataManager.PanelData>();
        foreach (CareerDataManager.PanelData league in CareerDataManager.Instance.mAreaStatusResponse.leagues)
        {
          for (int index = 0; index < messageGetAreaStats.m_LeaguesStatus.Count; ++index)
          {
            if (messageGetAreaStats.m_LeaguesStatus[index].career_league_id == league.id)
            {
              sameArea = true;
              break;
            }
          }
          if (sameArea)
            break;
        }
        for (int index = 0; index < messageGetAreaStats.m_LeaguesStatus.Count; ++index)
        {
          // This differs from callbackMessageGetAreaStats: isNewLeague starts true even when nothing is
          // stored. The result is the same, though, because sameArea is false whenever the stored
          // list is empty.
          bool isNewLeague = true;
          CareerDataManager.PanelData panelData = null;
          foreach (CareerDataManager.PanelData league in CareerDataManager.Instance.mAreaStatusResponse.leagues)
          {
            if (league.id == messageGetAreaStats.m_LeaguesStatus[index].career_league_id)
            {
              panelData = league;
              CareerDataManager.Instance.mAreaStatusResponse.leagues.Remove(league);
              isNewLeague = false;
              break;
            }
          }
          if (panelData == null)
            panelData = new CareerDataManager.PanelData();
          panelData.id = messageGetAreaStats.m_LeaguesStatus[index].career_league_id;
          panelData.clear = 0;
          panelData.evaluations = messageGetAreaStats.m_LeaguesStatus[index].league_evaluations;
          panelData.league_drops = messageGetAreaStats.m_LeaguesStatus[index].league_drops;
          panelData.clear = CareerDataManager.GetClearParam(panelData.evaluations);
          panelData.isAdd = sameArea && isNewLeague;
          CareerDataManager.Instance.mAreaStatusResponse.leagues.Add(panelData);
        }
        this.SaveNewAddedLeague(messageGetAreaStats.m_LeaguesStatus);
      }
      int? currentLeagueId = messageGetAreaStats.m_CurrentLeagueID;
      if (currentLeagueId.HasValue)
      {
        currentLeagueId = messageGetAreaStats.m_CurrentLeagueID;
        // Given HasValue above, this is true exactly when the current league id is nonzero.
        if (currentLeagueId.GetValueOrDefault() != 0 || !currentLeagueId.HasValue)
        {
          int mSelectArea = CareerDataManager.Instance.mSelectAreaNo[CareerDataManager.Instance.mSelectTypeNo];
          currentLeagueId = messageGetAreaStats.m_CurrentLeagueID;
          int currentLeagueId1 = currentLeagueId.Value;
          // When the league cannot be resumed, nothing else happens here and the current screen
          // state is kept.
          if (!this.isContinueable(mSelectArea, currentLeagueId1))
            return false;
          if (this.IsMatchingTutorial)
            this.callbackOpenContinuMatchDialog((Dialog) null, 1, mSelectArea, currentLeagueId1);
          else
            this.openContinueMatchDialog(mSelectArea, currentLeagueId1);
        }
      }
    }
    return true;
  }

  /// <summary>
  /// After a resume is confirmed, selects the current league if it belongs to the current category,
  /// rebuilds the selected league parameter from master data, stores the league result, ranking and
  /// opponent, and starts the match.
  /// </summary>
  private bool callbackMessageGetLeagueStatsFromMatchDialog(Message message)
  {
    MessageGetLeagueStats messageGetLeagueStats = (MessageGetLeagueStats) message;
    if (messageGetLeagueStats.IsSuccessful)
    {
      if (CareerDataManager.Instance.mAreaStatusResponse.current_league_id.HasValue && CareerDataManager.Instance.mSelectTypeNo == CareerDataManager.Instance.mAreaStatusResponse.CurrentLeagueCategory.Value)
        CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo] = CareerDataManager.Instance.mAreaStatusResponse.current_league_id.Value;
      int mSelectLeague = CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo];
      CareerLeaguesData careerLeaguesData = DataBase.ManagerBase<CareerLeaguesDataManager, CareerLeaguesData>.Get(mSelectLeague);
      if (careerLeaguesData != null)
      {
        AreaObject.AreaParam areaParam = new AreaObject.AreaParam();
        areaParam.mId = mSelectLeague;
        areaParam.mMode = 0;
        areaParam.mName = careerLeaguesData.name;
        areaParam.mPanelImage = careerLeaguesData.panel_image;
        areaParam.mAssetbundleNo = careerLeaguesData.panel_image_assetbundle_no;
        areaParam.mAwardItems = careerLeaguesData.league_awards;
        areaParam.mEntryAwardItems = null;
        areaParam.mIsArea = false;
        areaParam.mPanelType = AreaObject.PanelType.LEAGUE;
        CareerDataManager.PanelData responseLeagueData = CareerDataManager.Instance.GetResponseLeagueData(mSelectLeague);
        if (responseLeagueData != null)
          areaParam.mClear = responseLeagueData.clear;
        else
          areaParam.mClear = 0;
        CareerDataManager.Instance.mSelectLeague = areaParam;
      }
      CareerDataManager.Instance.mUserCareerLeagueResult = messageGetLeagueStats.mUserCareerLeagueResult;
      CareerDataManager.Instance.SetLeagueRanking(messageGetLeagueStats.mLeagueRankings);
      CareerDataManager.Instance.mNextMatchUser = messageGetLeagueStats.mNextMatchUser;
      SaveDataManager.Data.career_select_type = CareerDataManager.Instance.mSelectTypeNo;
      CareerAreaSelect.GotoMatchScene();
    }
    return messageGetLeagueStats.IsSuccessful;
  }

  /// <summary>
  /// Copies the league reply into CareerDataManager and then recomputes the derived step, rank,
  /// point and win, draw and loss values. Those getters run after the ranking is set, so they read
  /// the new data.
  /// </summary>
  private void refreshCareerDataManagerLeagueState(MessageGetLeagueStats message)
  {
    CareerDataManager.Instance.mSelectLeagueNo[CareerDataManager.Instance.mSelectTypeNo] = message.m_LeagueId;
    CareerDataManager.Instance.mUserCareerLeagueResult = message.mUserCareerLeagueResult;
    if (message.mLeagueRankings != null)
      CareerDataManager.Instance.SetLeagueRanking(message.mLeagueRankings);
    else
      CareerDataManager.Instance.mLeagueRanking = null;
    CareerDataManager.Instance.mNextMatchUser = message.mNextMatchUser;
    CareerDataManager.Instance.mLeagueStepNum = CareerDataManager.Instance.GetCareerLeagueOfficalGameNum();
    CareerDataManager.Instance.mLeagueStepMax = CareerDataManager.Instance.GetCareerLeagueOfficalGameNumMax();
    CareerDataManager.Instance.mRank = CareerDataManager.Instance.GetMyRanking();
    CareerDataManager.Instance.mPoint = CareerDataManager.Instance.GetMyPoint();
    CareerDataManager.Instance.mGoalDiff = CareerDataManager.Instance.GetMyGoalDiff();
    CareerDataManager.Instance.mWin = CareerDataManager.Instance.GetMyWin();
    CareerDataManager.Instance.mLose = CareerDataManager.Instance.GetMyLose();
    CareerDataManager.Instance.mDraw = CareerDataManager.Instance.GetMyDraw();
  }

  /// <summary>
  /// The state table must exist before the first Update, and the list switcher is looked up once
  /// from the children.
  /// </summary>
  private void Awake()
  {
    this.initStateProcList();
    this.m_ListSwitcher = this.GetComponentInChildren<CareerListSwitcher>();
  }

  private void Start()
  {
    CareerEarthManager.SetRawImage(this.e_EarthImage);
    CareerEarthManager.Hide(false);
  }

  /// <summary>
  /// States without a handler, or outside the table, do nothing for that frame.
  /// </summary>
  private void Update()
  {
    if (this.m_StateProc == null || (int) this.m_state >= this.m_StateProc.Length || this.m_StateProc[(int) this.m_state] == null)
      return;
    this.m_StateProc[(int) this.m_state]();
  }

  /// <summary>
  /// NORMAL (1) and EVENT (2) line up with mSelectTypeNo and with the type numbers passed to
  /// getSeasonData, which is why the code casts between them.
  /// </summary>
  public enum AreaType
  {
    NONE,
    NORMAL,
    EVENT,
    MAX = EVENT,
  }

  private enum BgTexturePattern
  {
    SELECT,
    AREA,
    LEAGUE,
    DIFFICULTY,
    NUM,
  }

  public delegate void Callback(AreaObject.AreaParam param);

  /// <summary>
  /// Values index m_StateProc, so reordering requires the same change in initStateProcList. MAX
  /// equals the table length of 14.
  /// </summary>
  private enum State
  {
    INIT,
    WAIT,
    AREA_TYPE,
    DIFFICULTY_SELECT,
    NORMAL_AREA,
    EVENT_AREA,
    LEAGUE,
    IN,
    OUT,
    ADD_WAIT,
    ADD_FOCUS,
    ADD_MOVE,
    ADD_SCALE,
    SELECT_FOCUS,
    MAX,
  }

  public delegate void StateUpdateProc();

  /// <summary>
  /// Values index TITLE_NAME_TBL, whose entries follow this order.
  /// </summary>
  private enum TitleName
  {
    CATEGORY,
    DIFICULTY,
    AREA,
    EVENT,
    LEAGUE,
    NUM,
  }

  /// <summary>
  /// Besides naming lists, BACK is a request to changeObject and is never shown as a list itself.
  /// </summary>
  public enum Type
  {
    SELECT,
    NORMAL,
    EVENT,
    LEAGUE,
    DIFFICULTY,
    BACK,
  }
}
