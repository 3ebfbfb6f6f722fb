/*
 * Runs the roster scene, showing one of three screens based on the player's level and on whether
 * InviteManager holds a teacher. Awake registers the scene and picks the first screen, and init
 * and exit load and reset the master data the screens use. ChangeWindowStart begins a fade-out,
 * and Update waits for it before changeWindow swaps the teacher screens and a fade-in starts.
 */
using UnityEngine;

//===========================================================
// <summary>弟子名簿シーン</summary>
//===========================================================
public class InviteScene : SceneBaseInMenuCommon {

	// Inspector.
	public TeacherSearch e_TeacherSearch = null;	// 師匠探し画面.
	public TeacherAndStudent e_TeacherAndStudent = null;	// 師弟対面画面.
	public DiscipleWanted e_DiscipleWanted = null;	// 弟子募集状況画面.

	private enum State
	{
		NONE = 0,
		FADE_OUT_WAIT,			// フェードアウト待ち.
	}

	// Member.
	private bool m_isChangeWindow = false;

	private State m_State = State.NONE;	

	void Awake() {
		// シーンオブジェクトを保存する.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.INVITE, this);
		
		// Sceneの表示をOFF.
		ActivateScene(false, false);

		// 全て非表示に.
		if(e_TeacherSearch != null) {
			e_TeacherSearch.gameObject.SetActive(false);
		}
		if(e_TeacherAndStudent != null) {
			e_TeacherAndStudent.gameObject.SetActive(false);
		}
		if(e_DiscipleWanted != null) {
			e_DiscipleWanted.gameObject.SetActive(false);
		}

		// 弟子入り制限レベル以下の場合、師匠がいれば師弟対面画面、いなければ師匠探し画面.
		UserData sendData = GameStateManager.mUserData.mValue;
		// Levels up to and including LIMIT_DISCIPLE_LEVEL use the teacher-side screens; with a
		// limit of 30, level 30 sees teacher search or the pairing screen, and level 31 sees the
		// disciple list.
		if(sendData.level <= GameConstantDataManager.Get("LIMIT_DISCIPLE_LEVEL").intValue) {
			if(InviteManager.Instance.mTeacherUser != null) {
				if(e_TeacherAndStudent != null) {
					e_TeacherAndStudent.gameObject.SetActive(true);
				}
			}
			else {
				if(e_TeacherSearch != null) {
					e_TeacherSearch.gameObject.SetActive(true);
				}
			}
		}
		else {
			// 弟子募集状況画面.
			if(e_DiscipleWanted != null) {
				e_DiscipleWanted.gameObject.SetActive(true);
			}
		}
	}
	
	// Use this for initialization
	void Start() {
		//メニュー種別を設定(フッターなし)
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		//戻るボタンのデリゲート関数設定
		MenuCommon.Instance.SetOnButtonClickReturnCallback(MenuCommon.Instance.DefaultOnButtonClickReturn);
	}

	/**
	 * @brief シーンに入ってきたときの処理.
	 */
	protected override void init() {
		// 時間制限の表示が出るので呼ぶ.
		base.init();
		
		// 師匠用データベースの読み込み.
		if(TeacherAwardDataManager.Count == 0) {
			// Each table loads only when empty, so re-entering the scene reuses data unless exit
			// reset it.
			TeacherAwardDataManager.Instance.Load(-1);
		}
		// 弟子応援サイト.
		if(WebViewUrlDataManager.Count == 0) {
			WebViewUrlDataManager.Instance.Load();
		}
		
		// 弟子二つ名データベースの読み込み.
		if(NickNameDataManager.Count == 0) {
			NickNameDataManager.Instance.Load(-1);
		}
	}
	
	/**
	 * @brief シーンを抜ける前の処理.
	 */
	protected override void exit() {
		base.exit();
		
		// 師匠用データベースの破棄.
		if(TeacherAwardDataManager.IsExistInstance) {
			TeacherAwardDataManager.Instance.Reset();
		}
		// 応援サイトのURL.
		if(WebViewUrlDataManager.IsExistInstance) {
			WebViewUrlDataManager.Instance.Reset();
		}
		
		// 弟子二つ名データベースの破棄.
		if(NickNameDataManager.IsExistInstance) {
			NickNameDataManager.Instance.Reset();
		}
	}
	
	// Update is called once per frame
	void Update() {
		// Nothing changes until the fade-out ends; then the screens swap once, the flag is cleared
		// so the swap does not repeat, and a 0.25 s fade-in starts.
		if(m_isChangeWindow) {
			switch(m_State) {
			// フェードアウト待ち.
			case State.FADE_OUT_WAIT:
				// フェード中は処理しない.
				if(Fader.Instance.IsFade()) {
					return;
				}
				// 画面切り替え.
				changeWindow();
				m_isChangeWindow = false;
				m_State = State.NONE;
				
				// フェードイン.
				Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
				break;
			}
		}

		// 戻るキーの処理.
		BackButtonManager.Instance.BackButtonProc(this.gameObject);
	}

	/**
	 * @brief 画面切り替え開始処理.
	 */
	public void ChangeWindowStart() {
		m_isChangeWindow = true;
		m_State = State.FADE_OUT_WAIT;
		
		// フェードアウト開始.
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
	}

	/**
	 * @brief 画面切り替え処理.
	 */
	private void changeWindow() {
		bool isTeacher = false;	// 分かりづらいので変数に入れて
		UserData sendData = GameStateManager.mUserData.mValue;
		// Same rule as Awake, but the disciple list is never chosen here; above the limit
		// isTeacher stays false and teacher search is shown.
		if(sendData.level <= GameConstantDataManager.Get("LIMIT_DISCIPLE_LEVEL").intValue) {
			if(InviteManager.Instance.mTeacherUser != null) {
				isTeacher = true;
			}
		}
		
		// 師弟対面画面.
		if(e_TeacherSearch != null && e_TeacherAndStudent != null) {
			e_TeacherSearch.gameObject.SetActive(!isTeacher);
			// Init runs only when IsInit returns true for the screen being shown.
			if(e_TeacherSearch.IsInit() && !isTeacher) {
				e_TeacherSearch.Init();
			}

			e_TeacherAndStudent.gameObject.SetActive(isTeacher);
			if(e_TeacherAndStudent.IsInit() && isTeacher) {
				e_TeacherAndStudent.Init();
			}
		}
		
	}
}
