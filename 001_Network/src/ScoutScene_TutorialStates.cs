/*
 * Runs the first-time scripted draw by reusing the normal state handlers under TUTORIAL_ state
 * names. procTutorial dispatches each tutorial state: the top and detail handlers pick the
 * tutorial gacha automatically and show assistant dialogs, and the states in between go through
 * monitorStateProc. That wrapper runs the matching normal handler and maps the state it chooses
 * back into the tutorial range. IsTutorial decides at STARTUP whether this path is taken, and the
 * detail screen's scout button is rewired so the flow enters tutorial states.
 */
using UnityEngine;

using Scout;
using Network;

public partial class ScoutScene : SceneBaseInMenuCommon
{
	// チュートリアルで使用するガチャのスケジュールID
	private int TutorialGachaScheduleId
	{
		get { return ScoutScene.TutorialFiveGachaScheduleId; }
	}

	/// <summary>
	/// True while the user's tutorial status id is at or below the id of the play-gacha tutorial
	/// step.
	/// </summary>
	public static bool IsTutorial
	{
		get
		{
			int userTutorialStatus = GameStateManager.TutorialStatus;
			int startTutorialStatus = TutorialsDataManager.GetIdFromName(TutorialData.Define.V260_TUTORIAL_STATUS_PLAY_GACHA);
			return (userTutorialStatus <= startTutorialStatus);
		}
	}

	private TutorialState m_TutorialState;

	/// <summary>
	/// TUTORIAL_RESULT is handled only in its INIT phase; any other value does nothing.
	/// </summary>
	private void procTutorial()
	{
		switch( m_nowState )
		{
		case State.TUTORIAL_HEAD:				procTutorialTop();				break;
		case State.TUTORIAL_DETAIL:				procTutorialDetail();			break;
		case State.TUTORIAL_VERSION_CHECK:		procTutorialVersionCheck();		break;
		case State.TUTORIAL_DAYFREE_CHECK:		procTutorialCheckDayFree();		break;
		case State.TUTORIAL_HELD:				procTutorialHeld();				break;
		case State.TUTORIAL_COST:				procTutorialCost();				break;
		case State.TUTORIAL_RECEIVE:			procTutorialReceive();			break;
		case State.TUTORIAL_ACQUISITION:		procTutorialAcquisition();		break;
		case State.TUTORIAL_STEP_UP:			procTutorialStepup();			break;
		case State.TUTORIAL_BONUS:				procTutorialBonus();			break;
		case State.TUTORIAL_RESULT:				procTutorialResult();			break;

		default:
			{
				break;
			}
		}
	}

	/// <summary>
	/// INIT reuses procTop. MAIN finds the tutorial gacha's index and clicks it without sound;
	/// ClickScoutButton requests DETAIL, which is then replaced by TUTORIAL_DETAIL.
	/// </summary>
	private void procTutorialTop()
	{
		switch( m_internalState )
		{
		case InternalState.INIT:
			{
				m_TutorialState = TutorialState.Initialize;
				procTop();
			}
			break;

		case InternalState.MAIN:
			{
				int _index = 0;
				foreach( var g in m_messanger.mUserGachas )
				{
					// With no match, _index ends equal to the list length.
					if( g.gacha_schedule_id == TutorialGachaScheduleId ) break;
					_index++;
				}
				ClickScoutButton(_index, false);
				m_nextState = State.TUTORIAL_DETAIL;
			}
			break;
		}
	}

	private void procTutorialDetail()
	{
		if( m_internalState == InternalState.INIT )
		{
			// preproc only knows normal states, so DETAIL's screen setup is run here by hand.
			preprocInternalInit(State.DETAIL);
			m_prevState = State.TUTORIAL_HEAD;
			m_TutorialState = TutorialState.OpenSecretary;
		}
		procDetail();

		if( m_internalState == InternalState.MAIN )
		{
			switch( m_TutorialState )
			{
			case TutorialState.OpenSecretary:
				DialogManager.GetInstance ().CallSecretaryDialogClear (AssistantDataManager.GetFromItemId (GameStateManager.mUserData.mValue.assistant_item_id).name,
				                                                      GameStateManager.GetAssistantMessage ("MSG_TUTORIAL_S_SECRETARY00030"),
				                                                      delegate (Dialog _dialog, int _res) {
					setupDetailTutorial ();
					m_TutorialState = TutorialState.BeginScount;
				}, false);

				// WaitSecretaty stops the dialog from reopening on later frames; its callback
				// locks the screen and moves on to BeginScount.
				m_TutorialState = TutorialState.WaitSecretaty;
				break;

			case TutorialState.BeginScount:
				break;
			}
		}
	}

	/// <summary>
	/// The middle states run their normal handler through monitorStateProc.
	/// </summary>
	private void procTutorialVersionCheck()
	{
		monitorStateProc( procVersionCheck );
	}
	private void procTutorialCheckDayFree()
	{
		monitorStateProc(procCheckDayFree);
	}
	private void procTutorialHeld()
	{
		monitorStateProc( procHeld );
	}

	private void procTutorialCost()
	{
		monitorStateProc( procCost );
	}

	private void procTutorialReceive()
	{
		monitorStateProc( procReceive );
	}

	private void procTutorialAcquisition()
	{
		monitorStateProc( procAcquisition );
	}

	private void procTutorialStepup()
	{
		monitorStateProc( procStepUp );
	}
	
	private void procTutorialBonus()
	{
		monitorStateProc( procBonus );
	}

