/*
 * Runs the cup screen. init picks which cup to show from the possibility reply, then asks the
 * server for that cup's result and fills the menu panel. The button handlers start the match,
 * formation, ranking, award-info and friend-rental flows, and each reads the selection held in
 * GameStateManager.mCurrentCupData. The ranking, match list and info panels stack over the menu
 * panel. Update moves from the ranking to the match list when the ranking reports it is ready, and
 * the back handler closes the topmost panel first. Static helpers format ranks, load grade icons,
 * and set up award images and countdowns for the panels.
 */
using UnityEngine;

/// <summary>
/// カップのシーン（SceneChanger の "Cup"）。
/// カップ画面のパネル（CupMenuPanel、CupInfoPanel、CupRankingBase…）が使う定数と共通処理を持つ
/// </summary>
public class CupScene : SceneBaseInMenuCommon
{
	/// <summary>world_cup_type: 3年目（国内から世界まで3シーズン）のワールドカップ</summary>
	public const int WORLDCUP_FIRST = 1;
	/// <summary>world_cup_type: 4年目（大陸から）のワールドカップ</summary>
	public const int WORLDCUP_SECOND = 2;
	/// <summary>world_cup_type: エクセレンス（世界のみ）</summary>
	public const int WORLDCUP_EXCELLENCE = 3;

	/// <summary>国内カップ（エントリーカップ 4フェーズ）の決勝フェーズ番号</summary>
	public const int FINAL_PHASE_IN_COUNTRY = 4;
	/// <summary>大陸カップ（2フェーズ）の決勝フェーズ番号</summary>
	public const int FINAL_PHASE_CONTINENT = 2;
	/// <summary>世界カップ（2フェーズ）の決勝フェーズ番号</summary>
	public const int FINAL_PHASE_WORLD = 2;

	/// <summary>順位を表示する最下位（それより下は圏外）</summary>
	public const int RANK_OUT_BOARDER = 999;

	/// <summary>グレードの表記（target_rank_group で引く。0 はグレードなし、最後はビギナーカップだけのグレード）</summary>
	public static readonly string[] GRADE_WORD = { string.Empty, "S", "A", "B", "C" };

	/// <summary>カップの締め切り（CupMenuPanel が設定して返す）</summary>
	public class CupClosingTime
	{
		public int m_time_zone;
		public string m_startTime;
		public string m_endTime;
	}

	/// <summary>選んだカップのパネル（成績、スタメン設定と試合準備のボタン）</summary>
	public CupMenuPanel e_CupMenuPanel;

	/// <summary>カップのランキング（順位表）と、その戦績ボタンで開くマッチリスト（開くまで隠してある）</summary>
	public CupRankingBase e_CupRanking;
	public CupMatchList e_CupMatchList;

	/// <summary>選んだカップの情報（賞品とウェブのタブ、賞品一覧ボタンで開くまで隠してある）</summary>
	public CupInfoPanel e_CupInfoPanel;

