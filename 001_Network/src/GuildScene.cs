/*
 * Runs the guild menu as a per-frame state machine. Update picks a handler by the current screen
 * state, and each handler moves through INIT, MAIN and TERM phases: it shows its panel, watches
 * the shared Messanger's status code, then hides the panel. Screens change only when m_next_state
 * is written, by handlers or by the public click methods wired to UI panels. OnEnable loads the
 * data tables and starts at the user guild check, which routes to the joined-guild top, a removal
 * notice, or the top screen for players without a guild. SetActive(false) hides every panel and
 * resets the loaded tables.
 */
using UnityEngine;
using System;
using GuildClient;
using Network;
using DataBase;

public class GuildScene : SceneBaseInMenuCommon
{
	/// <summary>
	/// Panel references. Each screen handler activates its panel in INIT and hides it in TERM.
	/// all_screen_off hides every one that is non-null.
	/// </summary>
	public GuildCommonBG eCommonBG;
	public GuildFreeTop eFreeTop;
	public GuildFreeLaunch eFreeGuildMake;
	public GuildFreeOffer eFreeOfferTop;
	public GuildFreeOfferSet eFreeOfferSet;
	public GuildFreeOfferList eFreeOfferList;
	public GuildOffer eGuildOffer;
	public GuildTrophyRoom eTrophyRoom;
	public GuildTrophyInfo eTrophyInfo;
	public GuildActiveLog eActiveLog;
	public GuildSearch eGuildSearch;
	public GuildSearchSet eSearchSet;
	public GuildMemberList eGuildMemberList;
	public GuildTop eGuildTop;
	public GuildInfo eGuildInfo;
	public GuildWishUserList eGuildWishUserList;
	public GuildOfferList eGuildOfferList;
	public GuildOrder eGuildOrder;
	public GuildBoxMenu eGuildBox;

	/// <summary>
	/// Phase of the current screen. A handler's INIT shows the screen once and usually moves to
	/// MAIN. Update forces MAIN to TERM when a new screen is requested, so the handler can tear
	/// down before the switch.
	/// </summary>
	enum INTERNAL_STATE
	{
		INIT = 0,
		MAIN,
		TERM,

		NUM
	};

	INTERNAL_STATE m_internal_state;

	/// <summary>
	/// Screen states grouped into common, free (no guild) and guild ranges. Each range's end value
	/// equals the next range's start. So COMMON_END == FREE_TOP == 5 and FREE_END == GUILD_TOP ==
	/// 10, which is why Update switches on COMMON_END and FREE_END for the two top screens.
	/// </summary>
	enum STATE
	{
		COMMON_START = 0,
		CMN_IDLE = COMMON_START,
		CMN_USER_GUILD_CHECK,
		CMN_GUILD_FIRED_NOTICE,
		CMN_GUILD_OFFER_CHECK,
		CMN_GUILD_FEATURED,
		COMMON_END,

		FREE_START = COMMON_END,
		FREE_TOP = FREE_START,
		FREE_SEARCH,
		FREE_OFFER,
		FREE_LAUNCH,
		FREE_BELONG,
		FREE_END,

		GUILD_START = FREE_END,
		GUILD_TOP = GUILD_START,
		GUILD_INFO,
		GUILD_MEMBER,
		GUILD_PERSON,
		GUILD_PLAYER,
		GUILD_RENTAL,
		GUILD_TROPHY,
		GUILD_ACTIVE_LOG,
		GUILD_SEARCH,
		GUILD_BOX,
		GUILD_HELP,
		GUILD_OFFER,
		GUILD_ORDER,
		GUILD_END,

		NUM
	};

	/// <summary>
	/// Current screen, requested screen and the screen shown before. The return button goes back to
	/// m_prev_state, and some handlers read it to pick their content.
	/// </summary>
	STATE m_now_state;
	STATE m_next_state;
	STATE m_prev_state;

	/// <summary>
	/// These record whether this scene did the load itself, so SetActive(false) resets only the
	/// language and NG-word data it loaded.
	/// </summary>
	bool m_load_language = false;
	bool m_load_ngword = false;

