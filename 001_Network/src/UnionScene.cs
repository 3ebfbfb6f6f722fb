/*
 * Runs the guild screens of a Unity scene as a per-frame state machine. Each State value names one
 * screen, and each screen goes through INIT, MAIN and TERM sub-steps inside Update. The public
 * GoTo and Click methods request a move by setting m_nextState, some of them after first issuing a
 * UnionMessenger request. Update then runs the current screen's TERM step and switches m_nowState
 * in that same frame. Every frame pauses while a fade runs, while a request is in flight, or while
 * a master download is flagged, so a screen's INIT sees the reply to the request made just before
 * the move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DataBase;
using UnionClient;

public class UnionScene : SceneBaseInMenuCommon
{
    /// <summary>
    /// Values are consecutive integers with aliases: COMMON_START and CMN_IDLE are 0; COMMON_END,
    /// FREE_START and FREE_TOP are 4; FREE_END, UNION_START and UNION_LOBBY are 10; UNION_END is
    /// 20. setMenuCommonOnButtonClickReturnCallback compares against these boundaries. Inserting a
    /// value therefore shifts every later number and changes which alias it shares.
    /// </summary>
    public enum State
    {
        COMMON_START,
        CMN_IDLE = COMMON_START,
        CMN_USER_UNION_CHECK,
        CMN_UNION_FIRED_NOTICE,     //所属していたギルドも解散（剥奪？）されていたらここ
        CMN_UNION_OFFER_CHECK,
        COMMON_END,
        FREE_START = COMMON_END,    //ギルド未加入者ステート
        FREE_TOP = FREE_START,
        FREE_SEARCH,
        FREE_OFFER,
        FREE_OFFER_LIST,
        FREE_OFFER_CANCEL,
        FREE_MAKE,
        FREE_END,
        UNION_START = FREE_END,     //ギルド加入者ステート
        UNION_LOBBY = UNION_START,
        UNION_INFO,
        UNION_MEMBER,
        UNION_PLAYER,
        UNION_RENTAL,
        UNION_TROPHY,
        UNION_SCOUT,            //ギルドスカウト
        UNION_CUP_INFO,
        UNION_CUP_HISTORY,
        UNION_OTHER_MEMBER,
        UNION_END,


        NUM,
    }

    /// <summary>
    /// Sub-step of the current screen: INIT builds it, MAIN waits for input or data, and TERM tears
    /// it down. NUM matches no case in any proc, so nothing runs until init sets INIT.
    /// </summary>
    private enum InternalState
    {
        INIT,
        MAIN,
        TERM,

        NUM,
    }

    /// <summary>
    /// Screen prefabs, instantiated under this transform the first time each screen is entered;
    /// e_ObjCommonBg is only shown or hidden.
    /// </summary>
    public GameObject e_ObjCommonBg = null;
    public GameObject e_FreeTopPrefab = null;
    public GameObject e_FreeUnionMakePrefab = null;
    public GameObject e_FreeOfferSetPrefab = null;
    public GameObject e_FreeOfferListPrefab = null;
    public GameObject e_TrophyRoomPrefab = null;
    public GameObject e_UnionSearchMenuPrefab = null;
    public GameObject e_UnionLobbyPrefab = null;
    public GameObject e_UnionInfoPrefab = null;
    public GameObject e_UnionMemberPrefab = null;
    public GameObject e_UnionCupHistoryPrefab = null;
    public GameObject e_UnionCupInfoPrefab = null;

    /// <summary>
    /// Screen whose proc method runs this frame.
    /// </summary>
    private State m_nowState;
    /// <summary>
    /// Requested screen; once it differs from m_nowState while in MAIN, Update starts the TERM
    /// step.
    /// </summary>
    private State m_nextState;
    /// <summary>
    /// Screen left at the last switch, one level deep. Some INIT steps overwrite it to fix where
    /// Return leads.
    /// </summary>
    private State m_prevState;
    /// <summary>
    /// Starting at NUM keeps the back-button polling in Update off until init sets INIT. With the
    /// club-information flag set, init leaves this value untouched.
    /// </summary>
    private InternalState m_internalState = InternalState.NUM;
    /// <summary>
    /// Record whether this scene, not an earlier one, loaded the language and NG-word masters, so
    /// unloadMaster resets only what it loaded.
    /// </summary>
    private bool m_isLoadLanguage = false;
    private bool m_isLoadNgword = false;

    /// <summary>
    /// True after a fade-out has started and before the matching fade-in. startFadeIn and
    /// startFadeOut use it so each fade fires once per toggle.
    /// </summary>
    private bool m_isFaded = false;
    /// <summary>
    /// Live child screens, null when not built. Some are hidden rather than destroyed during a
    /// detour, so non-null does not mean visible.
    /// </summary>
    private UnionClient.UnionFreeTop m_unionFreeTop = null;
    private UnionClient.UnionFreeMake m_unionFreeMake = null;
    private UnionClient.UnionSearchMenu m_unionSearchMenu = null;
    private UnionClient.UnionFreeOfferSet m_unionFreeOfferSet = null;
    private UnionClient.UnionFreeOfferList m_unionFreeOfferList = null;
    private UnionClient.UnionLobby m_unionLobby = null;
    private UnionClient.UnionInfo m_unionInfo = null;
    private UnionClient.UnionMember m_unionMember = null;
    private UnionTrophyRoom m_unionTrophyRoom = null;
    private UnionClient.UnionCupHistory m_unionCupHistory = null;
    /// <summary>
    /// Last and before-last cup schedules for the player's division, read on each lobby INIT. They
    /// are passed to the cup history screen and checked by IsPreviousCup.
    /// </summary>
    private GuildCupSchedulesData m_lastTimeCup = null;
    private GuildCupSchedulesData m_beforeLastCup = null;
    private UnionCupInfo m_unionCupInfo = null;

    /// <summary>
    /// A true read flag means guild data is already fetched, so the lobby INIT must not request it
    /// again. A true discharge flag means the lobby INIT made that request itself and must check
    /// the reply for GUILD_NOT_BELONG. Both flags are cleared at the end of a lobby INIT.
    /// </summary>
    private bool m_lobbyDataReadFlag = false;
    private bool m_lobbyDischageFlag = false;

    /// <summary>
    /// readonly fixes only the array reference; its entries can still be reassigned.
    /// </summary>
    public static readonly string[] m_CampaignKeyList = {
        "CAMPAIGN_TYPE_GUILD_CUP_MEDAL_UP",
        "CAMPAIGN_TYPE_GUILD_CUP_MEDAL_CHANCE_UP",
        "CAMPAIGN_TYPE_GUILD_CUP_CLUB_MONEY_UP",
        "CAMPAIGN_TYPE_GUILD_CUP_FOOTBALLER_EXP_UP",
        "CAMPAIGN_TYPE_GUILD_CUP_TELOP",
        "CAMPAIGN_TYPE_GUILD_TELOP"
    };

    /// <summary>
    /// -1 means the common dialog has not answered yet. CallBackDialogCommon stores the result here
    /// and the fired notice polls it. Being static, it is shared across instances.
    /// </summary>
    private static int s_dialogResult = -1;
    private static Dialog.Callback fff;


    /// <summary>
    /// Registers this instance with SceneChanger as the UNION scene and calls ActivateScene(false)
    /// before any init runs.
    /// </summary>
    void Awake()
    {
        SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.UNION, this);
        ActivateScene(false);
    }

    /// <summary>
    /// With GameStateManager.mIsClubInformation set, state, background and masters are left as they
    /// are. Otherwise the machine starts at COMMON_START, heading for CMN_USER_UNION_CHECK. Trace:
    /// frame 1 runs procCmnIdle INIT, which moves to MAIN. Frame 2 sees now != next in MAIN, sets
    /// TERM and switches to the guild check. That check's INIT runs on frame 3.
    /// </summary>
    protected override void init()
    {
        base.init();
        MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
        Sound.Play(Sound.BGM.ID_006, true);

        if (GameStateManager.mIsClubInformation)
        {
        }
        else
        {
            setVisibleCommonBg(true);

            loadMaster();

            m_nowState = State.COMMON_START;
            m_nextState = State.CMN_USER_UNION_CHECK;
            m_prevState = State.COMMON_START;
            m_internalState = InternalState.INIT;
            m_lobbyDataReadFlag = false;
            m_lobbyDischageFlag = false;
        }
        // After a fresh start m_nowState is COMMON_START, below COMMON_END, so MenuCommon's
        // default return handler is installed.
        setMenuCommonOnButtonClickReturnCallback();
    }

    /// <summary>
    /// Teardown is skipped under the same club-information flag as init. Otherwise screens go
    /// first, then the UnionMessenger singleton if one exists, then the master data this scene
    /// loaded, all before the base exit.
    /// </summary>
    protected override void exit()
    {
        if (GameStateManager.mIsClubInformation)
        {
        }
        else
        {
            destroyMenuInstance();

            if (UnionMessenger.IsInstance)
            {
                UnionMessenger.DestroyInstance();
            }

            unloadMaster();
        }

        base.exit();
    }

    /// <summary>
    /// Steps back one level only. After moving from A to B, prev is A; Return sets next to A, and
    /// the switch then makes prev B, so a second Return goes back to B.
    /// </summary>
    public void OnButtonClickReturn()
    {
        m_nextState = m_prevState;
    }

    void Update()
    {
        // Back-button handling runs before the fade and connection gates, so it is polled even
        // while waiting. It is skipped on the cup history screen. On the lobby (FREE_END equals
        // UNION_LOBBY) it runs only once the lobby exists and is not reloading.
        if (m_internalState <= InternalState.MAIN)
        {
            if (m_nowState != State.UNION_CUP_HISTORY &&
                m_nowState != State.FREE_END)
            {
                BackButtonManager.Instance.BackButtonProc(gameObject);
            }
            else if (m_nowState == State.FREE_END)
            {
                if(m_unionLobby != null && m_unionLobby.IsReloading() == false)
                    BackButtonManager.Instance.BackButtonProc(gameObject);
            }
        }

        // Nothing below runs while a fade is active, so the next INIT starts only after the
        // fade-out begun in TERM has ended.
        if (Fader.Instance.IsFade()) { return; }

        // Holding every proc while a request is in flight makes the INIT and MAIN steps see the
        // finished reply and its status code.
        if (UnionMessenger.Instance.IsConnect()) { return; }

        // While a master download is flagged, this frame hands control to MasterDownload and skips
        // the state machine.
        if (UnionMessenger.Instance.mMasterDownload == true)
        {
            UnionMessenger.Instance.MasterDownload();
            return;
        }

        // A requested move is noticed only in MAIN; a request made during INIT waits until MAIN.
        // Setting TERM here lets the current proc tear its screen down in this same frame.
        if (m_nowState != m_nextState &&
            m_internalState == InternalState.MAIN)
        {
            m_internalState = InternalState.TERM;
        }

        // COMMON_START, COMMON_END and FREE_END are aliases of CMN_IDLE, FREE_TOP and UNION_LOBBY.
        // UNION_MEMBER and UNION_OTHER_MEMBER share one handler, which picks its mode from
        // m_nowState.
        switch (m_nowState)
        {
            case State.COMMON_START:
                procCmnIdle();
                break;
            case State.CMN_USER_UNION_CHECK:
                procCmnUserGuildCheck();
                break;
            case State.CMN_UNION_FIRED_NOTICE:
                procCmnGuildFiredNotice();
                break;
            case State.CMN_UNION_OFFER_CHECK:
                procCmnGuildOfferCheck();
                break;
            case State.COMMON_END:
                procFreeTop();
                break;
            case State.FREE_SEARCH:
                procFreeSearch();
                break;
            case State.FREE_OFFER:
                procFreeOffer();
                break;
            case State.FREE_OFFER_LIST:
                procFreeOfferList();
                break;
            case State.FREE_OFFER_CANCEL:
                procFreeOfferCancel();
                break;
            case State.FREE_MAKE:
                procFreeMake();
                break;
            case State.FREE_END:
                procUnionLobby();
                break;
            case State.UNION_INFO:
                procUnionInfo();
                break;
            case State.UNION_MEMBER:
            case State.UNION_OTHER_MEMBER:
                procUnionMember();
                break;
            case State.UNION_PLAYER:
                procGuildPlayer();
                break;
            case State.UNION_RENTAL:
                procGuildRental();
                break;
            case State.UNION_TROPHY:
                procUnionTrophy();
                break;
            case State.UNION_SCOUT:
                procGuildScout();
                break;
            case State.UNION_CUP_INFO:
                procCupInfo();
                break;
            case State.UNION_CUP_HISTORY:
                procGuildCupHistory();
                break;
            default:
                break;
        }

        //入退場制御で使用
        if (m_nowState != m_nextState &&
            m_internalState == InternalState.TERM)
        {
            // The switch happens in the frame whose TERM step ran, and the new state's INIT runs
            // on a later frame once the gates pass. A proc may rewrite m_nextState during TERM, as
            // the lobby does for GUILD_NOT_BELONG, and that rewritten value is the one used.
            m_prevState = m_nowState;
            m_nowState = m_nextState;
            m_internalState = InternalState.INIT;
            // Re-installs the header Return handler to match the new state.
            setMenuCommonOnButtonClickReturnCallback();
        }
    }

    /// <summary>
    /// A waypoint only: INIT moves straight to MAIN, and MAIN polls the back button until Update
    /// notices a requested next state.
    /// </summary>
    private void procCmnIdle()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                BackButtonManager.Instance.BackButtonProc(gameObject);
                break;
            case InternalState.TERM:
                break;
            default:
                break;
        }
    }

    //ユーザー未加入ならフリー、加入済みならギルドへの遷移
    private void procCmnUserGuildCheck()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                UnionMessenger.Instance.GetGuild();
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                // Reached only after the GetGuild reply, because Update returns while connected.
                // OK means the player belongs to a guild, and the read flag tells the lobby INIT
                // to reuse this reply instead of fetching again. If the status is neither OK nor
                // flagged as not belonging, no next state is chosen and the step stays in MAIN.
                if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.OK)
                {
                    m_lobbyDataReadFlag = true;
                    m_lobbyDischageFlag = false;
                    m_nextState = State.FREE_END;
                }
                else if (UnionMessenger.Instance.mNotBelong == true)
                {
                    m_nextState = State.CMN_UNION_OFFER_CHECK;
                }
                break;
            case InternalState.TERM:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows a one-button notice, waits for s_dialogResult 0, then leaves for the scout-offer
    /// check. MAIN must set TERM itself, because m_nextState still equals m_nowState and Update
    /// would not. TERM then sets the next state, so the switch happens in that frame. A lobby left
    /// alive by the lobby's early exits is destroyed here.
    /// </summary>
    private void procCmnGuildFiredNotice()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                // Reset before opening the dialog so an earlier answer cannot end the wait at
                // once.
                s_dialogResult = -1;
                DialogManager.mInstance.CallAppliDialogBase(
                        TextDataManager.Change("MSG_ERROR_33"),BaseDialog.ButtonType.Ok,
                        CallBackDialogCommon,true, null, false, TextAnchor.UpperCenter);
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                if(s_dialogResult == 0)
                {
                    m_internalState = InternalState.TERM;
                }
                break;
            case InternalState.TERM:
                startFadeOut();
                m_nextState = State.CMN_UNION_OFFER_CHECK;
                if (m_unionLobby != null)
                {
                    Destroy(m_unionLobby.gameObject);
                    m_unionLobby = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// INIT requests the player's scout proposals, using the proposal type read from the constant
    /// master. MAIN runs only after the reply and picks the free top, which reads that reply's
    /// status code. The switch waits one more frame, until Update turns MAIN into TERM.
    /// </summary>
    private void procCmnGuildOfferCheck()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                int proposalType = GameConstantDataManager.Get("GUILD_USER_PROPOSAL_TYPE_SCOUT").intValue;
                UnionMessenger.Instance.GetGuildUserProposals(proposalType);
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                m_nextState = State.COMMON_END;
                break;
            case InternalState.TERM:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Screens for players without a guild follow this pattern. INIT fades in and either
    /// reactivates and re-initialises the held component or instantiates the prefab under this
    /// transform with worldPositionStays false. TERM fades out and destroys the screen.
    /// </summary>
    private void procFreeTop()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                // The status is whatever the latest UnionMessenger request left, such as the
                // proposals request from the offer check. When it says the player already belongs
                // to a guild, a dialog opens whose callback moves to the lobby with a fresh fetch.
                if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS)
                {
                    DialogManager.mInstance.CallAppliDialogBase(
                        TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT7"), BaseDialog.ButtonType.Ok, callbackBelongDialog, true, null, false, TextAnchor.UpperCenter);
                }
                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);//フッターを閉じない
                if (m_unionFreeTop != null)
                {
                    m_unionFreeTop.gameObject.SetActive(true);
                    m_unionFreeTop.Init(this);
                }
                else
                {
                    GameObject obj = Instantiate(e_FreeTopPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionFreeTop = obj.GetComponent<UnionFreeTop>();
                        m_unionFreeTop.Init(this);
                    }
                }

				m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionFreeTop != null)
                {
					Destroy(m_unionFreeTop.gameObject);
                    m_unionFreeTop = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The search menu is hidden rather than destroyed when it has flagged a move to the trophy
    /// room or member list. On the way back, INIT clears both flags and reopens the guild info
    /// dialog instead of re-initialising, so the menu's state survives the detour. The same field
    /// also serves UNION_SCOUT in another mode.
    /// </summary>
    private void procFreeSearch()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                if (m_unionSearchMenu != null)
                {
                    m_unionSearchMenu.gameObject.SetActive(true);
                    if(m_unionSearchMenu.m_isNextTrophyRoom || m_unionSearchMenu.m_isNextUnionMember)
                    {
                        m_unionSearchMenu.m_isNextTrophyRoom = false;
                        m_unionSearchMenu.m_isNextUnionMember = false;
                        m_unionSearchMenu.ReopenUnionInfoDialog();
                    }
                    else
                    {
                        m_unionSearchMenu.Init(UnionSearchMenu.Mode.FREE_SEARCH, this);
                    }
                }
                else
                {
                    GameObject obj = Instantiate(e_UnionSearchMenuPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionSearchMenu = obj.GetComponent<UnionSearchMenu>();
                        m_unionSearchMenu.Init(UnionSearchMenu.Mode.FREE_SEARCH, this);
                    }
                }
				m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionSearchMenu != null)
                {
                    if (m_unionSearchMenu.m_isNextTrophyRoom == false && m_unionSearchMenu.m_isNextUnionMember == false)
                    {
                        Destroy(m_unionSearchMenu.gameObject);
                        m_unionSearchMenu = null;
                    }
                    else
                    {
                        m_unionSearchMenu.gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The offer form is built only when UnionMessenger holds no scout user. It is registered with
    /// BackButtonManager and removed from its list in TERM before being destroyed.
    /// </summary>
    private void procFreeOffer()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
                if (UnionMessenger.Instance.mGuildScoutUser == null)
                {
                    if (m_unionFreeOfferSet != null)
                    {
                        m_unionFreeOfferSet.gameObject.SetActive(true);
                        m_unionFreeOfferSet.Init(this, UnionFreeOfferSet.Type.SET_OFFER);
                    }
                    else
                    {
                        GameObject obj = Instantiate(e_FreeOfferSetPrefab);
                        if (obj != null)
                        {
                            obj.transform.SetParent(transform, false);
                            obj.SetActive(true);
                            m_unionFreeOfferSet = obj.GetComponent<UnionFreeOfferSet>();
                            m_unionFreeOfferSet.Init(this, UnionFreeOfferSet.Type.SET_OFFER);
                        }
                    }
                }

                BackButtonManager.Instance.AddList(m_unionFreeOfferSet.gameObject, false);
                m_internalState = InternalState.MAIN;
                // Overrides the previous state set by the switch, so Return from the form always
                // goes to the free top.
                m_prevState = State.COMMON_END;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionFreeOfferSet != null)
                {
                    BackButtonManager.Instance.DeleteList(m_unionFreeOfferSet.gameObject);
                    Destroy(m_unionFreeOfferSet.gameObject);
                    m_unionFreeOfferSet = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Counterpart of procFreeOffer for the opposite case: the list is built only when a scout user
    /// is present. Like the search menu, it is hidden during a detour to a trophy room or member
    /// list and afterwards reopened with its offer dialog. Return from here also leads to the free
    /// top.
    /// </summary>
    private void procFreeOfferList()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
                if (UnionMessenger.Instance.mGuildScoutUser != null)
                {
                    if (m_unionFreeOfferList != null)
                    {
                        m_unionFreeOfferList.gameObject.SetActive(true);
                        if (m_unionFreeOfferList.m_isNextTrophyRoom || m_unionFreeOfferList.m_isNextUnionMember)
                        {
                            m_unionFreeOfferList.m_isNextTrophyRoom = false;
                            m_unionFreeOfferList.m_isNextUnionMember = false;
                            m_unionFreeOfferList.ReopenOfferDialog();
                        }
                        else
                        {
                            m_unionFreeOfferList.Init(this);
                        }
                    }
                    else
                    {
                        GameObject obj = Instantiate(e_FreeOfferListPrefab);
                        if (obj != null)
                        {
                            obj.transform.SetParent(transform, false);
                            obj.SetActive(true);
                            m_unionFreeOfferList = obj.GetComponent<UnionFreeOfferList>();
                            m_unionFreeOfferList.Init(this);
                        }
                    }
                }
                m_internalState = InternalState.MAIN;
                m_prevState = State.COMMON_END;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionFreeOfferList != null)
                {
                    if (m_unionFreeOfferList.m_isNextTrophyRoom == false && m_unionFreeOfferList.m_isNextUnionMember == false)
                    {
                        Destroy(m_unionFreeOfferList.gameObject);
                        m_unionFreeOfferList = null;
                    }
                    else
                    {
                        m_unionFreeOfferList.gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reuses the offer form component in CANCEL_OFFER mode. Unlike the set mode, it is not added
    /// to BackButtonManager and keeps m_prevState as the switch set it.
    /// </summary>
    private void procFreeOfferCancel()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
                if (m_unionFreeOfferSet != null)
                {
                    m_unionFreeOfferSet.gameObject.SetActive(true);
                    m_unionFreeOfferSet.Init(this, UnionFreeOfferSet.Type.CANCEL_OFFER);
                }
                else
                {
                    GameObject obj = Instantiate(e_FreeOfferSetPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionFreeOfferSet = obj.GetComponent<UnionFreeOfferSet>();
                        m_unionFreeOfferSet.Init(this, UnionFreeOfferSet.Type.CANCEL_OFFER);
                    }
                }

                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionFreeOfferSet != null)
                {
                    Destroy(m_unionFreeOfferSet.gameObject);
                    m_unionFreeOfferSet = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The creation form is added to BackButtonManager's list after set-up. It is removed before
    /// Destroy, so the list drops it while the object still exists.
    /// </summary>
    private void procFreeMake()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
                if (m_unionFreeMake != null)
                {
                    m_unionFreeMake.gameObject.SetActive(true);
                    m_unionFreeMake.Init(this);
                }
                else
                {
                    GameObject obj = Instantiate(e_FreeUnionMakePrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionFreeMake = obj.GetComponent<UnionFreeMake>();
                        m_unionFreeMake.Init(this);
                    }
                }

                BackButtonManager.Instance.AddList(m_unionFreeMake.gameObject, false);
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionFreeMake != null)
                {
                    BackButtonManager.Instance.DeleteList(m_unionFreeMake.gameObject);
                    Destroy(m_unionFreeMake.gameObject);
                    m_unionFreeMake = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// INIT may span several frames: it issues GetGuild at most once per entry and returns each
    /// frame while the reply is pending. It builds the screen only once the reply has arrived.
    /// </summary>
    private void procUnionLobby()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                // A fetch is made here unless the guild check has just fetched and set the read
                // flag. The discharge flag marks that this INIT made the request, so its reply
                // must be checked for lost membership.
                if (m_lobbyDataReadFlag == false)
                {
                    UnionMessenger.Instance.GetGuild();
                    m_lobbyDataReadFlag = true;
                    m_lobbyDischageFlag = true;
                }

                // Needed even though Update gates on IsConnect, because the request above may have
                // been issued in this very frame.
                if (UnionMessenger.Instance.IsConnect()) { return; }

                if (m_lobbyDischageFlag == true)
                {
                    // Setting TERM here makes Update switch to the notice at the end of this
                    // frame. The lobby's own TERM step is skipped, so nothing is faded or
                    // destroyed on this path.
                    if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG)
                    {
                        m_nextState = State.CMN_UNION_FIRED_NOTICE;
                        m_internalState = InternalState.TERM;
                        m_lobbyDischageFlag = false;
                        return;
                    }
                }


                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

                // Both schedules are read fresh from the player's division on every lobby entry.
                m_lastTimeCup = GuildCupSchedulesDataManager.GetLastTimeData(GameStateManager.mUserData.mValue.division_id);
                m_beforeLastCup = GuildCupSchedulesDataManager.GetBeforeLastData(GameStateManager.mUserData.mValue.division_id);

                if (m_unionLobby != null)
                {
                    m_unionLobby.gameObject.SetActive(true);
                    m_unionLobby.Init(this);
                }
                else
                {
                    GameObject obj = Instantiate(e_UnionLobbyPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionLobby = obj.GetComponent<UnionLobby>();
                        m_unionLobby.Init(this);
                    }
                }
                
                
                // Cleared so any later entry fetches guild data again, including a Return or the
                // end of the player and rental screens.
                m_lobbyDataReadFlag = false;
                m_lobbyDischageFlag = false;
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                {
                    // The lobby is neither faded nor destroyed when leaving for the player or
                    // rental screens. When they close, INIT finds the same object and reactivates
                    // and re-initialises it.
                    if (m_nextState == State.UNION_PLAYER ||
                        m_nextState == State.UNION_RENTAL)
                    {
                        return;
                    }
                    // If the last reply said the player no longer belongs, the move is redirected
                    // to the fired notice, which destroys the lobby itself.
                    if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG)
                    {
                        m_nextState = State.CMN_UNION_FIRED_NOTICE;
                        m_internalState = InternalState.TERM;
                        return;
                    }

                    startFadeOut();
                    if (m_unionLobby != null)
                    {
                        Destroy(m_unionLobby.gameObject);
                        m_unionLobby = null;
                    }
                }
                break;
            default:
                break;
        }
    }

    private void procUnionInfo()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
                if (m_unionInfo != null)
                {
                    m_unionInfo.gameObject.SetActive(true);
                    m_unionInfo.Init(this);
                }
                else
                {
                    GameObject obj = Instantiate(e_UnionInfoPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionInfo = obj.GetComponent<UnionInfo>();
                        m_unionInfo.Init(this);
                    }
                }
				
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionInfo != null)
                {
					Destroy(m_unionInfo.gameObject);
                    m_unionInfo = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// INIT waits for the GetGuildUsers reply requested by GoToUnionMember. OTHER_MEMBER mode is
    /// chosen when the move came through UNION_OTHER_MEMBER, that is, with a guild id.
    /// </summary>
    private void procUnionMember()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                if (UnionMessenger.Instance.IsConnect()) { return; }

                startFadeIn();
                MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
                UnionMember.Mode mode = UnionMember.Mode.MEMBER;
                if (m_nowState == State.UNION_OTHER_MEMBER)
                {
                    mode = UnionMember.Mode.OTHER_MEMBER;
                }
                if (m_unionMember != null)
                {
                    m_unionMember.gameObject.SetActive(true);
                    m_unionMember.Init(this, mode);
                }
                else
                {
                    GameObject obj = Instantiate(e_UnionMemberPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionMember = obj.GetComponent<UnionMember>();
                        m_unionMember.Init(this, mode);
                    }
                }
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionMember != null)
                {
                    Destroy(m_unionMember.gameObject);
                    m_unionMember = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hands control to the RentalPlayer scene whose loading ClickUnionPlayer started. INIT waits
    /// until it is loaded and activates it in HELPER window mode if it is not active. MAIN returns
    /// to the lobby once the scene is inactive. TERM re-enables the MenuCommon behaviour the click
    /// disabled. Neither side of this move uses a fade.
    /// </summary>
    private void procGuildPlayer()
    {
        switch( m_internalState )
        {
        case InternalState.INIT:
            if( ! RentalPlayer.IsLoaded() )
            {
                break;
            }
            if( ! RentalPlayer.IsActive() )
            {
                RentalPlayer.SceneSetActive( true );
                RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.HELPER, true);
            }
            m_internalState = InternalState.MAIN;
            break;
        case InternalState.MAIN:
            if( ! RentalPlayer.IsActive() )
            {
                m_nextState = State.FREE_END;
            }
            break;
        case InternalState.TERM:
			((MonoBehaviour)MenuCommon.Instance).enabled = true;
            break;
        }
    }

    /// <summary>
    /// Same flow as procGuildPlayer, opening the GUILD window and entered through ClickUnionRental.
    /// </summary>
    private void procGuildRental()
    {
        switch( m_internalState )
        {
        case InternalState.INIT:
            if( ! RentalPlayer.IsLoaded() )
            {
                break;
            }
            if( ! RentalPlayer.IsActive() )
            {
                RentalPlayer.SceneSetActive( true );
                RentalPlayer.GetScene().Init( RentalPlayer.WINDOW.GUILD, true);
            }
            m_internalState = InternalState.MAIN;
            break;
        case InternalState.MAIN:
            if( ! RentalPlayer.IsActive() )
            {
                m_nextState = State.FREE_END;
            }
            break;
        case InternalState.TERM:
			((MonoBehaviour)MenuCommon.Instance).enabled = true;
            break;
        }
    }



    /// <summary>
    /// INIT waits for the achievements reply requested by GoToUnionTrophyRoom. On every entry,
    /// whether the room is new or reused, it then passes the data to the room together with whether
    /// it is the player's own guild.
    /// </summary>
    private void procUnionTrophy()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                if (UnionMessenger.Instance.IsConnect()) { return; }

                startFadeIn();
                if (m_unionTrophyRoom != null)
                {
                    m_unionTrophyRoom.gameObject.SetActive(true);
                }
                else
                {
                    GameObject obj = Instantiate(e_TrophyRoomPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionTrophyRoom = obj.GetComponent<UnionTrophyRoom>();
                    }
                }
                m_unionTrophyRoom.SetData(
                    UnionMessenger.Instance.mGuildGetAchievements,
                    UnionMessenger.Instance.mGuildAchievementStatuses,
                    UnionMessenger.Instance.IsMyGuildData());

                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionTrophyRoom != null)
                {
                    Destroy(m_unionTrophyRoom.gameObject);
                    m_unionTrophyRoom = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Member-side use of the shared search menu in UNION_SCOUT mode, with the same hide-and-reopen
    /// detour handling as procFreeSearch.
    /// </summary>
    private void procGuildScout()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();
                if (m_unionSearchMenu != null)
                {
                    m_unionSearchMenu.gameObject.SetActive(true);
                    if (m_unionSearchMenu.m_isNextTrophyRoom || m_unionSearchMenu.m_isNextUnionMember)
                    {
                        m_unionSearchMenu.m_isNextTrophyRoom = false;
                        m_unionSearchMenu.m_isNextUnionMember = false;
                        m_unionSearchMenu.ReopenUnionInfoDialog();
                    }
                    else
                    {
                        m_unionSearchMenu.Init(UnionSearchMenu.Mode.UNION_SCOUT, this);
                    }
                }
                else
                {
                    GameObject obj = Instantiate(e_UnionSearchMenuPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        obj.SetActive(true);
                        m_unionSearchMenu = obj.GetComponent<UnionSearchMenu>();
                        m_unionSearchMenu.Init(UnionSearchMenu.Mode.UNION_SCOUT, this);
                    }
                }
				// Return from the scout search always leads to the lobby, whatever the switch
				// recorded.
				m_prevState = State.FREE_END;
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionSearchMenu != null)
                {
                    if (m_unionSearchMenu.m_isNextTrophyRoom == false && m_unionSearchMenu.m_isNextUnionMember == false)
                    {
                        Destroy(m_unionSearchMenu.gameObject);
                        m_unionSearchMenu = null;
                    }
                    else
                    {
                        m_unionSearchMenu.gameObject.SetActive(false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The cup info component is created once and kept: TERM calls its Exit instead of destroying
    /// it, and destroyMenuInstance removes it. Its return callback is this scene's
    /// OnButtonClickReturn.
    /// </summary>
    private void procCupInfo()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                startFadeIn();

                if (m_unionCupInfo == null)
                {
                    GameObject obj = Instantiate(e_UnionCupInfoPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        m_unionCupInfo = obj.GetComponent<UnionCupInfo>();
                    }
                }
                if (m_unionCupInfo != null)
                {
                    m_unionCupInfo.gameObject.SetActive(true);
                    // A missing current cup schedule id is passed as -1: null gives -1, and 42
                    // stays 42.
                    int? scheduleId = (int?)(UnionMessenger.Instance.mCurrentGuildCupScheduleId);
                    int _scheduleId = scheduleId.HasValue ? scheduleId.Value : -1;
                    m_unionCupInfo.Init(_scheduleId, OnButtonClickReturn);
                }
                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionCupInfo != null)
                {
                    m_unionCupInfo.Exit();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// INIT waits for the cup results that GoToUnionCupHistory requests when a last cup was found.
    /// It passes the guild, schedule id, results and both schedules to the screen. Update does no
    /// back-button polling in this state, and the previously installed header Return handler stays
    /// in place.
    /// </summary>
    private void procGuildCupHistory()
    {
        switch (m_internalState)
        {
            case InternalState.INIT:
                if (UnionMessenger.Instance.IsConnect()) { return; }

                startFadeIn();
                if (m_unionCupHistory == null)
                {
                    GameObject obj = Instantiate(e_UnionCupHistoryPrefab);
                    if (obj != null)
                    {
                        obj.transform.SetParent(transform, false);
                        m_unionCupHistory = obj.GetComponent<UnionCupHistory>();
                    }
                }
                if (m_unionCupHistory != null)
                {
                    m_unionCupHistory.gameObject.SetActive(true);
                    m_unionCupHistory.Init(this, UnionMessenger.Instance.mGuild, UnionMessenger.Instance.mScheduleId, UnionMessenger.Instance.mGuildCupResult, m_lastTimeCup, m_beforeLastCup);
                }

                m_internalState = InternalState.MAIN;
                break;
            case InternalState.MAIN:
                break;
            case InternalState.TERM:
                startFadeOut();
                if (m_unionCupHistory != null)
                {
                    Destroy(m_unionCupHistory.gameObject);
                    m_unionCupHistory = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Disables the MenuCommon behaviour and starts loading the rental scene before the move;
    /// procGuildPlayer's TERM turns the behaviour back on.
    /// </summary>
    public void ClickUnionPlayer()
    {
		((MonoBehaviour)MenuCommon.Instance).enabled = false;
		RentalPlayer.SceneLoad();
        m_nextState = State.UNION_PLAYER;
        Sound.PlayDecideSE();
    }

    public void ClickUnionRental()
    {
		((MonoBehaviour)MenuCommon.Instance).enabled = false;
		RentalPlayer.SceneLoad();
        m_nextState = State.UNION_RENTAL;
        Sound.PlayDecideSE();
    }

    /// <summary>
    /// Goes through the offer check, so scout proposals are fetched again before the free top is
    /// shown.
    /// </summary>
    public void GoToFreeTop()
    {
        m_nextState = State.CMN_UNION_OFFER_CHECK;
    }

    public void GoToFreeSearch()
    {
        m_nextState = State.FREE_SEARCH;
    }

    public void GoToFreeOffer()
    {
        m_nextState = State.FREE_OFFER;
    }

    public void GoToFreeOfferList()
    {
        m_nextState = State.FREE_OFFER_LIST;
    }

    public void GoToFreeOfferCancel()
    {
        m_nextState = State.FREE_OFFER_CANCEL;
    }

    public void GoToFreeMake()
    {
        m_nextState = State.FREE_MAKE;
    }

    /// <summary>
    /// Clearing the read flag makes the lobby INIT fetch guild data and check membership.
    /// </summary>
    public void GoToUnionTop()
    {
        m_lobbyDataReadFlag = false;
        m_nextState = State.FREE_END;
    }

    public void GoToUnionInfo()
    {
        m_nextState = State.UNION_INFO;
    }

    /// <summary>
    /// The request starts now and procUnionMember's INIT waits for it. A null id picks MEMBER mode;
    /// any id, even the player's own, picks OTHER_MEMBER.
    /// </summary>
    public void GoToUnionMember(int? guild_id = null)
    {
        UnionMessenger.Instance.GetGuildUsers(guild_id);
        if (guild_id == null)
        {
            m_nextState = State.UNION_MEMBER;
        }
        else
        {
            m_nextState = State.UNION_OTHER_MEMBER;
        }
    }

    /// <summary>
    /// Only a non-null id equal to the player's guild id uses the parameterless request. With the
    /// player in guild 12: id 12 uses the parameterless call; id 7 requests guild 7. For null,
    /// GetValueOrDefault gives 0 but the null check fails, so null is passed on.
    /// </summary>
    public void GoToUnionTrophyRoom(int? guild_id = null)
    {
        if(GameStateManager.mUserData.mValue.guild_id == guild_id.GetValueOrDefault() && guild_id != null)
        {
            UnionMessenger.Instance.GetGuildAchievements();
        }
        else
        {
            UnionMessenger.Instance.GetGuildAchievements(guild_id);
        }
        
        m_nextState = State.UNION_TROPHY;
    }

    public void GoToUnionSearch()
    {
        m_nextState = State.UNION_SCOUT;
    }

    public void GoToUnionCupInfo()
    {
        m_nextState = State.UNION_CUP_INFO;
    }

    /// <summary>
    /// Results are requested for the player's guild and the last cup's schedule id only when the
    /// last lobby entry found a last cup. The move happens either way.
    /// </summary>
    public void GoToUnionCupHistory()
    {
        if(m_lastTimeCup != null)
        {
            int _mCurrentScheduleId = m_lastTimeCup.id;
            UnionMessenger.Instance.GetGuildCupResults(GameStateManager.mUserData.mValue.guild_id, _mCurrentScheduleId);
        }        
        m_nextState = State.UNION_CUP_HISTORY;
    }

    /// <summary>
    /// Starts a fade-in only after a fade-out and returns whether one started. On a fresh instance
    /// m_isFaded is false, so the first INIT issues no fade-in.
    /// </summary>
    private bool startFadeIn()
    {
        if (m_isFaded)
        {
            Fader.Instance.FadeStart(Fader.Type.FADE_IN);
            m_isFaded = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts a fade-out unless one is already in effect. The fade gate in Update then holds back
    /// the next INIT until it ends.
    /// </summary>
    private bool startFadeOut()
    {
        if (m_isFaded == false)
        {
            Fader.Instance.FadeStart(Fader.Type.FADE_OUT);
            m_isFaded = true;
            return true;
        }

        return false;
    }

    private void setVisibleCommonBg(bool is_visible)
    {
        if (e_ObjCommonBg != null)
        {
            e_ObjCommonBg.SetActive(is_visible);
        }
    }

    /// <summary>
    /// Loads each master table only if it is not yet set up. Only the NG-word and language loads
    /// are recorded. unloadMaster resets those two only when this scene loaded them, but resets the
    /// guild tables whenever an instance exists.
    /// </summary>
    private void loadMaster()
    {
        if (NgWordDataManager.IsSetup() == false)
        {
            NgWordDataManager.Instance.Load();
            m_isLoadNgword = true;
        }

        if (LanguageDataManager.IsSetup() == false)
        {
            LanguageDataManager.Instance.Load();
            m_isLoadLanguage = true;
        }

        if (GuildScoutStanceDataManager.IsSetup() == false)
        {
            GuildScoutStanceDataManager.Instance.Load();
        }

        if (GuildStanceDataManager.IsSetup() == false)
        {
            GuildStanceDataManager.Instance.Load();
        }

        if (GuildInitialItemStacksDataManager.IsSetup() == false)
        {
            GuildInitialItemStacksDataManager.Instance.Load();
        }

        if (GuildAchievementDataManager.IsSetup() == false)
        {
            GuildAchievementDataManager.Instance.Load();
        }
        if (NickNameDataManager.IsSetup() == false)
        {
            NickNameDataManager.Instance.Load();
        }
    }

    private void unloadMaster()
    {
        if (GuildAchievementDataManager.IsExistInstance)
        {
            GuildAchievementDataManager.Instance.Reset();
        }

        if (GuildInitialItemStacksDataManager.IsExistInstance)
        {
            GuildInitialItemStacksDataManager.Instance.Reset();
        }

        if (GuildStanceDataManager.IsExistInstance)
        {
            GuildStanceDataManager.Instance.Reset();
        }

        if (GuildScoutStanceDataManager.IsExistInstance)
        {
            GuildScoutStanceDataManager.Instance.Reset();
        }

        // Language and NG-word tables set up before this scene are left in place.
        if (LanguageDataManager.IsExistInstance && m_isLoadLanguage)
        {
            LanguageDataManager.Instance.Reset();
            m_isLoadLanguage = false;
        }

        if (NgWordDataManager.IsExistInstance && m_isLoadNgword)
        {
            NgWordDataManager.Instance.Reset();
            m_isLoadNgword = false;
        }
    }

    /// <summary>
    /// Destroys each screen still held in these fields and clears the field. This includes screens
    /// hidden for a detour and the cup info kept after Exit.
    /// </summary>
    private void destroyMenuInstance()
    {
        if (m_unionFreeTop != null)
        {
            Destroy(m_unionFreeTop.gameObject);
            m_unionFreeTop = null;
        }
        if (m_unionFreeMake != null)
        {
            Destroy(m_unionFreeMake.gameObject);
            m_unionFreeMake = null;
        }
        if (m_unionSearchMenu != null)
        {
            Destroy(m_unionSearchMenu.gameObject);
            m_unionSearchMenu = null;
        }
        if (m_unionLobby != null)
        {
            Destroy(m_unionLobby.gameObject);
            m_unionLobby = null;
        }
        if (m_unionInfo != null)
        {
            Destroy(m_unionInfo.gameObject);
            m_unionInfo = null;
        }
        if (m_unionMember != null)
        {
            Destroy(m_unionMember.gameObject);
            m_unionMember = null;
        }
        if (m_unionCupHistory != null)
        {
            Destroy(m_unionCupHistory.gameObject);
            m_unionCupHistory = null;
        }
        if (m_unionCupInfo != null)
        {
            Destroy(m_unionCupInfo.gameObject);
            m_unionCupInfo = null;
        }
    }

    /// <summary>
    /// True when the last lobby entry found either the last or the before-last cup schedule for the
    /// player's division.
    /// </summary>
    public bool IsPreviousCup()
    {
        return m_lastTimeCup != null || m_beforeLastCup != null;
    }

    /// <summary>
    /// Stores the result in the shared static for procCmnGuildFiredNotice to poll; the dialog
    /// argument is ignored.
    /// </summary>
    public static void CallBackDialogCommon(Dialog dialog ,int result)
    {
        s_dialogResult = result;
    }

    /// <summary>
    /// Any result leads to the lobby with a fresh guild fetch.
    /// </summary>
    private void callbackBelongDialog(Dialog dialog, int result)
    {
        GoToUnionTop();
    }

    /// <summary>
    /// Common states (below COMMON_END), the free top and the lobby use MenuCommon's default
    /// Return. All other states except cup history get OnButtonClickReturn, which goes back to
    /// m_prevState. Cup history returns early and keeps whichever handler was installed before.
    /// </summary>
    private void setMenuCommonOnButtonClickReturnCallback()
    {
        if (m_nowState == State.UNION_CUP_HISTORY)
        {
            return;
        }

        if(m_nowState < State.COMMON_END || 
            m_nowState == State.COMMON_END ||
            m_nowState == State.FREE_END)
        {
            MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);
        }
        else
        {
            MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
        }
    }

    /// <summary>
    /// During a pending move this still reports the old state; it changes only at the end of the
    /// frame whose TERM ran.
    /// </summary>
    public State GetNowState()
    {
        return m_nowState;
    }
}