	void Awake()
	{
		// Registers with SceneChanger and hides itself at once, so the scene stays inactive until
		// SceneChanger activates it.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CUP, this);
		this.ActivateScene(false, false);
	}

	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickBack);

		// selectCup must run first, because getCupInfo finds the entry through the cupType and
		// scheduleValue that selectCup writes.
		selectCup();
		getCupInfo();
	}

	/// <summary>
	/// 選んだカップにエントリーしていれば、その成績（get_cup_info）と今のフェーズをパネルに出す
	/// </summary>
	private void getCupInfo()
	{
		CurrentCup entry = GameStateManager.mCurrentCupData.next_game_info;
		// エントリーしていない（取り消した）カップの試合準備はできない
		e_CupMenuPanel.e_LockBtnGetReady.mLocked = entry == null;
		if (entry == null)
		{
			return;
		}
		// Requests the result for the entry's type and schedule value; on failure the callback
		// returns false and leaves the panel as it was.
		new Network.MessageGetCupInfo(message =>
		{
			if (!message.IsSuccessful)
			{
				return false;
			}
			CupResult result = ((Network.MessageGetCupInfo)message).mCurrentCupResult;
			GameStateManager.mCurrentCupData.mCurrentCupResult = result;
			// Copies the server's phase onto the stored entry, so GetCurrentRound and the
			// get-ready request both use the current phase.
			entry.target_phase_id = result.target_phase_id;
			// Only regulation cups take their phase count from the schedule master data; every
			// other type is treated as a single phase.
			int phases = 1;
			if (entry.cup_type == (int)CupType.REGULATION)
			{
				phases = RegulationCupScheduleDataManager.Get(entry.target_schedule_value.Value).GetPhaseMax();
			}
			// closing starts as null and goes to Init by ref, so the panel may set it.
			CupClosingTime closing = null;
			e_CupMenuPanel.Init((CupType)entry.cup_type, entry.target_schedule_value.Value, phases, entry, result, ref closing);
			return true;
		}, entry.cup_type, entry.target_schedule_value.Value).Send();
	}

	/// <summary>
	/// 試合準備（CupMenuPanel の e_BtnGetReady）：エントリーしたカップの次の対戦相手（get_cup_match_opponent）と試合へ
	/// </summary>
	public void OnButtonClickGetReady()
	{
		CurrentCup entry = GameStateManager.mCurrentCupData.next_game_info;
		// Does nothing without an entry or while the lock is on, which is the same state
		// getCupInfo sets when no entry exists.
		if (entry == null || e_CupMenuPanel.e_LockBtnGetReady.mLocked)
		{
			return;
		}
		Sound.PlayDecideSE();
		new Network.MessageGetCupMatchOpponent(message =>
		{
			if (!message.IsSuccessful)
			{
				return false;
			}
			Network.MessageGetCupMatchOpponent next = (Network.MessageGetCupMatchOpponent)message;
			CupData cup = GameStateManager.mCurrentCupData;
			// All match data is stored before the scene change, so the match scene can read the
			// opponent, the transaction key and the Cup mode.
			cup.opponentData = new OpponentData(next.mOpponent.other_user.GetConvertUserData(), next.mOpponent.user_team, next.mOpponent.user_footballers);
			cup.mTransactionKey = next.mTransactionKey;
			GameStateManager.mGameMode = GameStateManager.GameMode.Cup;
			MatchSceneData.GetInstance().m_OpponentOtherUser = next.mOpponent.other_user;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
			return true;
		}, entry.cup_type, entry.target_schedule_value, entry.target_phase_id).Send();
	}

	/// <summary>
	/// 表示するカップ：エントリーできるカップ（get_possibility_cup の答え）のスケジュールカップ、無ければレギュレーションカップの最初のもの
	/// </summary>
	private void selectCup()
	{
		Network.MessageGetPossibilityCup possibility = GameStateManager.mCurrentCupData.mPossibilityCup.mMessage;
		if (possibility == null)
		{
			// Without a possibility reply, or when both id lists are empty, the previous cupType
			// and scheduleValue stay as they were.
			return;
		}
		// A schedule cup takes priority over a regulation cup, and only the first id of the chosen
		// list is used.
		if (possibility.mCupScheduleIds != null && possibility.mCupScheduleIds.Count > 0)
		{
			GameStateManager.mCurrentCupData.cupType = CupType.SCHEDULE;
			GameStateManager.mCurrentCupData.scheduleValue = possibility.mCupScheduleIds[0];
		}
		else if (possibility.mRegulationCupScheduleIds != null && possibility.mRegulationCupScheduleIds.Count > 0)
		{
			GameStateManager.mCurrentCupData.cupType = CupType.REGULATION;
			GameStateManager.mCurrentCupData.scheduleValue = possibility.mRegulationCupScheduleIds[0];
		}
	}

	/// <summary>
	/// スタメン設定（CupMenuPanel の e_BtnStartersSet）：選んだカップにエントリーするチームをフォーメーションで組む
	/// </summary>
	public void OnButtonClickStartersSet()
	{
		Sound.PlayDecideSE();
		// The mode and the entry-edit flag are set before the scene change, so the formation scene
		// opens in cup entry editing.
		GameStateManager.mGameMode = GameStateManager.GameMode.Cup;
		GameStateManager.mIsCupEntryEdit = true;
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.FORMATION);
	}

	/// <summary>
	/// ランキング（CupMenuPanel の成績）：エントリーしたカップの順位表の自分の順位のページ（get_cup_rank_users）を開く
	/// </summary>
	public void OnButtonClickRanking()
	{
		CupResult result = GameStateManager.mCurrentCupData.mCurrentCupResult;
		// Needs both a stored result and an entry, and then requests page 1 of the ranking.
		if (result == null || GameStateManager.mCurrentCupData.next_game_info == null)
		{
			return;
		}
		Sound.PlayDecideSE();
		new Network.MessageGetCupRankUsers(message =>
		{
			if (!message.IsSuccessful)
			{
				return false;
			}
			Network.MessageGetCupRankUsers ranks = (Network.MessageGetCupRankUsers)message;
			// The returned result takes the stored result's phase before the ranking is built from
			// it.
			ranks.mCupResult.target_phase_id = result.target_phase_id;
			e_CupRanking.Setup(ranks.mCupResult, ranks.mCupRankings, ranks.mRankingTotalPage, ranks.mPage, ranks.mIsOwnRank);
			e_CupRanking.gameObject.SetActive(true);
			return true;
		}, result.cup_type.Value, result.target_schedule_value, result.target_phase_id, 1, true).Send();
	}

	void Update()
	{
		// Back-button handling runs only while the scene is active in the hierarchy.
		if (gameObject.activeInHierarchy)
		{
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
		// ランキングの戦績ボタンの答え（get_user_cup_stats）が来たら、その試合のマッチリストへ
		if (e_CupRanking.gameObject.activeSelf && e_CupRanking.IsNextMatchList())
		{
			// This check is polled every frame. The ranking is hidden here, so the check stops
			// until the ranking is shown again.
			e_CupMatchList.Setup(e_CupRanking.GetCupStats());
			e_CupRanking.Disable();
			e_CupRanking.gameObject.SetActive(false);
			e_CupMatchList.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 賞品一覧（CupMenuPanel の e_BtnAwardList）：選んだカップの情報を開く
	/// </summary>
	public void OnButtonClickAwardList()
	{
		Sound.PlayDecideSE();
		// URL data is loaded only when it is not set up yet. Closing the info panel resets it, so
		// each opening loads it again.
		if (!WebViewUrlDataManager.IsSetup())
		{
			WebViewUrlDataManager.Instance.Load();
		}
		e_CupInfoPanel.gameObject.SetActive(true);
		// Camera.main is the first enabled camera tagged MainCamera.
		e_CupInfoPanel.SetInfo(GameStateManager.mCurrentCupData.cupType, GameStateManager.mCurrentCupData.scheduleValue, Camera.main);
	}

	/// <summary>
	/// フレンド（CupMenuPanel の e_BtnFriend）：カップで借りるフレンドの選手の設定（RentalPlayer のフレンドのタブ）を開く
	/// </summary>
	public void OnButtonClickFriend()
	{
		Sound.PlayDecideSE();
		// Starts loading the rental scene; the coroutine waits until loading finishes before it
		// activates the scene and opens the friend tab.
		RentalPlayer.SceneLoad();
		StartCoroutine(openFriendRental());
	}

	private System.Collections.IEnumerator openFriendRental()
	{
		yield return new WaitUntil(RentalPlayer.IsLoaded);
		RentalPlayer.SceneSetActive(true);
		RentalPlayer.GetScene().Init(RentalPlayer.WINDOW.FRIEND, true);
	}

	/// <summary>戻る：カップの情報を閉じる、マッチリストからランキングへ、ランキングからカップのパネルへ、パネルからトップへ</summary>
	public void OnButtonClickBack()
	{
		Sound.PlayCancelSE();
		// Checks run from the topmost panel down: info panel, match list, ranking. Only when none
		// is open does it leave for the top scene.
		if (e_CupInfoPanel.gameObject.activeSelf)
		{
			e_CupInfoPanel.CloseInfoWebviewAll();
			e_CupInfoPanel.gameObject.SetActive(false);
			WebViewUrlDataManager.Instance.Reset();
			return;
		}
		if (e_CupMatchList.gameObject.activeSelf)
		{
			e_CupMatchList.Disable();
			e_CupMatchList.gameObject.SetActive(false);
			// Going back from the match list reopens the ranking, not the menu panel.
			e_CupRanking.gameObject.SetActive(true);
			return;
		}
		if (e_CupRanking.gameObject.activeSelf)
		{
			e_CupRanking.Disable();
			e_CupRanking.gameObject.SetActive(false);
			return;
		}
		SceneChanger.Instance.SceneChange(SceneChanger.SceneName.TOP);
	}

	/// <summary>順位の表記（0 は順位なしの表記）</summary>
	public static string GetRankStr(int rank)
	{
		// Rank 0 shows two joined text entries instead of a number.
		if (rank == 0)
		{
			return TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4") + TextDataManager.Change("MSG_COMMON_T_RANK04_UNIT");
		}
		return GameCommonManager.GetRankString(rank);
	}

	/// <summary>グレードアイコン（無い時は null）</summary>
	public static Sprite LoadGradeSprite(CupGrade grade)
	{
		// The file name is "Grade0" plus the grade's numeric value, so value 2 loads Grade02 and
		// value 10 would load Grade010. Resources.Load returns null when no sprite exists at that
		// path.
		return Resources.Load<Sprite>("Scene/Cup/Sprite/Grade0" + (int)grade);
	}

	/// <summary>報酬の画像（選手・アイテム）を obj の AwardImage に描かせる</summary>
	public static void SetAwardImage(GameObject obj, AwardImage.ITEM_PARAM param, RenderPlayer.CameraType type, string motion, RenderPlayer.ResolutionSize size)
	{
		// Children are destroyed first; Destroy takes effect at the end of the frame, so they
		// still exist while the rest of this method runs.
		foreach (Transform child in obj.transform)
		{
			GameObject.Destroy(child.gameObject);
		}

		// obj must carry an AwardImage, because without one the next call throws
		// NullReferenceException.
		AwardImage awardImage = obj.GetComponent<AwardImage>();
		awardImage.SetCameraType(type);
		awardImage.SetRenderMotion(motion);
		awardImage.SetRenderTextureSize(size);
		awardImage.SetParam(param);
	}

	/// <summary>締め切りまでの残り時間を obj の RemainingTime で数える</summary>
	public static void SetRemainTime(GameObject obj, int time_zone_type, string end_at)
	{
		RemainingTime remainingTime = obj.GetComponent<RemainingTime>();
		// Reuses an existing RemainingTime, so repeated calls keep a single component.
		if (remainingTime == null)
		{
			remainingTime = obj.AddComponent<RemainingTime>();
		}
		remainingTime.SetType(RemainingTime.RemainingType.ALWAYS);
		remainingTime.SetTime(time_zone_type, end_at);
	}

	/// <summary>カップキャンペーン報酬の名前（達成条件 achieve_hurdle）</summary>
	public static string GetCampaignName(int cup_campaign_type, int achieve_hurdle)
	{
		// The text key ends with the campaign type number, so type 2 reads
		// MSG_CUPTOP_T_CAMPAIGN_2, and achieve_hurdle is filled into the formatted text.
		return TextFormatter.Format(TextDataManager.Change("MSG_CUPTOP_T_CAMPAIGN_" + cup_campaign_type), achieve_hurdle);
	}
}
