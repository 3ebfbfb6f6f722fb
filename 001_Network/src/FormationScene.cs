/*
 * Runs the formation menu as a phase loop polled in Update. IN activates the menu for the current
 * state and fades in, PROC watches the state the menu asks for, OUT fades out and hides the menu,
 * and WAIT idles while a coroutine runs. init resets the phases on each entry and records whether
 * a match object exists, which steers the Arena exit and the starting-member tutorial, while exit
 * tears the active menu down. Update also polls the formation tutorial until it reports
 * completion.
 */
using UnityEngine;
using System.Collections;
using FormationMenu.Tutorial;

public class FormationScene : SceneBaseInMenuCommon {
	private CHANGE_STATE m_changeState;
	private FormationMenu.Base.STATE m_state;
	private FormationMenu.Base.STATE m_nextState;
	private GameObject[] m_menu;
	private FormationMenu.Base m_current;
	private bool m_hasTheGame;

	[SerializeField]
	private FormationTutorialParam m_TutorialParam;
	private FormationTutorial m_Tutorial;

	public void Awake() {
		// Only the FORMATION slot is filled; Unity's bool conversion of a GameObject treats a
		// missing entry as false, which this loop and inUpdate check.
		m_menu = new GameObject[1];
		m_menu[(int)FormationMenu.Base.STATE.FORMATION] = transform.Find("FormationMenu").gameObject;

		for (int i=0; i<(int)FormationMenu.Base.STATE.MAX; ++i) {
			if (!(bool)m_menu[i]) continue;
			m_menu[i].SetActive(false);
		}

		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.FORMATION, this);

