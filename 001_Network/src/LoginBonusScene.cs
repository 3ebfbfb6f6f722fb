/*
 * Runs the post-login screens as a frame-driven state machine: comeback, continuous, normal and
 * special login bonuses, campaigns, news, the day's cup notice and events, then a scene change.
 * get_start_state walks the STATE order and picks the next screen whose data or window exists.
 * Update moves each state through INIT, MAIN and TERM phases and pauses during any fade. The
 * static login bonus data is read throughout and cleared at the end. The event web view can
 * redirect the final scene change, sometimes after an API request whose callback loads master
 * data. OnEnable loads data managers and SetActive(false) releases them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DataBase;
using Network;

public class LoginBonusScene : SceneBase
{
	public Login.LoginBonusWindow eLoginBonusWindow;

	public Login.CampaignWindow eCampaignWindow;

	public Login.NewsWindow eNewsWindow;

	public Login.CupWindow eCupWindow;

	public Login.EventWindow eEventWindow;

	public Image eImageBlack;

	public Image[] e_ImageObject;

	[SerializeField]
	private STATE m_nowState;

	[SerializeField]
	private STATE m_nextState;

	[SerializeField]
	private STATE m_prevState;

	[SerializeField]
	private INTERNAL_STATE m_internalState;

	private bool m_destroy;

	private bool m_fade;

	private bool m_assistantLoad;

	private bool m_assistantTextLoad;

	private bool m_actived;

	/// <summary>
	/// INVALID means the sequence ends at the top scene. Any other value, set from the web view,
	/// picks the scene that proc_term changes to.
	/// </summary>
	private SceneChanger.SceneName m_nextSceneFromWebview = SceneChanger.SceneName.INVALID;

	/// <summary>
	/// True from sending a request until its callback runs; m_isApiSent makes proc_event send at
	/// most one request per activation.
	/// </summary>
	private bool m_isApiWait;

	private bool m_isApiSent;

	/// <summary>
	/// Set by a callback that handed master data to GameTotalDataManager; masterSetupUpdateProc
	/// holds the event screen until that setup succeeds.
	/// </summary>
	private bool m_isSetupMaster;

	/// <summary>
	/// m_bonusId indexes the continuous bonus list and m_specialBonusId the special list;
	/// get_start_state advances and resets both.
	/// </summary>
	private int m_bonusId;

	private int m_specialBonusId;

	/// <summary>
	/// Shared login bonus data. Each bonus state checks its part for null and skips its screen when
	/// it is absent; proc_term sets it to null.
	/// </summary>
	public static LoginBonusAll mLoginBonusAll = null;

	public static List<CurrentCup> mEntryCups = null;

	private void Awake()
	{
		// Registers with the scene changer and stays hidden until the scene is shown, which
		// triggers OnEnable.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LOGIN_BONUS, this);
		ActivateScene(false);
		m_actived = false;
		m_nextSceneFromWebview = SceneChanger.SceneName.INVALID;
		m_isApiWait = false;
		m_isSetupMaster = false;
	}

	private void Start()
	{
	}

	private void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(this);
	}

	private void OnEnable()
	{
		// The flags record which managers this scene loaded itself, so SetActive(false) resets
		// only those and leaves data loaded elsewhere.
		if (AssistantDataManager.Count == 0L)
		{
			AssistantDataManager.Instance.Load();
			m_assistantLoad = true;
		}
		if (AssistantTextsDataManager.Count == 0L)
		{
			AssistantTextsDataManager.Instance.Load();
			m_assistantTextLoad = true;
		}
		m_nowState = STATE.IDLE;
		m_nextState = STATE.IDLE;
		m_prevState = STATE.IDLE;
		m_internalState = INTERNAL_STATE.INIT;
		m_bonusId = 0;
		m_specialBonusId = 0;
		all_screen_off();
		// Picks the first screen with content, starting from IDLE. All three fields get the same
		// value, so no transition fires and the first Update runs that state's INIT.
		m_nowState = (m_nextState = (m_prevState = get_start_state()));
		if (MaxFootballerDataManager.Count == 0L)
		{
			MaxFootballerDataManager.Instance.Load();
		}
		if (WebViewUrlDataManager.Count == 0L)
		{
			WebViewUrlDataManager.Instance.Load();
		}
		if (MenuCommon.IsInstance)
		{
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.HIDE);
		}
		BackButtonManager.Instance.AddList(base.gameObject, false);
		m_actived = true;
		m_nextSceneFromWebview = SceneChanger.SceneName.INVALID;
		m_isApiWait = false;
		m_isApiSent = false;
		m_isSetupMaster = false;
		// Runs the first frame at once, so the first screen opens in the frame the scene is
		// enabled unless a fade is running.
		Update();
	}

	/// <summary>
	/// Deactivation undoes OnEnable: it drops the back button entry, resets data managers and hides
	/// windows. Once Update has passed its fade check, it also unloads the image textures,
	/// unregisters the scene and destroys this component.
	/// </summary>
	public override void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
		if (!active)
		{
			if (m_actived)
			{
				BackButtonManager.Instance.DeleteList(base.gameObject);
				m_actived = false;
			}
			if (m_assistantLoad && AssistantDataManager.IsExistInstance)
			{
				m_assistantLoad = false;
				AssistantDataManager.Instance.Reset();
			}
			if (m_assistantTextLoad && AssistantTextsDataManager.IsExistInstance)
			{
				m_assistantTextLoad = false;
				AssistantTextsDataManager.Instance.Reset();
			}
			all_screen_off();
			if (WebViewUrlDataManager.IsExistInstance)
			{
				WebViewUrlDataManager.Instance.Reset();
			}
			if (MaxFootballerDataManager.IsExistInstance)
			{
				MaxFootballerDataManager.Instance.Reset();
			}
			if (m_destroy)
			{
				Resources.UnloadUnusedAssets();
				if (e_ImageObject != null)
				{
					for (int i = 0; i < e_ImageObject.Length; i++)
					{
						Resources.UnloadAsset(e_ImageObject[i].sprite.texture);
					}
				}
				m_destroy = false;
				SceneChanger.Instance.DeleteScene(SceneChanger.SceneName.LOGIN_BONUS);
				UnityEngine.Object.Destroy(this);
			}
		}
	}

	private void OnValidate()
	{
	}

	private void Update()
	{
		// The whole state machine pauses while a fade runs, so a state change started together
		// with a fade takes effect after the fade ends.
		if (Fader.IsInstance && Fader.Instance.IsFade())
		{
			return;
		}
		// Marks that the scene has run a frame, which lets SetActive(false) tear it down.
		m_destroy = true;
		// A proc sets m_nextState during MAIN. On the next frame the phase becomes TERM, so the
		// current state's TERM case runs once before the switch below.
		if (m_nowState != m_nextState && m_internalState == INTERNAL_STATE.MAIN)
		{
			m_internalState = INTERNAL_STATE.TERM;
		}
		switch (m_nowState)
		{
		case STATE.LOGIN_COMEBACK:
			proc_login_comeback();
			break;
		case STATE.LOGIN_CONTINUES:
			proc_login_continues();
			break;
		case STATE.LOGIN_NORMAL:
			proc_login_normal();
			break;
		case STATE.LOGIN_SPECIAL:
			proc_login_special();
			break;
		case STATE.CAMPAIGN:
			proc_campaign();
			break;
		case STATE.NEWS:
			proc_news();
			break;
		case STATE.TODAY_CUP:
			proc_today_cup();
			break;
		case STATE.EVENT:
			proc_event();
			break;
		case STATE.TERM:
			proc_term();
			break;
		}
		// Example: campaign MAIN picks NEWS. On the next frame TERM saves campaign data, then the
		// state becomes NEWS with phase INIT, and NEWS's setup runs on the following frame. A
		// state that picks itself again never passes this check, so those procs reset the phase to
		// INIT themselves.
		if (m_nowState != m_nextState && m_internalState == INTERNAL_STATE.TERM)
		{
			m_prevState = m_nowState;
			m_nowState = m_nextState;
			m_internalState = INTERNAL_STATE.INIT;
		}
	}

	private void proc_login_comeback()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			// Same content test as get_start_state. If the data is missing, the next state is
			// chosen without showing a screen.
			if (mLoginBonusAll != null && mLoginBonusAll.mComeback != null && mLoginBonusAll.mComeback.login_comeback_items != null && mLoginBonusAll.mComeback.login_comeback_items.Count > 0 && eLoginBonusWindow != null)
			{
				all_screen_off();
				eLoginBonusWindow.gameObject.SetActive(true);
				eLoginBonusWindow.InitBonus(Login.LoginBonusWindow.BONUS.COMEBACK, m_bonusId, false);
				eLoginBonusWindow.ClearClickAreaSecretary();
				start_fade_in();
			}
			else
			{
				m_nextState = get_start_state();
			}
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			// The bonus ends either when the secretary area is tapped or when the back button is
			// pressed; both choose the next screen the same way.
			if (eLoginBonusWindow.IsClickAreaSecretary())
			{
				m_nextState = get_start_state();
				start_fade_out();
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
				{
					m_nextState = get_start_state();
					start_fade_out();
				});
			}
			break;
		case INTERNAL_STATE.TERM:
			break;
		}
	}

	private void proc_login_continues()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			// m_bonusId selects the continuous bonus entry shown; get_start_state advanced it
			// before this state was re-entered.
			if (mLoginBonusAll != null && mLoginBonusAll.mContinue != null && mLoginBonusAll.mContinue.login_continues != null && m_bonusId < mLoginBonusAll.mContinue.login_continues.Count && eLoginBonusWindow != null)
			{
				all_screen_off();
				eLoginBonusWindow.gameObject.SetActive(true);
				eLoginBonusWindow.InitBonus(Login.LoginBonusWindow.BONUS.CONTINUES, m_bonusId, false);
				eLoginBonusWindow.ClearClickAreaSecretary();
				// When stepping from one continuous bonus to the next, the screen is already
				// visible, so there is no fade-in.
				if (m_prevState != STATE.LOGIN_CONTINUES)
				{
					start_fade_in();
				}
			}
			else
			{
				m_nextState = get_start_state();
			}
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			if (eLoginBonusWindow.IsClickAreaSecretary())
			{
				// Example: with three entries and m_bonusId 0, this returns LOGIN_CONTINUES with
				// m_bonusId 1, then 2, then moves to a later state. Re-entering the same state
				// needs the manual reset to INIT below, since Update only switches when the states
				// differ.
				m_nextState = get_start_state();
				if (m_nextState != STATE.LOGIN_CONTINUES)
				{
					start_fade_out();
				}
				else
				{
					eLoginBonusWindow.ScreenOff(Login.LoginBonusWindow.BONUS.CONTINUES);
					m_prevState = m_nowState;
					m_internalState = INTERNAL_STATE.INIT;
				}
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
				{
					m_nextState = get_start_state();
					if (m_nextState != STATE.LOGIN_CONTINUES)
					{
						start_fade_out();
					}
					else
					{
						eLoginBonusWindow.ScreenOff(Login.LoginBonusWindow.BONUS.CONTINUES);
						m_prevState = m_nowState;
						m_internalState = INTERNAL_STATE.INIT;
					}
				});
			}
			break;
		case INTERNAL_STATE.TERM:
			break;
		}
	}

	private void proc_login_normal()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			if (mLoginBonusAll != null && mLoginBonusAll.mNormal != null && mLoginBonusAll.mNormal.login_bonus_five_days != null && eLoginBonusWindow != null)
			{
				all_screen_off();
				eLoginBonusWindow.gameObject.SetActive(true);
				eLoginBonusWindow.InitBonus(Login.LoginBonusWindow.BONUS.NORMAL, m_bonusId, false);
				eLoginBonusWindow.ClearClickAreaSecretary();
				start_fade_in();
			}
			else
			{
				m_nextState = get_start_state();
			}
			m_internalState = INTERNAL_STATE.MAIN;
			// Clears the saved footer menu whenever the normal bonus state starts, even when its
			// screen is skipped.
			resetFooterMenu();
			break;
		case INTERNAL_STATE.MAIN:
			if (eLoginBonusWindow.IsClickAreaSecretary())
			{
				m_nextState = get_start_state();
				start_fade_out();
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
				{
					m_nextState = get_start_state();
					start_fade_out();
				});
			}
			break;
		case INTERNAL_STATE.TERM:
			break;
		}
	}

	private void proc_login_special()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			// The phase is set first, so the dialog check in MAIN starts on the next frame.
			m_internalState = INTERNAL_STATE.MAIN;
			if (mLoginBonusAll != null && mLoginBonusAll.mSpecial != null && mLoginBonusAll.mSpecial.login_specials != null && m_specialBonusId < mLoginBonusAll.mSpecial.login_specials.Count && eLoginBonusWindow != null)
			{
				all_screen_off();
				start_fade_in();
				// A second special bonus dialog is not opened while one exists.
				if (!DialogManager.mInstance.IsExistSpecialBonusDialog)
				{
					DialogManager.mInstance.CallSpecialBonusDialog(mLoginBonusAll.mSpecial.login_specials[m_specialBonusId], delegate(Dialog dialog, int result)
					{
					});
				}
			}
			else
			{
				m_nextState = get_start_state();
			}
			break;
		case INTERNAL_STATE.MAIN:
			// The special bonus ends when its dialog is gone. A further special entry restarts
			// INIT in this same state after a fade-out is issued.
			if (!DialogManager.mInstance.IsExistSpecialBonusDialog)
			{
				m_nextState = get_start_state();
				start_fade_out();
				if (m_nextState == STATE.LOGIN_SPECIAL)
				{
					m_prevState = m_nowState;
					m_internalState = INTERNAL_STATE.INIT;
				}
			}
			break;
		case INTERNAL_STATE.TERM:
			break;
		}
	}

	private void proc_campaign()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			all_screen_off();
			eCampaignWindow.gameObject.SetActive(true);
			// If Init returns false, the window is hidden again and the next state is chosen
			// without a fade.
			if (eCampaignWindow.Init())
			{
				start_fade_in();
			}
			else
			{
				eCampaignWindow.gameObject.SetActive(false);
				m_nextState = get_start_state();
			}
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			// Any new touch advances. IsNextContains, called in get_start_state, decides whether
			// another campaign page follows in this same state.
			if (isTouch())
			{
				m_nextState = get_start_state();
				if (m_nextState != STATE.CAMPAIGN)
				{
					start_fade_out();
					break;
				}
				m_prevState = m_nowState;
				m_internalState = INTERNAL_STATE.INIT;
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
				{
					m_nextState = get_start_state();
					if (m_nextState != STATE.CAMPAIGN)
					{
						start_fade_out();
					}
					else
					{
						m_prevState = m_nowState;
						m_internalState = INTERNAL_STATE.INIT;
					}
				});
			}
			break;
		case INTERNAL_STATE.TERM:
			// Runs once when leaving the campaign state; it clears m_CampaignAssetUpdate and
			// writes the save data.
			SaveDataManager.Data.m_CampaignAssetUpdate = false;
			SaveDataManager.Save();
			break;
		}
	}

	private void proc_news()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			all_screen_off();
			// Init opens the web view dialog, and MAIN waits for it to close.
			eNewsWindow.Init();
			eNewsWindow.gameObject.SetActive(true);
			start_fade_in();
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			// Moves on as soon as no web view dialog exists, including when OpenNews opened none.
			if (!DialogManager.mInstance.IsExistWebViewDialog)
			{
				m_nextState = get_start_state();
				start_fade_out();
			}
			break;
		case INTERNAL_STATE.TERM:
			break;
		}
	}

	private void proc_today_cup()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			all_screen_off();
			eCupWindow.Init();
			eCupWindow.gameObject.SetActive(true);
			// The black image is hidden while the cup screen shows and restored in TERM.
			if (eImageBlack != null)
			{
				eImageBlack.gameObject.SetActive(false);
			}
			start_fade_in();
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			if (isTouch())
			{
				m_nextState = get_start_state();
				start_fade_out();
			}
			else
			{
				BackButtonManager.Instance.BackButtonProc(base.gameObject, delegate
				{
					m_nextState = get_start_state();
					start_fade_out();
				});
			}
			break;
		case INTERNAL_STATE.TERM:
			if (eImageBlack != null)
			{
				eImageBlack.gameObject.SetActive(true);
			}
			break;
		}
	}

	private void proc_event()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			all_screen_off();
			eEventWindow.Init();
			eEventWindow.gameObject.SetActive(true);
			start_fade_in();
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			// Waits until the event web view closes; it may have set m_nextSceneFromWebview
			// through SetSceneNameFromWebview.
			if (DialogManager.mInstance.IsExistWebViewDialog)
			{
				break;
			}
			if (m_nextSceneFromWebview == SceneChanger.SceneName.INVALID)
			{
				m_nextState = get_start_state();
				start_fade_out();
			}
			else if (!m_isApiSent)
			{
				// Three target scenes need data fetched first, so each sends one request and waits
				// for its callback. Any other target leaves at once, and proc_term changes to it
				// directly.
				m_isApiSent = true;
				if (m_nextSceneFromWebview == SceneChanger.SceneName.DAILY_TRAINING)
				{
					m_isApiWait = true;
					new MessageGetDailyTraining(CallbackMessageDailyTraining, SceneDefine.m_MasterCheckList[5]).Run();
				}
				else if (m_nextSceneFromWebview == SceneChanger.SceneName.CUP)
				{
					m_isApiWait = true;
					new MessageGetPossibilityCup(CallbackMessageCup, SceneDefine.m_MasterCheckList[3]).Run();
				}
				else if (m_nextSceneFromWebview == SceneChanger.SceneName.CAREER)
				{
					m_isApiWait = true;
					new MessageGetCareerStats(CallbackMessageCareer, SceneDefine.m_MasterCheckList[22]).Run();
				}
				else
				{
					m_nextState = get_start_state();
					start_fade_out();
				}
			}
			else if (!m_isApiWait && !masterSetupUpdateProc())
			{
				// Reached after the callback has run and any master setup has finished. A callback
				// that reports failure also clears m_isApiWait, so the sequence ends the same way.
				m_nextState = get_start_state();
				start_fade_out();
			}
			break;
		case INTERNAL_STATE.TERM:
			break;
		}
	}

	private void proc_term()
	{
		switch (m_internalState)
		{
		case INTERNAL_STATE.INIT:
			all_screen_off();
			if (eLoginBonusWindow != null)
			{
				eLoginBonusWindow.Clear();
			}
			if (eCampaignWindow != null)
			{
				eCampaignWindow.Clear();
			}
			if (eCupWindow != null)
			{
				eCupWindow.Clear();
			}
			// Clearing the static data means the next activation shows no bonus screens unless the
			// data is set again.
			mLoginBonusAll = null;
			// Without a web view target, the sequence lands on the top scene. The union cup target
			// goes through its own manager with TOP as the return scene.
			if (m_nextSceneFromWebview == SceneChanger.SceneName.INVALID)
			{
				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP);
			}
			else if (m_nextSceneFromWebview == SceneChanger.SceneName.UNION_CUP_TOP_MENU)
			{
				UnionCupDataManager.mUnionCupTopMenuFromScene = SceneChanger.SceneName.TOP;
				UnionCupDataManager.GetInstance().GoToUnionCupSceneFromMenu();
			}
			else
			{
				if (m_nextSceneFromWebview == SceneChanger.SceneName.CUP)
				{
					GameStateManager.GetInstance().SetLoadingCircle(true);
				}
				SceneChanger.Instance.SceneChange(m_nextSceneFromWebview);
			}
			// MAIN does nothing; the scene stays here until the scene change deactivates it.
			m_internalState = INTERNAL_STATE.MAIN;
			break;
		case INTERNAL_STATE.MAIN:
			break;
		}
	}

	/// <summary>
	/// Hides every visible window. The login bonus and cup windows also get Exit, but only when
	/// they were active.
	/// </summary>
	private void all_screen_off()
	{
		if (eLoginBonusWindow != null && eLoginBonusWindow.gameObject.activeSelf)
		{
			eLoginBonusWindow.gameObject.SetActive(false);
			eLoginBonusWindow.Exit();
		}
		if (eCampaignWindow != null && eCampaignWindow.gameObject.activeSelf)
		{
			eCampaignWindow.gameObject.SetActive(false);
		}
		if (eNewsWindow != null && eNewsWindow.gameObject.activeSelf)
		{
			eNewsWindow.gameObject.SetActive(false);
		}
		if (eCupWindow != null && eCupWindow.gameObject.activeSelf)
		{
			eCupWindow.gameObject.SetActive(false);
			eCupWindow.Exit();
		}
		if (eEventWindow != null && eEventWindow.gameObject.activeSelf)
		{
			eEventWindow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the first state after m_nowState, in STATE order, whose data or window exists, and
	/// updates the bonus indices as a side effect. Continuous and special bonuses and campaigns can
	/// return the current state again to show their next entry. Falls back to TERM.
	/// </summary>
	private STATE get_start_state()
	{
		int nextBonusId = m_bonusId + 1;
		int nextSpecialBonusId = m_specialBonusId + 1;
		if (m_nowState < STATE.LOGIN_COMEBACK)
		{
			if (mLoginBonusAll != null && mLoginBonusAll.mComeback != null && mLoginBonusAll.mComeback.login_comeback_items != null && mLoginBonusAll.mComeback.login_comeback_items.Count > 0 && eLoginBonusWindow != null)
			{
				m_bonusId = 0;
				return STATE.LOGIN_COMEBACK;
			}
		}
		if (m_nowState < STATE.LOGIN_CONTINUES)
		{
			if (mLoginBonusAll != null && mLoginBonusAll.mContinue != null && mLoginBonusAll.mContinue.login_continues != null && m_bonusId < mLoginBonusAll.mContinue.login_continues.Count && eLoginBonusWindow != null)
			{
				m_bonusId = 0;
				return STATE.LOGIN_CONTINUES;
			}
		}
		if (m_nowState == STATE.LOGIN_CONTINUES && mLoginBonusAll.mContinue.login_continues != null && nextBonusId < mLoginBonusAll.mContinue.login_continues.Count && eLoginBonusWindow != null)
		{
			m_bonusId = nextBonusId;
			return STATE.LOGIN_CONTINUES;
		}
		if (m_nowState < STATE.LOGIN_NORMAL)
		{
			if (mLoginBonusAll != null && mLoginBonusAll.mNormal != null && mLoginBonusAll.mNormal.login_bonus_five_days != null && eLoginBonusWindow != null)
			{
				return STATE.LOGIN_NORMAL;
			}
		}
		if (m_nowState < STATE.LOGIN_SPECIAL)
		{
			if (mLoginBonusAll != null && mLoginBonusAll.mSpecial != null && mLoginBonusAll.mSpecial.login_specials != null && m_specialBonusId < mLoginBonusAll.mSpecial.login_specials.Count && mLoginBonusAll.mSpecial.login_specials[m_specialBonusId].login_items_all_days != null && 0 < mLoginBonusAll.mSpecial.login_specials[m_specialBonusId].login_items_all_days.Count && eLoginBonusWindow != null)
			{
				m_specialBonusId = 0;
				return STATE.LOGIN_SPECIAL;
			}
		}
		if (m_nowState == STATE.LOGIN_SPECIAL && mLoginBonusAll.mSpecial.login_specials != null && nextSpecialBonusId < mLoginBonusAll.mSpecial.login_specials.Count && mLoginBonusAll.mSpecial.login_specials[nextSpecialBonusId].login_items_all_days != null && 0 < mLoginBonusAll.mSpecial.login_specials[nextSpecialBonusId].login_items_all_days.Count && eLoginBonusWindow != null)
		{
			m_specialBonusId = nextSpecialBonusId;
			return STATE.LOGIN_SPECIAL;
		}
		// Entering the campaign state also removes expired campaigns from the save data.
		if (m_nowState < STATE.CAMPAIGN && eCampaignWindow != null)
		{
			m_bonusId = 0;
			SaveDataManager.RemoveCampaignOutOfPeriod();
			return STATE.CAMPAIGN;
		}
		if (m_nowState == STATE.CAMPAIGN && eCampaignWindow.IsNextContains() && eCampaignWindow != null)
		{
			return STATE.CAMPAIGN;
		}
		if (m_nowState < STATE.NEWS && eNewsWindow != null)
		{
			m_bonusId = 0;
			return STATE.NEWS;
		}
		// The cup notice shows only when the cup window reports one and the saved m_LoginCupNotice
		// flag is not set.
		if (m_nowState < STATE.TODAY_CUP && IsTodayCup() && eCupWindow != null && !SaveDataManager.Data.m_LoginCupNotice)
		{
			m_bonusId = 0;
			return STATE.TODAY_CUP;
		}
		if (m_nowState < STATE.EVENT && eEventWindow != null)
		{
			m_bonusId = 0;
			return STATE.EVENT;
		}
		return STATE.TERM;
	}

	/// <summary>
	/// The first call on this component only sets m_fade, so the first screen appears without a
	/// fade-in; later calls fade in over 0.25 seconds.
	/// </summary>
	private void start_fade_in()
	{
		if (m_fade && Fader.IsInstance)
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
		}
		m_fade = true;
	}

	private void start_fade_out()
	{
		// There is no fade-out when the sequence ends, because proc_term changes scene.
		if (m_fade && Fader.IsInstance && m_nextState != STATE.TERM)
		{
			Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
		}
	}

	private bool isTouch()
	{
		bool result = false;
		// Counts only the first touch, and only in the frame it begins, so a held finger does not
		// skip several screens.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			result = true;
		}
		return result;
	}

	public bool IsTodayFirstPlay()
	{
		return mLoginBonusAll != null && mLoginBonusAll.IsTodayFirstPlay();
	}

	public bool IsTodayCup()
	{
		return eCupWindow != null && eCupWindow.IsNotice();
	}

	public static bool IsContents()
	{
		return true;
	}

	public static Texture LoadLanguageTexture(string filename)
	{
		// Returns null when the local bundle is not loaded or has no texture with that name.
		string loginBonusAssetFileName = AssetBundleData.GetLoginBonusAssetFileName(AssetBundleData.LOGIN_BONUS.LANGUAGE);
		AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(loginBonusAssetFileName);
		Texture texture = null;
		string name = filename;
		if (assetBundle != null)
		{
			texture = (assetBundle.LoadAsset(name, typeof(Texture)) as Texture);
		}
		assetBundle = null;
		return texture;
	}

	private void resetFooterMenu()
	{
		// Resets the first five footer menu entries to 0, then saves.
		for (int i = 0; i < 5; i++)
		{
			SaveDataManager.Data.m_FooterMenu[i] = 0;
		}
		SaveDataManager.Save();
	}

	/// <summary>
	/// Sets the scene the sequence goes to after the event web view; proc_event and proc_term read
	/// it.
	/// </summary>
	public void SetSceneNameFromWebview(SceneChanger.SceneName scene_name)
	{
		m_nextSceneFromWebview = scene_name;
	}

	private bool CallbackMessageCareer(Message message)
	{
		// Each callback clears m_isApiWait first, so proc_event stops waiting whether or not the
		// request succeeded.
		m_isApiWait = false;
		MessageGetCareerStats messageGetCareerStats = (MessageGetCareerStats)message;
		if (messageGetCareerStats.IsSuccessful)
		{
			// A career reply can replace the target scene with the value that SetCareerDataFromApi
			// returns.
			m_nextSceneFromWebview = MenuCommon.SetCareerDataFromApi(messageGetCareerStats);
			if (messageGetCareerStats.webResListsMaster != null)
			{
				GameTotalDataManager.mInstance.SetupAll(messageGetCareerStats.webResListsMaster);
				m_isSetupMaster = true;
			}
			return true;
		}
		return false;
	}

	private bool CallbackMessageCup(Message message)
	{
		m_isApiWait = false;
		MessageGetPossibilityCup messageGetPossibilityCup = (MessageGetPossibilityCup)message;
		if (messageGetPossibilityCup.IsSuccessful)
		{
			MenuCommon.SetCupDataFromApi(messageGetPossibilityCup);
			if (messageGetPossibilityCup.webResListsMaster != null)
			{
				GameTotalDataManager.mInstance.SetupAll(messageGetPossibilityCup.webResListsMaster);
				m_isSetupMaster = true;
			}
			return true;
		}
		return false;
	}

	private bool CallbackMessageDailyTraining(Message message)
	{
		m_isApiWait = false;
		MessageGetDailyTraining messageGetDailyTraining = (MessageGetDailyTraining)message;
		if (messageGetDailyTraining.IsSuccessful)
		{
			MenuCommon.SetDailyTrainingDataFromApi(messageGetDailyTraining);
			if (messageGetDailyTraining.webResListsMaster != null)
			{
				GameTotalDataManager.mInstance.SetupAll(messageGetDailyTraining.webResListsMaster);
				m_isSetupMaster = true;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true while a reply's master data is still being set up. Once setup succeeds, the flag
	/// clears before any dialog; if setup needs a new asset download, asks the user once to go back
	/// to the title.
	/// </summary>
	private bool masterSetupUpdateProc()
	{
		if (m_isSetupMaster)
		{
			if (GameTotalDataManager.mInstance.IsSetupSuccess())
			{
				m_isSetupMaster = false;
				if (GameTotalDataManager.mInstance.mIsDlAstMaster)
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
					{
						if (result == (int)BaseDialog.Result.Ok)
						{
							GameStateManager.GotoTitle(false);
						}
					});
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Phases of each state: INIT builds the screen, MAIN waits for input, and TERM runs once
	/// before the switch.
	/// </summary>
	private enum INTERNAL_STATE
	{
		INIT,
		MAIN,
		TERM,
		NUM
	}

	/// <summary>
	/// The order matters, because get_start_state compares states with &lt; to decide which screens
	/// are still ahead.
	/// </summary>
	private enum STATE
	{
		IDLE,
		LOGIN_COMEBACK,
		LOGIN_CONTINUES,
		LOGIN_NORMAL,
		LOGIN_SPECIAL,
		CAMPAIGN,
		NEWS,
		TODAY_CUP,
		EVENT,
		TERM,
		NUM
	}
}