	/// <summary>
	/// True while this scene has faded the screen out. start_fade_in and start_fade_out check it,
	/// so each fade direction is started at most once in a row.
	/// </summary>
	bool m_faded = false;

	/// <summary>
	/// Set after the removal notice is confirmed. proc_cmn_guild_offer_check then routes to the
	/// featured-guild search instead of the free top.
	/// </summary>
	bool m_feature = false;

	/// <summary>
	/// Guild id for trophy and activity-log requests. It keeps the last id passed to
	/// ClickGuildTrophy and stays 0 until one is given.
	/// </summary>
	private int m_view_guild_id;

	private GuildClient.Messanger m_essanger;
	public GuildClient.Messanger mMessanger
	{
		get { return m_essanger; }
		private set { m_essanger = value; }
	}


	/// <summary>
	/// Registers the scene with SceneChanger, starts it inactive, and creates the Messanger that
	/// every handler and click method shares.
	/// </summary>
	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.GUILD, this);
		ActivateScene(false);

		m_now_state = STATE.COMMON_START;
		m_next_state = STATE.COMMON_START;
		m_prev_state = STATE.COMMON_START;

		mMessanger = new GuildClient.Messanger();
	}

	void OnApplicationQuit()
	{
		Destroy(this);
	}

	/// <summary>
	/// Loads each data table only if it isn't set up yet, then resets the machine. With now at
	/// COMMON_START and next at CMN_USER_GUILD_CHECK, the first Update runs the idle INIT and then
	/// changes screen.
	/// </summary>
	void OnEnable()
	{
		if (eCommonBG != null)
		{
			eCommonBG.gameObject.SetActive(true);
		}

		if(!NgWordDataManager.IsSetup())
		{
			NgWordDataManager.Instance.Load();
			m_load_ngword = true;
		}

		if( !LanguageDataManager.IsSetup() )
		{
			LanguageDataManager.Instance.Load();
			m_load_language = true;
		}

		if(!GuildScoutStanceDataManager.IsSetup())
		{
			GuildScoutStanceDataManager.Instance.Load();
		}

		if(!GuildStanceDataManager.IsSetup())
		{
			GuildStanceDataManager.Instance.Load();
		}

		if (!GuildInitialItemStacksDataManager.IsSetup() ) 
		{
			GuildInitialItemStacksDataManager.Instance.Load();
		}

		if( !GuildAchievementDataManager.IsSetup() ) 
		{
			GuildAchievementDataManager.Instance.Load();
		}

		m_now_state = STATE.COMMON_START;
		m_next_state = STATE.CMN_USER_GUILD_CHECK;
		m_prev_state = STATE.COMMON_START;
		m_internal_state = INTERNAL_STATE.INIT;

		return;
	}


	/// <summary>
	/// Turning the scene off hides every panel and resets the guild tables whenever an instance
	/// exists. Language and NG-word data are reset only if this scene loaded them, then the flags
	/// are cleared.
	/// </summary>
	public override void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		if(!active)
		{
			all_screen_off();

			if(GuildAchievementDataManager.IsExistInstance)
			{
				GuildAchievementDataManager.Instance.Reset();
			}
			
			if(GuildInitialItemStacksDataManager.IsExistInstance)
			{
				GuildInitialItemStacksDataManager.Instance.Reset();
			}
			
			if(GuildStanceDataManager.IsExistInstance)
			{
				GuildStanceDataManager.Instance.Reset();
			}
			
			if(GuildScoutStanceDataManager.IsExistInstance)
			{
				GuildScoutStanceDataManager.Instance.Reset();
			}

			if( LanguageDataManager.IsExistInstance && m_load_language)
			{
				LanguageDataManager.Instance.Reset();
				m_load_language = false;
			}
			
			if( NgWordDataManager.IsExistInstance && m_load_ngword )
			{
				NgWordDataManager.Instance.Reset();
				m_load_ngword = false;
			}

			if (eCommonBG != null)
			{
				eCommonBG.gameObject.SetActive(false);
			}
		}

		return;
	}

	/// <summary>
	/// Sends the machine back to the screen recorded as previous. Update installs this as the menu
	/// return callback on screens other than the common checks and the two top screens.
	/// </summary>
	public void OnButtonClickReturn()
	{
		m_next_state = m_prev_state;
		Sound.PlayCancelSE();
	}

	/// <summary>
	/// Each frame: choose the return callback, wait for fades and requests, run the current
	/// handler, then commit a pending screen change once the handler is in TERM.
	/// </summary>
	void Update()
	{
		// The callback is chosen only in INIT or MAIN. States 0 to 5 and state 10 keep the menu's
		// default return, and the others return through m_prev_state.
		if(m_internal_state <= INTERNAL_STATE.MAIN)
		{
			if((m_now_state < STATE.COMMON_END) ||
			   (m_now_state == STATE.COMMON_END) ||
			   (m_now_state == STATE.FREE_END))
			{
				MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);
			}
			else
			{
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickReturn);
			}
		}

		// Nothing advances during a fade or while a request is in progress. This makes MAIN
		// branches read mStatusCode only after the request finishes.
		if ((Fader.Instance.IsFade()) || (mMessanger.IsConnect())) return;

		if (mMessanger.mMasterDownload)
		{
			mMessanger.MasterDownload();
			return;
		}

		BackButtonManager.Instance.BackButtonProc(this.gameObject, OnButtonClickReturn);

		// A requested change turns MAIN into TERM before the handler runs, so the handler's TERM
		// branch hides its panel this same frame.
		if(m_now_state != m_next_state)
		{
			if(m_internal_state == INTERNAL_STATE.MAIN)
			{
				m_internal_state = INTERNAL_STATE.TERM;
			}
		}

		switch (m_now_state)
		{
			case STATE.COMMON_START:
				proc_cmn_idle();
				break;

			case STATE.CMN_USER_GUILD_CHECK:
				proc_cmn_user_guild_check();
				break;

			case STATE.CMN_GUILD_FIRED_NOTICE:
				proc_cmn_guild_fired_notice();
				break;

			case STATE.CMN_GUILD_OFFER_CHECK:
				proc_cmn_guild_offer_check();
				break;

			case STATE.CMN_GUILD_FEATURED:
				proc_cmn_guild_featured();
				break;

			case STATE.COMMON_END:
				proc_free_top();
				break;

			case STATE.FREE_SEARCH:
				proc_free_search();
				break;

			case STATE.FREE_OFFER:
				proc_free_offer();
				break;

			case STATE.FREE_LAUNCH:
				proc_free_launch();
				break;

			case STATE.FREE_BELONG:
				proc_free_belong();
				break;

			case STATE.FREE_END:
				proc_guild_top();
				break;

			case STATE.GUILD_INFO:
				proc_guild_info();
				break;

			case STATE.GUILD_MEMBER:
				proc_guild_member();
				break;

			case STATE.GUILD_PERSON:
				proc_guild_person();
				break;

			case STATE.GUILD_PLAYER:
				proc_guild_player();
				break;

			case STATE.GUILD_RENTAL:
				proc_guild_rental();
				break;

			case STATE.GUILD_TROPHY:
				proc_guild_trophy();
				break;

			case STATE.GUILD_ACTIVE_LOG:
				proc_guild_active_log();
				break;

			case STATE.GUILD_SEARCH:
				proc_guild_search();
				break;

			case STATE.GUILD_BOX:
				proc_guild_box();
				break;

			case STATE.GUILD_HELP:
				proc_guild_help();
				break;

			case STATE.GUILD_OFFER:
				proc_guild_offer();
				break;

			case STATE.GUILD_ORDER:
				proc_guild_order();
				break;
		}

		// The switch happens only in TERM. A handler that sets next in INIT and moves to MAIN
		// waits one more frame. A handler that sets next together with TERM in INIT switches at
		// once and skips its own TERM branch.
		if(m_now_state != m_next_state)
		{
			if(m_internal_state == INTERNAL_STATE.TERM)
			{
				
				m_prev_state = m_now_state;
				m_now_state = m_next_state;
				m_internal_state = INTERNAL_STATE.INIT;
			}
		}

		return;
	}

	void proc_cmn_idle()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				mMessanger.SearchInit();
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				BackButtonManager.Instance.BackButtonProc(this.gameObject);
				break;

			default: break;
		}

		return;
	}

	/// <summary>
	/// INIT requests the player's guild; MAIN routes on the reply. OK goes to the guild top. A
	/// not-belong reply goes to the removal notice if a removed guild's name was saved, and to the
	/// scout check if not. Any other reply leaves the state waiting.
	/// </summary>
	void proc_cmn_user_guild_check()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				mMessanger.GetGuild();
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			
			case INTERNAL_STATE.MAIN:
				m_feature = false;
				if (mMessanger.mStatusCode == StatusCode.OK)
				{
					m_next_state = STATE.FREE_END;				// 所属ギルドページへ
				}
				else if (mMessanger.mNotBelong == true)
				{
					if(SaveDataManager.Data.m_FiredGuildName != null)
					{
						m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;// ギルドを除名されたことがわかるダイアログを表示
					}
					else
					{
						m_next_state = STATE.CMN_GUILD_OFFER_CHECK;
					}
				}
				break;

			default: break;
		}

		return;
	}

	/// <summary>
	/// Shared with the dialog callback. Handlers set it to -1 before opening a dialog, and their
	/// MAIN branch waits until the callback stores 0.
	/// </summary>
	static int m_dialog_result = 0;
	public static void CallBackDialogCommon(Dialog _dialog, int _result)
	{
		m_dialog_result = _result;
	}

	/// <summary>
	/// After the dialog reports 0, the saved guild name is cleared and saved so the notice is not
	/// shown again. The next frame runs the TERM branch, which sets m_feature and requests the
	/// scout check. The change is committed at once because the phase is already TERM.
	/// </summary>
	void proc_cmn_guild_fired_notice()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				m_dialog_result = -1;
				DialogManager.mInstance.CallAppliDialogBase( A.CommonUtil.Format( TextDataManager.Change("MSG_GUILD_D_GUILDTOP1"), SaveDataManager.Data.m_FiredGuildName ) , BaseDialog.ButtonType.Ok, CallBackDialogCommon);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			
			case INTERNAL_STATE.MAIN:
				if(m_dialog_result == 0)
				{
					SaveDataManager.Data.m_FiredGuildName = null;
					SaveDataManager.Save();
					m_internal_state = INTERNAL_STATE.TERM;
				}
				break;
			
			case INTERNAL_STATE.TERM:
				m_feature = true;
				m_next_state = STATE.CMN_GUILD_OFFER_CHECK;
				break;

			default: break;
		}

		return;
	}

	/// <summary>
	/// Fetches scout proposals before leaving the common checks. With m_feature set, it goes on to
	/// the recommended-guild search; otherwise it goes to the free top.
	/// </summary>
	void proc_cmn_guild_offer_check()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				mMessanger.GetGuildUserProposals(Messanger.GUILD_PROPOSALS_TYPE.SCOUT);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if (mMessanger.mStatusCode == StatusCode.OK)
				{
					if (m_feature)
					{
						m_next_state = STATE.CMN_GUILD_FEATURED;	// 選ばれてたら、目立たせる
					}
					else
					{
						m_next_state = STATE.COMMON_END;			// 終わる
					}
				}
				break;

			default: break;
		}

		return;
	}

	void proc_cmn_guild_featured()
	{

		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				// Asks for candidate guilds matching the player's nationality. proc_free_search
				// shows them when it is entered from this state.
				mMessanger.GetGuildCandidates(null, MessageGetGuildCandidates.SEARCH_TYPE.NATIONALITY, GameStateManager.mUserData.mValue.nationality_id.ToString(), GuildClient.Messanger.GUILD_SEARCH.FREE, 1);	// 国籍被りのギルドの中から一つだけ選んでおすすめ表示
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
			
			case INTERNAL_STATE.MAIN:
				if (mMessanger.mStatusCode == StatusCode.OK)
				{
					m_next_state = STATE.FREE_SEARCH;
				}
				break;
			
			default: break;
		}

		return;
	}

	/// <summary>
	/// If an earlier request reported that the player already belongs to a guild, this screen is
	/// skipped in favour of FREE_BELONG. Going through MAIN still runs the TERM branch on the next
	/// frame.
	/// </summary>
	void proc_free_top()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}
				
				start_fade_in();
				MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);
				mMessanger.SearchInit();

				eFreeTop.gameObject.SetActive(true);
				
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				start_fade_out();

				eFreeTop.gameObject.SetActive(false);
				break;

			default: break;
		}
		
		return;
	}

	void proc_free_search()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}
				
				start_fade_in();
				MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
				
				eGuildSearch.eGuildSearchList.Reset();
				
				// The recommended list is filled only when coming from the featured state.
				// m_prev_state is then rewritten to the free top so the return button goes there
				// and not back to the featured request.
				if(m_prev_state == STATE.CMN_GUILD_FEATURED)
				{
					eGuildSearch.eGuildSearchList.SetTitleText(TextDataManager.Change("おすすめ"));
					eGuildSearch.eGuildSearchList.Generate(mMessanger.mGuildJoinCandidates, mMessanger.mGuildStatuses);
					m_prev_state = STATE.COMMON_END;
				}
					
				eGuildSearch.gameObject.SetActive(true);
				
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			// A join made from this screen can report GUILD_ALREADY_BELONGS, which moves to
			// FREE_BELONG on the next frame.
			case INTERNAL_STATE.MAIN:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					break;
				}

				break;

			case INTERNAL_STATE.TERM:
				start_fade_out();
				eGuildSearch.gameObject.SetActive(false);
				break;

			default: break;
		}

		return;
	}

	void proc_free_offer()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}

				start_fade_in();
				MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

				eFreeOfferTop.gameObject.SetActive(true);
				
				m_internal_state = GuildScene.INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					break;
				}
				break;

			case INTERNAL_STATE.TERM:
				start_fade_out();
				eFreeOfferTop.gameObject.SetActive(false);
				break;

			default: break;
		}

		return;
	}

	void proc_free_launch()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}

				start_fade_in();
				MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
				eFreeGuildMake.gameObject.SetActive(true);
				
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_ALREADY_BELONGS))
				{
					m_next_state = STATE.FREE_BELONG;
					break;
				}
				break;

			case INTERNAL_STATE.TERM:
				start_fade_out();
				eFreeGuildMake.gameObject.SetActive(false);
				break;

			default: break;
		}
		
		return;
	}

	/// <summary>
	/// While start_fade_in reports that it started a fade, INIT breaks and runs again. Update skips
	/// frames until the fade ends, and the second call returns false, so the dialog opens after the
	/// fade-in.
	/// </summary>
	void proc_free_belong()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if (start_fade_in() == true)
				{
					break;
				}

				m_dialog_result = -1;
				// The message depends on which free screen saw GUILD_ALREADY_BELONGS; the free
				// launch and the free top show the already-joined one.
				if (m_prev_state == STATE.FREE_SEARCH)
				{
					DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDERROR")), BaseDialog.ButtonType.Ok, CallBackDialogCommon);
				}
				else if (m_prev_state == STATE.FREE_OFFER)
				{
					DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT7")), BaseDialog.ButtonType.Ok, CallBackDialogCommon);
				}
				else
				{
					DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GUILD_D_ALREADYGUILDJOIN")), BaseDialog.ButtonType.Ok, CallBackDialogCommon);
				}

				m_internal_state = GuildScene.INTERNAL_STATE.MAIN;
				break;

			// Confirming the dialog re-runs the user guild check, which now finds the guild and
			// goes to the guild top.
			case INTERNAL_STATE.MAIN:
				if (m_dialog_result == 0)
				{
					GoToCommon();
				}
				break;

			default: break;
		}
		
		return;
	}

	/// <summary>
	/// A not-belong reply sends the player to the removal notice. Setting TERM here commits the
	/// change in this frame, before the top panel is shown.
	/// </summary>
	void proc_guild_top()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:			
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}

				start_fade_in();
				MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
				mMessanger.SearchInit();

				eGuildTop.gameObject.SetActive(true);
				
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			// The top panel stays visible under the rental player screens, which are opened over
			// it.
			case INTERNAL_STATE.TERM:
				if (m_next_state != STATE.GUILD_PLAYER &&
					m_next_state != STATE.GUILD_RENTAL)
				{
					eGuildTop.gameObject.SetActive(false);
				}
				break;

			default: break;
		}
		
		return;
	}

	void proc_guild_info()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}
				
				eGuildInfo.gameObject.SetActive(true);
				eGuildInfo.Init();

				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			// A guild-info request started by ClickGuildInfo can finish after the screen opens, so
			// MAIN also watches for a not-belong reply.
			case INTERNAL_STATE.MAIN:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					break;
				}

				break;

			case INTERNAL_STATE.TERM:
				eGuildInfo.gameObject.SetActive(false);
				break;

			default: break;
		}
		
		return;
	}

	void proc_guild_member()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}

				eGuildMemberList.Generate(GuildMemberList.Type.Personnel, mMessanger.mGuild, mMessanger.mGuildMembers);
				eGuildMemberList.gameObject.SetActive(true);
				
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				eGuildMemberList.gameObject.SetActive(false);
				break;

			default: break;
		}
		
		return;
	}

	void proc_guild_person()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				break;

			default: break;
		}
		
		return;
	}

	/// <summary>
	/// Waits in INIT until the scene that ClickGuildPlayer started loading is ready, then opens it
	/// on the helper window unless it is already active. When that scene closes, it returns to the
	/// guild top.
	/// </summary>
	void proc_guild_player()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if (RentalPlayer.IsLoaded() == false)
				{
					break;
				}

				if (RentalPlayer.IsActive() == false)
				{
					RentalPlayer.SceneSetActive(true);
					RentalPlayer.GetScene().Init(RentalPlayer.WINDOW.HELPER, true);
				}

				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if (RentalPlayer.IsActive() == false)
				{
					m_next_state = STATE.FREE_END;
				}
				break;

			default: break;
		}
		
		return;
	}

	/// <summary>
	/// Same flow as proc_guild_player, but it opens the guild window.
	/// </summary>
	void proc_guild_rental()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if (RentalPlayer.IsLoaded() == false)
				{
					break;
				}

				if (RentalPlayer.IsActive() == false)
				{
					RentalPlayer.SceneSetActive(true);
					RentalPlayer.GetScene().Init(RentalPlayer.WINDOW.GUILD, true);
				}

				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if (RentalPlayer.IsActive() == false)
				{
					m_next_state = STATE.FREE_END;
				}
				break;

			default: break;
		}
		
		return;
	}

	void proc_guild_trophy()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}

				// Sets the return target to the guild top, whichever screen the trophy room was
				// opened from.
				m_prev_state = STATE.FREE_END;
				eTrophyRoom.gameObject.SetActive(true);
				
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				eTrophyRoom.gameObject.SetActive(false);
				break;

			default: break;
		}	

		return;
	}
	
	void proc_guild_active_log()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}

				eActiveLog.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				eActiveLog.gameObject.SetActive(false);
				break;
			default: break;
		}
		
		return;
	}

	void proc_guild_search()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				eGuildSearch.eGuildSearchList.Reset();
				eGuildSearch.gameObject.SetActive(true);

				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				eGuildSearch.gameObject.SetActive(false);
				break;
			default: break;
		}
		
		return;
	}

	void proc_guild_box()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					m_internal_state = INTERNAL_STATE.TERM;
					break;
				}

                eGuildBox.gameObject.SetActive(true);

				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
                eGuildBox.gameObject.SetActive(false);
				break;
			default: break;
		}
		
		return;
	}
	
	/// <summary>
	/// Only advances INIT to MAIN. The state stays until another next state is set.
	/// </summary>
	void proc_guild_help()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.TERM:
				break;
			default: break;
		}
		
		return;
	}

	/// <summary>
	/// The offer list is shown without a status check. MAIN then routes to the removal notice on a
	/// not-belong reply, and TERM hides and clears the list.
	/// </summary>
	void proc_guild_offer()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				eGuildOfferList.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					break;
				}
				break;

			case INTERNAL_STATE.TERM:
				eGuildOfferList.gameObject.SetActive(false);
				eGuildOfferList.Clear();
				break;

			default: break;
		}
		
		return;
	}

	/// <summary>
	/// Shows the wish-user list fed by the guild-users request that ClickGuildOrder starts. TERM
	/// hides and clears it.
	/// </summary>
	void proc_guild_order()
	{
		switch (m_internal_state)
		{
			case INTERNAL_STATE.INIT:
				eGuildWishUserList.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;

			case INTERNAL_STATE.MAIN:
				if ((mMessanger.mStatusCode == StatusCode.GUILD_NOT_BELONG))
				{
					m_next_state = STATE.CMN_GUILD_FIRED_NOTICE;
					break;
				}
				break;

			case INTERNAL_STATE.TERM:
				eGuildWishUserList.gameObject.SetActive(false);
				eGuildWishUserList.Clear();
				break;

			default: break;
		}
		
		return;
	}

	/// <summary>
	/// Each free-top button fades out, scrolls the panel to its own index (0 search, 1 offer, 2
	/// launch) and requests that screen. The fade-in runs in the target screen's INIT.
	/// </summary>
	public void ClickFreeGuildSearch()
	{
		start_fade_out();
		eFreeTop.eGuildPanelManager.AutoScroll(0);
		m_next_state = STATE.FREE_SEARCH;
		Sound.PlayDecideSE();
	}

	public void ClickFreeGuildOffer()
	{
		start_fade_out();
		eFreeTop.eGuildPanelManager.AutoScroll(1);
		m_next_state = STATE.FREE_OFFER;
		Sound.PlayDecideSE();
	}

	public void ClickFreeGuildLaunch()
	{
		start_fade_out();
		eFreeTop.eGuildPanelManager.AutoScroll(2);
		m_next_state = STATE.FREE_LAUNCH;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// The panel scroll and the sound always run, but the scene change happens only while
	/// DISABLE_UNION_FLG is false.
	/// </summary>
	public void ClickGuildCup()		//部門戦
	{
		eGuildTop.eGuildPanelManager.AutoScroll(0);
		if(GameStateManager.DISABLE_UNION_FLG == false)
		{
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.GUILD_EVENT, true);
		}
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// The request starts before the screen change. Because Update pauses while it runs,
	/// proc_guild_info's INIT sees its status code.
	/// </summary>
	public void ClickGuildInfo()
	{
		eGuildTop.eGuildPanelManager.AutoScroll(1);
		mMessanger.GetGuild();
		m_next_state = STATE.GUILD_INFO;
		Sound.PlayDecideSE();
	}

	public void ClickGuildMember()
	{
		eGuildTop.eGuildPanelManager.AutoScroll(2);
		mMessanger.GetGuildUsers();
		m_next_state = STATE.GUILD_MEMBER;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Starts loading the rental player scene. proc_guild_player waits in INIT until it reports
	/// loaded.
	/// </summary>
	public void ClickGuildPlayer()
	{
		RentalPlayer.SceneLoad();
		m_next_state = STATE.GUILD_PLAYER;
		Sound.PlayDecideSE();
	}

	public void ClickGuildRental()
	{
		RentalPlayer.SceneLoad();
		m_next_state = STATE.GUILD_RENTAL;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// With no argument it reuses the last stored id, so ClickActiveLog and a repeated trophy click
	/// ask about the same guild.
	/// </summary>
	public void ClickGuildTrophy(int? guild_id = null)
	{
		if( guild_id != null )
		{
			this.m_view_guild_id = (int)guild_id;
		}
		mMessanger.GetGuildAchievements(this.m_view_guild_id);		//メッセンジャーの保存されている他のギルド情報の詳細を見る
		m_next_state = STATE.GUILD_TROPHY;
		Sound.PlayDecideSE();
	}

	public void ClickActiveLog()
	{
		mMessanger.GetGuildNotices(this.m_view_guild_id);
		m_next_state = STATE.GUILD_ACTIVE_LOG;
		Sound.PlayDecideSE();
	}

	public void ClickGuildSearch()
	{
		m_next_state = STATE.GUILD_SEARCH;
		Sound.PlayDecideSE();
	}

	public void ClickGuildBox()
	{
		m_next_state = STATE.GUILD_BOX;
		Sound.PlayDecideSE();
	}

	public void ClickGuildHelp()
	{
		m_next_state = STATE.GUILD_HELP;
		Sound.PlayDecideSE();
	}

	public void ClickGuildOffer()
	{
		m_next_state = STATE.GUILD_OFFER;
		Sound.PlayDecideSE();
	}

	public void ClickGuildOrder()
	{
		mMessanger.GetGuildUsers();
		m_next_state = STATE.GUILD_ORDER;
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Resets the search state and restarts the routing from the user guild check.
	/// </summary>
	public void GoToCommon()
	{
		mMessanger.SearchInit();
		m_next_state = STATE.CMN_USER_GUILD_CHECK;
	}

	/// <summary>
	/// Fades out and fetches scout proposals again before returning to the free top.
	/// </summary>
	public void GoToFreeTop()
	{
		start_fade_out();
		mMessanger.GetGuildUserProposals(GuildClient.Messanger.GUILD_PROPOSALS_TYPE.SCOUT);
		m_next_state = STATE.COMMON_END;
	}

	public void GoToGuildTop()
	{
		m_next_state = STATE.FREE_END;
	}

	public void GoToGuildInfo()
	{
		m_next_state = STATE.GUILD_INFO;
	}

	/// <summary>
	/// Null checks let this run even when some panel references are not assigned.
	/// </summary>
	void all_screen_off()
	{
		if (eCommonBG != null) eCommonBG.gameObject.SetActive(false);
		if (eFreeTop != null) eFreeTop.gameObject.SetActive(false);
		if (eFreeGuildMake != null) eFreeGuildMake.gameObject.SetActive(false);
		if (eFreeOfferTop != null) eFreeOfferTop.gameObject.SetActive(false);
		if (eFreeOfferSet != null) eFreeOfferSet.gameObject.SetActive(false);
		if (eFreeOfferList != null) eFreeOfferList.gameObject.SetActive(false);
		if (eGuildOffer != null) eGuildOffer.gameObject.SetActive(false);
		if (eTrophyRoom != null) eTrophyRoom.gameObject.SetActive(false);
		if (eTrophyInfo != null) eTrophyInfo.gameObject.SetActive(false);
		if (eActiveLog != null) eActiveLog.gameObject.SetActive(false);
		if (eGuildSearch != null) eGuildSearch.gameObject.SetActive(false);
		if (eSearchSet != null) eSearchSet.gameObject.SetActive(false);
		if (eGuildMemberList != null) eGuildMemberList.gameObject.SetActive(false);
		if (eGuildTop != null) eGuildTop.gameObject.SetActive(false);
		if (eGuildInfo != null) eGuildInfo.gameObject.SetActive(false);
		if (eGuildWishUserList != null) eGuildWishUserList.gameObject.SetActive(false);
		if (eGuildOfferList != null) eGuildOfferList.gameObject.SetActive(false);
		if (eGuildOrder != null) eGuildOrder.gameObject.SetActive(false);
		if (eGuildBox != null) eGuildBox.gameObject.SetActive(false);
		return;
	}

	/// <summary>
	/// Starts a fade-in with a 0.25 duration only if this scene faded the screen out. It returns
	/// true when a fade was started, and proc_free_belong uses that to wait.
	/// </summary>
	bool start_fade_in()
	{
		if (m_faded == true)
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			m_faded = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts a fade-out only if the screen is not already faded by this scene, so a click handler
	/// followed by a TERM branch fades just once. Example: ClickFreeGuildSearch fades out, and
	/// proc_free_top's TERM call then returns false.
	/// </summary>
	bool start_fade_out()
	{
		if (m_faded == false)
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
			m_faded = true;
			return true;
		}
		return false;
	}
}