		ActivateScene(false, false);
	}

	public void Start() {
		m_state = FormationMenu.Base.STATE.FORMATION;
		m_nextState = FormationMenu.Base.STATE.FORMATION;
		m_changeState = CHANGE_STATE.IN;
	}

	protected override void init() {
		base.init();
		Sound.Play(Sound.BGM.ID_004, true);

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.FORMATION);

		m_changeState = CHANGE_STATE.IN;
		// INVALID here is turned into FORMATION by inUpdate on the next IN pass (the state the
		// last visit ended with, a match's GAMEEND, is not the next one).
		m_state = FormationMenu.Base.STATE.INVALID;
		m_nextState = FormationMenu.Base.STATE.INVALID;
		TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;

		if (game == null) {
			m_hasTheGame = false;
		} else {
			m_hasTheGame = true;
		}

		AmbientLightManager.GetInstance().SetAmbientLightSetting(new AmbientLightManager.AmbientLightSetting() {
			Color = new Color32(0x21, 0x21, 0x21, 0xff),
			ambientIntensity = 0.3f,
		});

		m_TutorialParam.Game = game;
		m_Tutorial = FormationTutorial.Create(m_TutorialParam);
		// The starting-member tutorial is considered only when no formation tutorial was created
		// and no match object exists.
		if (m_Tutorial == null && !m_hasTheGame) {
			SimpleTutorialManager.CheckShow(SimpleTutorialManager.Mode.StartingMember, null);
		}
	}

	protected override void exit() {
		if (m_current != null) {
			m_current.Exit();
			m_current.mTouchable = false;
			m_current.ResetNext();
		}

		// Bounds check before indexing, since the state may be INVALID when the scene is left.
		if (m_state > FormationMenu.Base.STATE.INVALID && m_state < FormationMenu.Base.STATE.MAX
		    && m_menu[(int)m_state])
		{
			m_menu[(int)m_state].SetActive(false);
		}

		m_changeState = CHANGE_STATE.IN;
		m_state = FormationMenu.Base.STATE.INVALID;

		// ScenePlayerRenderTexture の初期化
		RenderPlayer.mInstance.ResetTextureBackUp();

		NowLoadingImage.Instance.Disable(false);

		base.exit();
	}

	private void OnApplicationQuit() {
		Destroy(this);
	}

	public void Update() {
		// IN and OUT each start one coroutine, which switches to WAIT at once so later frames do
		// nothing until it sets the next phase.
		switch (m_changeState) {
		case CHANGE_STATE.IN:
			StartCoroutine(inUpdate());
			break;

		case CHANGE_STATE.PROC:
			procUpdate();
			break;

		case CHANGE_STATE.OUT:
			StartCoroutine(outUpdate());
			break;

		case CHANGE_STATE.WAIT:
		default:
			break;
		}

		// チュートリアルUIの制御
		if (m_Tutorial != null) {
			// A true result means the tutorial has finished, so dropping the reference stops
			// further polling.
			if (m_Tutorial.Update()) {
				m_Tutorial = null;
			}
		}
	}

	IEnumerator inUpdate() {

		m_changeState = CHANGE_STATE.WAIT;

		m_state = m_nextState;

		// INVALID and every state from FORMATION up to but not including STOCKYARD_STARTING
		// collapse to FORMATION.
		if (m_state == FormationMenu.Base.STATE.INVALID
		    || (m_state >= FormationMenu.Base.STATE.FORMATION && m_state < FormationMenu.Base.STATE.STOCKYARD_STARTING)) {

			m_state = FormationMenu.Base.STATE.FORMATION;
			m_nextState = FormationMenu.Base.STATE.FORMATION;
		}
		
		// With no menu object for the state the scene falls back to TOP and the phase stays WAIT.
		if (!m_menu[(int)m_state]) {
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP, true);
			yield break;
		}
		
		m_menu[(int)m_state].SetActive(true);
		m_current = m_menu[(int)m_state].GetComponent<FormationMenu.Base>();
		m_current.Init();
		
		Fader fader = Fader.Instance;
		
		if (!fader.IsFade()) {
			fader.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
		}

		// Touch is enabled only after the fade finishes, so input is ignored while the menu fades
		// in.
		while (fader.IsFade()) {
			yield return null;
		}

		m_current.mTouchable = true;

		m_changeState = CHANGE_STATE.PROC;
	}

	void procUpdate() {
		SceneChanger sc = SceneChanger.Instance;

		// メニューが遷移先を設定するタイミングで遷移処理開始
		FormationMenu.Base.STATE nextState = m_current.mNext;
		// Acts only when the menu asks for a different, valid state; otherwise the frame just
		// handles the back button.
		if (nextState != m_state
		    && nextState != FormationMenu.Base.STATE.INVALID) 
		{
			if (nextState == FormationMenu.Base.STATE.END) {
				if (GameStateManager.mIsClubInformation) {
					sc.GotoPrevScene(true);
				}
				else {
					switch (GameStateManager.mGameMode) {
					case GameStateManager.GameMode.None:
					case GameStateManager.GameMode.Top:
						sc.SceneChange(SceneChanger.SceneName.TOP, true);
						break;

					case GameStateManager.GameMode.Arena:
						if (m_hasTheGame) {
							sc.GotoPrevScene(true);
						} else {
							Arena.ArenaUtility.SceneChangeArenaLeague();
						}
						break;
						
					default:
						sc.GotoPrevScene(true);
						break;
					}
				}
			} else if (nextState == FormationMenu.Base.STATE.GAMEEND) {
				m_nextState = nextState;
			} else if (nextState == FormationMenu.Base.STATE.GAMESTOPEND) {
				sc.SceneChange(SceneChanger.SceneName.TOP, true);
			} else if (nextState == FormationMenu.Base.STATE.GIVEUPEND) {
				if (FormationMenu.FormationEditMenu.mSuspendNextScene == SceneChanger.SceneName.ARENA_LEAGUE) {
					Arena.ArenaUtility.SceneChangeArenaLeague();
				} else {
					sc.SceneChange(FormationMenu.FormationEditMenu.mSuspendNextScene, true);
				}
			} else if (nextState <= FormationMenu.Base.STATE.__STOCKYARD_LAST__) {
				StockyardDataManager.mType = StockyardDataManager.StockyardType.FORMATION_EDIT;
				sc.SceneChange(SceneChanger.SceneName.STOCKYARD, false);
			} else {
				m_nextState = nextState;
			}
			
			// Every branch reaches OUT, and clearing the menu's request stops the same transition
			// from firing next frame. Only the GAMEEND and final branches change m_nextState; the
			// scene-change branches leave it as it was.
			m_changeState = CHANGE_STATE.OUT;
			m_current.mTouchable = false;
			m_current.ResetNext();
			return;
		}
		
		BackButtonManager.Instance.BackButtonProc(this.gameObject);
	}

	IEnumerator outUpdate() {

		m_changeState = CHANGE_STATE.WAIT;
		
		// For GAMEEND the phase stays WAIT, so the menu stays visible and the loop halts until
		// init resets it.
		if (m_nextState != FormationMenu.Base.STATE.GAMEEND) {

			TeamManager.ClearFieldEffect();
			
			Fader fader = Fader.Instance;
			
			if (!fader.IsFade()) {
				fader.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
			}
			
			while (fader.IsFade()) {
				yield return null;
			}
			
			// m_state still names the menu being left, because the next IN pass copies m_nextState
			// into it.
			m_menu[(int)m_state].SetActive(false);
			m_changeState = CHANGE_STATE.IN;
		}
	}

	// 状態遷移
	private enum CHANGE_STATE {
		IN,
		PROC,
		OUT,
		WAIT,
	}
}
