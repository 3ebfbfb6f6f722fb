/*
 * Scene for a league raid. Awake registers it with SceneChanger under CAREER_RAID and keeps it
 * inactive until init runs. init sets the menu type and the back callback, then shows the club
 * name and level of the raid whose id CareerDataManager holds. Starting a match sends a request
 * for the raid opponent; its callback stores the opponent and switches to the match scene. The
 * back button returns to the career scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Network;

/// <summary>
/// リーグレイドのシーン。出現中のレイド(キャリア状況のチャレンジレイド)の相手クラブとレベルを出し、
/// 試合開始で対戦相手を取得してレイド戦へ、戻るでキャリアへ戻る
/// </summary>
public class CareerRaidScene : SceneBaseInMenuCommon
{
	public Text eClubNameText;
	public Text eLevelText;
	public RaidBossPlayer eRaidBoss;

	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CAREER_RAID, this);
		this.ActivateScene(false, false);
	}

	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickBack);

		CareerRaidsData raid = CareerRaidsDataManager.Get(CareerDataManager.Instance.GetLeagueRaidId());
		// When no raid data exists for the id, the club name is cleared and the boss is not
		// initialized, but the level is still shown.
		eClubNameText.text = (raid != null) ? raid.club_name : string.Empty;
		eLevelText.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), CareerDataManager.Instance.GetCareerRaidLevel());
		if (raid != null)
		{
			eRaidBoss.Init(raid);
		}
	}

	protected override void exit()
	{
		eRaidBoss.Exit();
		base.exit();
	}

	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}

	/// <summary>
	/// 試合開始
	/// </summary>
	public void OnButtonClickMatch()
	{
		Sound.PlayDecideSE();
		new MessageGetCareerRaidMatchOpponent(callbackMessage, CareerDataManager.Instance.GetLeagueRaidId()).Send();
	}

	public void OnButtonClickBack()
	{
		Sound.PlayCancelSE();
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.CAREER, true);
	}

	/// <summary>
	/// 対戦相手を保存してレイド戦へ
	/// </summary>
	private bool callbackMessage(Message message)
	{
		MessageGetCareerRaidMatchOpponent opponent = message as MessageGetCareerRaidMatchOpponent;
		// A failed reply, or one of another message type, returns false and leaves the scene as it
		// is.
		if (opponent == null || !opponent.IsSuccessful)
		{
			return false;
		}
		CareerDataManager.Instance.SetOpponentDataRaid(opponent.mUserTeam, CareerDataManager.Instance.GetLeagueRaidId(), opponent.mTransactionKey, opponent.mParamCorrectionSeed);
		GameStateManager.mGameMode = GameStateManager.GameMode.Career;
		GameStateManager.mIsCareerMatchType = GameStateManager.CareerMatchType.Raid;
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
		return true;
	}
}
