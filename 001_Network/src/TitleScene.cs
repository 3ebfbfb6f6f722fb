/*
 * Runs the title screen as a state machine: Update acts on m_state each frame, and network
 * callbacks move it forward. LOADING sends the application status request, and a passing check
 * leads to MAIN_START_CHECK, which logs in at once after the opening or else waits for a tap. The
 * login callback stores the session and calls startGameAfterMaster, which stays in MASTER_WAIT
 * until checkMasterData reports ready and no scene change is running, then runs the stored start
 * action. An unknown user is started with empty data instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル画面
/// アプリケーションの状態とバージョンを確認し、タップでログインする。
/// 未登録の端末は新規登録（初期登録シーン）へ、登録済みのユーザーはゲームを開始する。
/// 初期登録が終わる（IsOpeningEnd）と、タップを待たずにログインしてゲームを開始する。
/// </summary>
public partial class TitleScene : SceneBase
{
	public enum State
	{
		LOADING,			// アプリケーションの状態を取得
		LOADING_WAIT,
		MAIN_START_CHECK,	// ログインの開始判定
		TAP_WAIT,			// タップ待ち
		LOGIN_WAIT,			// ログイン中
		MASTER_WAIT,		// マスターデータの準備待ち
		START_GAME,			// ゲーム開始済み
		MAINTENANCE,		// メンテナンス中
		VERSION_UP,			// バージョンアップが必要
	}

	// 初期登録（オープニング）が終わったか
	public static bool IsOpeningEnd = false;

	// 新規登録したユーザーのデータ（初期登録後のログインまで保持）
	private static StartGameInfo s_startGameInfo;

	public Button eStartButton;
	public DeviceChangeView eDeviceChangeView;

	private State m_state;

	// マスターデータの準備ができたら始める処理
	private System.Action m_onMasterReady;

	// マスターデータの準備（TitleScene.Master.cs）。無い時は準備済みとして進む
	partial void startMasterData();
	partial void checkMasterData(ref bool ready);

	private void Awake()
	{
		m_state = State.LOADING;
		GameStateManager.Instance.mTitleScene = gameObject;
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.TITLE, this);
		ActivateScene(false);
	}

	private void Start()
	{
		eStartButton.onClick.AddListener(OnStartButton);
	}

	/// <summary>
	/// 再表示（初期登録の終了など）。ゲームを開始した後に戻った時は状態確認からやり直す
	/// </summary>
	protected override void init()
	{
		// Only START_GAME is reset, so returning after the game has started re-checks the
		// application status, while other states keep their progress.
		if (m_state == State.START_GAME)
		{
			m_state = State.LOADING;
		}
	}

	private void Update()
	{
		switch (m_state)
		{
			case State.LOADING:
				// The state changes before the send, so the next frame does not send a second
				// request while the reply is pending.
				m_state = State.LOADING_WAIT;
				new Network.MessageGetApplicationStatus(callbackApplicationStatus).Send();
				break;

			case State.MAIN_START_CHECK:
				if (IsOpeningEnd)
				{
					login();
				}
				else
				{
					m_state = State.TAP_WAIT;
				}
				break;

			case State.MASTER_WAIT:
				bool ready = true;
				checkMasterData(ref ready);
				// タイトルへの遷移（初期登録からの戻り）が終わってから次のシーンへ
				if (ready && !SceneChanger.Instance.IsSceneChanging)
				{
					// The state leaves MASTER_WAIT before the callback runs, so the start action
					// is invoked only once even if the scene change takes several frames.
					m_state = State.START_GAME;
					m_onMasterReady();
				}
				break;
		}
	}

	/// <summary>
	/// マスターデータを準備してからゲームを開始する
	/// </summary>
	private void startGameAfterMaster(System.Action start)
	{
		m_onMasterReady = start;
		m_state = State.MASTER_WAIT;
		startMasterData();
	}

	/// <summary>
	/// タップでログイン
	/// </summary>
	public void OnStartButton()
	{
		// Taps in any other state, including during login or master preparation, are ignored, so
		// one tap sends one login.
		if (m_state == State.TAP_WAIT)
		{
			login();
		}
	}

	/// <summary>
	/// 状態を戻す（タイトルへ戻る・メンテナンス・リージョン変更）
	/// </summary>
	public void ResetState(State state, bool isDelete)
	{
		m_state = state;
		if (isDelete)
		{
			s_startGameInfo = null;
		}
	}

	/// <summary>
	/// パスワードによる機種変更
	/// </summary>
	public void devicePasswordChange()
	{
		// The window's result is ignored; whatever it reports, the title goes back to the login
		// check.
		eDeviceChangeView.OpendWindow(result => ResetState(State.MAIN_START_CHECK, false));
	}

	/// <summary>
	/// 新規登録の結果を保持
	/// </summary>
	public void SetStartGameData(Network.MessageSignUp msg)
	{
		s_startGameInfo = new StartGameInfo();
		s_startGameInfo.mUserData = msg.mUserData;
		s_startGameInfo.mLoginBonusAll = msg.mLoginBonusAll;
		s_startGameInfo.mUserBadges = msg.mUserBadges;
		s_startGameInfo.mTeamDataList = msg.mUserTeams;
		s_startGameInfo.mOwnedFootballers = msg.mUserFootballers;
		s_startGameInfo.mFormations = msg.mUserFormations;
	}

	/// <summary>
	/// 初期登録中の保存結果を反映
	/// </summary>
	public void UpdateStartGameData(Network.MessageSaveUser msg)
	{
		// Without an earlier sign-up there is nothing to update, so the saved result is dropped.
		if (s_startGameInfo == null)
		{
			return;
		}
		if (msg.mUserTeams != null)
		{
			s_startGameInfo.mTeamDataList = msg.mUserTeams;
		}
		if (msg.mUserFootballers != null)
		{
			// The footballer set is rebuilt, not merged, and keyed by id; if two entries share an
			// id, the later one wins.
			s_startGameInfo.mOwnedFootballers = new Dictionary<long, OwnedFootballerData>();
			foreach (OwnedFootballerData footballer in msg.mUserFootballers)
			{
				s_startGameInfo.mOwnedFootballers[footballer.id] = footballer;
			}
		}
	}

	private void login()
	{
		// Setting LOGIN_WAIT first keeps OnStartButton and the MAIN_START_CHECK branch from
		// starting a second login.
		m_state = State.LOGIN_WAIT;
		var message = new Network.MessageLogin(callbackLogin);
		// 未登録の端末はエラーではなく新規登録へ進む
		message.mErrorDialogCallback = new Network.MessageBase.CallbackErrorDialog(
			(msg, statusCode) => statusCode == Network.StatusCode.USER_NOT_FOUND);
		message.Send();
	}

	private bool callbackApplicationStatus(A.ag message)
	{
		var status = (Network.MessageGetApplicationStatus)message;
		if (!status.IsSuccess())
		{
			// エラーダイアログは通信側で表示される。タップで再確認
			m_state = State.LOADING;
			return false;
		}
		GameStateManager.IsServerBasedTime = status.mIsServerBasedTime == 1;
		// A client older than the lowest allowed version, for example code 10 against a minimum of
		// 12, stops here in VERSION_UP, which Update does not act on.
		if (A.ServerSettings.AppVersionCode < status.mLowestClientVersion)
		{
			m_state = State.VERSION_UP;
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02"), BaseDialog.ButtonType.Ok, null);
			return true;
		}
		m_state = State.MAIN_START_CHECK;
		return true;
	}

	private bool callbackLogin(Network.MessageBase message)
	{
		var login = (Network.MessageLogin)message;
		if (login.statusCode == Network.StatusCode.USER_NOT_FOUND)
		{
			// 未登録：登録前のユーザーでゲームを開始すると、初期登録シーンへ進む
			startGameAfterMaster(() =>
			{
				GameStateManager.StartGame(new UserData(), new List<TeamData>(), new Dictionary<long, OwnedFootballerData>(), new List<int>(), null, null);
				GameStateManager.StartGame();
			});
			return true;
		}
		if (!login.IsSuccess())
		{
			m_state = State.TAP_WAIT;
			return false;
		}

		NetworkManager.GetInstance().SetSessionId(login.mSessionId);
		GameStateManager.mWebsocketJwt = login.mJwt;
		SaveDataManager.Data.division_id = login.mUserData.division_id;
		SaveDataManager.Save();

		var info = new StartGameInfo();
		info.mUserData = login.mUserData;
		info.mLoginBonusAll = login.mLoginBonusAll;
		info.mUserBadges = login.mUserBadges;
		info.mTeamDataList = login.mTeamDataList;
		info.mOwnedFootballers = login.mOwnedFootballers;
		info.mFormations = login.mFormations;
		info.mEntryCups = login.mEntryCups;
		// Any kept sign-up data is discarded; the game starts from the login reply held in info.
		s_startGameInfo = null;

		startGameAfterMaster(() =>
		{
			GameStateManager.StartGame(info);
			GameStateManager.StartGame();
		});
		return true;
	}
}