	private void procTutorialResult()
	{
		if( m_internalState == InternalState.INIT )
		{
			// ここで、チュートリアルの一次ステータス反映する。
			SaveDataManager.Data.m_TutorialEventData.ReceiveUserSaveData(GameStateManager.mUserData.mValue.v260_tutorial_status);
			SaveDataManager.Data.m_TutorialEventData.ReceiveFirstFlagData(GameStateManager.mUserData.mValue.game_status);

			preprocInternalInit(State.RESULT);

			setupResultTutorial();

			m_TutorialState = TutorialState.EndScout;
		}
	}

	#region TutoralStateProc
	/// <summary>チュートリアル中のとき、一度通常の処理フローで処理を行ってから、チュートリアル後処理を行う。</summary>
	/// <param name="procFunc">通常時（チュートリアル内で通常のフローで行われる）の処理ステートのプロシージャを指定して処理をさせる。</param>
	private void monitorStateProc( StateProcedure procFunc )
	{
		// Swaps a tutorial m_prevState for its normal twin so the handler's previous-state checks
		// match, runs the normal state's screen setup, calls the handler and restores the saved
		// value. A state the handler picked is mapped into the tutorial range. Example: procCost
		// choosing RECEIVE becomes TUTORIAL_RECEIVE. States without a twin, such as ERROR, pass
		// through unchanged.
		State _prevState = m_prevState;

		if( State.TUTORIAL_HEAD <= m_prevState && m_prevState < State.TUTORIAL_TAIL )
		{
			m_prevState = ConvertNormalState( _prevState );
		}
		preprocInternalInit( ConvertNormalState(m_nowState) );

		procFunc();

		m_prevState = _prevState;

		if( m_nextState != m_nowState && State.TUTORIAL_HEAD <= m_nowState && m_nowState < State.TUTORIAL_TAIL )
		{
			m_nextState = ConvertTutorialState(m_nextState);
		}
	}
	/// <summary>通常状態からチュートリアル状態へ変換する。</summary>
	/// <param name="state">通常状態を。変換できない状態だった場合はそのままの状態を返す。</param>
	/// <returns>チュートリアル状態。</returns>
	private State ConvertTutorialState( State state )
	{
		switch( state )
		{
		// TUTORIAL_TOP has the same value as TUTORIAL_HEAD, so TOP maps to the head.
		case State.TOP:					return State.TUTORIAL_HEAD;
		case State.DETAIL:				return State.TUTORIAL_DETAIL;
		case State.VERSION_CHECK:		return State.TUTORIAL_VERSION_CHECK;
		case State.DAYFREE_CHECK:		return State.TUTORIAL_DAYFREE_CHECK;
		case State.HELD:				return State.TUTORIAL_HELD;
		case State.COST:				return State.TUTORIAL_COST;
		case State.RECEIVE:				return State.TUTORIAL_RECEIVE;
		case State.ACQUISITION:			return State.TUTORIAL_ACQUISITION;
		case State.STEP_UP:				return State.TUTORIAL_STEP_UP;
		case State.BONUS:				return State.TUTORIAL_BONUS;
		case State.RESULT:				return State.TUTORIAL_RESULT;
		}
		return state;
	}
	/// <summary>チュートリアル状態から通常状態へ変換する。</summary>
	/// <param name="state">チュートリアル状態を。変換できない状態だった場合はそのままの状態を返す。</param>
	/// <returns>通常状態。</returns>
	private State ConvertNormalState( State state )
	{
		switch( state )
		{
		case State.TUTORIAL_HEAD:				return State.TOP;
		case State.TUTORIAL_DETAIL:				return State.DETAIL;
		case State.TUTORIAL_VERSION_CHECK:		return State.VERSION_CHECK;
		case State.TUTORIAL_DAYFREE_CHECK:		return State.DAYFREE_CHECK;
		case State.TUTORIAL_HELD:				return State.HELD;
		case State.TUTORIAL_COST:				return State.COST;
		case State.TUTORIAL_RECEIVE:			return State.RECEIVE;
		case State.TUTORIAL_ACQUISITION:		return State.ACQUISITION;
		case State.TUTORIAL_STEP_UP:			return State.STEP_UP;
		case State.TUTORIAL_BONUS:				return State.BONUS;
		case State.TUTORIAL_RESULT:				return State.RESULT;
		}
		return state;
	}
	#endregion

	/// <summary>
	/// Locks the detail screen for the tutorial: menu and every button are disabled except the
	/// scout button, which shows its "TapHere" marker. A tap runs the detail screen's own scout
	/// action and moves on to TUTORIAL_VERSION_CHECK. Returns whether the detail screen exists.
	/// </summary>
	private bool setupDetailTutorial()
	{
		Scout.ScoutDetail _detail = GetScoutDetail();
		if( _detail != null )
		{
			MenuCommon.Instance.DisableFooterMenu();
			MenuCommon.Instance.SetHeaderButtonDisable(false);
			MenuCommon.Instance.SetFooterBtnDisable(false);
			MenuCommon.Instance.SetBackButtonEnable(false, false);
            
			foreach( var b in _detail.GetComponentsInChildren<UnityEngine.UI.Button>() )
			{
				if( b != null )
				{
					b.enabled = false;
				}
			}

			if( _detail.eButtonScout != null )
			{
				Transform _tap = _detail.eButtonScout.transform.Find("TapHere");
				if( _tap != null )
				{
					_tap.gameObject.SetActive(true);
				}

				var _gachaButton = _detail.eButtonScout.GetComponent<UnityEngine.UI.Button>();
				_gachaButton.enabled = true;
				_gachaButton.onClick.RemoveAllListeners();
				_gachaButton.onClick.AddListener( () => {
					_detail.ClickScoutButton();
					m_nextState = State.TUTORIAL_VERSION_CHECK;
				});
			}
		}
		return _detail != null;
	}
}
